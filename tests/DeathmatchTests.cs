/*
 * Runs the lobby as separate host processes that share one temporary master server file, so a game
 * one hosts is listed by the others. Each step sends commands, then waits for a matching output
 * line, often repeating "gui" for fresh GUI dumps; a missed wait fails the test.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DeathmatchTests
{
	[Fact]
	public void HostingRegistersTheGameAndSearchListsAndJoinsIt()
	{
		string hostList = Path.GetTempFileName();
		// The joiner searches before anyone hosts, so the first list must be empty; after the host
		// starts on a free port, the second search must list its one game at 1/32 players.
		using(HostProcess host = new HostProcess("SimpleMultiplayerLobby", hostList), joiner = new HostProcess("SimpleMultiplayerLobby", hostList))
		{
			joiner.Send("button Search Games").WaitFor("Searching for games...", "gui");
			joiner.WaitFor("<b>0 game(s)</b> found", "gui");
			host.Send("set Port " + HostProcess.FreePort(), "button Start Game").WaitFor("Loaded level SimpleDM-Wings");
			joiner.Send("button Search Games").WaitFor("<b>1 game(s)</b> found", "gui");
			joiner.Send("button My Wings Game (Map: SimpleDM-Wings) (1/32 players)").WaitFor("Loaded level SimpleDM-Wings");
		}
	}

	[Fact]
	public void ArrivalChatAndShipReachThePeerAndAShotDownPlayerIsScoredOnBoth()
	{
		string hostList = Path.GetTempFileName();
		using(HostProcess alice = new HostProcess("SimpleMultiplayerLobby", hostList), bob = new HostProcess("SimpleMultiplayerLobby", hostList))
		{
			alice.Send("set Player Name Alice", "set Port " + HostProcess.FreePort(), "button Start Game").WaitFor("Loaded level SimpleDM-Wings");
			// The half-second wait lets the search result arrive before the game's button is
			// pressed.
			bob.Send("set Player Name Bob", "button Search Games", "wait 0.5", "button My Wings Game").WaitFor("Loaded level SimpleDM-Wings");
			alice.WaitFor("<b>Bob</b> has joined the game.", "gui");
			bob.Send("key Return", "wait 0.1", "type hello", "wait 0.1", "key Return");
			alice.WaitFor("<b>Bob</b>: hello", "gui");
			bob.Send("mouse 960 540", "button Boomslang");
			alice.WaitFor("pilotName = Bob", "show Other Ship");
			alice.Send("mouse 960 540", "button Boomslang");
			// Bob flies off ahead of or toward Alice (two spawn points face each other); her guns catch him.
			bob.Send("wait 0.5", "hold W");
			alice.Send("wait 0.5", "hold Mouse0");
			bob.WaitFor("Killer for ship 'Bob' = 'Alice'");
			alice.Send("release Mouse0");
			// Holding Tab on each peer must bring up a GUI label "1" at x 300, so the result
			// reaches both.
			foreach(HostProcess peer in new[] { alice, bob }) peer.Send("hold Tab").WaitFor("Label \"1\" (300,", "gui");
			// A player who joins later gets Alice's ship, but neither Bob's shot-down one nor her past muzzle flashes.
			using(HostProcess cy = new HostProcess("SimpleMultiplayerLobby", hostList))
			{
				cy.Send("set Player Name Cy", "button Search Games", "wait 0.5", "button My Wings Game").WaitFor("Loaded level SimpleDM-Wings");
				cy.WaitFor("pilotName = Alice", "show Other Ship");
				// WaitFor returns the reply to show, which must say that no muzzle flash exists.
				Assert.StartsWith("No object", cy.Send("wait 1", "show Muzzle Flash(Clone)").WaitFor("Muzzle Flash(Clone)"));
			}
		}
	}

	// A bolt fired from a ship turned sideways keeps its heading through its random roll.
	[Fact]
	public void BoltFromASidewaysShipFliesWhereItIsAimed()
	{
		// Seeding the shared generator makes the bolt's random roll the same in every run.
		UnityEngine.Random.rng = new System.Random(4);
		new Harness("SimpleDM-Wings");
		GameObject bolt = GameObject.Find("Manager").GetComponent<SimpleMissionManager>().shipPrefabs[0].GetComponentInChildren<SimpleWeaponController>().projectilePrefab;
		// Yaw 90 turns forward (0,0,1) into (1,0,0), so the bolt must still point along +x within
		// a tenth of a degree.
		Transform fired = ((GameObject)Object.Instantiate(bolt, Vector3.zero, Quaternion.Euler(0, 90, 0))).transform;
		Assert.True(Vector3.Angle(fired.forward, Vector3.right) < 0.1f);
	}
}
