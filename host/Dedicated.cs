// The dedicated server's config window, the client's server browser, and the MP-FaceOff map with its cockpit, ship and projectile prefabs.
using UnityEngine;

public static partial class Levels
{
	static GameObject mpCockpit, mpShip, mpProjectile;

	static void MPServerConfig() { Make("Server Config").AddComponent<MPServerConfig>(); }

	static void MPClientLobby() { Make("Client Lobby").AddComponent<MPClientLobby>(); }

	// No NetworkView here: the server's and the client's own views, built on one side each, take the first scene ID.
	static void MPFaceOff()
	{
		if(mpCockpit == null)
		{
			Resources.Register("FX/Global_Animated_Textures", Engine.Prefab("Global_Animated_Textures", go => {}));
			mpCockpit = Engine.Prefab("Cockpit", go => Make("ShipRoot", go.transform).AddComponent<Renderer>());
			mpShip = Engine.Prefab("Ship", go => go.AddComponent<Renderer>());
			mpProjectile = Engine.Prefab("Projectile", go => go.AddComponent<Renderer>());
		}
		// Level content the server's build disables.
		Animated("Planet", "PlanetAnimation", 120).AddComponent<Renderer>().transform.position = new Vector3(0, -500, 3000);
		SpawnPoints(150);
		// Inactive until its prefabs are set: the builder reads them as it wakes.
		GameObject map = Make("Map Builder");
		map.SetActive(false);
		MapBuilder builder = map.AddComponent<MapBuilder>();
		builder.cockpitPrefab = mpCockpit;
		builder.shipPrefab = mpShip;
		builder.projectilePrefab = mpProjectile;
		map.SetActive(true);
	}
}
