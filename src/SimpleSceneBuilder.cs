/*
 * Runs once at Awake to assemble a match scene, then removes itself. It renames its object
 * "Manager", loads the global animated textures from Resources, and builds an observer camera with
 * its controller. It creates the empty "Ship Container" that the camera and radar look up by name.
 * Finally it adds the manager components to this object and wires the mission manager to the
 * prefabs, container and camera.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(NetworkView))]
public class SimpleSceneBuilder : MonoBehaviour {
	
	public List<GameObject> shipPrefabs, cockpitPrefabs;
	public Texture2D killTexture;
	
	void Awake ()
	{
		name = "Manager";

		GameObject globe = (GameObject) Instantiate(Resources.Load("FX/Global_Animated_Textures"));
		globe.name = "Global Animated Textures";
		
		//Build observer camera
		GameObject observerCameraObject = new GameObject("Observer Camera");
		Camera observerCamera = observerCameraObject.AddComponent<Camera>();
		observerCamera.nearClipPlane = 1.0f;
		observerCamera.farClipPlane = 20000.0f;
		// The MainCamera tag makes Camera.main return this camera, which the radar reads for its
		// orientation.
		observerCamera.tag = "MainCamera";
		observerCameraObject.AddComponent<GUILayer>();
		observerCameraObject.AddComponent<AudioListener>();
		observerCameraObject.AddComponent<SimpleObserverCameraController>();
		
		//Create container object for ships
		GameObject shipContainer = new GameObject("Ship Container");
		
		//Initialize server component
		NetworkView networkView = GetComponent<NetworkView>();
		// This view carries RPCs only; no state is synchronised through it.
		networkView.stateSynchronization = NetworkStateSynchronization.Off;
		networkView.observed = null;
		
		//Add basic components
		SimpleMissionManager simpleMissionManager = gameObject.AddComponent<SimpleMissionManager>();
		simpleMissionManager.shipPrefabs = shipPrefabs;
		simpleMissionManager.cockpitPrefabs = cockpitPrefabs;
		simpleMissionManager.shipContainer = shipContainer.transform;
		simpleMissionManager.observerCamera = observerCameraObject;
		
		SimpleConsoleController simpleConsoleController = gameObject.AddComponent<SimpleConsoleController>();
		// killTexture is a static field, so it is set on the class rather than on the added
		// instance.
		SimpleConsoleController.killTexture = killTexture;
		
		SimpleGameManager simpleGameManager = gameObject.AddComponent<SimpleGameManager>();

		SimpleServer simpleServer = gameObject.AddComponent<SimpleServer>();
		// The server reads the mission manager's player list when a player disconnects.
		simpleServer.missionManager = simpleMissionManager;
		
		SimpleClient simpleClient = gameObject.AddComponent<SimpleClient>();
		
		SimpleChatSystem simpleChatSystem = gameObject.AddComponent<SimpleChatSystem>();
		
		// Only this builder component is removed; the components it added stay on the object.
		Destroy(this);
	}
}
