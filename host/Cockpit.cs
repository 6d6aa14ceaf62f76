// The cockpit mission level: the mission manager with its cockpits and fighters, music, a practice target and a turret.
using System.Collections.Generic;
using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// Builds the level in dependency order: the resources first, so the target can take the
	/// explosion, then the fighter prefabs, whose ShipControllers the cockpits read, then the
	/// mission manager, music, target and turret.
	/// </summary>
	static void CockpitTest()
	{
		// The menus set the key bindings on the way here; started on this level, the main menu's own are set.
		Engine.Invoke(new MainMenu(), "LoadDefaultKeyBindings");
		// The locked cursor rests at the screen's centre.
		Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		// Registers every path-loaded effect, projectile and icon, and hands back the shared
		// Explosion prefab for the practice target below.
		CockpitResources(out GameObject explosion);
		// Each human fighter is kept in a local because it is used twice: in humanFighterPrefabs
		// and as the source of its cockpit. Boomslang gets diameter 20, top speed 600, shields 60,
		// armor 10, three guns and three missiles.
		GameObject boomslang = ShipPrefab("Boomslang", ShipController.defineFaction.Procyon, 20, 600, 60, 10, "Neutron Neutron FusionLaser", "Phoenix Phoenix Cyclops");
		GameObject copperhead = ShipPrefab("Copperhead", ShipController.defineFaction.Procyon, 13.5f, 560, 80, 12, "RPC RPC LTAC", "Phoenix Wyvren");
		GameObject cobra = ShipPrefab("Cobra", ShipController.defineFaction.Procyon, 16, 500, 100, 14, "LTAC LTAC RPC RPC", "Cyclops Cyclops");

		// Named and tagged MissionManager through Make's third argument, at the scene root.
		MissionManager mission = Make("MissionManager", null, "MissionManager").AddComponent<MissionManager>();
		mission.spawnEnemies = true;
		mission.transformsContainer = Make("Transform Container").transform;
		mission.optionsMenu = OptionsOverlay();
		mission.humanFighterPrefabs = new List<GameObject> { copperhead, boomslang, cobra };
		// The alien fighters pass an empty missile string; ShipPrefab trims the joined list, so
		// they get guns only.
		mission.alienFighterPrefabs = new List<GameObject>
		{
			ShipPrefab("Stralhta", ShipController.defineFaction.Ctholtian, 10, 620, 30, 6, "FtholterGun FtholterGun", ""),
			ShipPrefab("Dferhtas", ShipController.defineFaction.Ctholtian, 14, 540, 50, 8, "GtholtaCannon GtholtaCannon", "")
		};
		// Each cockpit is built from its fighter prefab, so the fighters above must exist before
		// these calls.
		mission.humanCockpits = new List<GameObject> { CockpitPrefab(boomslang), CockpitPrefab(copperhead), CockpitPrefab(cobra) };

		// Three layered clips, blank apart from their names.
		Make("Music").AddComponent<MusicManager>().layers = new List<AudioClip> { new AudioClip { name = "Calm" }, new AudioClip { name = "Combat" }, new AudioClip { name = "Peril" } };

		GameObject target = Make("Practice Target");
		// 900 ahead of the origin along z, inside a sphere collider of radius 10, with 60 health.
		target.transform.position = new Vector3(0, 0, 900);
		target.AddComponent<SphereCollider>().radius = 10;
		TargetControl control = target.AddComponent<TargetControl>();
		control.health = 60;
		// The same Explosion prefab that every missile uses as its destroy effect.
		control.explosionPrefab = explosion;

		GameObject turret = Make("Turret");
		turret.transform.position = new Vector3(150, -60, 700);
		turret.AddComponent<Renderer>();
		TurretController skin = turret.AddComponent<TurretController>();
		// textureUsed 1 picks the second entry, Turret Red, from this two-item list.
		skin.turretTextures = new List<Texture2D> { new Texture2D { name = "Turret Grey" }, new Texture2D { name = "Turret Red" } };
		skin.textureUsed = 1;
		skin.barrel = Make("Barrel", turret.transform);
		skin.barrel.AddComponent<Renderer>();
	}

	// A fighter: its figures, engine sound, drive flare and billboard, and its guns and missiles, each kind numbered from 0.
	static GameObject ShipPrefab(string name, ShipController.defineFaction faction, float diameter, float maxSpeed, float shield, float armor, string guns, string missiles)
	{
		// The callback fills in the prefab: engine sound source, flare and billboard children,
		// ShipController figures, then one WeaponController child per weapon name.
		return Engine.Prefab(name, go =>
		{
			go.AddComponent<AudioSource>();
			Make("Drive Flare", go.transform).AddComponent<Renderer>();
			Make("Billboard", go.transform).AddComponent<Renderer>();
			ShipController ship = go.AddComponent<ShipController>();
			ship.shipName = name;
			ship.shipFaction = faction;
			ship.diameter = diameter;
			ship.maxSpeed = maxSpeed;
			// Both shields get one figure and all four armor facings the other, so no side of a
			// ship is weaker.
			ship.forwardShield = ship.rearShield = shield;
			ship.frontArmor = ship.backArmor = ship.leftArmor = ship.rightArmor = armor;
			// Alien fighters turn three times as fast as human ones.
			if(faction == ShipController.defineFaction.Ctholtian) ship.pitchRate = ship.yawRate = ship.spinRate = 60;
			ship.gunTypeList = new List<string>();
			// Guns and missiles are joined into one list, guns first; Trim drops the trailing
			// space that an empty missile string leaves, so no empty name is parsed.
			string[] list = (guns + " " + missiles).Trim().Split(' ');
			for(int i = 0, gun = 0, missile = 0; i < list.Length; i++)
			{
				WeaponController.GunType type;
				// A name GunType knows is a gun; every other name is taken as a missile, so the
				// enum alone decides the split.
				bool isGun = System.Enum.TryParse(list[i], out type);
				// Guns and missiles count separately: Boomslang's list gives Gun 0, 1, 2 for
				// Neutron, Neutron, FusionLaser, then Missile 0, 1, 2 for Phoenix, Phoenix,
				// Cyclops.
				int number = isGun ? gun++ : missile++;
				WeaponController weapon = Make((isGun ? "Gun " : "Missile ") + number, go.transform).AddComponent<WeaponController>();
				// Even numbers go left and odd ones right, each pair one unit further out: x is
				// -1.5, 1.5, -2.5, 2.5 for numbers 0 to 3, since number / 2 is integer division.
				// Guns sit at y -1 and a fifth of the diameter forward (4 for Boomslang); missiles
				// sit at y -2 and z 0.
				weapon.transform.localPosition = new Vector3((number % 2 * 2 - 1) * (1.5f + number / 2), isGun ? -1 : -2, isGun ? diameter / 5 : 0);
				weapon.sequentialNumber = number;
				if(isGun)
				{
					weapon.gunType = type;
					// FusionLaser is the only beam gun; every other gun type fires as a plain gun.
					weapon.weaponType = type == WeaponController.GunType.FusionLaser ? WeaponController.WeaponType.Beam : WeaponController.WeaponType.Gun;
					// gunTypeList keeps each gun name once, in first-seen order: Boomslang gets
					// Neutron, FusionLaser.
					if(!ship.gunTypeList.Contains(list[i])) ship.gunTypeList.Add(list[i]);
				}
				else
				{
					weapon.weaponType = WeaponController.WeaponType.Missile;
					// Enum.Parse is case-sensitive and throws on a name that MissileType lacks, so
					// a missile name must match the enum exactly.
					weapon.missileType = System.Enum.Parse<WeaponController.MissileType>(list[i]);
				}
			}
		});
	}

	// A cockpit for the ship: the controller and all it finds, the target and radar displays, brackets and the collision that takes hits.
	static GameObject CockpitPrefab(GameObject fighter)
	{
		// Named after the fighter, for example Boomslang Cockpit; the callback wires the
		// CockpitController to each child it reads.
		return Engine.Prefab(fighter.name + " Cockpit", go =>
		{
			go.tag = "Cockpit";
			go.AddComponent<AudioSource>();
			CockpitController c = go.AddComponent<CockpitController>();
			// shipVar is the fighter prefab's ShipController, which ShipPrefab always adds.
			c.shipVar = fighter.GetComponent<ShipController>();
			c.maneuverReference = Engine.Prefab("Maneuver Reference", m => {});
			// The launch bay is a separate prefab with a 5-second launch clip, not a child of the
			// cockpit.
			c.launchbay = Engine.Prefab("Launch Bay", bay => Clips("Launchbay_01", bay.transform, 5, "launch"));

			c.movementRoot = Make("Movement Root", go.transform).transform;
			// The movement root doubles as the ship: it carries the Rigidbody and sphere collider,
			// and the main and orbit cameras ride under it.
			c.ship = c.movementRoot.gameObject;
			c.ship.AddComponent<Rigidbody>();
			c.ship.AddComponent<SphereCollider>();
			Transform main = MakeCamera("Main Camera", "MainCamera", c.movementRoot).transform;
			GameObject display = Make("Display Camera", main);
			display.AddComponent<FlareLayer>();
			Make("Stars", Rendered("Backdrop", display.transform).transform).AddComponent<Renderer>();
			// The script keeps the collision 35 ahead in its parent, ten times the cockpit's 3.5: a tenth-scale frame puts it 3.5 ahead.
			Transform frame = Make("Collision Frame", main).transform;
			frame.localScale = Vector3.one * 0.1f;
			c.cockpitCollision = Make("Cockpit Collision", frame).transform;
			c.cockpitCollision.localPosition = new Vector3(0, 0, 35);
			// Inside the tenth-scale frame, with nothing above it scaled here, the radius of 40
			// spans 4 units.
			c.cockpitCollision.gameObject.AddComponent<SphereCollider>().radius = 40;
			c.cockpitCollision.gameObject.AddComponent<PlayerDamageController>();
			Camera orbit = MakeCamera("Orbit Camera", null, c.movementRoot);
			// Sits 8 above and 40 behind the movement root, and starts disabled.
			orbit.transform.localPosition = new Vector3(0, 8, -40);
			orbit.enabled = false;

			// The cockpit art hangs off its own Cockpit Camera directly under the cockpit object,
			// not under the movement root that carries the Rigidbody.
			Transform root = Make("Cockpit Root", MakeCamera("Cockpit Camera", null, go.transform).transform).transform;
			c.cockpitRoot = root.gameObject;
			// The four canopy layers sit under a frame with a 3-second close clip, so they move
			// together.
			Transform canopy = Animated("Cockpit Frame", "close", 3, root).transform;
			c.cockpitBase = Rendered("Cockpit Base", canopy);
			c.cockpitCanopy = Rendered("Canopy", canopy);
			c.cockpitGlass = Rendered("Glass", canopy);
			c.cockpitOverlay = Rendered("Overlay", canopy);
			// Every gauge gets 2-second init and value clips, with value frozen as Gauge sets it.
			c.throttle = Gauge("Throttle", root);
			c.fuel = Gauge("Fuel", root);
			c.ePower = Gauge("Engine Power", root);
			c.sPower = Gauge("Shield Power", root);
			c.gPower = Gauge("Gun Power", root);
			c.hud = Gauge("HUD", root);
			c.capacitors = Gauge("Capacitors", root);
			c.reticule = Gauge("Reticule", root);
			c.status = Gauge("Status", root);
			c.fShield = Gauge("Front Shield", root);
			c.rShield = Gauge("Rear Shield", root);
			c.fArmor = Gauge("Front Armor", root);
			c.bArmor = Gauge("Back Armor", root);
			c.lArmor = Gauge("Left Armor", root);
			c.rArmor = Gauge("Right Armor", root);
			c.movementCursor = Rendered("Movement Cursor", root);
			c.shipStatus = Rendered("Ship Status", root);
			// The joystick sheet has 49 cells and the throttle stick 16, with no named runs, so
			// their animation lists are empty.
			c.joystick = Tiled("Joystick", root, 49);
			c.throttlestick = Tiled("Throttlestick", root, 16);
			c.joystickNormal = new Texture2D { name = "Joystick" };
			c.joystickFire = new Texture2D { name = "Joystick Fire" };
			c.mps = Make("MPS", root).AddComponent<TextMesh>();
			c.setspeed = Make("SET", root).AddComponent<TextMesh>();
			c.gunMode = Make("Gun Mode", root).AddComponent<TextMesh>();
			c.missileType = Make("Missile Type", root).AddComponent<TextMesh>();
			c.flashRoot = Make("Flash Root", root);
			c.shaker = Clips("Shaker", root, 1, "shake").transform;
			// Cockpit0 to Cockpit7 and Flash0 to Flash5: blank textures named by index.
			c.cockpitTextures = Textures("Cockpit", 8);
			c.flashTextures = Textures("Flash", 6);
			// The brackets carry a 1-second scale clip and their own controller; no cockpit field
			// holds them.
			Clips("Brackets", root, 1, "scale").AddComponent<BracketController>();

			c.radar = Gauge("Radar", root);
			c.radar.tag = "RadarDisplay";
			RadarManager radar = c.radar.AddComponent<RadarManager>();
			// The map centre and the blip parent are one transform, a child of the radar gauge.
			radar.radarMapCenter = radar.radarBlipParent = Make("Radar Centre", c.radar.transform).transform;
			radar.fighterBlip = BlipPrefab("Fighter Blip");
			radar.targetedFighterBlip = BlipPrefab("Targeted Fighter Blip");

			c.tarCom = Gauge("TarCom", root);
			c.tarCom.tag = "TarComDisplay";
			TargetManager tarCom = c.tarCom.AddComponent<TargetManager>();
			tarCom.id = Make("Target ID", c.tarCom.transform).AddComponent<TextMesh>();
			tarCom.type = Make("Target Type", c.tarCom.transform).AddComponent<TextMesh>();
			tarCom.distance = Make("Target Distance", c.tarCom.transform).AddComponent<TextMesh>();
			// Eight cells split evenly between idle and cycle, four frames each.
			tarCom.targetDisplay = Tiled("Target Portrait", c.tarCom.transform, 8, "idle", "cycle");
			tarCom.nullTexture = new Texture2D { name = "No Target" };
			tarCom.targetTextures = Textures("Portrait", 5);
		});
	}

	// The art and effects the scripts load by path; projectiles carry their figures, icons their WeaponDisplayID.
	static void CockpitResources(out GameObject explosion)
	{
		// One empty Hit prefab is registered at FX/Hit_Hull and is the destroy effect of every
		// bolt and of the beam.
		GameObject hit = Engine.Prefab("Hit", go => {});
		// One Explosion prefab serves both races' explosion paths, every missile and the practice
		// target.
		GameObject blast = explosion = Engine.Prefab("Explosion", go => go.AddComponent<InheritMotion>());
		Resources.Register("Physx/ShipDynamic_01", new PhysicMaterial { name = "ShipDynamic_01" });
		Resources.Register("FX/Hit_Hull", hit);
		Resources.Register("FX/SpeedBlasts", Engine.Prefab("SpeedBlasts", go => { go.AddComponent<Renderer>(); go.AddComponent<ParticleSystem>(); }));
		Resources.Register("CockpitUI/CockpitFlash", Engine.Prefab("CockpitFlash", go => { go.AddComponent<Renderer>(); go.AddComponent<FlashFade>(); }));
		foreach(string race in new[] { "Human", "Alien" })
		{
			Resources.Register("FX/" + race + "Shield_Small", Engine.Prefab(race + "Shield_Small", go => go.AddComponent<ShieldControl>()));
			Resources.Register("FX/Deathspin_" + race + "_01", Engine.Prefab("Deathspin_" + race, go => Make("Sparks", go.transform).AddComponent<ParticleSystem>()));
			// Both numbered explosion paths of each race point at the same prefab.
			Resources.Register("FX/Explosion_" + race + "_02", blast);
			Resources.Register("FX/Explosion_" + race + "_03", blast);
		}
		foreach(string icon in new[] { "Neutron", "LTAC", "LTAC_Icon_Short", "RPC", "RPC_Icon_Short", "Fusion", "Phoenix", "Cyclops", "Wyvern" })
		{
			// Names that contain an underscore are kept whole and the others gain _Icon, so
			// Neutron becomes Neutron_Icon while LTAC_Icon_Short stays as it is.
			string name = icon.Contains("_") ? icon : icon + "_Icon";
			Resources.Register("CockpitUI/" + name, Engine.Prefab(name, go => { go.AddComponent<Renderer>(); go.AddComponent<WeaponDisplayID>(); }));
		}
		// Arguments are velocity, range, damage and destroy effect; bolts and the beam end with
		// the empty Hit prefab, missiles with the Explosion.
		Projectile("FX/Bolt_RPC", ProjectileController.ProjectileType.Bolt, 700, 1200, 6, hit);
		Projectile("FX/Bolt_LTAC", ProjectileController.ProjectileType.Bolt, 750, 1000, 4, hit);
		Projectile("FX/Bolt_Neutron", ProjectileController.ProjectileType.Bolt, 600, 1000, 12, hit);
		Projectile("FX/Bolt_Ftholter", ProjectileController.ProjectileType.Bolt, 650, 1000, 5, hit);
		Projectile("FX/Bolt_Gtholta", ProjectileController.ProjectileType.Bolt, 600, 1000, 8, hit);
		Projectile("FX/Beam_Fusion", ProjectileController.ProjectileType.Beam, 0, 600, 1, hit);
		Projectile("Missile/Missile_Phoenix", ProjectileController.ProjectileType.Missile, 300, 2000, 40, blast);
		Projectile("Missile/Missile_Cyclops", ProjectileController.ProjectileType.Missile, 350, 2500, 60, blast);
		Projectile("Missile/Missile_Wyvern", ProjectileController.ProjectileType.Missile, 400, 3000, 50, blast);
		Projectile("Missile/Missile_EMP", ProjectileController.ProjectileType.Missile, 350, 2500, 20, blast);
		Projectile("Missile/Missile_Tsthardas", ProjectileController.ProjectileType.Missile, 350, 2500, 60, blast);
	}

	// A shot tagged Weapon on the projectile layer 12 with a trigger capsule: for bolts and missiles a long one (a streak) on a
	// kinematic body, for beams the one the script stretches, with the beam and flash art whose phases it plays.
	static void Projectile(string path, ProjectileController.ProjectileType type, float velocity, float range, float damage, GameObject effect)
	{
		// The prefab is named after the part of the path past its first slash, so FX/Bolt_RPC
		// becomes Bolt_RPC; a path with no slash keeps its whole text, since IndexOf gives -1.
		Resources.Register(path, Engine.Prefab(path.Substring(path.IndexOf('/') + 1), go =>
		{
			go.tag = "Weapon";
			go.layer = 12;
			CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
			capsule.isTrigger = true;
			ProjectileController p = go.AddComponent<ProjectileController>();
			p.projectileType = type;
			p.velocity = velocity;
			p.range = range;
			p.damage = damage;
			p.destroyEffect = effect;
			// Every layer but 12, the shots' own layer.
			p.layerMask = ~(1 << 12);
			if(type == ProjectileController.ProjectileType.Beam)
			{
				capsule.height = 0;
				p.BeamCollision = capsule;
				p.BeamDuration = 0.3f;
				p.BeamLength = 1;
				// Twelve cells over three runs give four frames each to init, firing and
				// disappate.
				p.Beam = Tiled("Beam", go.transform, 12, "init", "firing", "disappate");
				p.BeamFlash = Tiled("Flash", go.transform, 12, "init", "firing", "disappate");
				// Beams stop here, without the streak shape or a Rigidbody.
				return;
			}
			// Direction 2 lays the capsule along local z, 24 long.
			capsule.direction = 2;
			capsule.height = 24;
			go.AddComponent<Rigidbody>().isKinematic = true;
		}));
	}

	// A radar blip whose material carries its own (blank) texture.
	static GameObject BlipPrefab(string name)
	{
		// The texture is set on the material under _Texture and named after the blip.
		return Engine.Prefab(name, b => b.AddComponent<Renderer>().material.SetTexture("_Texture", new Texture2D { name = name }));
	}

	static GameObject Rendered(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Renderer>();
		return go;
	}

	// A cockpit gauge: its boot animation, and its reading, which holds where the script sets it.
	static GameObject Gauge(string name, Transform parent)
	{
		GameObject go = Clips(name, parent, 2, "init", "value");
		go.animation["value"].wrapMode = WrapMode.ClampForever;
		// With speed 0 the value clip never advances by itself, and ClampForever holds its last
		// frame rather than wrapping when its time is set past the end.
		go.animation["value"].speed = 0;
		return go;
	}

	static GameObject Clips(string name, Transform parent, float length, params string[] clips)
	{
		GameObject go = Make(name, parent);
		Animation animation = go.AddComponent<Animation>();
		// Every clip on the object gets the same length.
		foreach(string clip in clips) animation.AddClip(clip, length);
		return go;
	}

	// A tiled-sheet display: the named runs share the cells.
	static GameObject Tiled(string name, Transform parent, int cells, params string[] runs)
	{
		GameObject go = Rendered(name, parent);
		AnimateTiledTexture tiles = go.AddComponent<AnimateTiledTexture>();
		tiles.totalCells = cells;
		// Frames per run are cells divided by the run count in integers, so a remainder is
		// dropped; with no runs the converter never calls the lambda, so the division never
		// happens.
		tiles.animations = System.Array.ConvertAll(runs, run => new AnimateTiledTexture.Anim { name = run, frames = cells / runs.Length });
		return go;
	}

	static List<Texture2D> Textures(string name, int count)
	{
		List<Texture2D> list = new List<Texture2D>();
		for(int i = 0; i < count; i++) list.Add(new Texture2D { name = name + i });
		return list;
	}
}
