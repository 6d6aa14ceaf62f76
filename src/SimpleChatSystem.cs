using UnityEngine;

// Simple chat window based on the client username and a text message.
public class SimpleChatSystem : MonoBehaviour {
	
	private bool isTyping;
	private string message; 
	private float cursorBlinkTimer;
	
	// Called when the object becomes enabled and active
	private void Start()
	{
		isTyping = false;
		message = string.Empty;
		cursorBlinkTimer = 0.0f;
	}
	
	// Called on every frame
	private void Update()
	{
		if(Network.peerType == NetworkPeerType.Disconnected)
			return;
		
		// When return key is pressed
		if(Input.GetKeyUp(KeyCode.Return))
		{
			// Show player username and message
			if(isTyping && message.Length > 0)
			{
				// RPCMode.All includes the sender, so your own line shows up through the same path
				// as everyone else's.
				networkView.RPC("ShowTextMessage", RPCMode.All, "<b>" + SimpleNetworkMenu.playerName + "</b>: " + message);
				message = string.Empty;
			}
			
			// Return opens typing, and the next Return sends the message and closes it. An empty
			// message just closes typing.
			isTyping = !isTyping;
			cursorBlinkTimer = 0.0f;
		}
		// Record input from the keyboard
		else if(isTyping)
		{
			char c;
			foreach(char i in Input.inputString)
			{
				c = i;
				
				// Backspace removes the last character. Newlines are skipped because Return is
				// handled above.
				if(c == "\b"[0])
				{
					if(message.Length > 0)
					{
						message = message.Substring(0, message.Length - 1);						
					}
				}
				else if(c != "\n"[0] && c != "\r"[0])
				{
					message += c;
				}
			}
			
			cursorBlinkTimer += Time.deltaTime;
		}
	}
	
	// Called when GUI rendering
	private void OnGUI()
	{
		if(Network.peerType == NetworkPeerType.Disconnected || !isTyping)
			return;
		
		GUI.Box(new Rect(5.0f, Screen.height / 2 - 5, 300.0f, 30.0f), string.Empty);
		// The cursor toggles every 0.2 s. For example, at t = 0.3 s, (int)(1.5) % 2 = 1, so it is
		// hidden.
		GUI.Label(new Rect(10.0f, Screen.height / 2, Screen.width - 10, 25), ">: " + message + (((int) (cursorBlinkTimer * 5) % 2 == 0) ? "|" : string.Empty));
	}
}
