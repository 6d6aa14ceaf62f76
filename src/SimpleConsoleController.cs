/*
 * Keeps a static queue of console messages drawn top-down every frame. Entries come from anywhere
 * through the static Print methods, or from other peers through two RPCs. One shared timer handles
 * expiry: each new message resets it to 5 seconds, and when it runs out the oldest message is
 * removed and the timer restarts at 3. Start must run before any Print call, since it creates the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

internal class KillMessage : Message {
	
	private string killer;
	private string victim;
	private Texture2D killTexture;
	
	public KillMessage(string killer, string victim, Texture2D killTexture)
	{
		this.killer = killer;
		this.victim = victim;
		this.killTexture = killTexture;
	}
	
	/// <summary>
	/// Each kill entry takes one 22-pixel row: killer name, a 5-pixel gap, a 15-wide icon, then the
	/// victim starting 25 pixels after the killer's width.
	/// </summary>
	public void Print(int row)
	{
		// Kills
		Vector2 killerSize = GUI.skin.label.CalcSize(new GUIContent("<b>" + killer + "</b>"));
		GUI.Label(new Rect(10, 5 + row * 22, killerSize.x, killerSize.y), "<b>" + killer + "</b>");
		
		// Kill texture
		GUI.DrawTextureWithTexCoords(new Rect(10 + killerSize.x + 5, 5 + row * 22, 15, 20), killTexture, new Rect(5f/6, 0, 1f/6, 1f/3));
		
		// Deads
		Vector2 victimSize = GUI.skin.label.CalcSize(new GUIContent("<b>" + victim + "</b>"));
		GUI.Label(new Rect(10 + killerSize.x + 25, 5 + row * 22, victimSize.x, victimSize.y), "<b>" + victim + "</b>");
	}
}
public class SimpleConsoleController : MonoBehaviour {
	
	public static Texture2D killTexture;
	
	private static List<Message> messages;
	private static float timer;
	
	public static void PrintTextMessage(string text)
	{
		messages.Add(new TextMessage(text));
		timer = 5.0f;
	}
	
	public static void PrintKillMessage(string killer, string victim)
	{
		messages.Add(new KillMessage(killer, victim, killTexture));
		timer = 5.0f;
	}
	
	// Called when the object becomes enabled and active
	private void Start()
	{
		messages = new List<Message>();
		timer = 0.0f;
	}
	
	// Called on every frame
	private void Update()
	{
		if(messages.Count > 0)
		{
			if(timer > 0.0f)
			{
				timer -= Time.deltaTime;
			}
			else
			{
				// With three messages added at once and no more arriving, they disappear at about
				// 5, 8 and 11 seconds.
				messages.Remove(messages[0]);
				timer = 3.0f;
			}
		}
	}
	
	// Called when GUI rendering
	private void OnGUI()
	{
		for(int i = 0; i < messages.Count; i++)
		{	
			messages[i].Print(i);
		}
	}
	
	[RPC]
	private void ShowTextMessage(string text) { PrintTextMessage(text); }
	
	[RPC]
	private void ShowKillMessage(string killer, string victim) { PrintKillMessage(killer, victim); }
}
