using UnityEngine;

public class MPClientLobby : MonoBehaviour
{
    [HideInInspector]
	public static string playerName = "Unknown Pilot";

	private HostData[] hostList;
	private string mapName;
	
	private Rect windowRect = new Rect(0f, 0f, 640f, 400f);
	private int port = 25024;	
	private string typeName = "4B3289FF";		//Game type used to find servers in the server browser
	
	private bool refreshingServerList;			

	private void OnMasterServerEvent( MasterServerEvent eventType )
	{
		if (eventType == MasterServerEvent.HostListReceived)
		{
			// The reply to RequestHostList arrives here, and the Refresh button is enabled again.
			hostList = MasterServer.PollHostList();
			refreshingServerList = false;
		}
	}
	
	/// <summary>
	/// Pausing the queue keeps RPCs from arriving before the new level's objects exist; MapBuilder
	/// resumes it in Awake.
	/// </summary>
	private void OnConnectedToServer()
	{	
		//Turn off the message queue until the level is loaded
		Network.isMessageQueueRunning = false;
		
		//Level load on connection. Here your level load will go.
		Application.LoadLevel(mapName);
	}

	private void DrawServerBrowserWindow( int windowID )
	{
		GUI.Label(new Rect(10, 25, 100, 20), "Your Name:"); 
		playerName = GUI.TextField(new Rect(110, 25, 150, 20), playerName);

		GUI.Label(new Rect(windowRect.width/2, 25, 70, 20), "Your Port:");
		int newPort;
		if (int.TryParse(GUI.TextField(new Rect(windowRect.width/2 + 100, 25, 150, 20), port.ToString()), out newPort))
		{
			port = newPort;
		}

		//Draw a list of servers
		if (hostList != null)
		{
			for (int i = 0; i < hostList.Length; i++)
			{
				// Shows one fewer than connectedPlayers, e.g. 3 connected reads 2/playerLimit.
				string serverName = hostList[i].gameName + " (Map: " + hostList[i].comment + ") (" + 
									(hostList[i].connectedPlayers - 1) + "/" + hostList[i].playerLimit + " players)";
				if (GUI.Button(new Rect(10, 60 + 25 * i, windowRect.width - 20, 25), serverName))
				{
					// The map to load comes from the host's comment and is loaded once the
					// connection succeeds.
					mapName = hostList[i].comment;
					Network.Connect(hostList[i]);
				}
			}
		}

		if (refreshingServerList)
        {
            GUI.enabled = false;
        }
		
		if (GUI.Button(new Rect(windowRect.width - 130, windowRect.height - 35, 120, 25), "Refresh"))
		{
			MasterServer.RequestHostList(typeName);
			refreshingServerList = true;
		}
		
		GUI.enabled = true;
		
		// Only the top 17 pixels, the title bar, drag the window.
		GUI.DragWindow(new Rect(0, 0, windowRect.width, 17));
	}		

	private void OnGUI()
	{
		//We only want to draw the server browser when not connected.
		//To return to server browser user will load the level again.
		if (Network.peerType == NetworkPeerType.Disconnected)
		{
			windowRect = GUI.Window(0, windowRect, DrawServerBrowserWindow, "Server Browser");
		}
	}
}
