/*
 * Runs the server side of the multiplayer mode. Clients register by RPC, and the server keeps a
 * list of MPPlayer records. It builds physics puppets for players at random 'SpawnPoint' objects,
 * stores their steering and throttle input, spawns projectiles on request, and tells clients by
 * RPC what to show. Each incoming client RPC finds its record by matching the sender's
 * NetworkPlayer against the list. A player moves from Observing to Playing when SpawnPlayer builds
 * a puppet, and back to Observing in KillAPlayer.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(NetworkView))]
public class MPServer : MonoBehaviour
{
	/// <summary>
	/// Caps the on-screen log; at 15 pixels per line starting at y = 10, the last kept line (index
	/// 37) is drawn at y = 565.
	/// </summary>
	private int MAX_DEBUG_TEXT_LINES = 38;
	
	private List<MPPlayer> players;
	private GameObject[] spawnPointList;
	
	private List<string> debugText;
	private Transform puppetContainer;
	
	private void Start()
	{
		if(!networkView)
		{
			Debug.LogError("Failed to find required NetworkView component.");
		}
		
		// The server's own view carries only RPCs; each puppet gets its own view with unreliable
		// state sync in SpawnPlayer.
		networkView.observed = null;
		networkView.stateSynchronization = NetworkStateSynchronization.Off;
		
		players = new List<MPPlayer>();
		
		spawnPointList = GameObject.FindGameObjectsWithTag("SpawnPoint");
		
		if(spawnPointList.Length <= 0)
		{
			Debug.LogError("Failed to create spawn point list, are there any spawn points in the map with the 'SpawnPoint' tag?");
		}
		
		// Parent for every puppet built in SpawnPlayer, so they stay grouped under one object in
		// the hierarchy.
		puppetContainer = new GameObject("Puppet Container").transform;
		
		
		// Must exist before PrintDebugText is first called, which happens on the next line.
		debugText = new List<string>();
		PrintDebugText("Server '" + MPServerConfig.serverName + "' running on map '" + MPServerConfig.mapName + "'");
	}
	
	private void OnGUI()
	{
		for(int i = 0; i < debugText.Count; i++)
		{
			GUI.Label(new Rect(10, 10 + 15 * i, Screen.width - 20, 25), debugText[i]);
		}
		
		// Network.connections counts the connected clients, shown here against the configured
		// maximum.
		GUI.Label(new Rect(Screen.width - 145, 10, 150, 25), Network.connections.Length + "/" + MPServerConfig.maxPlayers + " players connected");
	}
	
	public void PrintDebugText(string line)
	{
		debugText.Add(line);
		
		// Drops the oldest lines first, so only the newest 38 remain.
		while(debugText.Count > MAX_DEBUG_TEXT_LINES)
		{
			debugText.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Returns the smallest id from 0 up that no registered player uses; with 0 and 1 taken it
	/// checks 0, then 1, and stops at 2. When every id below maxPlayers is taken, the loop ends and
	/// maxPlayers itself is returned.
	/// </summary>
	private int GenerateUniquePlayerID()
	{
		int id = 0;
		
		while(id < MPServerConfig.maxPlayers)
		{
			bool found = true;
			
			foreach(MPPlayer player in players)
			{
				if(player.id == id)
				{
					found = false;
					break;
				}
			}
			
			if(!found)
			{
				id++;
			}
			else
			{
				break;
			}
		}
		
		
		return id;
	}
	
	/// <summary>
	/// Unity calls this on the server when a client drops, and it goes through the same removal
	/// path as the client-sent RPC.
	/// </summary>
	private void OnPlayerDisconnected(NetworkPlayer player)
	{
		UnregisterPlayer(player, "disconnected");
	}
	
	/// <summary>
	/// Every player gets one RPC. The dead one receives Kill and is reset to Observing with armor
	/// 100, so a later spawn request passes the state check again. Everyone else receives
	/// KillOtherPlayer naming the dead player.
	/// </summary>
	public void KillAPlayer(NetworkPlayer deadPlayer)
	{
		foreach(MPPlayer player in players)
		{
			if(player.networkPlayer == deadPlayer)
			{
				networkView.RPC("Kill", player.networkPlayer);
				player.state = MPPlayer.State.Observing;
				player.armor = 100;
			}
			else
			{
				networkView.RPC("KillOtherPlayer", player.networkPlayer, deadPlayer);
			}
		}
	}
	
	
	/*
	 * 
	 *  CLIENT RPCs
	 * 
	 */
	
	
	
	[RPC]
	private void RegisterPlayer(string name, NetworkMessageInfo info)
	{
		// The sender's NetworkPlayer becomes the key every later RPC uses to find this record.
		MPPlayer newPlayer = new MPPlayer(GenerateUniquePlayerID(), info.sender, name);
		
		players.Add(newPlayer);
		PrintDebugText("New player connected: '" + newPlayer.name + "' (ID: " + newPlayer.id + ")");
		
		// Only the newcomer is told about puppets already in play, so it can create them; players
		// still Observing have no puppet to announce.
		foreach(MPPlayer player in players)
		{
			if(player.networkPlayer != info.sender)
			{
				if(player.state == MPPlayer.State.Playing)
				{
					NetworkView puppetNetworkView = player.puppet.GetComponent<NetworkView>();
					
					if(puppetNetworkView)
					{
						networkView.RPC("SpawnOtherPlayer", info.sender, puppetNetworkView.viewID);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only the first record matching the NetworkPlayer is removed, along with its puppet on the
	/// network.
	/// </summary>
	[RPC]
	private void UnregisterPlayer(NetworkPlayer networkPlayer, string reason)
	{
		foreach(MPPlayer player in players)
		{
			if(player.networkPlayer == networkPlayer)
			{
				if(player.puppet)
				{
					Network.Destroy(player.puppet.gameObject);
				}
				
				// Removing inside foreach is allowed here only because the loop breaks right
				// after; continuing would make the enumerator throw.
				players.Remove(player);
				PrintDebugText("Player '" + player.name + "' (ID: " + player.id + ") has left the game (reason: " + reason + ")");
				break;
			}
		}
	}
	
	/// <summary>
	/// One view ID is allocated up front so the puppet, the owner's SpawnUs and the others'
	/// SpawnOtherPlayer all refer to the same view.
	/// </summary>
	[RPC]
	private void SpawnPlayer(NetworkMessageInfo info)
	{
		Transform spawnPointTransform = null;
		NetworkViewID playerPuppetViewID = Network.AllocateViewID();
		
		foreach(MPPlayer player in players)
		{
			if(player.networkPlayer == info.sender)
			{
				// Ignores the request if the player already has a puppet, so repeated requests
				// don't build duplicates.
				if(player.state != MPPlayer.State.Observing)
				{
					return;
				}
				
				// Random.Range with int arguments excludes the upper bound, so with 4 spawn points
				// the index is 0 to 3.
				int spawnPointNumber = Random.Range(0, spawnPointList.Length);
				spawnPointTransform = spawnPointList[spawnPointNumber].transform;
				if(!spawnPointTransform)
				{
					Debug.LogError("Failed to get random spawn point from list (size: " + spawnPointList.Length + ")");
				}
				
				GameObject playerPuppet = new GameObject("Player '" + player.name + "' (ID: " + player.id + ")");
				playerPuppet.transform.position = spawnPointTransform.position;
				playerPuppet.transform.rotation = spawnPointTransform.rotation;
				
				player.puppet = playerPuppet.transform;
				playerPuppet.transform.parent = puppetContainer;
				
				
				MPPlayerPuppetController playerPuppetController = playerPuppet.AddComponent<MPPlayerPuppetController>();
				playerPuppetController.server = this;
				playerPuppetController.player = player;
				
				
				// The view takes the preallocated ID so clients can bind their copy to this
				// puppet's transform updates.
				NetworkView playerPuppetNetworkView = playerPuppet.AddComponent<NetworkView>();
				playerPuppetNetworkView.observed = playerPuppet.transform;
				playerPuppetNetworkView.stateSynchronization = NetworkStateSynchronization.Unreliable;
				playerPuppetNetworkView.viewID = playerPuppetViewID;
				
				
				Rigidbody playerPuppetBody = playerPuppet.AddComponent<Rigidbody>();
				playerPuppetBody.mass = 0.01728f;
				playerPuppetBody.drag = 35.0f;
				playerPuppetBody.angularDrag = 45.0f;
				playerPuppetBody.useGravity = false;
				playerPuppetBody.isKinematic = false;
				playerPuppetBody.interpolation = RigidbodyInterpolation.None;
				playerPuppetBody.collisionDetectionMode = CollisionDetectionMode.Continuous;
				
				SphereCollider playerPuppetCollider = playerPuppet.AddComponent<SphereCollider>();
				playerPuppetCollider.radius = 4.3875f;
				
				
				// The owner learns its puppet's view ID here, and the state becomes Playing only
				// after the puppet is fully built.
				networkView.RPC("SpawnUs", info.sender, playerPuppetViewID);
				
				player.state = MPPlayer.State.Playing;
				
				PrintDebugText("Spawning player '" + player.name + "' (ID: " + player.id + ") at spawn point " + spawnPointNumber);
			}
		}
		
		// Runs after the search and tells every other player to create the new puppet.
		foreach(MPPlayer player in players)
		{
			if(player.networkPlayer != info.sender)
			{
				networkView.RPC("SpawnOtherPlayer", player.networkPlayer, playerPuppetViewID);
			}
		}
	}
	
	[RPC]
	private void SendSteering(float yaw, float pitch, NetworkMessageInfo info)
	{
		foreach(MPPlayer player in players)
		{
			if(player.networkPlayer == info.sender)
			{
				// Input is stored on the record only while a puppet exists; the puppet's
				// controller was handed this same record in SpawnPlayer.
				if(player.puppet != null)
				{
					player.steeringYaw = yaw;
					player.steeringPitch = pitch;
				}
				
				break;
			}
		}
	}
	
	[RPC]
	private void SendThrottle(int throttlePressed, int brakesPressed, NetworkMessageInfo info)
	{
		foreach(MPPlayer player in players)
		{
			if(player.networkPlayer == info.sender)
			{
				if(player.puppet != null)
				{
					// A 1 means pressed; any other value counts as released.
					player.throttleButtonDown = (throttlePressed == 1);
					player.brakeButtonDown = (brakesPressed == 1);
				}
				
				break;
			}
		}
	}
	
	[RPC]
	private void SendShootRequest(NetworkMessageInfo info)
	{
		bool shoot = false;
		NetworkViewID weaponNetworkViewID = Network.AllocateViewID();
		
		foreach(MPPlayer player in players)
		{
			// A projectile is built only for the sender's record, with a live puppet and a
			// cooldown at or below zero.
			if(player.networkPlayer == info.sender && player.puppet != null && player.weaponCooldown <= 0.0f)
			{
				GameObject projectile = new GameObject("Projectile from '" + player.name + "' (ID: " + player.id + ")");
				projectile.transform.position = player.puppet.position;
				projectile.transform.rotation = player.puppet.rotation;
				projectile.tag = "Weapon";
				
				MPProjectilePuppetController projectileController = projectile.AddComponent<MPProjectilePuppetController>();
				projectileController.damage = 10.0f;
				projectileController.owner = player.networkPlayer;
				
				NetworkView projectileNetworkView = projectile.AddComponent<NetworkView>();
				projectileNetworkView.observed = projectile.transform;
				projectileNetworkView.stateSynchronization = NetworkStateSynchronization.Unreliable;
				projectileNetworkView.viewID = weaponNetworkViewID;
				
				
				BoxCollider projectileCollider = projectile.AddComponent<BoxCollider>();
				projectileCollider.isTrigger = false;
				// The box is 20 long on local z and centred 6 ahead, so it spans from 4 behind the
				// projectile's origin to 16 ahead.
				projectileCollider.center = new Vector3(0.0f, 0.0f, 6.0f);
				projectileCollider.size = new Vector3(0.5f, 0.5f, 20.0f);
				
				// Sets one second of cooldown, and the break ensures only one projectile per
				// request.
				player.weaponCooldown = 1.0f;
				shoot = true;
				break;
			}
		}
		
		// With an unknown sender, no puppet or a running cooldown, nothing is broadcast.
		if(!shoot)
		{
			return;
		}
		
		// Every player, the shooter included, is told to spawn the projectile.
		foreach(MPPlayer player in players)
		{
			networkView.RPC("SpawnProjectile", player.networkPlayer, weaponNetworkViewID);
		}
	}
	
	
	/*
	 * 
	 *  CLIENT RPC STUBS
	 * 
	 */
	
	
	
	[RPC]
	private void SpawnUs(NetworkViewID networkViewID) {}
	
	/// <summary>
	/// These empty declarations give the names passed to networkView.RPC above a matching method on
	/// this component; the calls themselves are sent to clients.
	/// </summary>
	[RPC]
	private void SpawnOtherPlayer(NetworkViewID networkViewID) {}
	
	[RPC]
	private void SpawnProjectile(NetworkViewID networkViewID) {}
	
	[RPC]
	private void Kill() {}
	
	[RPC]
	private void KillOtherPlayer(NetworkPlayer player) {}
}
