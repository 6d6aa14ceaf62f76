/*
 * Drives the player's cockpit: it turns mouse or controller input from cInput into a virtual
 * cursor, runs the launch-bay intro, fires guns and missiles against a shared capacitor charge,
 * and moves the ship's Rigidbody with torque and force. Start spawns a slave copy of the player's
 * ship, copies its flight, fuel, power and shield stats into private fields, sets up the collision
 * spheres and Rigidbody, and builds one HUD icon per weapon. Update reads per-frame input and runs
 * the launch sequence, maneuvers, weapons, cameras, shields, HUD, fuel gauge and status colors.
 * FixedUpdate applies mouse look, roll and throttle forces. Both skip their work while the
 * MissionManager is paused, and while isPlayerDead is set only the orbit camera runs. launchObj
 * also serves as the launch-phase flag: while it exists most controls are held off and the HUD
 * plays its boot animations.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Expects an AudioSource on this object for engine sound and a child named "Cockpit Camera". Each
/// HUD object listed below needs an "init" animation clip, and the gauges also need a "value" clip.
/// </summary>
public class CockpitController : MonoBehaviour
{
	/// <summary>
	/// When set, Update destroys the launch bay and canopy on the first unpaused frame and switches
	/// straight to the in-flight cockpit texture, so DoLaunch is never called.
	/// </summary>
	public bool SkipIntro = false;

	/// <summary>
	/// Once true, Update only runs DoOrbitCamera, which keeps the orbit camera aimed at the ship
	/// billboard, and FixedUpdate returns at once, so no more forces are applied.
	/// </summary>
	public bool isPlayerDead = false;

	/// <summary>
	/// Overwritten in Start with the ship's own value; it scales the forward and strafe forces in
	/// DoThrottle.
	/// </summary>
	public float movementPhysXMultiplier = 50;
	public float debugSpeedMultiplier = 4;
	/// <summary>
	/// When true, Update also runs DoDebugMovement, which moves the transform directly on top of
	/// the physics forces.
	/// </summary>
	public bool enableDebugMovement = false;
	/// <summary>
	/// The body that carries the Rigidbody, the cameras, the weapon objects and the ship clone;
	/// every force and torque is applied to it.
	/// </summary>
	public Transform movementRoot;
	public GameObject maneuverReference;
	public Transform cockpitCollision;

	public GameObject cockpitRoot;

	public GameObject cockpitBase;
	public GameObject cockpitBackground;
	public GameObject cockpitCanopy;
	public GameObject cockpitGlass;
	public GameObject cockpitOverlay;
	public float centerOffset;
	/// <summary>
	/// Base pitch of the main camera in degrees; Start sets it and ShakeManager adds it back under
	/// the shake tilt.
	/// </summary>
	public float centerAngle;

	/// <summary>
	/// DoHUD offsets the movement cursor sideways by xRatio times
	/// (yRatio*cursorTopWidth+cursorBottomWidth), and forward by yRatio*cursorHeight.
	/// </summary>
	public float cursorTopWidth;
	public float cursorBottomWidth;
	public float cursorHeight;
	/// <summary>
	/// How far the cockpit mesh shifts against the aim direction, applied fully on x and at half
	/// strength on y by DoMouseLook and ShakeManager.
	/// </summary>
	public float skewAmount;
	public float shakeAmount;

	/// <summary>
	/// Its "shake" animation moves its local position; ShakeManager scales that position into the
	/// cockpit offset.
	/// </summary>
	public Transform shaker;

	public GameObject launchbay;
	/// <summary>
	/// Start sets the parent of Launchbay_01 to local height launchHeight, 2 units back, after
	/// spawning the bay tilted launchAngle degrees about the x axis.
	/// </summary>
	public float launchHeight;
	public float launchAngle = 6;

	/// <summary>
	/// Set in the inspector to the player's ship; Start replaces it with the ShipController of the
	/// spawned clone, so every later stat read and every throttle/afterburn write goes to the
	/// clone.
	/// </summary>
	public ShipController shipVar;
	public GameObject ship;
	public GameObject throttle;
	public GameObject fuel;
	public GameObject ePower;
	public GameObject sPower;
	public GameObject gPower;
	public GameObject hud;
	public GameObject capacitors;
	public GameObject reticule;
	public GameObject movementCursor;
	public GameObject radar;
	public GameObject status;
	public GameObject shipStatus;
	public GameObject fShield;
	public GameObject rShield;
	public GameObject fArmor;
	public GameObject bArmor;
	public GameObject lArmor;
	public GameObject rArmor;
	public GameObject tarCom;
	public GameObject joystick;
	/// <summary>
	/// DoThrottlestickJoystick shows joystickFire while the gun trigger is held and joystickNormal
	/// otherwise.
	/// </summary>
	public Texture2D joystickNormal;
	public Texture2D joystickFire;
	public GameObject throttlestick;
	public TextMesh mps;
	public TextMesh setspeed;
	public TextMesh gunMode;
	public TextMesh missileType;
	/// <summary>
	/// When true, the speed readouts get "MPS:" and "SET:" prefixes; otherwise they show the bare
	/// number.
	/// </summary>
	public bool useMPSSETText = true;
	/// <summary>
	/// Copied from the ship in Start; DoShieldRegen shows frontShield and frontArmor on the gauges
	/// and regenerates frontShield.
	/// </summary>
	public float frontShield;
	public float rearShield;
	public float frontArmor;
	public float rearArmor;
	public float rightArmor;
	public float leftArmor;
	
	/// <summary>
	/// DoLaunch and Update index this list: 0 is the docked cockpit, 1 is the first overlay frame,
	/// 3 to 6 are the boost overlay frames and 7 is the in-flight cockpit, so it needs at least
	/// eight entries.
	/// </summary>
	public List<Texture2D> cockpitTextures;
	/// <summary>
	/// Flash picks an entry by gun icon index or ripple position, so there must be one for each gun
	/// icon.
	/// </summary>
	public List<Texture2D> flashTextures;
	public GameObject flashRoot;
	/// <summary>
	/// Loaded from Resources in Start; Flash instantiates it for each muzzle flash.
	/// </summary>
	private GameObject FlashPrefab;
	private AnimateTiledTexture joystickAnim;
	private AnimateTiledTexture throttlestickAnim;

	private float forwardTopSpeed;
	private float launchSpeed;
	private float throttleSpeed;
	private float brakeSpeed;
	private float pitchSpeed;
	private float yawSpeed;
	private float rollSpeed;
	private float inertialLag;
	/// <summary>
	/// Length in seconds of the double-tap windows, both for the afterburner on Throttle and for
	/// the roll-key jinks.
	/// </summary>
	public float doublePress = 1.5f;
	/// <summary>
	/// Playback speed given to every HUD "init" clip in Start; 0.5 plays them at half speed.
	/// </summary>
	public float bootTime = 0.5f;
	/// <summary>
	/// Smoothed brightness of the ship status display; DoStatus eases it toward 0.25 early in the
	/// launch and toward 1 after that.
	/// </summary>
	private float alphaBlend = 1;
	private float actualFuel;
	private float originalFuel;
	private float normalizedFuel;
	/// <summary>
	/// Time.time deadline set when Throttle is released; holding Throttle before this deadline
	/// counts as the afterburner double tap.
	/// </summary>
	private float detectDoublePress = 0;
	private bool afterburn = false;
	/// <summary>
	/// Set to 1 by StartShake and reduced only inside ShakeManager, so it stays put on any frame
	/// where ShakeManager is not called.
	/// </summary>
	private float shakeLife = 0;
	/// <summary>
	/// Grows from 0 to 1 over two seconds once the launch passes SPLITOFF; it drives the overlay
	/// brightness and the removal of the canopy.
	/// </summary>
	private float fadeValue = 0;
	private float glassValue = 0;
	private bool fadeToExternal = false;
	/// <summary>
	/// Makes DoLaunch call StartShake only on the first frame of the boost phase, so the shake then
	/// decays instead of being held at full strength.
	/// </summary>
	private bool isLaunching = false;
	/// <summary>
	/// Lets Update seed absoluteMousePosition from the real mouse exactly once, before the cursor
	/// is locked.
	/// </summary>
	private bool firstRun = true;
	private Vector2 absoluteMousePosition = new Vector2(-1,-1); //Absolute position is not just a coordinate on the screen but the trail of the cursor, if kept within range.
	/// <summary>
	/// Cursor position from the previous orbit-camera frame; the difference from the current
	/// position rotates the orbit view.
	/// </summary>
	private Vector2 oldMousePosition = new Vector2(-1,-1);

	/// <summary>
	/// Gun capacitor charge: it starts at powerMax, each shot takes capacitorDrain from it, and
	/// DoWeapons refills it at 12 per second.
	/// </summary>
	private float powerLevel;
	/// <summary>
	/// A quarter of powerMax; it sets both the lockout level (powerLevelMin/8) and the level at
	/// which guns are released again.
	/// </summary>
	private float powerLevelMin;
	/// <summary>
	/// While true, guns are refused in every firing mode until the capacitor has recharged above
	/// powerLevelMin.
	/// </summary>
	private bool charging = false;
	private int firingMode = 1; //Zero syncs and fires all guns, One ripples the guns, Two or higher opens the gunTypeList indefinitely or at gunTypeList.Count
	/// <summary>
	/// DoStatus lights missile icon tmp while the status "init" clip is between
	/// cycleStart+tmp*cycleLength and that plus cycleLength; icon 2 lights from 0.49 to 0.51.
	/// </summary>
	private float cycleLength = 0.02f; //Used in weapon initialization boot sequence
	private float cycleStart = 0.45f;
	/// <summary>
	/// Start and DoThrottle divide ship speeds by this value and the readouts multiply them back; a
	/// maxSpeed of 450 becomes an internal top speed of 30.
	/// </summary>
	private float speedFactor = 15; //This is the proper math for the MET (Meters per Second) values, in-game, to match the G5000 SCL external values from the Wing Commander games. It's also cruiser average speed, in-kilometers per hour.
	/// <summary>
	/// The set speed in internal units, kept between 0 and forwardTopSpeed by DoThrottle;
	/// actualSpeed eases toward it.
	/// </summary>
	private float currentForwardAcceleration;
	private float actualSpeed;
	private Vector3 actualDirection;

	/// <summary>
	/// Every WeaponController on the ship clone, in the order GetComponentsInChildren returns them.
	/// </summary>
	private WeaponController[] individualWeapons;
	private List<string> gunTypeList;
	/// <summary>
	/// Icons are added in the same weapon order as playerGuns and playerWeapons; DoStatus pairs
	/// gunDisplay[i] with playerGuns[i], so the two lists must line up.
	/// </summary>
	private List<GameObject> gunDisplay;
	private List<GameObject> playerGuns;
	private List<GameObject> weaponDisplay;
	private List<GameObject> playerWeapons;
	private TargetManager TarCom;

	/// <summary>
	/// Index into playerGuns of the gun that ripple mode fires next; DoHUD also uses it to pick the
	/// "gunN" reticule clip.
	/// </summary>
	private int currentSequence = 0;
	/// <summary>
	/// Ripple-mode countdown in seconds; after each shot it is set to half the gun's refire rate
	/// and it falls by deltaTime every frame.
	/// </summary>
	private float timeTrigger;
	/// <summary>
	/// Used both as an index into playerWeapons and as a match for each missile's sequentialNumber,
	/// so the two are expected to agree.
	/// </summary>
	private int missileSelect = 0;
	private bool triggerPulled = false;
	private bool fireZeeMissiles;
	/// <summary>
	/// Set once the selected missile reports drain; it stops that missile firing again until the
	/// Fire Missiles key is released.
	/// </summary>
	private bool missileFired;
	private int cycleWeaponsInit;

	public GameObject launchObj;
	private AudioSource engineAudio;
	private GameObject speedStreak;
	private ParticleSystem speedStreaks;
	/// <summary>
	/// The streak system's original start speed; DoLaunch and DoThrottle scale the emitted speed
	/// from it.
	/// </summary>
	private float streakRefSpeed;
	private GameObject maneuverRef;
	/// <summary>
	/// Time.time deadlines for a second roll-key press, set when the key is released.
	/// </summary>
	private float detectDoubleRollRPress;
	private float detectDoubleRollLPress;
	/// <summary>
	/// Roll target used by DoRoll while a jink maneuver runs.
	/// </summary>
	private float rollRef;
	/// <summary>
	/// Sideways force that DoThrottle applies along directionRef; zero outside a maneuver.
	/// </summary>
	private float strafeRef;
	private float accellRef;
	private float pitchRef;
	/// <summary>
	/// Smoothed aim in the range -1 to 1 that DoMouseLook turns into pitch and yaw torque.
	/// </summary>
	private float xMove;
	private float yMove;
	/// <summary>
	/// Smoothed roll input that DoRoll turns into roll torque.
	/// </summary>
	private float Roll;

	private SphereCollider ShipCollision;
	private SphereCollider ShipCollision2;
	private Rigidbody ShipPhysics;
	/// <summary>
	/// World-space strafe direction captured when a maneuver starts, so the sideways push keeps
	/// that direction while the ship rolls.
	/// </summary>
	private Vector3 directionRef;

	private MissionManager missionManager;
	private bool inOrbitCameraMode = false; //Flag for the orbit camera view

	public GameObject shipRef;
	private Transform shipBillboard; 

	/// <summary>
	/// Runs once. The clone must replace shipVar before any stat is read, because every later
	/// value, including the diameter used for the streak, colliders and mass, comes from the clone.
	/// </summary>
	void Start()
	{
		// A scene object tagged MissionManager must exist; its isPaused flag gates Update and
		// FixedUpdate.
		GameObject mmObj = GameObject.FindGameObjectWithTag("MissionManager");
		TarCom = gameObject.GetComponentInChildren<TargetManager>();
		missionManager = (MissionManager)mmObj.GetComponent("MissionManager");

		maneuverRef = (GameObject)Instantiate(maneuverReference, new Vector3(0,0,0), Quaternion.identity);
		directionRef = movementRoot.transform.right;
		shipRef = (GameObject)Instantiate(shipVar.gameObject, Vector3.zero, Quaternion.identity); //Get the same ship prefab the player is using to create a slave.
		shipVar = shipRef.GetComponent<ShipController>(); //This is the slave on the camera.
		shipVar.isSlave = true; //This bool keeps the s from invoking twice.
		shipRef.audio.enabled = false; //(audio)Needs to be cut off.

		// The streak effect is spawned one ship diameter ahead and parented to movementRoot. It is
		// then turned 180 degrees about its up axis so it streams back toward the cockpit.
		speedStreak = (GameObject)Instantiate(Resources.Load("FX/SpeedBlasts"), movementRoot.transform.position+movementRoot.transform.forward*shipVar.diameter, movementRoot.transform.rotation);
		speedStreak.transform.parent = movementRoot.transform;
		speedStreak.transform.Rotate(Vector3.up*180f);
		speedStreaks = speedStreak.GetComponent<ParticleSystem>();
		// Emission stays off until the boost phase of the launch or free flight turns it on.
		speedStreaks.enableEmission = false;
		streakRefSpeed = speedStreaks.startSpeed;

		throttle.animation["init"].speed = bootTime;
		fuel.animation["init"].speed = bootTime;
		ePower.animation["init"].speed = bootTime;
		sPower.animation["init"].speed = bootTime;
		gPower.animation["init"].speed = bootTime;
		capacitors.animation["init"].speed = bootTime;
		reticule.animation["init"].speed = bootTime;
		radar.animation["init"].speed = bootTime;
		hud.animation["init"].speed = bootTime;
		fShield.animation["init"].speed = bootTime;
		rShield.animation["init"].speed = bootTime;
		tarCom.animation["init"].speed = bootTime;
		status.animation["init"].speed = bootTime;
		fArmor.animation["init"].speed = bootTime;
		bArmor.animation["init"].speed = bootTime;
		rArmor.animation["init"].speed = bootTime;
		lArmor.animation["init"].speed = bootTime;

		joystickAnim = joystick.GetComponent<AnimateTiledTexture>();
		throttlestickAnim = throttlestick.GetComponent<AnimateTiledTexture>();

		// Top and cruise speed are divided by speedFactor into internal units; the rates, inertia,
		// fuel and power are kept as the ship gives them.
		movementPhysXMultiplier = shipVar.movementPhysXMultiplier;
		forwardTopSpeed = shipVar.maxSpeed/speedFactor;
		launchSpeed = shipVar.cruiseSpeed/speedFactor;
		throttleSpeed = shipVar.acceleration;
		brakeSpeed = shipVar.braking;
		pitchSpeed = shipVar.pitchRate;
		yawSpeed = shipVar.yawRate;
		rollSpeed = shipVar.spinRate;
		inertialLag = shipVar.inertia;
		actualFuel = shipVar.fuel;
		powerLevel = shipVar.powerMax;
		powerLevelMin = shipVar.powerMax/4;
		
		frontShield = shipVar.forwardShield;
		rearShield = shipVar.rearShield;
		frontArmor = shipVar.frontArmor;
		rearArmor = shipVar.backArmor;

		FlashPrefab = (GameObject)Resources.Load("CockpitUI/CockpitFlash");

		ShipCollision = (SphereCollider)movementRoot.GetComponent("SphereCollider");
		if(!ShipCollision)
		{
			ShipCollision = (SphereCollider)gameObject.AddComponent("SphereCollider");
		}
		// Collision spheres at 65% and 64% of the ship radius, the first a trigger and the second
		// solid; a diameter of 20 gives radii of 6.5 and 6.4.
		ShipCollision.radius = (shipVar.diameter/2f)*0.65f;
		ShipCollision.isTrigger = true;
		ShipCollision.sharedMaterial = (PhysicMaterial)Resources.Load("Physx/ShipDynamic_01");

		
		ShipCollision2 = (SphereCollider)movementRoot.GetComponent("SphereCollider");
		if(!ShipCollision2)
		{
			ShipCollision2 = (SphereCollider)gameObject.AddComponent("SphereCollider");
		}
		ShipCollision2.radius = (shipVar.diameter/2f)*0.64f;
		ShipCollision2.isTrigger = false;
		ShipCollision2.sharedMaterial = (PhysicMaterial)Resources.Load("Physx/ShipDynamic_01");

		ShipPhysics = (Rigidbody)movementRoot.GetComponent("Rigidbody");
		if(!ShipPhysics)
		{
			ShipPhysics = (Rigidbody)gameObject.AddComponent("Rigidbody");
		}
		// Heavy linear and angular drag make the ship slow down soon after the per-step forces and
		// torques stop. Gravity is off, and continuous detection is used for the fast body.
		ShipPhysics.isKinematic = false;
		ShipPhysics.collisionDetectionMode = CollisionDetectionMode.Continuous;
		ShipPhysics.interpolation = RigidbodyInterpolation.None;
		ShipPhysics.angularDrag = 45;
		ShipPhysics.drag = 35;
		// Mass is diameter times 0.00128; a diameter of 20 gives 0.0256.
		ShipPhysics.mass = shipVar.diameter*512*0.0000025f;
		ShipPhysics.useGravity = false;

		gunDisplay = new List<GameObject>();
		weaponDisplay = new List<GameObject>();
		playerGuns = new List<GameObject>();
		playerWeapons = new List<GameObject>();
		individualWeapons = shipRef.GetComponentsInChildren<WeaponController>(); //Parse through ship weapons
		gunTypeList = shipVar.gunTypeList;
		foreach(WeaponController tmpWeaponScript in individualWeapons) //This loop parses through the weapons and puts the specific weapon type into its list .
		{
			// Guns and beams both go into playerGuns and missiles into playerWeapons; any other
			// weapon type is left out of both.
			if(tmpWeaponScript.weaponType == WeaponController.WeaponType.Gun || tmpWeaponScript.weaponType == WeaponController.WeaponType.Beam)
			{
				playerGuns.Add(tmpWeaponScript.gameObject);
			}
			else if(tmpWeaponScript.weaponType == WeaponController.WeaponType.Missile)
			{
				playerWeapons.Add(tmpWeaponScript.gameObject);
			}
		}

		engineAudio = gameObject.GetComponent("AudioSource") as AudioSource;


		foreach(WeaponController individualWeapon in individualWeapons)
		{//UI unit transforms
			// The weapon's local x and z, a top-down view, become icon x and y at depth -1,
			// divided by the ship diameter and scaled by 0.875. Local (5, _, 10) on a ship of
			// diameter 20 gives (0.21875, 0.4375, -0.04375) before the shipStatus offset.
			Vector3 weaponTransform = new Vector3(individualWeapon.gameObject.transform.localPosition.x, individualWeapon.gameObject.transform.localPosition.z, -1) / shipVar.diameter * 0.875f;
			// Fusion lasers numbered above 1 are spread 2.25 times further sideways and Gamma
			// Bursts 1.4 times, moving their icons outward.
			if(individualWeapon.gunType == WeaponController.GunType.FusionLaser && individualWeapon.sequentialNumber>1)
			{
				weaponTransform.x = weaponTransform.x * 2.25f;
			}
			if(individualWeapon.gunType == WeaponController.GunType.GammaBurst)
			{
				weaponTransform.x = weaponTransform.x * 1.4f;
			}
			weaponTransform += shipStatus.transform.position;
			// The icon prefab is chosen by weapon type and subtype, with short LTAC and RPC icons
			// for the Cobra. Guns and beams go to gunDisplay and missiles to weaponDisplay.
			if(individualWeapon.weaponType == WeaponController.WeaponType.Gun)
			{
				if(individualWeapon.gunType == WeaponController.GunType.Neutron)
				{
					GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/Neutron_Icon"), weaponTransform, Quaternion.identity);
					PlaceUIWeapon(tempWeapon, individualWeapon, true);
				}
				if(individualWeapon.gunType == WeaponController.GunType.LTAC)
				{
					if(shipVar.shipName == "Cobra")
					{
						GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/LTAC_Icon_Short"), weaponTransform, Quaternion.identity);
						PlaceUIWeapon(tempWeapon, individualWeapon, true);
					}
					else
					{
						GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/LTAC_Icon"), weaponTransform, Quaternion.identity);
						PlaceUIWeapon(tempWeapon, individualWeapon, true);
					}
				}
				if(individualWeapon.gunType == WeaponController.GunType.RPC)
				{
					if(shipVar.shipName == "Cobra")
					{
						GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/RPC_Icon_Short"), weaponTransform, Quaternion.identity);
						PlaceUIWeapon(tempWeapon, individualWeapon, true);
					}
					else
					{
						GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/RPC_Icon"), weaponTransform, Quaternion.identity);
						PlaceUIWeapon(tempWeapon, individualWeapon, true);
					}
				}
			}
			if(individualWeapon.weaponType == WeaponController.WeaponType.Beam)
			{
				if(individualWeapon.gunType == WeaponController.GunType.GammaBurst)
				{
					GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/Gamma_Icon"), weaponTransform, Quaternion.identity);
					PlaceUIWeapon(tempWeapon, individualWeapon, true);
				}
				if(individualWeapon.gunType == WeaponController.GunType.FusionLaser)
				{
					GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/Fusion_Icon"), weaponTransform, Quaternion.identity);
					PlaceUIWeapon(tempWeapon, individualWeapon, true);
				}
			}
			if(individualWeapon.weaponType == WeaponController.WeaponType.Missile)
			{
				if(individualWeapon.missileType == WeaponController.MissileType.Phoenix)
				{
					GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/Phoenix_Icon"), weaponTransform, Quaternion.identity);
					PlaceUIWeapon(tempWeapon, individualWeapon, false);
				}
				if(individualWeapon.missileType == WeaponController.MissileType.Cyclops)
				{
					GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/Cyclops_Icon"), weaponTransform, Quaternion.identity);
					PlaceUIWeapon(tempWeapon, individualWeapon, false);
				}
				if(individualWeapon.missileType == WeaponController.MissileType.Wyvren)
				{
					GameObject tempWeapon = (GameObject)Instantiate(Resources.Load("CockpitUI/Wyvern_Icon"), weaponTransform, Quaternion.identity);
					PlaceUIWeapon(tempWeapon, individualWeapon, false);
				}
			}
		}
		// Every icon starts as transparent black; DoStatus colors the icons in during the boot
		// sequence.
		foreach(GameObject tempWeapon in gunDisplay)
		{
			tempWeapon.renderer.material.color = new Color(0f, 0f, 0f, 0f);
		}
		foreach(GameObject tempWeapon in weaponDisplay)
		{
			tempWeapon.renderer.material.color = new Color(0f, 0f, 0f, 0f);
		}
		// Weapon objects are moved from the clone onto movementRoot so they travel with the
		// physics body.
		foreach(GameObject dolly in playerGuns)
		{
			dolly.transform.parent = movementRoot;
		}
		foreach(GameObject dollyMissile in playerWeapons)
		{
			dollyMissile.transform.parent = movementRoot;
		}
		
		Camera.main.transform.localRotation = Quaternion.Euler(centerAngle, 0f, 0f);
		CameraFade.StartAlphaFade( Color.black, true, 1f, 0.5f);

		// Docked cockpit texture, with the glass and overlay invisible; DoLaunch shows the overlay
		// once the launch reaches SPLITOFF.
		cockpitBase.renderer.material.mainTexture = cockpitTextures[0];
		if(cockpitBackground)
		{
			cockpitBackground.renderer.material.mainTexture = cockpitTextures[0];
		}		
		cockpitGlass.renderer.material.color = new Color(0f,0f,0f,0f);
		cockpitOverlay.renderer.material.color = new Color(0f,0f,0f,0f);
		cockpitOverlay.SetActive(false);
		// The launchbay prefab must contain an object named Launchbay_01 that has a parent.
		// launchObj stays set until DoLaunch destroys it at LAUNCHCOMPLETE or Update destroys it
		// when skipping the intro.
		Instantiate(launchbay, movementRoot.transform.position, Quaternion.AngleAxis(launchAngle, Vector3.right));
		launchObj = GameObject.Find("Launchbay_01");
		launchObj.transform.parent.transform.localPosition = new Vector3(0f,launchHeight,-2f);
		
		//Get player ship mesh
		shipBillboard = shipRef.transform.FindChild("Billboard");
		
		// The clone sits at the origin under movementRoot with its billboard hidden; DoOrbitCamera
		// shows the billboard in the external view.
		shipRef.transform.position = new Vector3(0, 0, 0);
		shipRef.gameObject.transform.parent = movementRoot.transform;
		shipBillboard.renderer.enabled = false;
	}
	
	/// <summary>
	/// Parents the icon to shipStatus and mirrors it with a local scale of (-1,1,1) when it sits
	/// right of the display's center. It stores the weapon's sequentialNumber for DoStatus to match
	/// against missileSelect, then files the icon in the gun or missile list.
	/// </summary>
	private void PlaceUIWeapon(GameObject weaponDisp, WeaponController weapon, bool isGun) //This is a new method to unify weapon placement and removes the problems of having containers only on the left side.
	{
		Vector3 flipTransform = new Vector3(-1, 1, 1);
		weaponDisp.transform.parent = shipStatus.transform;
		if(weaponDisp.transform.position.x > shipStatus.transform.position.x)
		{
			weaponDisp.transform.localScale = flipTransform;
		}
		WeaponDisplayID script = (WeaponDisplayID)weaponDisp.GetComponent("WeaponDisplayID");
		script.weaponID = weapon.sequentialNumber;
		if(isGun)
		{
			gunDisplay.Add(weaponDisp);
		}
		else
		{
			weaponDisplay.Add(weaponDisp);
		}
	}
	
	/// <summary>
	/// Called from Update after launch. It handles mode and missile cycling, trigger state, missile
	/// firing, gun firing for the current mode, recoil shake, then capacitor recharge and lockout.
	/// It only sets wantToFire on each WeaponController; when a weapon reports drain, that counts
	/// as a shot, so the flash is shown and power is charged.
	/// </summary>
	private void DoWeapons()
	{		
		//Weapons CONTROL
		if(cInput.GetKeyDown("Cycle Guns"))
		{
			firingMode++; //Change modes, if we get past gunTypeCount+1 (+2 because of the modes), begin at zero again.
			// Modes run 0 (all guns), 1 (ripple), then 2 up to Count+1, one per entry in
			// gunTypeList; with two gun types the cycle is 0, 1, 2, 3, 0.
			if(firingMode > gunTypeList.Count+1)
			{
				firingMode = 0;
			}
		}
		// A ship with no missiles has nothing to cycle.
		if(cInput.GetKeyDown("Cycle Missiles") && playerWeapons.Count > 0)
		{
			// Steps forward through playerWeapons, wrapping at the end, until it reaches a missile
			// of a different type or has taken 32 steps. With types [Phoenix, Phoenix, Cyclops]
			// and selection 0, it passes index 1 and stops on 2.
			int damnYouAll = 0;
			
			WeaponController missie = (WeaponController)playerWeapons[missileSelect].GetComponent("WeaponController");
			
			while(true)
			{//A while loop that changes the missile selection until it finds a missile that is the targeted type or runs too long, then escapes.
				missileSelect++;
				if(missileSelect>playerWeapons.Count-1) //Caps the number to back around on itself
				{
					missileSelect = 0;
				}
				WeaponController missie2 = (WeaponController)playerWeapons[missileSelect].GetComponent("WeaponController");
				damnYouAll++;
				if(missie2.missileType != missie.missileType || damnYouAll>=32)
				{
					break;
				}
			}
		}
		if(cInput.GetKeyDown("Fire Guns"))
		{
			triggerPulled = true;
		}
		else if(cInput.GetKeyUp("Fire Guns"))
		{
			triggerPulled = false;
		}
		//Fall-back safety in case a keystroke happens really fast and doesn't activate the update return in GetKeyUp 
		if(triggerPulled && cInput.GetKeyUp("Fire Guns"))
		{
			triggerPulled = false;
		}
		
		if(cInput.GetKeyDown("Fire Missiles"))
		{
			fireZeeMissiles = true;
		}
		else if(cInput.GetKeyUp("Fire Missiles"))
		{
			fireZeeMissiles = false;
		}
		// Every frame the key is held with a target locked, each missile gets the target, 1.75
		// times the current speed and the ship ID. Only the missile whose sequentialNumber equals
		// missileSelect is asked to fire, and once it reports drain the latch cancels the request,
		// so one press fires one missile.
		if(fireZeeMissiles && TarCom.currentTarget != null)
		{//Always set the player missiles to what the player has the target to be
			foreach(GameObject gunScript in playerWeapons)
			{
				WeaponController playerMissile = gunScript.GetComponent<WeaponController>();
				playerMissile.targetToTrack = TarCom.currentTarget;
				playerMissile.launchSpeed = actualSpeed*1.75f;
				playerMissile.firingShipID = shipVar.shipID; //We have to make sure when the player goes on a shooting spree that AI aren't going crazy trying
				if(playerMissile.sequentialNumber == missileSelect)//to stop rogue player missiles using it as a target when it's supposed to be an ally.
				{				
					playerMissile.wantToFire = true;
					if(playerMissile.drain==true)
					{
						missileFired = true;
					}
					if(missileFired == true)
					{
						playerMissile.wantToFire = false;
					}
				}
			}
		}
		if(cInput.GetKeyUp("Fire Missiles") && missileFired == true)//If the key is released and the missile was fired, skip to the next missile in the inventory
		{
			// Moves to the next missile only when it has the same type; with [Phoenix, Phoenix,
			// Cyclops], firing index 0 moves to 1, but firing index 1 stays on 1. At the last
			// index nothing changes.
			if(missileSelect<playerWeapons.Count-1)
			{
				WeaponController missile1 = (WeaponController)playerWeapons[missileSelect].GetComponent("WeaponController");
				missileSelect++;
				WeaponController missile2 = (WeaponController)playerWeapons[missileSelect].GetComponent("WeaponController");
				if(missile1.missileType != missile2.missileType)
				{
					missileSelect--; //If the next missile is a different type than the last, don't go to it, you still have one left.
				}
			}
			
			missileFired = false; //Make sure after a full missile fire that it resets tabbing a missile if you tap to the next missile, but more than once. You can hold either or.
		}
		//Placed at the bottom for the grouping of firingmodes due to fire-breaks when holding the trigger in different mode situations
		if(firingMode == 0)
		{//Fire all guns that have sufficient power
			// All-guns mode. A gun may fire while power+20 exceeds its drain times the gun count;
			// with a drain of 10 and four guns that needs power above 20. Gamma Bursts are never
			// asked to fire here. gunDisplayCount walks the flash index alongside the guns and
			// wraps at the icon count.
			int gunDisplayCount = 0;
			foreach(GameObject gunScript in playerGuns)
			{
				WeaponController playerGun = (WeaponController)gunScript.GetComponent("WeaponController");
				if(powerLevel+20 > playerGun.capacitorDrain*playerGuns.Count)
				{
					if(!charging && triggerPulled)
					{
						if(playerGun.gunType != WeaponController.GunType.GammaBurst)
						{
							playerGun.wantToFire = true;
						}
					}
					else
					{
						playerGun.wantToFire = false;
					}
					if(playerGun.drain==true)
					{
						if(GameplayOptionsMenu.showWeaponFlashes)
						{
							Flash(gunDisplayCount, 0.25f, false);
						}
						powerLevel = powerLevel-playerGun.capacitorDrain;
					}
				}
				else
				{
					playerGun.wantToFire = false;
				}
				if(gunDisplayCount<gunDisplay.Count-1) //Auto-Increment the index
				{
					gunDisplayCount++;
				}
				else
				{
					gunDisplayCount = 0;
				}
			}
		}
		if(firingMode == 1)
		{//Fire with a cool-down, so you aren't telling every gun to fire at the same time or holding down the trigger.
			// Ripple mode only looks at the gun at currentSequence. A Gamma Burst in that slot
			// moves the index on, but the gun already fetched is the one checked below, and its
			// type bars it from firing.
			WeaponController playerGun = (WeaponController)playerGuns[currentSequence].GetComponent("WeaponController");
			if(playerGun.gunType == WeaponController.GunType.GammaBurst)
			{
				currentSequence++;
			}
			// Random.Range with ints excludes 5, so the margin is 1 to 4; a drain of 10 needs
			// power above 11 to 14, which changes from frame to frame.
			if(powerLevel>playerGun.capacitorDrain+Random.Range(1,5))
			{
				if(triggerPulled)
				{
					if(!charging && timeTrigger<=0 && playerGun.gunType != WeaponController.GunType.GammaBurst)
					{
						playerGun.wantToFire = true;
					}
					else
					{
						playerGun.wantToFire = false;
					}
				}
				else
				{
					playerGun.wantToFire = false;
				}
				if(playerGun.drain==true)
				{
					if(GameplayOptionsMenu.showWeaponFlashes)
					{
						Flash(currentSequence, 0.25f, false);
					}
					powerLevel = powerLevel-playerGun.capacitorDrain;
					// With a refireRate of 0.5, the next gun in the ripple is asked to fire 0.25
					// seconds later.
					timeTrigger = playerGun.refireRate/2; //Timetrigger and refirerate offset
					// Advances the ripple; the wrap check after the countdown brings the index
					// back to 0 once it passes the last gun.
					if(currentSequence <= playerGuns.Count-1)
					{
						playerGun.wantToFire = false;
						currentSequence++;
					}
					else
					{
						currentSequence = 0;
					}
				}
			}
			else
			{
				playerGun.wantToFire = false;
			}
			timeTrigger-=Time.deltaTime;
			if(currentSequence>playerGuns.Count-1)
			{
				currentSequence = 0;
			}
		}
		if(firingMode >= 2 && gunTypeList.Count==1)
		{//If you only have one gun type, just send you back to the Sync/All Mode.
			firingMode = 0;
		}
		// Group mode only fires guns whose type name equals gunTypeList[firingMode-2]. They need
		// power above twice their drain and take twice the drain per shot. Flashes last 2 seconds
		// with flicker for Gamma Burst, 0.6 seconds with flicker for Fusion Laser, and 0.25
		// seconds otherwise.
		if(firingMode >= 2 && gunTypeList.Count > 1)
		{
			int gunDisplayCount = 0;
			foreach(GameObject gunScript in playerGuns)
			{
				WeaponController playerGun = (WeaponController)gunScript.GetComponent("WeaponController");
				if(powerLevel > playerGun.capacitorDrain*2 && playerGun.gunType.ToString() == gunTypeList[firingMode-2])
				{
					if(!charging && triggerPulled)
					{
						playerGun.wantToFire = true;
					}
					else
					{
						playerGun.wantToFire = false;
					}
					if(playerGun.drain==true)
					{
						if(GameplayOptionsMenu.showWeaponFlashes)
						{
							if(playerGun.gunType == WeaponController.GunType.GammaBurst)
							{
								Flash(gunDisplayCount, 2f, true);
							}
							else if(playerGun.gunType == WeaponController.GunType.FusionLaser)
							{
								Flash(gunDisplayCount, 0.6f, true);
							}
							else
							{
								Flash(gunDisplayCount, 0.25f, false);
							}
						}
						powerLevel = powerLevel-playerGun.capacitorDrain*2;
					}
				}
				else
				{
					playerGun.wantToFire = false;
				}
				
				if(gunDisplayCount<gunDisplay.Count-1) //Auto-Increment the index
				{
					gunDisplayCount++;
				}
				else
				{
					gunDisplayCount = 0;
				}
			}
		}
		
		foreach(GameObject gunScript in playerGuns)
		{
			WeaponController playerWeapon = (WeaponController)gunScript.GetComponent("WeaponController");
			// While an LTAC's cooldown is above 0.02, StartShake runs every frame, so the shake
			// stays at full strength.
			if(playerWeapon.gunType == WeaponController.GunType.LTAC && playerWeapon.cooldown > 0.02f)
			{
				StartShake();
				ShakeManager(0.05f, 0f, 1.5f, 0.01f, true);
			}
			// For a Gamma Burst with cooldown above 4, the shake runs. It is restarted only while
			// the cooldown is below 5.5, so above that it keeps decaying.
			if(playerWeapon.gunType == WeaponController.GunType.GammaBurst && playerWeapon.cooldown > 4f)
			{
				if(playerWeapon.cooldown < 5.5f)
				{
					StartShake();
				}
				ShakeManager(0.065f, 0f, 1.5f, 0.01f, true);
			}
		}
		
		//Weapons Capacitors
		if(!launchObj && !capacitors.animation.Play("value"))
		{
			capacitors.animation.Play("value");
			powerLevel = shipVar.powerMax;
		}
		// The capacitor gauge shows power as a fraction of powerMax; 120 out of 160 sets the clip
		// to 0.75.
		capacitors.animation["value"].normalizedTime = powerLevel/shipVar.powerMax;	
		if(powerLevel < shipVar.powerMax)
		{
			powerLevel+=12*Time.deltaTime; //Capacitor Rate, selfadjust
		}
		
		// With a powerMax of 160, guns lock out once power is at or below 5 and are released once
		// it passes 40.
		if(powerLevel<=powerLevelMin/8)
		{
			charging = true;
			Debug.Log("Guns Drained!");
		}
		if(powerLevel> powerLevelMin && charging)
		{
			charging = false;
			Debug.Log("Guns Charged and ready to fire!");
		}
	}
	
	/// <summary>
	/// Spawns a flash one world unit back along -z from flashRoot and parents it there. It passes
	/// the fade time and flicker setting to FlashFade and uses flashTextures[imageIndex]. Render
	/// queue 5000 draws it after ordinary geometry.
	/// </summary>
	private void Flash(int imageIndex, float fadeOffTime, bool flicker)
	{
		GameObject flashRef = (GameObject)Instantiate(FlashPrefab, flashRoot.transform.position - Vector3.forward, flashRoot.transform.rotation);
		flashRef.transform.parent = flashRoot.transform;
		flashRef.GetComponent<FlashFade>().FadeOffTime = fadeOffTime;
		flashRef.GetComponent<FlashFade>().Flicker = flicker;
		flashRef.renderer.material.mainTexture = flashTextures[imageIndex];
		flashRef.renderer.material.renderQueue = 5000;
	}
	
	/// <summary>
	/// Runs each Update while launchObj exists and SkipIntro is off; progress follows the bay's
	/// "launch" clip, which starts 2 seconds after level load. The HUD boots during part of the
	/// canopy "close" clip. At 0.4 the overlay appears and fades in. After 0.78 come overlay
	/// frames, shake, streaks and rising set speed. At 0.975 the bay is destroyed and set speed
	/// becomes launchSpeed.
	/// </summary>
	private void DoLaunch()
	{
		if(Time.timeSinceLevelLoad > 2 )
		{
			launchObj.animation.Play("launch");
		}
		if(SkipIntro && Time.timeSinceLevelLoad > 0.25f)
		{
			launchObj.animation.Play("launch");
			launchObj.animation["launch"].normalizedTime = 0.9f;
		}
		float SPLITOFF = 0.4f;
		float OPBEGIN = 0.78f;
		float LAUNCHCOMPLETE = 0.975f;
		float currentPhase = launchObj.animation["launch"].normalizedTime;
		// The HUD boot clips are restarted while the canopy parent's "close" clip is between 50%
		// and 60%. Inside that window, glass alpha rises by deltaTime per frame and MoveTowards
		// caps it at 1.
		if(cockpitBase.transform.parent.animation["close"].normalizedTime >= 0.5f && cockpitBase.transform.parent.animation["close"].normalizedTime <= 0.6f)
		{
			throttle.animation.Play("init");
			fuel.animation.Play("init");
			ePower.animation.Play("init");
			sPower.animation.Play("init");
			gPower.animation.Play("init");
			capacitors.animation.Play("init");
			reticule.animation.Play("init");
			radar.animation.Play("init");
			hud.animation.Play("init");
			fShield.animation.Play("init");
			rShield.animation.Play("init");
			fArmor.animation.Play("init");
			bArmor.animation.Play("init");
			rArmor.animation.Play("init");
			lArmor.animation.Play("init");
			tarCom.animation.Play("init");
			status.animation.Play("init");
			if(glassValue < 1)
			{
				glassValue = glassValue + Time.deltaTime;
			}
			float tmpGlassValue = Mathf.MoveTowards(0, 1, glassValue);
			cockpitGlass.renderer.material.color = new Color(tmpGlassValue,tmpGlassValue,tmpGlassValue,tmpGlassValue);
		}
		// The fadeToExternal flag makes this switch happen once; fadeValue then climbs at half of
		// deltaTime per frame and reaches 1 after two seconds.
		if(currentPhase >= SPLITOFF && !fadeToExternal)
		{
			cockpitOverlay.renderer.material.mainTexture = cockpitTextures[1];
			cockpitOverlay.SetActive(true);
			fadeToExternal = true;
		}
		if(fadeToExternal && fadeValue < 1)
		{
			fadeValue = fadeValue + (Time.deltaTime / 2);
		}
		// The canopy test makes the swap to the in-flight texture 7 happen only on the first frame
		// after the fade completes.
		if(fadeValue >= 1 && cockpitCanopy)
		{
			Destroy(cockpitCanopy);
			cockpitBase.renderer.material.mainTexture = cockpitTextures[7];
			if(cockpitBackground)
			{
				cockpitBackground.renderer.material.mainTexture = cockpitTextures[7];
			}		
		}
		// Frame number (phase-0.78)*2*(12*phase+0.5)^2, rounded up, so frames change faster as the
		// launch goes on. At phase 0.8, 0.04*102.01 = 4.08 becomes 5 and folds to 2. The fourteen
		// subtractions below fold values up to 45 into 1 to 3; at phase 0.9, 31 folds to 1.
		int imageNumber = Mathf.CeilToInt((currentPhase - OPBEGIN) * 2f * ((currentPhase * 12f + 0.5f) * (currentPhase * 12f + 0.5f)));
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		if(imageNumber > 3){ imageNumber -= 3; }
		
		if(currentPhase > OPBEGIN)
		{
			speedStreaks.Play();
			speedStreaks.enableEmission = true;
			// Streak alpha 3*(1-phase) fades out near the end. Speed grows from the reference: at
			// phase 0.98, (0.2*5)+1 gives twice the reference speed.
			speedStreaks.startColor = new Color(1.0f,1.0f,1.0f,3f*(1-currentPhase));
			speedStreaks.startSpeed = streakRefSpeed * (((currentPhase-OPBEGIN)*5)+1);
		}
		
		// Folded frames 1 to 3 pick overlay textures 3 to 5. A remainder of 4 picks texture 6, and
		// 5 removes the overlay.
		if(currentPhase > OPBEGIN && currentPhase <= 1 && imageNumber < 6)
		{
			if(imageNumber+2 <= 6)
			{
				cockpitOverlay.renderer.material.mainTexture = cockpitTextures[imageNumber+2];
			}
			else
			{//Safe failure on too high an image number.
				Destroy(cockpitOverlay);
			}
			if(!isLaunching)
			{
				StartShake();
			}
			ShakeManager(0.2f, 0.1f, 1f, 0.2f, false);
			isLaunching = true;
			throttle.animation.Play("value");
			// During the boost the set speed creeps up by launchSpeed/200 per frame, then jumps to
			// launchSpeed at LAUNCHCOMPLETE.
			currentForwardAcceleration += launchSpeed/200;
		}
		// Engine volume follows launch progress, up to 0.75.
		engineAudio.volume = currentPhase*0.75f;
		if(currentPhase >= LAUNCHCOMPLETE)
		{
			currentForwardAcceleration = launchSpeed;
			Destroy(launchObj);
			Destroy(cockpitOverlay);
		}
		
		if(cockpitOverlay)
		{
			cockpitOverlay.renderer.material.color = new Color(fadeValue, fadeValue, fadeValue, fadeValue);
		}
	}	
	
	/// <summary>
	/// Restarts the shake at full strength; ShakeManager fades it and must be called every frame
	/// for the shake to show.
	/// </summary>
	private void StartShake()
	{
		shakeLife = 1;
	}
	
	/// <summary>
	/// Does nothing when the cockpit shake option is off. The shaker's animated position, scaled by
	/// intensity, is the shake pose; the rest pose is the aim skew when withControls is set and
	/// zero otherwise. The cockpit and the camera tilt blend by shakeLife+minIntensity, so
	/// minIntensity leaves a steady wobble after the decay. The collision proxy follows at ten
	/// times the offset.
	/// </summary>
	private void ShakeManager(float intensity, float minIntensity, float frequency, float fadeSpeed, bool withControls)
	{
		if(!GameplayOptionsMenu.cockpitShake)
		{
			return;
		}
		// Cursor offset from screen center as -1 to 1; on a 1920-wide screen, x = 1440 gives 0.5.
		float xRatio = Mathf.Clamp((absoluteMousePosition.x-(Screen.width/2))/(Screen.width/2), -1, 1);
		float yRatio = Mathf.Clamp((absoluteMousePosition.y-(Screen.height/2))/(Screen.height/2), -1, 1);
		
		if(withControls)
		{
			Vector3 shake = new Vector3(shaker.transform.localPosition.x*intensity-xRatio*skewAmount, shaker.transform.localPosition.y * intensity-yRatio*skewAmount/2, 3.5f);
			Vector3 shake2 = new Vector3(-xRatio*skewAmount, -yRatio*skewAmount/2, 3.5f);
			
			shaker.animation["shake"].speed = frequency;
			cockpitRoot.transform.localPosition =  Vector3.Lerp(shake2, shake, shakeLife+minIntensity);
			if(!inOrbitCameraMode)
			{			
				Camera.main.transform.localRotation = Quaternion.Euler(shake.x * intensity * 35 * (shakeLife+minIntensity) + centerAngle, shake.y * intensity * 35 * (shakeLife + minIntensity), 0);
			}			
			cockpitCollision.transform.localPosition = Vector3.Lerp(shake2 * 10, shake * 10, shakeLife);
		}
		else
		{
			Vector3 shake = new Vector3(shaker.transform.localPosition.x*intensity, shaker.transform.localPosition.y * intensity, 3.5f);
			Vector3 shake2 = new Vector3(0, 0, 3.5f);
			
			shaker.animation["shake"].speed = frequency;
			cockpitRoot.transform.localPosition =  Vector3.Lerp(shake2, shake, shakeLife+minIntensity);
			if(!inOrbitCameraMode)
			{			
				Camera.main.transform.localRotation = Quaternion.Euler(shake.x * intensity * 35 * (shakeLife+minIntensity) + centerAngle, shake.y * intensity * 35 * (shakeLife + minIntensity), 0);
			}			
			cockpitCollision.transform.localPosition = Vector3.Lerp(shake2 * 10, shake * 10, shakeLife);
		}
		if(shakeLife > 0)
		{
			// Decays at (1-fadeSpeed) per second; a fadeSpeed of 0.2 takes 1.25 seconds to go from
			// 1 to 0.
			shakeLife -= Time.deltaTime*(1-fadeSpeed);
			if(shakeLife < 0)
			{
				shakeLife = 0;
			}					
		}
	}	
	
	/// <summary>
	/// Called from FixedUpdate. The aim ratios are smoothed into xMove and yMove and applied as
	/// pitch and yaw torque impulses scaled by the ship rates. The cockpit shifts against the aim
	/// and the collision proxy shifts at ten times that on x and five times on y, at depth 35. In
	/// orbit mode xMove and yMove keep their last values, so the turn continues.
	/// </summary>
	private void DoMouseLook(bool active)
	{
		if(!inOrbitCameraMode)
		{
			float xRatio = Mathf.Clamp((absoluteMousePosition.x-(Screen.width/2))/(Screen.width/2), -1, 1);
			float yRatio = Mathf.Clamp((absoluteMousePosition.y-(Screen.height/2))/(Screen.height/2), -1, 1);
			
			float xVelocity = 0.0f;
			// The velocities are reset every call, so SmoothDamp carries no momentum from one step
			// to the next.
			float yVelocity = 0.0f;
			xMove = Mathf.SmoothDamp(xMove, xRatio, ref xVelocity, 0.05f);
			yMove = Mathf.SmoothDamp(yMove, yRatio, ref yVelocity, 0.05f);
		}
		if(active)
		{
			movementRoot.rigidbody.AddRelativeTorque(-Vector3.right * (yMove * pitchSpeed) * Time.deltaTime, ForceMode.Impulse);
			movementRoot.rigidbody.AddRelativeTorque( Vector3.up * (xMove  * yawSpeed) * Time.deltaTime, ForceMode.Impulse);
			cockpitRoot.transform.localPosition =  new Vector3(-xMove * skewAmount, -yMove*skewAmount/2, 3.5f);
			cockpitCollision.transform.localPosition =  new Vector3(-xMove * skewAmount * 10, -yMove*skewAmount * 5, 35f);
		}
		else
		{
			movementRoot.rigidbody.AddRelativeTorque(-Vector3.right * 0f * Time.deltaTime, ForceMode.Impulse);
			movementRoot.rigidbody.AddRelativeTorque( Vector3.up * 0f * Time.deltaTime, ForceMode.Impulse);
		}
	}
	
	private void DoRoll()
	{
		// Outside a maneuver, Roll follows the negated Roll axis. During a jink it follows
		// rollRef, which is ±rollSpeed/180; a rollSpeed of 90 gives 0.5.
		float rollVelocity = 0.0f;
		if(!inManeuver)
		{
			Roll = Mathf.SmoothDamp(Roll, -cInput.GetAxis("Roll"), ref rollVelocity, 0.05f);
		}
		else
		{
			Roll = Mathf.SmoothDamp(Roll, rollRef, ref rollVelocity, 0.05f);
		}
		movementRoot.rigidbody.AddRelativeTorque(Vector3.forward * Roll * rollSpeed * Time.deltaTime, ForceMode.Impulse);
	}
	
	private void DoHUD()
	{
		// Ratios are halved to -0.5 to 0.5. The reticule moves a quarter of that sideways and an
		// eighth vertically.
		float xRatio = Mathf.Clamp((absoluteMousePosition.x-(Screen.width/2))/(Screen.width/2), -1, 1)/2;
		float yRatio = Mathf.Clamp((absoluteMousePosition.y-(Screen.height/2))/(Screen.height/2), -1, 1)/2;
		reticule.transform.localPosition = new Vector3(-xRatio/4, yRatio/8, 0f);
		// PingPong with length 1 acts as an absolute value here, so cursor alpha is 0.2 at center
		// and reaches 1.0 in a corner where the halved ratios sum to 1.
		movementCursor.renderer.material.color = new Color(1f, 1f, 1f, Mathf.Clamp01(Mathf.PingPong(xRatio, 1) + Mathf.PingPong(yRatio, 1))*0.8f + 0.2f);
		movementCursor.transform.localPosition = new Vector3(-xRatio*(yRatio*cursorTopWidth+cursorBottomWidth), -0.01f, yRatio*cursorHeight); //Keeps the Movement Cursor from moving around too much, gives the impression of skewing.
		if(!launchObj)
		{
			if(firingMode == 0)
			{
				reticule.animation.Play("allguns");
			}
			// Only the first six ripple positions have "gunN" reticule clips; group modes use
			// "group1" for mode 2 and so on.
			if(firingMode == 1 && currentSequence < 6)
			{
				string reticuleAnimation = "gun" + (currentSequence+1);
				reticule.animation.Play(reticuleAnimation);
			}
			if(firingMode >= 2)
			{
				string reticuleAnimation = "group" + (firingMode-1);
				reticule.animation.Play(reticuleAnimation);
			}
		}
	}
	
	/// <summary>
	/// Runs every physics step, the launch included, so Throttle and Brake change the set speed
	/// once per step. Pressing Throttle again inside the double-tap window doubles the gain, raises
	/// the cap to afterburner speed and pushes the window forward each step, so holding the key
	/// keeps the afterburner on. The normal gauge spans 0 to 0.775 and the afterburner gauge 0.75
	/// to 1.0.
	/// </summary>
	private void DoThrottle()
	{
		if(!launchObj)
		{
			throttle.animation.Play("value");
			if(cInput.GetButton("Throttle") && !cInput.GetButton("Brake") && !afterburn)
			{
				forwardTopSpeed = shipVar.maxSpeed/speedFactor;
				currentForwardAcceleration += throttleSpeed;
				// A set speed of 15 with a top speed of 30 puts the gauge at 0.3875.
				throttle.animation["value"].normalizedTime = (currentForwardAcceleration/forwardTopSpeed)*0.775f;
			}
			else if(cInput.GetButton("Brake") && !cInput.GetButton("Throttle"))
			{
				forwardTopSpeed = shipVar.maxSpeed/speedFactor;
				currentForwardAcceleration -= brakeSpeed;
				throttle.animation["value"].normalizedTime = (currentForwardAcceleration/forwardTopSpeed)*0.775f;
			}
			if(cInput.GetButton("Throttle") && Time.time <= detectDoublePress)
			{
				forwardTopSpeed = shipVar.afterBurnSpeed/speedFactor;
				currentForwardAcceleration += throttleSpeed*2;
				throttle.animation["value"].normalizedTime = (currentForwardAcceleration/forwardTopSpeed)*0.25f+0.75f;
				detectDoublePress = Time.time + doublePress;
				if(!afterburn)
				{
					StartShake();
				}
				ShakeManager(0.25f, 0.1f, 1f, 0.2f, true);
				afterburn = true;
			}
			else
			{
				forwardTopSpeed = shipVar.maxSpeed/speedFactor;
				afterburn = false;
				throttle.animation["value"].normalizedTime = (currentForwardAcceleration/forwardTopSpeed)*0.775f;
			}
			
			if(!launchObj)
			{
				speedStreaks.Play();
				speedStreaks.enableEmission = true;
				if(!afterburn)
				{
					speedStreaks.startColor = new Color(1.0f,1.0f,1.0f,0.05f) * Mathf.Clamp01(((currentForwardAcceleration/forwardTopSpeed)*2)-1);
					speedStreaks.startSpeed = streakRefSpeed;
				}
				else
				{
					speedStreaks.startColor = new Color(1.0f,1.0f,1.0f,0.2f);
					speedStreaks.startSpeed = streakRefSpeed*2;
				}
				if(inOrbitCameraMode)
				{
					speedStreak.renderer.enabled = false;
				}
				else
				{
					speedStreak.renderer.enabled = true;
				}
			}
		}
		// During the first 20% of the launch the throttle gauge is held at the start of its boot
		// clip.
		if(launchObj && launchObj.animation["launch"].normalizedTime < 0.2)
		{
			throttle.animation.Play("init");
			throttle.animation["init"].normalizedTime = 0.001f;
		}
		// After the afterburner ends the cap drops back to maxSpeed, which cuts the set speed down
		// to it.
		currentForwardAcceleration = Mathf.Clamp(currentForwardAcceleration, 0, forwardTopSpeed);
		float velocity = 0.0f;
		if(!afterburn)
		{
			// Actual speed eases toward the set speed with smoothing time inertia/50, or
			// inertia/120 in afterburner, which is faster; the velocity is reset every call.
			actualSpeed = Mathf.SmoothDamp(actualSpeed, currentForwardAcceleration, ref velocity, inertialLag/50);
		}
		else
		{
			actualSpeed = Mathf.SmoothDamp(actualSpeed, currentForwardAcceleration, ref velocity, inertialLag/120);
		}
		// Readouts convert back with speedFactor and round up; an actualSpeed of 20.01 shows 301.
		float displaySpeed = Mathf.CeilToInt(actualSpeed*speedFactor);
		if(useMPSSETText)
		{
			mps.text = "MPS:" + displaySpeed.ToString();
		}
		else
		{
			mps.text = displaySpeed.ToString();
		}
		float setspeedSpeed = Mathf.CeilToInt(currentForwardAcceleration*speedFactor);
		if(useMPSSETText)
		{
			setspeed.text = "SET:" + setspeedSpeed.ToString();
		}
		else
		{
			setspeed.text = setspeedSpeed.ToString();
		}
		// Engine pitch runs from 0.5 on an empty gauge to 1.5 on a full one.
		engineAudio.pitch = throttle.animation["value"].normalizedTime+0.5f;
		// Forward force is relative to the ship's facing. The strafe force is along the
		// world-space directionRef and is zero unless a jink is running.
		movementRoot.rigidbody.AddRelativeForce( Vector3.forward * actualSpeed * Time.deltaTime * movementPhysXMultiplier, ForceMode.Force);
		movementRoot.rigidbody.AddForce(directionRef * strafeRef * Time.deltaTime * movementPhysXMultiplier, ForceMode.Force);

		// Fuel drops each physics step by 0.0001 per unit of set speed; a set speed of 30 uses
		// 0.003 per step.
		actualFuel -= (0.0001f*currentForwardAcceleration);
	}
	
	/// <summary>
	/// After launch the gauge shows the remaining fraction of the ship's starting fuel. During the
	/// first 20% of the launch it is held at 0.1 of its boot clip.
	/// </summary>
	private void DoFuel()
	{
		
		if(!launchObj)
		{
			normalizedFuel = (actualFuel/shipVar.fuel);
			
			fuel.animation.Play("value");
			fuel.animation["value"].normalizedTime = normalizedFuel;
		}
		if(launchObj && launchObj.animation["launch"].normalizedTime < 0.2)
		{
			fuel.animation.Play("init");
			fuel.animation["init"].normalizedTime = 0.1f;
		}
	}
	
	/// <summary>
	/// Dims the status display early in the launch. It colors the weapon icons by boot progress
	/// while launching, and by cooldown, ripple position and missile selection in flight. It also
	/// writes the gun mode and missile type text.
	/// </summary>
	private void DoStatus()
	{
		//fade
		float fadeTime = 1f;
		// While launching with the status boot clip at or below half, the display eases toward
		// 0.25 brightness, otherwise toward 1.
		if(status.animation["init"].normalizedTime <= 0.5f && launchObj)
		{
			fadeTime = 0.25f;
		}
		float velocity = 0.0f;
		alphaBlend = Mathf.SmoothDamp(alphaBlend, fadeTime, ref velocity, 0.2f);
		Color fadeColor = new Color(alphaBlend, alphaBlend, alphaBlend, 3.5f);
		shipStatus.renderer.material.color = fadeColor;
		
		//weaponDisplayColors
		Color targetCol = new Color(0.3f, 0.05f, 0f, 1f);
		Color cooldownCol = new Color(0.875f, 0.25f, 0f, 1f);
		Color orderCol = new Color(1f, 0.3f, 0f, 1f);
		Color cVal = new Color(0.5f, 1f, 0f, 1f);
		Color cVal2 = new Color(0.025f, 0.5f, 0f, 1f);
		Color cVal3 = new Color(0.3f, 1f, 0f, 1f);
		if(shipRef.name == "Diamondback(Clone)")			//Some special-cases for the Diamondback's orange-on-blue color scheme.
		{
			cVal = cooldownCol;
			cVal2 = targetCol;
			cVal3 = orderCol;
		}
		// During launch, missile icons light one by one and then stay in the dim color. Gun icons
		// all flash at 0.43 to 0.44 of the boot clip and then settle to targetCol.
		if(launchObj)
		{
			for(int tmp=0; tmp<weaponDisplay.Count; tmp++)
			{
				float cycleValues = cycleStart+tmp*cycleLength;
				if(status.animation["init"].normalizedTime >= cycleValues && status.animation["init"].normalizedTime < cycleValues+cycleLength)
				{
					weaponDisplay[tmp].renderer.material.color = cVal3;
				}
				else if(status.animation["init"].normalizedTime > cycleValues)
				{
					weaponDisplay[tmp].renderer.material.color = cVal2;
				}
			}
			if(status.animation["init"].normalizedTime >= 0.43 && status.animation["init"].normalizedTime < 0.44)
			{
				foreach(GameObject gun in gunDisplay)
				{
					gun.renderer.material.color = orderCol;
				}
			}
			if(status.animation["init"].normalizedTime > 0.44)
			{
				foreach(GameObject gun in gunDisplay)
				{
					gun.renderer.material.color = targetCol;
				}
			}
		}
		else
		{
			if(firingMode == 1)
			{
				gunMode.text = "RIPPLE";
				//Set negative timer, i.e. positive, after refirerate.
				int gunDisplayCount = 0; //For the display above
				float tempTimer = 0;
				foreach(GameObject gun in gunDisplay)
				{					
					if(gunDisplayCount == currentSequence)
					{	
						gun.renderer.material.color = orderCol;
					}
					else
					{
						// The cooldown fraction blends from targetCol just after a shot to
						// cooldownCol as the gun cools. A cooldown of 0.25 with a refireRate of
						// 0.5 sits halfway.
						WeaponController playerGun = (WeaponController)playerGuns[gunDisplayCount].GetComponent("WeaponController");
						tempTimer = playerGun.cooldown/playerGun.refireRate;			//Yeah, I know it's a hack, but hey, it's only for purely cosmetics.
						Color blend = Color.Lerp(cooldownCol, targetCol, tempTimer);
						gun.renderer.material.color = blend;
					}
					if(gunDisplayCount<gunDisplay.Count-1)
					{
						gunDisplayCount++;
					}
					else
					{
						gunDisplayCount = 0;
					}
				}
			}
			if(firingMode == 0)
			{
				gunMode.text = "ALL GUNS";
				//Set negative timer, i.e. positive, after refirerate. i.e. get fraction of refirerate
				float tempTimer = 0;
				int gunDisplayCount = 0; //For the display
				foreach(GameObject gun in gunDisplay)
				{					
					WeaponController playerGun = (WeaponController)playerGuns[gunDisplayCount].GetComponent("WeaponController");
					// A gun with no cooldown left shows orderCol as ready; in ripple mode only the
					// next gun in sequence gets that color.
					if(playerGun.cooldown<=0)
					{
						gun.renderer.material.color = orderCol;
					}
					else
					{
						tempTimer = playerGun.cooldown/playerGun.refireRate;
						Color blend = Color.Lerp(cooldownCol, targetCol, tempTimer);
						gun.renderer.material.color = blend;
					}
					if(gunDisplayCount<gunDisplay.Count-1)
					{
						gunDisplayCount++;
					}
					else
					{
						gunDisplayCount = 0;
					}
				}
			}
			if(firingMode >= 2)
			{
				gunMode.text = gunTypeList[firingMode-2].ToString();
				//Set negative timer, i.e. positive, after refirerate. i.e. get fraction of refirerate
				float tempTimer = 0;
				int gunDisplayCount = 0; //For the display
				foreach(GameObject gun in gunDisplay)
				{					
					WeaponController playerGun = (WeaponController)playerGuns[gunDisplayCount].GetComponent("WeaponController");
					if(playerGun.cooldown<=0)
					{
						gun.renderer.material.color = orderCol;
					}
					else
					{
						tempTimer = playerGun.cooldown/playerGun.refireRate;
						Color blend = Color.Lerp(cooldownCol, targetCol, tempTimer);
						gun.renderer.material.color = blend;
					}
					if(gunDisplayCount<gunDisplay.Count-1)
					{
						gunDisplayCount++;
					}
					else
					{
						gunDisplayCount = 0;
					}
				}
			}
			foreach(GameObject gunScript in playerWeapons)
			{
				WeaponController playerWeapon = (WeaponController)gunScript.GetComponent("WeaponController");
				// The missile type text follows the missile whose sequentialNumber equals
				// missileSelect.
				if(playerWeapon.sequentialNumber == missileSelect)
				{
					missileType.text = playerWeapon.missileType.ToString();
				}
			}
			foreach(GameObject missileDisp in weaponDisplay)
			{
				WeaponDisplayID missileDispSelect = (WeaponDisplayID)missileDisp.GetComponent("WeaponDisplayID");
				// weaponID was set in PlaceUIWeapon, so the selected missile's icon gets the
				// bright color and the rest the dim one.
				if(missileDispSelect.weaponID == missileSelect)
				{
					missileDisp.renderer.material.color = cVal;
				}
				else
				{
					missileDisp.renderer.material.color = cVal2;
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the transform directly at forwardTopSpeed*debugSpeedMultiplier per second. The roll
	/// keys move it sideways and the cycle keys move it up and down.
	/// </summary>
	private void DoDebugMovement()
	{
		if(cInput.GetKey("Throttle"))
		{
			movementRoot.transform.position += movementRoot.transform.forward * forwardTopSpeed * debugSpeedMultiplier * Time.deltaTime;
		}
		else if(cInput.GetKey("Brake"))
		{
			movementRoot.transform.position -= movementRoot.transform.forward * forwardTopSpeed * debugSpeedMultiplier * Time.deltaTime;
		}
		if(cInput.GetKey("Roll Left"))
		{
			movementRoot.transform.position -= movementRoot.transform.right * forwardTopSpeed * debugSpeedMultiplier * Time.deltaTime;
		}
		else if(cInput.GetKey("Roll Right"))
		{
			movementRoot.transform.position += movementRoot.transform.right * forwardTopSpeed * debugSpeedMultiplier * Time.deltaTime;
		}
		if(cInput.GetKey("Cycle Missiles"))
		{
			movementRoot.transform.position -= movementRoot.transform.up * forwardTopSpeed * debugSpeedMultiplier * Time.deltaTime;
		}
		else if(cInput.GetKey("Cycle Guns"))
		{
			movementRoot.transform.position += movementRoot.transform.up * forwardTopSpeed * debugSpeedMultiplier * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// True from a double-tapped roll press until both roll keys are released; DoRoll and
	/// DoThrottle read it through rollRef and strafeRef.
	/// </summary>
	private bool inManeuver = false;
	/// <summary>
	/// Releasing a roll key while the Roll axis is past 0.1 in that direction opens a doublePress
	/// window. Pressing the same key again inside it starts a jink with a roll target of
	/// ±rollSpeed/180 and a strafe of ±1.4*rollSpeed along the ship's current right vector; a
	/// rollSpeed of 100 gives a strafe of 140. The shake runs for the whole jink.
	/// </summary>
	private void DoManeuver()
	{
		if(cInput.GetAxis("Roll") > 0.1f && cInput.GetButtonUp("Roll Right"))
		{
			detectDoubleRollRPress = Time.time + doublePress;
		}
		else if(cInput.GetAxis("Roll") < -0.1f && cInput.GetButtonUp("Roll Left"))
		{
			detectDoubleRollLPress = Time.time + doublePress;
		}
		if(cInput.GetButtonDown("Roll Right") && Time.time <= detectDoubleRollRPress)
		{
			rollRef = -rollSpeed/180f;
			strafeRef = rollSpeed*1.4f;
			directionRef = movementRoot.transform.right;
			inManeuver = true;
		}
		else if(cInput.GetButtonDown("Roll Left") && Time.time <= detectDoubleRollLPress)
		{
			rollRef = rollSpeed/180f;
			strafeRef = -rollSpeed*1.4f;
			directionRef = movementRoot.transform.right;
			inManeuver = true;
		}
		else if(inManeuver && !cInput.GetButton("Roll Right") && !cInput.GetButton("Roll Left"))
		{
			rollRef = 0;
			strafeRef = 0;
			inManeuver = false;
		}
		if(inManeuver)
		{
			StartShake();
			ShakeManager(0.25f, 0.1f, 1f, 0.2f, true);
		}
	}
	
	/// <summary>
	/// Called from Update after launch. Both shield gauges show frontShield as a fraction of
	/// forwardShield, scaled to 0.75 of the clip, and both armor gauges show the frontArmor
	/// fraction.
	/// </summary>
	public void DoShieldRegen()
	{
		//Taking damage handled in ShipController.TakeDamage()
		fShield.animation.Play("value");
		rShield.animation.Play("value");
		fShield.animation["value"].normalizedTime = Mathf.Abs((frontShield/shipVar.forwardShield))*0.75f;
		rShield.animation["value"].normalizedTime = Mathf.Abs((frontShield/shipVar.forwardShield))*0.75f;
		
		fArmor.animation.Play("value");
		rArmor.animation.Play("value");
		fArmor.animation["value"].normalizedTime = Mathf.Abs((frontArmor/shipVar.frontArmor));
		rArmor.animation["value"].normalizedTime = Mathf.Abs((frontArmor/shipVar.frontArmor));
		
		//Shield Regeneration (front only now)
		frontShield += ((shipVar.shieldRechargeRate/6)*Time.deltaTime);
		// Recharges at a sixth of shieldRechargeRate per second, up to forwardShield; a rate of 30
		// gives 5 per second.
		if(frontShield > shipVar.forwardShield)
		{
			frontShield = shipVar.forwardShield;
		}
	}
	
	//Orbit Camera
	public void DoOrbitCamera()
	{
		// Holding "Orbit Camera", or being dead, turns off the cockpit and display cameras and
		// enables the child "Orbit Camera". It retags that camera MainCamera, so Camera.main now
		// returns it, shows the ship billboard and enables the clone's audio. Releasing the key
		// reverses all of this. It relies on the child names Main Camera, Display Camera,
		// FlareLayer, Orbit Camera and Cockpit Camera.
		Transform orbitCam;		
		
		if(isPlayerDead)
		{
			orbitCam = movementRoot.FindChild("Orbit Camera");
			if(orbitCam && orbitCam.transform && shipBillboard && shipBillboard.transform)
			{
				orbitCam.transform.LookAt(shipBillboard.transform.position);
			}
		}
		// While the player is dead this branch runs every frame, keeping the orbit view in place.
		if(cInput.GetKeyDown("Orbit Camera") || isPlayerDead)
		{
			movementRoot.FindChild("Main Camera").camera.enabled = false;
			movementRoot.FindChild("Main Camera").FindChild("Display Camera").GetChild(0).renderer.enabled = false;
			movementRoot.FindChild("Main Camera").FindChild("Display Camera").GetChild(0).GetChild(0).renderer.enabled = false;
			Behaviour flareLayer = (Behaviour)movementRoot.FindChild("Main Camera").FindChild("Display Camera").GetComponent("FlareLayer");
			flareLayer.enabled = false;
			transform.FindChild("Cockpit Camera").camera.enabled = false;
			movementRoot.FindChild("Orbit Camera").camera.enabled = true;
			movementRoot.FindChild("Orbit Camera").tag = "MainCamera";
			movementRoot.FindChild("Main Camera").tag = string.Empty;
			if(shipBillboard)
			{
				shipBillboard.renderer.enabled = true;
			}
			if(shipRef)
			{
				shipRef.audio.enabled = true; //But not too much Sound here except for engine noise
			}
			inOrbitCameraMode = true;
		}
		else if(cInput.GetKeyUp("Orbit Camera"))
		{
			movementRoot.FindChild("Main Camera").camera.enabled = true;
			movementRoot.FindChild("Main Camera").FindChild("Display Camera").GetChild(0).renderer.enabled = true;
			movementRoot.FindChild("Main Camera").FindChild("Display Camera").GetChild(0).GetChild(0).renderer.enabled = true;
			Behaviour flareLayer = (Behaviour)movementRoot.FindChild("Main Camera").FindChild("Display Camera").GetComponent("FlareLayer");
			flareLayer.enabled = true;
			transform.FindChild("Cockpit Camera").camera.enabled = true;
			movementRoot.FindChild("Orbit Camera").camera.enabled = false;
			movementRoot.FindChild("Main Camera").tag = "MainCamera";
			movementRoot.FindChild("Orbit Camera").tag = string.Empty;
			shipBillboard.renderer.enabled = false;
			shipRef.audio.enabled = false;
			
			//Re-center Mouse when we go back in if we are getting aim or steering through the mouse.
			absoluteMousePosition = new Vector2(Screen.width/2, Screen.height/2);
			inOrbitCameraMode = false;
		}	
		
		
		// Dragging orbits Camera.main, now the orbit camera, around the ship: 0.1 degree per
		// cursor pixel, yaw about the ship's up axis and pitch about its right axis, then it looks
		// back at the ship.
		if(inOrbitCameraMode && !isPlayerDead)
		{
			float deltaX = oldMousePosition.x - absoluteMousePosition.x;
			float deltaY = oldMousePosition.y - absoluteMousePosition.y;
			Camera.main.transform.RotateAround(movementRoot.transform.position, movementRoot.transform.up, deltaX*0.1f);
			Camera.main.transform.RotateAround(movementRoot.transform.position, movementRoot.transform.right, -deltaY*0.1f);
			Camera.main.transform.LookAt(movementRoot.transform);
			
			oldMousePosition = absoluteMousePosition;
			// Have the mouse look as soon as the view-swap happens, if the mouse isn't centered it
			// could cause it to spin this way or that.
		}	
	}
	
	private void DoThrottlestickJoystick()
	{
		// The throttle stick frame is the set-speed fraction times the cell count.
		throttlestickAnim.SetCurrentFrame((int)((currentForwardAcceleration/forwardTopSpeed)*throttlestickAnim.totalCells));
		float xRatio = (Mathf.Clamp((absoluteMousePosition.x-(Screen.width/2))/(Screen.width/2), -1, 1)+1)/2;
		float yRatio = (Mathf.Clamp((absoluteMousePosition.y-(Screen.height/2))/(Screen.height/2), -1, 1)*-1+1)/2;
		// Joystick frame is row*7+column, with the column from 0 to 6 across the screen and the
		// row growing downward; a centered cursor gives 3*7+3 = 24.
		joystickAnim.SetCurrentFrame((int)(yRatio*7)*7+(int)(xRatio*6));
		
		if(triggerPulled)
		{
			joystick.renderer.material.mainTexture = joystickFire;
		}
		else
		{
			joystick.renderer.material.mainTexture = joystickNormal;
		}
	}
	
	/// <summary>
	/// Per-frame input and display. While dead it only runs the orbit camera; while paused it does
	/// nothing.
	/// </summary>
	void Update()
	{
		if(isPlayerDead)
		{
			DoOrbitCamera();
			return;
		}
		if(firstRun)
		{
			// Seeds the virtual cursor from the real mouse once, before the cursor lock takes
			// over.
			absoluteMousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			firstRun = false;
		}
		
		if(!missionManager.isPaused)
		{
			//Always lock the mouse cursor, if you look away, look back and throttle.
			if(!Screen.lockCursor)
			{
				Screen.lockCursor = true;
			}
			
			if(ControlsOptionsMenu.aimWithController)
			{
				float x = Screen.width / 2;
				float y = Screen.height / 2;
				// Controller aim is absolute: an axis at ±1 reaches the screen edge when the
				// calibration is 1.
				absoluteMousePosition.x = x + cInput.GetAxis("Joy Yaw") * x * ControlsOptionsMenu.controllerCalibration;
				absoluteMousePosition.y = y + cInput.GetAxis("Joy Pitch") * y * ControlsOptionsMenu.controllerCalibration * (ControlsOptionsMenu.invertPitch ? 1 : -1);
			}
			else
			{
				// Mouse aim adds up deltas at 15 pixels per unit times sensitivity. Vertical steps
				// are scaled by height/width, which is 0.5625 on 1920×1080.
				absoluteMousePosition.x += cInput.GetAxis("Mouse Yaw") * 15 * ControlsOptionsMenu.mouseSensitivity;
				absoluteMousePosition.y += cInput.GetAxis("Mouse Pitch") * 15 * ControlsOptionsMenu.mouseSensitivity * (ControlsOptionsMenu.invertPitch ? 1 : -1) * ((float)Screen.height / (float)Screen.width);
			}
			// Clamping to the screen keeps every ratio derived from the cursor between -1 and 1.
			absoluteMousePosition.x = Mathf.Clamp(absoluteMousePosition.x, 0, Screen.width);
			absoluteMousePosition.y = Mathf.Clamp(absoluteMousePosition.y, 0, Screen.height);
			
			if(launchObj)
			{
				if(!SkipIntro)
				{
					DoLaunch();
				}
				else
				{
					Destroy(launchObj);
					Destroy(cockpitCanopy);
					cockpitGlass.renderer.material.color = new Color(1f,1f,1f,1f);
					cockpitBase.renderer.material.mainTexture = cockpitTextures[7];
					if(cockpitBackground)
					{
						cockpitBackground.renderer.material.mainTexture = cockpitTextures[7];
					}		
				}
			}
			// Controls, weapons, maneuvers and shields start only once the launch bay is gone and
			// 0.21 seconds have passed since load.
			if(!launchObj && Time.timeSinceLevelLoad > 0.21f)
			{
				// Releasing Throttle opens a double-tap window of doublePress seconds; pressing
				// Throttle again inside it engages afterburner. Button releases and presses last
				// one frame, so they are read here and not in a physics step that may skip it.
				if(cInput.GetButtonUp("Throttle"))
				{
					detectDoublePress = Time.time + doublePress;
				}
				DoManeuver();
				DoWeapons();
				DoOrbitCamera();
				DoShieldRegen();
			}
			if(enableDebugMovement)
				DoDebugMovement();
			DoHUD();
			DoThrottlestickJoystick();
			if(!afterburn)
			{		
				// The throttle fraction goes to the ship only outside afterburner; the afterburn
				// flag is passed on every frame.
				shipVar.throttle = currentForwardAcceleration/forwardTopSpeed;
			}
			shipVar.afterBurn = afterburn;
			DoFuel();
			DoStatus();
		}
	}

	
	
	/// <summary>
	/// Physics step. Mouse look and roll start only after launch and 1 second from load; until then
	/// rotation stays frozen. DoThrottle runs on every unpaused step.
	/// </summary>
	void FixedUpdate()
	{
		if(isPlayerDead)
		{
			return;
		}
		//Throttle and Corresponding Movement
		if(!missionManager.isPaused)
		{
			if(!launchObj && Time.timeSinceLevelLoad > 1)
			{
				// DoManeuver, run each frame, sets the roll target and strafe that DoRoll and
				// DoThrottle use.
				DoMouseLook(true);
				DoRoll();
				if(ShipPhysics.freezeRotation == true)
				{
					ShipPhysics.freezeRotation = false;
				}
			}
			else //Freeze the ship during launch-time.
			{
				ShipPhysics.freezeRotation = true;
			}
			DoThrottle();
		}	
	}
}
