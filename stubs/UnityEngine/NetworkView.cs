// Engine stand-in (not the real engine): network views, their IDs, players and the RPC attribute.
using System;

namespace UnityEngine
{
	public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed, Unreliable }

	public enum RPCMode { Server, Others, All, OthersBuffered, AllBuffered }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	public readonly record struct NetworkPlayer(int index)
	{
		public override string ToString() { return index.ToString(); }
	}

	// p: the owning player, -1 for a scene view (owned by the server); id 0: unassigned.
	public readonly record struct NetworkViewID
	{
		internal readonly int id, p;
		internal NetworkViewID(int id, int p) { this.id = id; this.p = p; }
		public override string ToString() { return "ViewID " + id + " " + p; }
	}

	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender;
		public NetworkView networkView;
	}

	public sealed class NetworkView : Behaviour
	{
		internal NetworkViewID id;
		public Component observed;
		public int group;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;

		public NetworkViewID viewID
		{
			get { Network.SceneIDs(); return id; }
			set { id = value; }
		}

		public void RPC(string name, RPCMode mode, params object[] args) { Network.Send(this, name, Network.M(mode), args); }

		public void RPC(string name, NetworkPlayer target, params object[] args) { Network.Send(this, name, target.index, args); }
	}
}
