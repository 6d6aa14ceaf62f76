/*
 * Runs the lobby screen shown while the peer is disconnected. Its text fields edit static settings
 * (player name, port, game name, map name, player limit) that stay readable after the lobby is
 * gone. "Start Game" starts a server and registers it with the master server, while "Search Games"
 * asks the master server for hosts and lists each one as a join button. Hosting and joining both
 * end in the matching network callback, which pauses incoming messages and loads the level named
 * by mapName.
 */
using UnityEngine;

public class SimpleNetworkMenu : MonoBehaviour {
	
	public static string playerName = "Unknown Pilot";
	public static string gameName = "My Wings Game";
	public static string mapName = "SimpleDM-Wings";
	public static int playerLimit = 32;
	public static int port = 25024;
	
	private HostData[] hostList;
	/// <summary>
	/// The same string is used to register a host and to request host lists, so only hosts
	/// registered under this exact value are returned.
	/// </summary>
	private string typeName = "4B3289FF";
	
	void Start ()
	{
		Screen.lockCursor = false;
	}
	
   void OnServerInitialized()
    {
        // Incoming network messages are paused so that none are handled while the map level is
        // loading.
        Network.isMessageQueueRunning = false;        
		Application.LoadLevel(mapName);
    }

    void OnConnectedToServer()
    {
        Network.isMessageQueueRunning = false;
        Application.LoadLevel(mapName);
    }
	
    void OnMasterServerEvent(MasterServerEvent eventType)
	{
		if (eventType == MasterServerEvent.HostListReceived) {
			hostList = MasterServer.PollHostList();
			SimpleConsoleController.PrintTextMessage("<b>" + hostList.Length + " game(s)</b> found");
		}
	}
	
	void OnGUI ()
	{
		if (Network.peerType == NetworkPeerType.Disconnected)
		{
			GUI.Label(new Rect(10, 100, 100, 20), "Player Name:");
			playerName = GUI.TextField(new Rect(150, 100, 200, 20), playerName);
			GUI.Label(new Rect(360, 100, 100, 20), "Port:");
			// TryParse writes 0 into port when the text is not a number, so clearing the field
			// sets the port to 0.
			int.TryParse(GUI.TextField(new Rect(450, 100, 200, 20), port.ToString()), out port);
			
			GUI.Label(new Rect(10, 125, 100, 20), "Game Name:");
			gameName = GUI.TextField(new Rect(150, 125, 200, 20), gameName);
			GUI.Label(new Rect(360, 125, 100, 20), "Map Name:");
			mapName = GUI.TextField(new Rect(450, 125, 200, 20), mapName);						
			GUI.Label(new Rect(660, 125, 100, 20), "Player Limit:");
			int.TryParse(GUI.TextField(new Rect(750, 125, 200, 20), playerLimit.ToString()), out playerLimit);						
						
			if (GUI.Button(new Rect(10, 150, 120, 25), "Start Game"))
			{
				// The first argument is the number of connections besides the host, so a limit of
				// 32 allows 31 clients. NAT is used when the machine has no public address.
				Network.InitializeServer(playerLimit - 1, port, !Network.HavePublicAddress());
				// The map name is stored as the host's comment, which the join list below reads
				// back as the map.
				MasterServer.RegisterHost(typeName, gameName, mapName);
			}
			if (GUI.Button(new Rect(150, 150, 120, 25), "Search Games"))
			{
				SimpleConsoleController.PrintTextMessage("Searching for games...");
				MasterServer.RequestHostList(typeName);
			}
			
			// hostList stays null until the first HostListReceived event, so no join buttons are
			// drawn before a search.
			if (hostList != null) {
				for (var i=0; i<hostList.Length; ++i) {
					if (GUI.Button(new Rect(10, 200 + 25 * i, 940, 25), 
						hostList[i].gameName + " (Map: " + hostList[i].comment + ") (" +	hostList[i].connectedPlayers + "/" + hostList[i].playerLimit + " players)")) {
							// The host's map is copied into mapName so that OnConnectedToServer
							// loads the same level the server loaded.
							mapName = hostList[i].comment;
							Network.Connect(hostList[i]);
					}
				}
			}
		}
	}
}
