// Engine stand-in (not the real engine): the master server's host list, one file shared by every process on the machine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public enum MasterServerEvent { RegistrationSucceeded, HostListReceived }

	public class HostData
	{
		public string gameName, comment;
		public int connectedPlayers, playerLimit, port;
		public string[] ip;
	}

	public static class MasterServer
	{
		static HostData[] hosts = new HostData[0];
		static string entry;

		public static void RegisterHost(string gameType, string gameName, string comment)
		{
			if (!Network.isServer) return;
			entry = string.Join("\t", Array.ConvertAll(new[] { gameType, gameName, comment }, s => s.Replace('\t', ' ').Replace('\n', ' ')));
			Update();
			Network.Event(MasterServerEvent.RegistrationSucceeded);
		}

		public static void UnregisterHost()
		{
			if (entry == null) return;
			entry = null;
			Edit(true);
		}

		/// <summary>
		/// The list is read from the local file at once, and HostListReceived is queued for the
		/// next Poll, whereas Unity asks a remote master server.
		/// </summary>
		public static void RequestHostList(string gameType)
		{
			List<HostData> l = new List<HostData>();
			foreach (string line in Edit(false))
			{
				string[] f = line.Split('\t');
				if (f[0] == gameType)
					l.Add(new HostData { gameName = f[1], comment = f[2], connectedPlayers = int.Parse(f[3]), playerLimit = int.Parse(f[4]), ip = new[] { f[5] }, port = int.Parse(f[6]) });
			}
			hosts = l.ToArray();
			Network.Event(MasterServerEvent.HostListReceived);
		}

		public static HostData[] PollHostList() { return hosts; }

		internal static void Update()
		{
			if (entry != null) Edit(true);
		}

		// Lines: type, name, comment, connected players, player limit, ip, port, pid. Lines of dead processes are dropped.
		static List<string> Edit(bool write)
		{
			string path = Environment.GetEnvironmentVariable("MASTER_SERVER_FILE") ?? Path.Combine(Path.GetTempPath(), "masterserver-hosts.txt");
			string pid = "\t" + Environment.ProcessId;
			for (int i = 0; ; i++)
			{
				try
				{
					using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
					{
						byte[] b = new byte[fs.Length];
						fs.ReadExactly(b);
						List<string> lines = new List<string>(Encoding.UTF8.GetString(b).Split('\n', StringSplitOptions.RemoveEmptyEntries));
						lines.RemoveAll(l => l.Split('\t').Length != 8 || !int.TryParse(l.Substring(l.LastIndexOf('\t') + 1), out int p) || !Alive(p));
						if (write)
						{
							lines.RemoveAll(l => l.EndsWith(pid));
							// The advertised address is always 127.0.0.1.
							if (entry != null) lines.Add(entry + "\t" + (Network.conns.Count + 1) + "\t" + (Network.maxConns + 1) + "\t127.0.0.1\t" + Network.port + pid);
							fs.SetLength(0);
							fs.Write(Encoding.UTF8.GetBytes(string.Join("", lines.ConvertAll(l => l + "\n"))));
						}
						return lines;
					}
				}
				catch (IOException) when (i < 200) { Thread.Sleep(10); }
			}
		}

		static bool Alive(int pid)
		{
			try
			{
				using (Process p = Process.GetProcessById(pid)) return !p.HasExited;
			}
			catch (Exception) { return false; }
		}
	}
}
