// Engine stand-in (not the real engine): networking between processes over TCP on 127.0.0.1.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

	public enum NetworkDisconnection { LostConnection, Disconnected }

	public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, ConnectionFailed }

	public static class Network
	{
		// Message = type, sender, target (player index, or -1 - RPCMode), view ID (id, owner), group, body.
		// Types below 10 are connection events, handled even while the queue is paused.
		const byte ACCEPT = 0, INIT = 1, EVENT = 2, WELCOME = 3, CALL = 10, STATE = 11, INST = 12, DESTROY = 13, DESTROYP = 14, REMOVE = 15;

		internal sealed class Conn
		{
			internal readonly TcpClient t;
			internal NetworkStream s;
			internal int player;
			internal volatile bool gone;

			internal Conn(TcpClient t, string host, int port)
			{
				this.t = t;
				if (host == null)
				{
					s = t.GetStream();
					inbox.Enqueue((this, new[] { ACCEPT }));
				}
				new Thread(() =>
				{
					try
					{
						if (host != null)
						{
							t.Connect(host, port);
							s = t.GetStream();
							if (gone) t.Client.Shutdown(SocketShutdown.Send);
						}
						t.NoDelay = true;
						BinaryReader r = new BinaryReader(s);
						for (;;)
						{
							int n = r.ReadInt32();
							byte[] d = r.ReadBytes(n);
							if (d.Length < n) break;
							if (!gone) inbox.Enqueue((this, d));
						}
					}
					catch (Exception) { }
					if (!gone) inbox.Enqueue((this, null));
					t.Close();
				}) { IsBackground = true }.Start();
			}

			internal void Send(byte[] m)
			{
				byte[] b = new byte[m.Length + 4];
				BinaryPrimitives.WriteInt32LittleEndian(b, m.Length);
				m.CopyTo(b, 4);
				try { s.Write(b); } catch (Exception) { }
			}

			internal void End()
			{
				gone = true;
				try { t.Client.Shutdown(SocketShutdown.Send); } catch (Exception) { }
			}
		}

		static readonly ConcurrentQueue<(Conn c, byte[] d)> inbox = new ConcurrentQueue<(Conn, byte[])>();
		internal static readonly List<Conn> conns = new List<Conn>();
		static readonly List<byte[]> buffer = new List<byte[]>();
		static readonly Dictionary<NetworkViewID, NetworkView> index = new Dictionary<NetworkViewID, NetworkView>();
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static TcpListener listener;
		static Conn server;
		static int me, nextPlayer, allocNext, sceneNext;
		internal static int port, maxConns;
		static bool scenePending = true;

		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return new NetworkPlayer(me); } }
		public static bool isMessageQueueRunning { get; set; } = true;

		public static NetworkPlayer[] connections
		{
			get
			{
				if (isClient) return new[] { new NetworkPlayer(0) };
				return conns.ConvertAll(c => new NetworkPlayer(c.player)).ToArray();
			}
		}

		/// <summary>
		/// Fixed value: always false here.
		/// </summary>
		public static bool HavePublicAddress() { return false; }

		/// <summary>
		/// useNat is ignored, and the server listens on the loopback address only, so only
		/// processes on this machine can join.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, listenPort);
			try { l.Start(); }
			catch (SocketException)
			{
				Debug.LogError("Failed to initialize network interface. Is the listen port already in use?");
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			listener = l;
			maxConns = connections;
			port = listenPort;
			peerType = NetworkPeerType.Server;
			me = 0;
			nextPlayer = 1;
			new Thread(() =>
			{
				try { for (;;) new Conn(l.AcceptTcpClient(), null, 0); }
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			inbox.Enqueue((null, new[] { INIT }));
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData host)
		{
			peerType = NetworkPeerType.Connecting;
			server = new Conn(new TcpClient(), host.ip[0], host.port);
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			if (peerType != NetworkPeerType.Connecting) Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
			Reset();
		}

		static void Reset()
		{
			foreach (Conn c in conns) c.End();
			conns.Clear();
			if (server != null) server.End();
			server = null;
			if (listener != null) listener.Stop();
			listener = null;
			buffer.Clear();
			peerType = NetworkPeerType.Disconnected;
			me = 0;
			MasterServer.UnregisterHost();
		}

		public static NetworkViewID AllocateViewID() { return new NetworkViewID(++allocNext, me); }

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			prefabs[prefab.name] = prefab;
			NetworkViewID id = AllocateViewID();
			GameObject g = Spawn(prefab, id, position, rotation);
			BinaryWriter w = Begin(INST, M(RPCMode.Others), id, group);
			w.Write(prefab.name);
			Write(w, position);
			Write(w, rotation);
			Out(Bytes(w));
			return g;
		}

		public static void Destroy(GameObject go)
		{
			NetworkView v = go.GetComponent<NetworkView>();
			if (v == null || v.viewID.id == 0) Object.Destroy(go);
			else Do(DESTROY, M(RPCMode.Others), v.viewID, 0);
		}

		public static void DestroyPlayerObjects(NetworkPlayer p) { Do(DESTROYP, M(RPCMode.Others), default, p.index); }

		// The buffered messages a player sent (in one group, or in all: -1), or those of one view.
		public static void RemoveRPCs(NetworkPlayer p) { RemoveRPCs(p, -1); }
		public static void RemoveRPCs(NetworkPlayer p, int group) { Do(REMOVE, M(RPCMode.Server), default, p.index, group); }
		public static void RemoveRPCs(NetworkViewID id) { Do(REMOVE, M(RPCMode.Server), id, -1); }

		// The engine calls this after a level has been built: its views get scene IDs by order of creation.
		internal static void LevelLoaded()
		{
			sceneNext = 0;
			scenePending = true;
			index.Clear();
		}

		internal static int M(RPCMode m) { return -1 - (int)m; }

		internal static void SceneIDs()
		{
			if (!scenePending) return;
			scenePending = false;
			foreach (NetworkView v in Views())
				if (v.id.id == 0) v.id = new NetworkViewID(++sceneNext, -1);
		}

		static List<NetworkView> Views()
		{
			List<NetworkView> l = new List<NetworkView>();
			index.Clear();
			foreach (GameObject g in Engine.Objects)
				foreach (NetworkView v in g.GetComponents<NetworkView>())
				{
					l.Add(v);
					if (v.id.id != 0) index[v.id] = v;
				}
			return l;
		}

		static NetworkView Find(NetworkViewID id)
		{
			SceneIDs();
			NetworkView v;
			if (!index.TryGetValue(id, out v) || v == null || v.id != id)
			{
				Views();
				index.TryGetValue(id, out v);
			}
			return v;
		}

		// The view's own ID, or that of the nearest ancestor's view and the child indices down to it.
		static NetworkViewID Address(NetworkView v, List<int> path)
		{
			for (Transform t = v.transform; t != null; t = t.parent)
			{
				NetworkView a = t.GetComponent<NetworkView>();
				if (a != null && a.viewID.id != 0) return a.viewID;
				if (t.parent == null) break;
				int i = 0;
				while (t.parent.GetChild(i) != t) i++;
				path.Insert(0, i);
			}
			return default;
		}

		static NetworkView Resolve(NetworkViewID id, BinaryReader r)
		{
			int n = r.ReadByte();
			NetworkView v = Find(id);
			Transform t = v == null ? null : v.transform;
			for (int i = 0; i < n; i++)
			{
				int k = r.ReadInt32();
				t = t != null && k < t.childCount ? t.GetChild(k) : null;
			}
			return n == 0 ? v : t == null ? null : t.GetComponent<NetworkView>();
		}

		static BinaryWriter Begin(byte type, int target, NetworkViewID id, int group = 0)
		{
			BinaryWriter w = new BinaryWriter(new MemoryStream());
			w.Write(type);
			w.Write(me);
			w.Write(target);
			w.Write(id.id);
			w.Write(id.p);
			w.Write(group);
			return w;
		}

		static BinaryWriter Begin(byte type, int target, NetworkViewID id, List<int> path, int group = 0)
		{
			BinaryWriter w = Begin(type, target, id, group);
			w.Write((byte)path.Count);
			foreach (int k in path) w.Write(k);
			return w;
		}

		static byte[] Bytes(BinaryWriter w) { return ((MemoryStream)w.BaseStream).ToArray(); }

		static int Int(byte[] d, int at) { return BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(at)); }

		static void Write(BinaryWriter w, Vector3 v) { w.Write(v.x); w.Write(v.y); w.Write(v.z); }

		static void Write(BinaryWriter w, Quaternion q) { w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }

		static Vector3 ReadV3(BinaryReader r) { return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }

		static Quaternion ReadQ(BinaryReader r) { return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }

		static void Do(byte type, int target, NetworkViewID id, int arg, int group = 0)
		{
			BinaryWriter w = Begin(type, target, id, group);
			w.Write(arg);
			byte[] d = Bytes(w);
			Dispatch(d);
			Out(d);
		}

		internal static void Send(NetworkView v, string name, int target, object[] args)
		{
			if (!isServer && !isClient) return;
			List<int> path = new List<int>();
			NetworkViewID id = Address(v, path);
			if (id.id == 0)
			{
				Debug.LogError("RPC '" + name + "' sent from a NetworkView without a view ID on '" + v.gameObject.name + "'");
				return;
			}
			BinaryWriter w = Begin(CALL, target, id, path, v.group);
			w.Write(name);
			w.Write((byte)args.Length);
			foreach (object a in args)
			{
				switch (a)
				{
					case int i: w.Write((byte)0); w.Write(i); break;
					case float f: w.Write((byte)1); w.Write(f); break;
					case string s: w.Write((byte)2); w.Write(s); break;
					case Vector3 p: w.Write((byte)3); Write(w, p); break;
					case NetworkPlayer p: w.Write((byte)4); w.Write(p.index); break;
					case NetworkViewID p: w.Write((byte)5); w.Write(p.id); w.Write(p.p); break;
					// Unity also accepts Quaternion arguments to RPCs, but here a Quaternion, like
					// any other unlisted type, throws.
					default: throw new ArgumentException("RPC '" + name + "': argument type not sent: " + a);
				}
			}
			byte[] d = Bytes(w);
			if (target == M(RPCMode.All) || target == M(RPCMode.AllBuffered) || target == me || (target == M(RPCMode.Server) && isServer)) Dispatch(d);
			Out(d);
		}

		// From this peer: the server relays to the clients, a client sends to the server.
		static void Out(byte[] d)
		{
			if (isServer) Relay(d);
			else if (isClient && Int(d, 5) != me) server.Send(d);
		}

		static void Relay(byte[] d)
		{
			int sender = Int(d, 1), target = Int(d, 5);
			if (d[0] == INST || target == M(RPCMode.OthersBuffered) || target == M(RPCMode.AllBuffered)) buffer.Add(d);
			if (target == M(RPCMode.Server)) return;
			foreach (Conn c in conns)
				if (c.player != sender && (target < 0 || target == c.player)) c.Send(d);
		}

		internal static void Event(MasterServerEvent e) { inbox.Enqueue((null, new[] { EVENT, (byte)e })); }

		internal static void Poll()
		{
			SceneIDs();
			(Conn c, byte[] d) m;
			while (inbox.TryPeek(out m))
			{
				int type = m.d == null ? -1 : m.d[0];
				if (type >= CALL && !isMessageQueueRunning) return;
				inbox.TryDequeue(out m);
				if (m.c != null && m.c.gone) continue;
				switch (type)
				{
					case -1:
						if (m.c == server)
						{
							if (peerType == NetworkPeerType.Connecting)
							{
								Reset();
								Engine.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
							}
							else
							{
								Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
								Reset();
							}
						}
						else if (conns.Remove(m.c))
						{
							m.c.End();
							MasterServer.Update();
							Engine.Broadcast("OnPlayerDisconnected", new NetworkPlayer(m.c.player));
						}
						break;
					case ACCEPT:
						// A player over the limit is just cut off, so the client sees
						// ConnectionFailed through OnFailedToConnect, whereas Unity reports
						// TooManyConnectedPlayers.
						if (!isServer || conns.Count >= maxConns)
						{
							m.c.End();
							break;
						}
						m.c.player = nextPlayer++;
						conns.Add(m.c);
						m.c.Send(Bytes(Begin(WELCOME, m.c.player, default)));
						foreach (byte[] b in buffer) m.c.Send(b);
						MasterServer.Update();
						Engine.Broadcast("OnPlayerConnected", new NetworkPlayer(m.c.player));
						break;
					case INIT:
						if (isServer) Engine.Broadcast("OnServerInitialized");
						break;
					case EVENT:
						Engine.Broadcast("OnMasterServerEvent", (MasterServerEvent)m.d[1]);
						break;
					case WELCOME:
						me = Int(m.d, 5);
						peerType = NetworkPeerType.Client;
						Engine.Broadcast("OnConnectedToServer");
						break;
					default:
						if (!isServer) Dispatch(m.d);
						else
						{
							if (Int(m.d, 5) <= 0) Dispatch(m.d);
							Relay(m.d);
						}
						break;
				}
			}
		}

		// Carries out a message on this peer.
		static void Dispatch(byte[] d)
		{
			BinaryReader r = new BinaryReader(new MemoryStream(d));
			byte type = r.ReadByte();
			int sender = r.ReadInt32();
			r.ReadInt32();
			NetworkViewID id = new NetworkViewID(r.ReadInt32(), r.ReadInt32());
			int group = r.ReadInt32();
			NetworkView v;
			switch (type)
			{
				case CALL:
					v = Resolve(id, r);
					string name = r.ReadString();
					object[] args = new object[r.ReadByte()];
					for (int i = 0; i < args.Length; i++)
					{
						switch (r.ReadByte())
						{
							case 0: args[i] = r.ReadInt32(); break;
							case 1: args[i] = r.ReadSingle(); break;
							case 2: args[i] = r.ReadString(); break;
							case 3: args[i] = ReadV3(r); break;
							case 4: args[i] = new NetworkPlayer(r.ReadInt32()); break;
							default: args[i] = new NetworkViewID(r.ReadInt32(), r.ReadInt32()); break;
						}
					}
					if (v == null) Debug.LogError("RPC '" + name + "': no NetworkView with " + id);
					else Call(v, name, args, new NetworkMessageInfo { sender = new NetworkPlayer(sender), networkView = v });
					break;
				case STATE:
					v = Resolve(id, r);
					Vector3 position = ReadV3(r);
					Quaternion rotation = ReadQ(r);
					Transform t = v == null ? null : v.observed as Transform;
					if (t != null && Math.Max(id.p, 0) != me)
					{
						t.position = position;
						t.rotation = rotation;
					}
					break;
				case INST:
					string prefab = r.ReadString();
					Object o;
					Spawn(prefabs.TryGetValue(prefab, out o) ? o : Resources.Load(prefab), id, ReadV3(r), ReadQ(r));
					break;
				case DESTROY:
					v = Find(id);
					if (v != null) Object.Destroy(v.gameObject);
					buffer.RemoveAll(b => Int(b, 9) == id.id && Int(b, 13) == id.p);
					break;
				case DESTROYP:
					int p = r.ReadInt32();
					foreach (NetworkView w in Views())
						if (w.id.id != 0 && w.id.p == p) Object.Destroy(w.gameObject);
					buffer.RemoveAll(b => Int(b, 9) != 0 && Int(b, 13) == p);
					break;
				case REMOVE:
					int q = r.ReadInt32();
					buffer.RemoveAll(b => q < 0 ? Int(b, 9) == id.id && Int(b, 13) == id.p : Int(b, 1) == q && (group < 0 || Int(b, 17) == group));
					break;
			}
		}

		static GameObject Spawn(Object prefab, NetworkViewID id, Vector3 position, Quaternion rotation)
		{
			if (prefab == null)
			{
				Debug.LogError("Network.Instantiate: prefab not found");
				return null;
			}
			GameObject g = (GameObject)Object.Instantiate(prefab, position, rotation);
			NetworkView v = g.GetComponent<NetworkView>();
			if (v != null) v.viewID = id;
			return g;
		}

		// Calls the [RPC] method of that name on every script of the view's object; a trailing NetworkMessageInfo
		// parameter gets the info, the others take the arguments in order.
		static void Call(NetworkView v, string name, object[] args, NetworkMessageInfo info)
		{
			bool found = false;
			foreach (MonoBehaviour c in v.gameObject.GetComponents<MonoBehaviour>())
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || !m.IsDefined(typeof(RPC), true)) continue;
					ParameterInfo[] ps = m.GetParameters();
					object[] a = new object[ps.Length];
					int k = 0;
					for (int i = 0; i < ps.Length; i++)
						a[i] = i == ps.Length - 1 && ps[i].ParameterType == typeof(NetworkMessageInfo) ? info : k < args.Length ? args[k++] : null;
					if (k != args.Length || Array.IndexOf(a, null) >= 0) continue;
					found = true;
					try { m.Invoke(c, a); }
					catch (Exception e) { Debug.LogError((e.InnerException ?? e).ToString()); }
				}
			if (!found) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + v.gameObject.name + "'");
		}

		/// <summary>
		/// State goes out every frame, not at a send rate as in Unity; only the position and
		/// rotation of an observed Transform are sent, and a view that observes a script gets no
		/// OnSerializeNetworkView call, unlike Unity.
		/// </summary>
		internal static void Flush()
		{
			if (!isServer && !isClient) return;
			foreach (NetworkView v in Views())
			{
				Transform t = v.observed as Transform;
				if (v.stateSynchronization == NetworkStateSynchronization.Off || t == null || !v.enabled) continue;
				List<int> path = new List<int>();
				NetworkViewID id = Address(v, path);
				if (id.id == 0 || Math.Max(id.p, 0) != me) continue;
				BinaryWriter w = Begin(STATE, M(RPCMode.Others), id, path);
				Write(w, t.position);
				Write(w, t.rotation);
				Out(Bytes(w));
			}
		}
	}
}
