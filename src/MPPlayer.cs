using UnityEngine;

/// <summary>
/// Server-side record of one player, holding the ship state the puppet controller reads and
/// updates.
/// </summary>
public class MPPlayer
{
	public enum State
	{
		Observing,		//Client is looking at the game without being involved in it
		Playing,		//Player is actually being present in the world and during the actual game
	}
	
	public int id;
	public NetworkPlayer networkPlayer;
	public string name;

	public Transform puppet;
	public State state;
	public int kills, deaths;
	
	public float speed;
	public float targetSpeed;
	public bool throttleButtonDown;
	public bool brakeButtonDown;
	public float steeringYaw;
	public float steeringPitch;
    public float armor;
	public float weaponCooldown;
	
	public MPPlayer( int id, NetworkPlayer networkPlayer, string name )
	{
		this.id = id;
		this.networkPlayer = networkPlayer;
		this.name = name;
		
		this.puppet = null;
		this.state = State.Observing;
		this.kills = this.deaths = 0;
		
		this.speed = this.targetSpeed = 0f;
		this.throttleButtonDown = this.brakeButtonDown = false;
		this.steeringYaw = this.steeringPitch = 0f;
        
		// Armor starts at 100; the weapon cooldown starts at one second and counts down to zero.
		this.armor = 100;
		this.weaponCooldown = 1f;
	}
}
