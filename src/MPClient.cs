/*
 * Runs the client side of a networked ship game. Start makes a free observer camera, binds cInput
 * keys and axes, and sends RegisterPlayer to the server. While there is no ship, B asks the server
 * for a spawn, and the server answers with SpawnUs, which puts the cockpit in place of the
 * observer camera. Once a ship exists, Update relays steering, throttle and fire requests while
 * the right mouse button is held. Kill removes the cockpit and restores the observer camera.
 */
using UnityEngine;

[RequireComponent(typeof(NetworkView))]      //Require a NetworkView attached to this object. One will be added if there is non already
public class MPClient : MonoBehaviour
{
	[HideInInspector]
	public GameObject cockpitPrefab;
	[HideInInspector]
	public GameObject shipPrefab;
	[HideInInspector]
	public GameObject projectilePrefab;

	private GameObject cockpit;
	private Transform shipRoot;

	private float mouseX, mouseY;
	private bool throttleButtonDown, brakeButtonDown;

	/// <summary>
	/// Tagging it MainCamera lets SpawnUs find and destroy it through Camera.main. Kill calls this
	/// again after the cockpit is gone.
	/// </summary>
	private void CreateObserverCamera()
	{
		GameObject cameraContainer = new GameObject("Observer Camera");		
		Camera observerCamera = cameraContainer.AddComponent<Camera>();

		observerCamera.nearClipPlane = 1f;
		observerCamera.farClipPlane = 20000f;
		observerCamera.tag = "MainCamera";
			
		cameraContainer.AddComponent<GUILayer>();
		cameraContainer.AddComponent<AudioListener>();
		cameraContainer.AddComponent<MPObserverCamera>();		
	}

	private void Start()
	{
		if (!networkView)
		{
			Debug.LogError("Failed to find required NetworkView component.");
		}

		cockpit = null;
		shipRoot = null;
		
		//observing camera
		CreateObserverCamera();

        //Define input
        cInput.SetKey("Mouse Left", Keys.MouseLeft);
        cInput.SetKey("Mouse Right", Keys.MouseRight);
        cInput.SetKey("Mouse Up", Keys.MouseUp);
        cInput.SetKey("Mouse Down", Keys.MouseDown);
        cInput.SetAxis("Mouse Yaw", "Mouse Left", "Mouse Right");
        cInput.SetAxis("Mouse Pitch", "Mouse Up", "Mouse Down");

        cInput.SetKey("Roll Left", Keys.A, Keys.Joy1Axis4Negative);
        cInput.SetKey("Roll Right", Keys.D, Keys.Joy1Axis4Positive);
        cInput.SetAxis("Roll", "Roll Left", "Roll Right");

        cInput.SetKey("Throttle", Keys.W, Keys.Joy1Axis3Negative);
        cInput.SetKey("Brake", Keys.S, Keys.Joy1Axis3Positive);

        cInput.SetKey("Fire Guns", Keys.Mouse0, Keys.Joystick1Button0);

		//Register your network entity.
		networkView.observed = null;
		// This view only carries RPCs and synchronizes no state. Ship and projectile state travels
		// on the views added in the spawn RPCs.
		networkView.stateSynchronization = NetworkStateSynchronization.Off;

		//When this network object instance is created on the server the server will receive this RPC
		//registering the player. We assume the client knows their desired player name for simplicity
		networkView.RPC("RegisterPlayer", RPCMode.Server, MPClientLobby.playerName);
		
		//Setup initial cache variables
		mouseX = Input.mousePosition.x;
		// These seed values mean steering is first sent only after the mouse moves, and throttle
		// only after W or S changes.
		mouseY = Input.mousePosition.y;
		throttleButtonDown = brakeButtonDown = false;
	}

	private void Update()
	{
		// shipRoot is the alive flag. It is null before SpawnUs, and it reads as null again once
		// Kill destroys the cockpit that owns it.
		if (!shipRoot)
		{
			//Client always has to request respawn. Server doesn't allow spawn on round start to client for simplicity
            if (Input.GetKeyUp(KeyCode.B))
			{
				networkView.RPC("SpawnPlayer", RPCMode.Server);
			}
		}
		else
		{
            if (Input.GetMouseButton(1))
			{
                if (mouseX != Input.mousePosition.x || mouseY != Input.mousePosition.y)
				{
                    // Each value is the offset from screen centre over half the screen size, so it
                    // runs from -1 to 1 and is positive left of or below centre. On an
                    // 800-pixel-wide screen, x = 200 gives (400 - 200) / 400 = 0.5.
                    networkView.RPC("SendSteering", RPCMode.Server,
									(Screen.width/2 - Input.mousePosition.x)/(Screen.width/2),
									(Screen.height/2 - Input.mousePosition.y)/(Screen.height/2));

                    mouseX = Input.mousePosition.x;
                    mouseY = Input.mousePosition.y;
				}

                // Throttle goes out only when W or S changes, as 1/0 flags, and both cached states
                // are then refreshed.
                if (throttleButtonDown != Input.GetKey(KeyCode.W) ||
                        brakeButtonDown != Input.GetKey(KeyCode.S))
                {
                    networkView.RPC("SendThrottle", RPCMode.Server, Input.GetKey(KeyCode.W) ? 1 : 0,
                                                                    Input.GetKey(KeyCode.S) ? 1 : 0);

                    throttleButtonDown = Input.GetKey(KeyCode.W);
                    brakeButtonDown = Input.GetKey(KeyCode.S);
                }

                // Left click mouse button
                if (Input.GetMouseButton(0))
				{
					networkView.RPC("SendShootRequest", RPCMode.Server);
				}
			}
		}
        // Exit game if F10 is pressed
        if (Input.GetKeyUp(KeyCode.F10))
        {
            //Send your disconnect message
            networkView.RPC("UnregisterPlayer", RPCMode.Server, Network.player, "quit");
            // The unregister RPC is issued before disconnecting so it can still reach the server.
            Network.Disconnect();
            Application.LoadLevel("MPClientLobby");
        }
	}

    /// <summary>
    /// The server calls this for the local player's own ship. The ShipRoot child gets the
    /// server-issued view ID, so its transform is synchronized unreliably under that ID.
    /// </summary>
    [RPC]
    private void SpawnUs(NetworkViewID networkViewID)
    {
        //Remove the observer camera
        Destroy(Camera.main.gameObject);

        //Setup the cockpit container
        cockpit = (GameObject)Instantiate(cockpitPrefab);
		cockpit.name = "Cockpit";

        //Setup ship
        shipRoot = null;

        foreach (Transform child in cockpit.transform)
        {
            if (child.name == "ShipRoot")
            {
                shipRoot = child;
                break;
            }
        }

        if (!shipRoot)
        {
            Debug.LogError("Unable to find the ship root child of the cockpit game object.");
        }

        NetworkView newNetworkView = shipRoot.gameObject.AddComponent<NetworkView>();
        newNetworkView.observed = shipRoot;
        newNetworkView.stateSynchronization = NetworkStateSynchronization.Unreliable;
        newNetworkView.viewID = networkViewID;
    }

    /// <summary>
    /// Remote ships here and projectiles below follow the same pattern: instantiate the prefab,
    /// observe its transform unreliably, and take the server's view ID.
    /// </summary>
    [RPC]
    private void SpawnOtherPlayer(NetworkViewID networkViewID)
    {
        GameObject otherPlayerObject = (GameObject)Instantiate(shipPrefab);
		otherPlayerObject.name = "Other Player";

        //Add our ship network view
        NetworkView otherNetworkView = otherPlayerObject.AddComponent<NetworkView>();
        otherNetworkView.observed = otherPlayerObject.transform;
        otherNetworkView.stateSynchronization = NetworkStateSynchronization.Unreliable;
        otherNetworkView.viewID = networkViewID;
    }

    [RPC]
    private void SpawnProjectile(NetworkViewID networkViewID)
    {
        GameObject projectileObject = (GameObject)Instantiate(projectilePrefab);
		projectileObject.name = "Projectile";

        //Add our projectile network view
        NetworkView projectileNetworkView = projectileObject.AddComponent<NetworkView>();
        projectileNetworkView.observed = projectileObject.transform;
        projectileNetworkView.stateSynchronization = NetworkStateSynchronization.Unreliable;
        projectileNetworkView.viewID = networkViewID;
    }

	/// <summary>
	/// Returns early when there is no cockpit, so a repeated kill does not build a second observer
	/// camera.
	/// </summary>
	[RPC]
    private void Kill()
    {
		if (!cockpit)
        {
            return;
        }

        //Destroy the cockpit object
		Destroy(cockpit.gameObject);

		//View the dead thing
		CreateObserverCamera();
    }
	
	[RPC]
    private void KillOtherPlayer(NetworkPlayer player)
	{
	}
	
	#region Client methods

	/// <summary>
	/// The server is the target of these calls from Start and Update. Here they only declare the
	/// matching RPC names and do nothing.
	/// </summary>
	[RPC]
	private void RegisterPlayer( string name ) {}
	
	[RPC]
	private void UnregisterPlayer( NetworkPlayer player, string reason ) {}

	[RPC]
	private void SpawnPlayer() {}

	[RPC]
	private void SendSteering( float yaw, float pitch ) {}
	
	[RPC]
	private void SendThrottle( int throttlePressed, int brakesPressed ) {}

	[RPC]
	private void SendShootRequest() {}

    #endregion Client methods
}
