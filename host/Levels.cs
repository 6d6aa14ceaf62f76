// The levels: scene stand-ins that build just the objects, tags, inspector values and prefabs their scripts look up, with blank art.
using UnityEngine;

public static partial class Levels
{
	public static void RegisterAll()
	{
		Engine.RegisterLevel("LogoIntro", LogoIntro);
		Engine.RegisterLevel("MainMenu", MainMenu);
		Engine.RegisterLevel("HumanShipSelect", HumanShipSelect);
		Engine.RegisterLevel("RaceSelect", RaceSelect);
		Engine.RegisterLevel("AlienShipSelect", AlienShipSelect);
		Engine.RegisterLevel("CockpitTest", CockpitTest);
		Engine.RegisterLevel("SimpleMultiplayerLobby", SimpleMultiplayerLobby);
		Engine.RegisterLevel("SimpleDM-Wings", SimpleDMWings);
		Engine.RegisterLevel("MPServerConfig", MPServerConfig);
		Engine.RegisterLevel("MPClientLobby", MPClientLobby);
		Engine.RegisterLevel("MP-FaceOff", MPFaceOff);
	}

	// A named object, under a parent when one is given.
	public static GameObject Make(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.parent = parent;
		if(tag != null) go.tag = tag;
		return go;
	}

	// The camera the scripts look at the scene through.
	public static Camera MakeCamera(string name, string tag, Transform parent = null)
	{
		return Make(name, parent, tag).AddComponent<Camera>();
	}

	// Two spawn points tagged SpawnPoint, facing each other across the map.
	static void SpawnPoints(float distance)
	{
		Make("Spawn Point South", null, "SpawnPoint").transform.position = new Vector3(0, 0, -distance);
		Transform north = Make("Spawn Point North", null, "SpawnPoint").transform;
		north.position = new Vector3(0, 0, distance);
		north.rotation = Quaternion.Euler(0, 180, 0);
	}

	static void RaceSelect()
	{
		Camera camera = MakeCamera("Main Camera", "MainCamera");
		RaceSelect select = camera.gameObject.AddComponent<RaceSelect>();
		select.displayCamera = camera;
		select.mMCursor = Make("Cursor", camera.transform);
	}

	static void AlienShipSelect()
	{
		Camera camera = MakeCamera("Main Camera", "MainCamera");
		AlienShipSelect select = camera.gameObject.AddComponent<AlienShipSelect>();
		select.displayCamera = camera;
		select.mMCursor = Make("Cursor", camera.transform);
	}
}
