/*
 * Runs a match on each peer. It keeps a scoreboard filled by buffered RPCs, shows ship choice
 * buttons while observing, and spawns or tears down the local player's ship and cockpit. Ships
 * reach other peers through InstantiateShip with a shared view ID and spawn point index, and each
 * peer builds its own copy. SpawnPlayer and KillPlayer switch missionState and return early in the
 * wrong state. Scoreboard entries are matched by name, so only the first with a given name
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleMissionManager : MonoBehaviour
{
	public enum MissionState { Observing, Playing };
	
	//Input
	[HideInInspector] public List<GameObject> shipPrefabs;
	[HideInInspector] public List<GameObject> cockpitPrefabs;
	[HideInInspector] public MissionState missionState;
	[HideInInspector] public Transform shipContainer;
	[HideInInspector] public GameObject observerCamera;
	[HideInInspector] public List<SimplePlayerInfo> playerInfoList;
	
	private RadarManager radarManager;
	private GameObject cockpit;
	private GameObject playerShip;
	private GameObject[] spawnPointList;
	
	private void Start()
	{
		missionState = MissionState.Observing;
		spawnPointList = GameObject.FindGameObjectsWithTag("SpawnPoint");
		
		// Resumes network message handling so queued RPCs, including buffered ones from earlier
		// peers, are processed now that the scene exists.
		Network.isMessageQueueRunning = true;
		
		playerInfoList = new List<SimplePlayerInfo>();
		
		// AllBuffered runs this here too and replays it for peers that join later, so every
		// scoreboard lists this player.
		networkView.RPC("RegisterPlayerInfo", RPCMode.AllBuffered, SimpleNetworkMenu.playerName, Network.player);
	}
	
	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.F10))
		{
			networkView.RPC("ShowTextMessage", RPCMode.Others, "<b>" + SimpleNetworkMenu.playerName + "</b> has left the game.");
			networkView.RPC("UnregisterPlayerInfo", RPCMode.AllBuffered, SimpleNetworkMenu.playerName);
			// The leave messages above must go out before Disconnect, since nothing can be sent
			// afterwards. RemoveRPCs drops this player's buffered calls so later joiners don't
			// replay them.
			Network.RemoveRPCs(Network.player);
			Network.DestroyPlayerObjects(Network.player);
			if(Network.isServer)
				MasterServer.UnregisterHost();
			
			Network.Disconnect();
			
			Application.LoadLevel("SimpleMultiplayerLobby");
		}
	}
	
	public void SpawnPlayer(int shipType)
	{
		if(missionState != MissionState.Observing)
		{
			return;
		}
		
		// The observer camera stays off while a ship is in play and is switched back on in
		// KillPlayer.
		observerCamera.SetActive(false);
		
		// Create player
		int spawnPointIndex = Random.Range(0, spawnPointList.Length);
		// The index travels with the ship type so other peers place their copy at the same entry
		// of their own spawn point list.
		Transform playerSpawnPoint = spawnPointList[spawnPointIndex].transform;
		cockpit = (GameObject) Instantiate(cockpitPrefabs[shipType]);
		cockpit.name = "Player Cockpit";
		
		// The local ship's NetworkView gets this ID, and InstantiateShip gives the same ID to the
		// remote copies, linking their state.
		NetworkViewID instantiationNetworkViewID = Network.AllocateViewID();
		
		// Create object
		playerShip = (GameObject) Instantiate(shipPrefabs[shipType], playerSpawnPoint.position, playerSpawnPoint.rotation);
		NetworkView playerNetworkView = playerShip.GetComponent<NetworkView>();
		playerNetworkView.viewID = instantiationNetworkViewID;
		playerShip.transform.parent = shipContainer;
		playerShip.name = "Player Ship";
		
		// Set ship component variables
		SimpleShipData data = playerShip.GetComponent<SimpleShipData>();
		data.pilotName = SimpleNetworkMenu.playerName;
		
		// Sent in group 1, so that KillPlayer can drop it from the buffer for players who join later.
		networkView.group = 1;
		networkView.RPC("InstantiateShip", RPCMode.OthersBuffered, shipType, SimpleNetworkMenu.playerName, spawnPointIndex, instantiationNetworkViewID);
		networkView.group = 0;
		
		// Only direct children with a renderer are hidden; the root and deeper descendants keep
		// theirs.
		for(int i = 0; i < playerShip.transform.childCount; i++)
		{
			if(playerShip.transform.GetChild(i).renderer)
				playerShip.transform.GetChild(i).renderer.enabled = false;
		}
		
		// Add Controller
		
		SimplePlayerController playerController = (SimplePlayerController) playerShip.AddComponent("SimplePlayerController");
		
		// These fields are set right after instantiation, before the cockpit's Start runs, which
		// needs shipTransform to find the controller.
		SimpleCockpitController cockpitController = (SimpleCockpitController) cockpit.GetComponent("SimpleCockpitController");
		cockpitController.shipData = (SimpleShipData) playerShip.GetComponent("SimpleShipData");
		cockpitController.shipTransform = playerShip.transform;
		
		networkView.RPC("ShowTextMessage", RPCMode.All, "<b>" + SimpleNetworkMenu.playerName + "</b> entered the battlefield.");
		
		missionState = MissionState.Playing;
	}
	
	public void KillPlayer(string killerName)
	{
		if(missionState != MissionState.Playing)
		{
			return;
		}
		
		// Both counters use AllBuffered, so late joiners replay them after the buffered
		// registrations and reach the same totals.
		networkView.RPC("IncrementPlayerInfoDeaths", RPCMode.AllBuffered, SimpleNetworkMenu.playerName);
		networkView.RPC("IncrementPlayerInfoKills", RPCMode.AllBuffered, killerName);
		
		// Places the observer 80 units back along its current forward from where the ship was,
		// then turns it to face that point.
		observerCamera.transform.position = playerShip.transform.position - observerCamera.transform.forward * 80;
		observerCamera.transform.LookAt(playerShip.transform.position, playerShip.transform.up);
		
		Destroy(cockpit);
		Network.RemoveRPCs(Network.player, 1);
		Network.Destroy(playerShip);
		
		SimpleObserverCameraController.resetCameraMode();
		observerCamera.SetActive(true);
		
		networkView.RPC("ShowKillMessage", RPCMode.All, killerName, SimpleNetworkMenu.playerName);
		
		Debug.Log("Killer for ship '" + SimpleNetworkMenu.playerName + "' = '" + killerName + "'");
		
		missionState = MissionState.Observing;
	}
	
	private void OnGUI()
	{	
		if(Network.peerType == NetworkPeerType.Disconnected)
		{
			return;
		}
		
		if(missionState == MissionState.Observing)
		{
			//Ship selection box
			GUI.Box(new Rect(0, Screen.height - 50, Screen.width, 50), "Join the Game");
			
			//Present all ships
			for(int i = 0; i < shipPrefabs.Count; i++)
			{
				// Buttons sit 170 pixels apart from x = 10, so ship 2 is at x = 350. The same
				// index picks the cockpit prefab, so cockpitPrefabs needs an entry for each ship.
				if(GUI.Button(new Rect(10 + i * 170, Screen.height - 30, 160, 25), shipPrefabs[i].name))
				{
					SpawnPlayer(i);
				}
			}
		}
		
		// While Tab is held, the scoreboard shows rows 25 pixels apart from y = 25, so the
		// 600-high group fits 23 rows, the last at y = 575.
		if(Input.GetKey(KeyCode.Tab))
		{
			GUI.BeginGroup(new Rect(0, 0, 400, 600));
			
			//Header of scoreboard
			GUI.Box(new Rect(0, 0, 400, 20), string.Empty);
			
			GUI.Label(new Rect(10, 0, 290, 20), "Player");
			GUI.Label(new Rect(300, 0, 50, 20), "Kills");
			GUI.Label(new Rect(350, 0, 50, 20), "Deaths");
			
			//Draw information for each player
			for(int i = 0; i < playerInfoList.Count; i++)
			{
				GUI.Box(new Rect(0, 25 + i * 25, 400, 20), string.Empty);
				
				GUI.Label(new Rect(10, 25 + i * 25, 290, 20), playerInfoList[i].name);
				GUI.Label(new Rect(300, 25 + i * 25, 50, 20), string.Empty + playerInfoList[i].kills);
				GUI.Label(new Rect(350, 25 + i * 25, 50, 20), string.Empty + playerInfoList[i].deaths);
			}
			
			GUI.EndGroup();
		}
	}
	
	[RPC]
	private void InstantiateShip(int shipType, string pilotName, int spawnPointIndex, NetworkViewID networkViewID)
	{
		// The arguments come from another peer, so an out-of-range ship type or spawn index is
		// ignored instead of indexing past the lists.
		if(shipType < 0 || shipType >= shipPrefabs.Count || spawnPointIndex < 0 || spawnPointIndex >= spawnPointList.Length)
		{
			return;
		}
		
		GameObject ship = (GameObject) Instantiate(shipPrefabs[shipType], spawnPointList[spawnPointIndex].transform.position, spawnPointList[spawnPointIndex].transform.rotation);
		
		NetworkView shipNetworkView = ship.GetComponent<NetworkView>();
		shipNetworkView.viewID = networkViewID;
		ship.transform.parent = shipContainer;
		ship.name = "Other Ship";
		
		SimpleShipData data = ship.GetComponent<SimpleShipData>();
		data.pilotName = pilotName;
	}

	[RPC]
	private void RegisterPlayerInfo(string name, NetworkPlayer networkPlayer)
	{
		playerInfoList.Add(new SimplePlayerInfo(name, networkPlayer));
	}

	[RPC]
	private void UnregisterPlayerInfo(string name)
	{
		// Removing during foreach works only because the loop breaks immediately after.
		foreach(SimplePlayerInfo playerInfo in playerInfoList)
		{
			if(playerInfo.name == name)
			{
				playerInfoList.Remove(playerInfo);
				break;
			}
		}
	}

	[RPC]
	private void IncrementPlayerInfoKills(string name)
	{
		// If no entry has the name, nothing changes; with duplicate names only the first is
		// counted.
		foreach(SimplePlayerInfo playerInfo in playerInfoList)
		{
			if(playerInfo.name == name)
			{
				playerInfo.kills++;
				break;
			}
		}
	}

	[RPC]
	private void IncrementPlayerInfoDeaths(string name)
	{
		foreach(SimplePlayerInfo playerInfo in playerInfoList)
		{
			if(playerInfo.name == name)
			{
				playerInfo.deaths++;
				break;
			}
		}
	}
}
