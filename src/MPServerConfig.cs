/*
 * Shows a config window while disconnected, where the server name, map and port are edited, then
 * starts a server and registers it with the master server. Name, map and player limit are static
 * so MPServer can read them after the scene changes. Once the server is initialized, the map scene
 * is loaded with the message queue paused.
 */
using UnityEngine;

public class MPServerConfig : MonoBehaviour
{
	private Rect windowRect = new Rect(0, 0, 640, 400);
	private int port = 25024;
	/// <summary>
	/// Game type string passed to MasterServer.RegisterHost together with the server name and map.
	/// </summary>
	private string typeName = "4B3289FF";
	
	[HideInInspector]
	public static string serverName = "Server Name";
	[HideInInspector]
	public static string mapName = "MP-FaceOff";
	[HideInInspector]
	public static int maxPlayers = 10;
	
	private void OnGUI()
	{
		if(Network.peerType == NetworkPeerType.Disconnected)
		{
			windowRect = GUI.Window(0, windowRect, DrawServerConfigWindow, "Server Config");
		}
		else if(Network.peerType == NetworkPeerType.Server)
		{
			GUI.Label(new Rect(10, 10, Screen.width, 25), "Loading...");
		}
	}
	
	private void OnServerInitialized()
	{
		// Pausing the queue holds incoming network messages so none are handled while the map
		// scene loads.
		Network.isMessageQueueRunning = false;
        Application.LoadLevel(mapName);
    }
	
	private void DrawServerConfigWindow(int windowID)
	{
		//Server name
		GUI.Label(new Rect(10, 25, 100, 20), "Server Name:");
		serverName = GUI.TextField(new Rect(110, 25, 150, 20), serverName);
		
		//map name
		GUI.Label(new Rect(windowRect.width / 2, 25, 70, 20), "Map:");
		mapName = GUI.TextField(new Rect(windowRect.width / 2 + 100, 25, 150, 20), mapName);
		
		//port
		GUI.Label(new Rect(windowRect.width / 2, 50, 70, 20), "Your port:");
		int parsedPort;
		// Text that doesn't parse, including an empty field, leaves port unchanged, and the field
		// redraws the old value.
		if(int.TryParse(GUI.TextField(new Rect(windowRect.width / 2 + 100, 50, 150, 20), port.ToString()), out parsedPort))
		{
			port = parsedPort;
		}
		
		if(GUI.Button(new Rect(windowRect.width - 150, windowRect.height - 35, 140, 25), "Start Server"))
		{
			// The connection count is maxPlayers - 1, so the default 10 allows 9 clients. NAT is
			// used only when the machine has no public address.
			Network.InitializeServer(maxPlayers - 1, port, !Network.HavePublicAddress());
			MasterServer.RegisterHost(typeName, serverName, mapName);
		}
		
		GUI.DragWindow(new Rect(0, 0, windowRect.width, 17));
	}
}
