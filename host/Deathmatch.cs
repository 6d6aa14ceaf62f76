// The deathmatch levels: the lobby with its console, and the Wings map with the scene builder, its ship and cockpit prefabs and two spawn points.
using System.Collections.Generic;
using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// Built on the first load of the Wings map and kept for later loads.
	/// </summary>
	static GameObject dmShip, dmCockpit;

	static void SimpleMultiplayerLobby()
	{
		GameObject menu = Make("Network Menu");
		menu.AddComponent<SimpleNetworkMenu>();
		menu.AddComponent<SimpleConsoleController>();
	}

	static void SimpleDMWings()
	{
		if(dmShip == null) DeathmatchPrefabs();
		// South at z -200 and north at z 200, the north one turned to face south.
		SpawnPoints(200);
		// Inactive until its fields are set: the builder reads them as it wakes.
		GameObject manager = Make("Manager");
		manager.SetActive(false);
		SimpleSceneBuilder builder = manager.AddComponent<SimpleSceneBuilder>();
		builder.shipPrefabs = new List<GameObject> { dmShip };
		builder.cockpitPrefabs = new List<GameObject> { dmCockpit };
		builder.killTexture = new Texture2D { name = "KillIcons" };
		manager.SetActive(true);
	}

	static void DeathmatchPrefabs()
	{
		// An empty prefab registered at the path the scripts load it from.
		Resources.Register("FX/Global_Animated_Textures", Engine.Prefab("Global_Animated_Textures", go => {}));
		// Network.Instantiate finds the flash on the other peers by its name.
		GameObject flash = Engine.Prefab("Muzzle Flash", go => go.AddComponent<NetworkView>());
		// Registered under its own name, Muzzle Flash.
		Resources.Register(flash.name, flash);
		GameObject bolt = Engine.Prefab("Bolt", go =>
		{
			go.AddComponent<Rigidbody>().useGravity = false;
			go.AddComponent<SphereCollider>().isTrigger = true;
			go.AddComponent<NetworkView>().stateSynchronization = NetworkStateSynchronization.Off;
			SimpleProjectileController projectile = go.AddComponent<SimpleProjectileController>();
			// Bolts fly at 400 for a range of 2000 and deal 10.
			projectile.velocity = 400;
			projectile.range = 2000;
			projectile.damage = 10;
		});
		// The only ship prefab: figures on SimpleShipData, a NetworkView observing the transform,
		// a gravity-free body of radius 5, a hull and one gun.
		dmShip = Engine.Prefab("Boomslang", go =>
		{
			SimpleShipData data = go.AddComponent<SimpleShipData>();
			data.topSpeed = 100;
			data.acceleration = data.deceleration = 0.5f;
			data.pitchSpeed = data.yawSpeed = 60;
			data.rollSpeed = 90;
			data.frontShield = data.rearShield = 20;
			data.frontArmor = data.rearArmor = 30;
			go.AddComponent<NetworkView>().observed = go.transform;
			go.AddComponent<Rigidbody>().useGravity = false;
			go.AddComponent<SphereCollider>().radius = 5;
			Make("Hull", go.transform).AddComponent<Renderer>();
			GameObject gun = Make("Gun", go.transform);
			// The gun sits 1 below and 5 ahead of the ship's centre and fires the Bolt with the
			// Muzzle Flash.
			gun.transform.localPosition = new Vector3(0, -1, 5);
			gun.AddComponent<NetworkView>();
			SimpleWeaponController weapon = gun.AddComponent<SimpleWeaponController>();
			weapon.projectilePrefab = bolt;
			weapon.muzzleFlashPrefab = flash;
			weapon.fireSound = new AudioClip { name = "Gun" };
		});
		GameObject blip = Engine.Prefab("Radar Blip", go => go.AddComponent<Renderer>());
		dmCockpit = Engine.Prefab("Boomslang Cockpit", go =>
		{
			SimpleCockpitController cockpit = go.AddComponent<SimpleCockpitController>();
			// The cockpit's own transform is its ship root, and the camera, gauges and radar below
			// are its children.
			cockpit.shipRoot = go.transform;
			cockpit.throttleComponent = Animated("Throttle", "value", 1, go.transform);
			cockpit.reticuleComponent = Animated("Reticule", "allguns", 1, go.transform);
			cockpit.movementCursorComponent = Make("Movement Cursor", go.transform);
			cockpit.movementCursorComponent.AddComponent<Renderer>();
			cockpit.throttleStickComponent = Make("Throttle Stick", go.transform);
			cockpit.throttleTextComponent = Make("Speed", go.transform).AddComponent<TextMesh>();
			cockpit.throttleTargetTextComponent = Make("Set Speed", go.transform).AddComponent<TextMesh>();
			MakeCamera("Cockpit Camera", "MainCamera", go.transform);
			SimpleRadarRenderer radar = Make("Radar", go.transform).AddComponent<SimpleRadarRenderer>();
			radar.fighterBlip = blip;
			// The radar's own transform is both its map centre and the parent of its blips.
			radar.radarMapCenter = radar.radarBlipParent = radar.transform;
		});
	}
}
