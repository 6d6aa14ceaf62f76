/*
 * Plain record pairing a player name and network identity with kill and death counts that both
 * start at zero.
 */
using UnityEngine;

public class SimplePlayerInfo {
	
	public string name;
	public NetworkPlayer networkPlayer;
	public int kills;
	public int deaths;
	
	public SimplePlayerInfo (string name, NetworkPlayer networkPlayer)
	{
		this.name = name;
		this.networkPlayer = networkPlayer;
		this.kills = 0;
		this.deaths = 0;
	}
}
