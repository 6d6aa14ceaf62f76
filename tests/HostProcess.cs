// Test helper: runs the built host (Host.dll next to the tests) as a separate process, writes it command lines and waits for its output.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public sealed class HostProcess : IDisposable
{
	readonly Process process;
	readonly List<string> lines = new List<string>();
	readonly string hostList;
	int seen;

	// A free port on this machine, for one test's game.
	public static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	// Starts `dotnet Host.dll LEVEL`; the processes of one test share its master server file (hostList, e.g. Path.GetTempFileName()).
	public HostProcess(string level, string hostList)
	{
		this.hostList = hostList;
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.ArgumentList.Add(level);
		info.Environment["MASTER_SERVER_FILE"] = hostList;
		process = new Process { StartInfo = info };
		process.OutputDataReceived += (sender, e) =>
		{
			if(e.Data == null) return;
			lock(lines) { lines.Add(e.Data); Monitor.PulseAll(lines); }
		};
		process.Start();
		process.BeginOutputReadLine();
	}

	public HostProcess Send(params string[] commands)
	{
		foreach(string command in commands) process.StandardInput.WriteLine(command);
		process.StandardInput.Flush();
		return this;
	}

	// The next output line (after the last one found) containing text; `repeat` (e.g. "gui") is sent every half second meanwhile.
	public string WaitFor(string text, string repeat = null, int seconds = 30)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		lock(lines)
			for(;;)
			{
				for(; seen < lines.Count; seen++)
					if(lines[seen].Contains(text)) return lines[seen++];
				if(DateTime.UtcNow > end) Assert.Fail("No line with \"" + text + "\" in:\n" + string.Join("\n", lines));
				if(repeat != null) Send(repeat);
				Monitor.Wait(lines, 500);
			}
	}

	public void Dispose()
	{
		process.Kill(true);
		process.WaitForExit();
		process.Dispose();
		File.Delete(hostList);
	}
}
