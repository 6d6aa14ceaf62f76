using System.Linq;
using UnityEngine;
using Xunit;

public class CockpitTests
{
	static Harness Start(params string[] commands)
	{
		HumanShipSelect.playerShip = HumanShipSelect.ShipChoice.Boomslang;
		UnityEngine.Random.rng = new System.Random(4);
		return new Harness("CockpitTest").Run(commands);
	}

	static ShipController Alien()
	{
		return GameObject.Find("Transform Container").GetComponentsInChildren<AlternateAI>().Select(ai => ai.GetComponent<ShipController>()).FirstOrDefault();
	}

	// The bay is left behind after launch, SET shows the cruise speed 320 (not 300), W raises it to the top speed 600, fuel falls.
	[Fact]
	public void LaunchEndsAndThrottleRaisesSetSpeed()
	{
		Harness h = Start("wait 8");
		Assert.Null(GameObject.Find("Launchbay_01"));
		Assert.True(GameObject.Find("Movement Root").transform.position.z > GameObject.Find("Launch Bay(Clone)").transform.position.z + 5);
		Assert.Equal("SET:320", h.Find<TextMesh>("SET").text);
		h.Run("hold W", "wait 1");
		Assert.Equal("SET:600", h.Find<TextMesh>("SET").text);
		Assert.InRange(h.Find<Animation>("Fuel")["value"].normalizedTime, 0.9f, 0.999f);
		// A double tap of W afterburns on whichever frame the tap ends: some frames run no physics step.
		CockpitController cockpit = GameObject.FindGameObjectWithTag("Cockpit").GetComponent<CockpitController>();
		for(int phase = 0; phase < 6; phase++)
		{
			h.Run("release W", "wait 2").Frames(1).Run("key W", "wait 0.05", "hold W", "wait 0.1");
			Assert.True(cockpit.shipVar.afterBurn);
		}
	}

	// Holding the trigger drains the capacitors, bolts fly ahead and end in the practice target 900 ahead; the capacitors recharge after.
	[Fact]
	public void FiringDrainsTheCapacitorsAndABoltLeavesTheShip()
	{
		Harness h = Start("wait 8", "hold Mouse0", "wait 1.5");
		for(int i = 0; i < 60; i++, h.Frames(1))
			Assert.DoesNotContain(Object.FindObjectsOfType(typeof(ProjectileController)), p => ((Component)p).transform.position.z > 915);
		Assert.True(h.Find<TargetControl>("Practice Target").health < 60);
		AnimationState capacitors = h.Find<Animation>("Capacitors")["value"];
		float drained = capacitors.normalizedTime;
		Assert.True(drained < 0.5f);
		float ship = GameObject.Find("Movement Root").transform.position.z;
		Assert.Contains(Object.FindObjectsOfType(typeof(ProjectileController)), p => ((Component)p).transform.position.z > ship + 100);
		h.Run("release Mouse0", "wait 2");
		Assert.True(capacitors.normalizedTime > drained + 0.3f);
		// An EMP launcher loads its missile and launches it.
		WeaponController emp = new GameObject("EMP Launcher").AddComponent<WeaponController>();
		emp.weaponType = WeaponController.WeaponType.Missile;
		emp.missileType = WeaponController.MissileType.EMP;
		h.Frames(1);
		emp.wantToFire = true;
		h.Frames(1);
		Assert.NotNull(GameObject.Find("Missile_EMP(Clone)"));
	}

	// R targets the nearest ship (the alien Space put 250 ahead), fills the readout and swaps its blip for the targeted one.
	[Fact]
	public void NearestShipIsTargetedAndItsBlipTurnsTargeted()
	{
		Harness h = Start("key Space", "wait 0.1", "key R", "wait 0.1");
		ShipController alien = Alien();
		Assert.Equal(alien.shipName, h.Find<TextMesh>("Target ID").text);
		Assert.Equal("Fighter", h.Find<TextMesh>("Target Type").text);
		Assert.InRange(float.Parse(h.Find<TextMesh>("Target Distance").text), 240, 260);
		Assert.Equal("Targeted Fighter Blip(Clone)", alien.radarBlip.name);
		Assert.Equal("Targeted Fighter Blip", alien.radarBlip.renderer.material.GetTexture("_Texture").name);
		Assert.Contains("Targeting new nearest enemy: " + alien.shipName, h.Log.ToString());
	}

	static float Armour(ShipController s) { return s.Armor.x + s.Armor.y + s.Armor.z + s.Armor.w + s.Armor2.x + s.Armor2.y; }

	// Space adds an AlternateAI enemy; held still ahead facing the player, a bolt its front shield can take leaves
	// the armour whole and one that empties it takes only the rest; turned sideways it pitches about its own axis;
	// under fire it loses shields and armour, explodes and is removed.
	[Fact]
	public void ShotAlienLosesShieldsAndArmourAndIsRemoved()
	{
		Harness h = Start("wait 8", "key Space", "wait 0.1");
		ShipController alien = Alien();
		alien.GetComponent<AlternateAI>().enabled = false;
		alien.throttle = 0;
		alien.steering = Vector3.zero;
		// Turned to face the player, it takes the bolts on its front shield.
		alien.transform.rotation = Quaternion.Euler(0, 180, 0);
		float armour = Armour(alien);
		Assert.Equal(alien.backArmor, alien.Armor2.x);
		alien.Shields.x = 15;
		h.Run("key Mouse0", "wait 0.7");
		Assert.InRange(alien.Shields.x, 3, 5);
		Assert.Equal(armour, Armour(alien));
		// A bolt that empties the shield takes only the rest from the armour.
		alien.Shields.x = 5;
		h.Run("key Mouse0", "wait 0.7");
		Assert.Equal(armour - 7, Armour(alien));
		// Turned sideways, it pitches about its own axis.
		alien.transform.rotation = Quaternion.Euler(0, 90, 0);
		alien.overRide = false;
		alien.steering = new Vector3(1, 0, 0);
		h.Run("wait 1.5");
		Assert.True(alien.transform.forward.y < -0.5f);
		Assert.Equal(0, alien.transform.up.z, 2);
		h.Run("hold Mouse0");
		for(int i = 0; i < 1200 && !alien.isDestroyed; i++) h.Frames(1);
		Assert.True(Armour(alien) < armour);
		h.Run("release Mouse0", "wait 6.5");
		Assert.False(alien);
		Assert.Contains(Object.FindObjectsOfType(typeof(InheritMotion)), e => e.name == "Explosion(Clone)");
	}

	// An alien firing head-on empties the front shield, then the armour; the player dies and the hangar loads 5 s later.
	[Fact]
	public void EnemyBoltsKillThePlayerAndTheHangarLoads()
	{
		Harness h = Start("key Space", "wait 0.1");
		ShipController alien = Alien();
		CockpitController cockpit = GameObject.FindGameObjectWithTag("Cockpit").GetComponent<CockpitController>();
		alien.rigidbody.isKinematic = true;
		alien.transform.position = new Vector3(0, 0, 120);
		alien.transform.rotation = Quaternion.Euler(0, 180, 0);
		bool shieldFirst = false;
		for(int i = 0; i < 1800 && !cockpit.isPlayerDead; i++)
		{
			h.Frames(1);
			shieldFirst |= cockpit.frontShield < cockpit.shipVar.forwardShield - 1 && cockpit.frontArmor == cockpit.shipVar.frontArmor;
		}
		Assert.True(shieldFirst);
		Assert.True(cockpit.isPlayerDead);
		Assert.Equal(0, cockpit.frontShield);
		Assert.True(cockpit.frontArmor <= 0);
		h.Run("wait 4.9");
		Assert.Equal("CockpitTest", Application.loadedLevelName);
		Assert.Equal("Orbit Camera", Camera.main.name);
		h.Run("wait 0.3");
		Assert.Equal("HumanShipSelect", Application.loadedLevelName);
	}

	// F10 after launch opens the options overlay and pauses time; Done closes it and time runs again.
	[Fact]
	public void F10PausesWithTheOverlayAndDoneResumes()
	{
		OptionsMenu.subMenu = OptionsMenu.SubMenu.Root;
		Harness h = Start("wait 8", "key F10", "wait 0.1");
		MissionManager mission = h.Find<MissionManager>("MissionManager");
		Assert.True(mission.isPaused);
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("OptionsMenu(Clone)"));
		h.Run("button Done", "wait 0.1");
		Assert.False(mission.isPaused);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("OptionsMenu(Clone)"));
	}
}
