/*
 * Starts a dedicated MP-FaceOff server and client-lobby clients as separate host processes sharing
 * one master server file per test. Server and Client return only once the level has loaded, so
 * each test starts with everyone in the arena.
 */
using System.IO;
using Xunit;

// A dedicated server and its clients, each a host process.
public class DedicatedTests
{
	static HostProcess Server(string hostList)
	{
		HostProcess server = new HostProcess("MPServerConfig", hostList);
		server.Send("set Server Name Arena", "set Your port " + HostProcess.FreePort(), "button Start Server").WaitFor("Loaded level MP-FaceOff");
		return server;
	}

	static HostProcess Client(string hostList, string name)
	{
		HostProcess client = new HostProcess("MPClientLobby", hostList);
		// Refresh is sent once, then "gui" repeats until the server's button shows up in the list.
		client.Send("set Your Name " + name, "button Refresh").WaitFor("Button \"Arena (Map: MP-FaceOff)", "gui");
		client.Send("button Arena").WaitFor("Loaded level MP-FaceOff");
		return client;
	}

	[Fact]
	public void StartedServerRegistersAndLogsItsServerLineAndAJoin()
	{
		string hostList = Path.GetTempFileName();
		using(HostProcess server = Server(hostList))
		{
			server.WaitFor("Label \"Server 'Arena' running on map 'MP-FaceOff'\"", "gui");
			server.WaitFor("\"0/10 players connected\"");
			using(HostProcess client = Client(hostList, "Ann"))
			{
				server.WaitFor("New player connected: 'Ann' (ID: 0)", "gui");
				server.WaitFor("\"1/10 players connected\"", "gui");
			}
		}
	}

	[Fact]
	public void ClientJoinsSpawnsFliesIsShotDownAndSpawnsAgain()
	{
		string hostList = Path.GetTempFileName();
		using(HostProcess server = Server(hostList), ann = Client(hostList, "Ann"))
		{
			// Positions print with one decimal, so "150.0) rotation" marks the spawn point's last
			// coordinate.
			string spawned = ann.Send("key B", "wait 1", "show ShipRoot").WaitFor("ShipRoot active");
			Assert.Contains("150.0) rotation", spawned);
			// A short burst of throttle, then the brake: the ship stays on the line between the spawn points, where Bob fires.
			ann.Send("hold Mouse1", "hold W", "wait 0.3", "release W", "hold S", "wait 1.5", "release S", "wait 0.1", "release Mouse1", "show ShipRoot");
			// After the throttle and the brake, the ship must have left that spawn coordinate.
			Assert.DoesNotContain("150.0) rotation", ann.WaitFor("ShipRoot active"));
			using(HostProcess bob = Client(hostList, "Bob"))
			{
				bob.Send("key B", "wait 1", "hold Mouse1", "hold Mouse0");
				// The cockpit disappearing means Ann was shot down; the show command repeats until
				// then.
				ann.WaitFor("No object named Cockpit", "show Cockpit");
				bob.Send("release Mouse0").WaitFor("No object named Other Player", "show Other Player");
				ann.Send("key B").WaitFor("Cockpit active", "show Cockpit");
				server.WaitFor("Player 'Ann' (ID: 0) has died", "gui");
			}
		}
	}
}
