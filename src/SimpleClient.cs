/*
 * Reports client connection events in the chat console. On start it broadcasts a join message to
 * all peers, and on a failed connection or disconnect it prints a local message, wording a lost
 * connection differently from a normal leave. Each handler does nothing unless this peer is a
 * client.
 */
using UnityEngine;

public class SimpleClient : MonoBehaviour
{
	private void Start()
	{
		if(!Network.isClient) { return; }
		
		networkView.RPC("ShowTextMessage", RPCMode.All, "<b>" + SimpleNetworkMenu.playerName + "</b> has joined the game.");
	}

	private void OnFailedToConnect()
	{
		if(!Network.isClient) { return; }
		
		SimpleConsoleController.PrintTextMessage("<b>Failed</b> to connect to the server.");
	}

	private void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		if(!Network.isClient) { return; }
		
		if(info == NetworkDisconnection.LostConnection)
		{
			SimpleConsoleController.PrintTextMessage("You were <b>disconnected</b> from the server.");
		}
		else
		{
			SimpleConsoleController.PrintTextMessage("You <b>left</b> the game.");
		}
	}
}
