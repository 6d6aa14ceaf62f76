/*
 * Handles connection events on the manager object. At start, a server announces its own player as
 * joined. A client prints why it was disconnected. When a player leaves, the server announces it,
 * unregisters that player's info and clears the player's buffered RPCs and network objects.
 */
using UnityEngine;

public class SimpleServer : MonoBehaviour {
	
	[HideInInspector]
	public SimpleMissionManager missionManager;
	
	void Start () {
		if (!Network.isServer)
			return;
		networkView.RPC("ShowTextMessage", RPCMode.All,  "<b>" + SimpleNetworkMenu.playerName + "</b> has joined the game.");
	}

	void OnDisconnectedFromServer (NetworkDisconnection info) {
		// These messages are for a client; a server that shuts down prints neither.
		if (Network.isServer)
			return;

		if (info == NetworkDisconnection.LostConnection)
			SimpleConsoleController.PrintTextMessage("Your server <b>dropped</b>.");
		else
			SimpleConsoleController.PrintTextMessage("You <b>left</b> the game.");
	}
	
	void OnPlayerDisconnected (NetworkPlayer player) {
		foreach (SimplePlayerInfo playerInfo in missionManager.playerInfoList) {
			if (playerInfo.networkPlayer == player) {
				networkView.RPC("ShowTextMessage", RPCMode.All, "<b>" + playerInfo.name + "</b> has left the game.");
				// Buffered, so players who join later also drop this entry.
				networkView.RPC("UnregisterPlayerInfo", RPCMode.AllBuffered, playerInfo.name);
				
				// Runs after both RPCs are sent; it clears the leaving player's buffered RPCs and
				// then destroys the objects that player owned.
				Network.RemoveRPCs(player);
				Network.DestroyPlayerObjects(player);
				// Stops at the first matching entry, so only one player info is handled.
				break;
			}
		}
	}
}
