using UnityEngine;
using System.Collections.Generic;

// Summary: This script controls all 3D flight models in the game ranging from Fighters to Gigantic Capital Ships.
public class ShipController : MonoBehaviour {
	
	// Some Enumerators that the rest of the game uses to define ship types. 
	// These are called from other scripts that control spawning and NavRoute pathing for Capital Ships
	public enum defineClass { Fighter, Bomber, Corvette, Capital, SuperHeavy }; 
	public enum defineFaction { Procyon, Luyten, Goldilocks, Ctholtian, Civilian, Neutral }; 
		
	// Public Settings that can be tweaked in the inspector
	
	// General Settings
	public bool isSlave = false;
	public bool isDestroyed = false;
	public int shipID;
	public defineClass shipClass;
	public defineFaction shipFaction;
	public string shipName;
	public List<string> gunTypeList;
		
	// Artwork
	public Texture2D flareTex;
	public Flare flareDrive;
	public Texture2D burnTex;
	public Flare flareBurn;
	
	// Dynamic Propertys
	public float movementPhysXMultiplier = 50f;
	public float diameter = 13.5f;
	public float maxSpeed = 600f;
	public float acceleration = 5f;
	public float braking = 5f;
	public float cruiseSpeed = 320f;
	public float afterBurnSpeed = 1200f;
	public float throttle = 0f;
	public Vector3 steering = new Vector3(0, 0, 0);
	public Vector3 destination = new Vector3(0, 0, 0);
	private float speedFactor = 15f;
	public bool overRide = false;
	
	// Combat Propertys
	public bool afterBurn = false;
	public float fuel = 100f;
	public float yawRate = 20f;
	public float pitchRate = 20f;
	public float spinRate = 20f;
	private float timeToRoll = 1f;
	public bool dodgeRight = false;
	public bool dodgeLeft = false;
	public bool reverse = false;
	
	// Shield and Armor 
	public Vector2 Shields;
	public float forwardShield = 120f;
	public float rearShield = 120f;
	public float shieldRechargeRate = 12f;
	public Vector4 Armor;
	public Vector2 Armor2;
	public float frontArmor = 10f;
	public float backArmor = 10f;
	public float leftArmor = 10f;
	public float rightArmor = 10f;
	public float CoreDamage;
	
	// Inertia and Storage
	private float actualSpeed = 0f, actualThrottle = 0f, actualFuel = 0f;
	public float inertia = 1f;
	public float powerLevel = 0f, powerMax = 60f;
	private float forwardTopSpeed;
	
	// Lists and Arrays 
	private WeaponController[] individualWeapons;
	private List<WeaponController> shipGuns;
	private List<WeaponController> shipWeapons;
	List<GameObject> shieldList = new List<GameObject>();
	
	// Particle Effects
	private GameObject engineFlares;
	private Camera MainCam;
	private FlareDistanceScale[] EngineBurnFlares;
	private Vector3 deathSpin;
	
	// Radar
	public GameObject radarBlip;
	
	// Math
	private Vector3 directionRef;
	private Vector3 headingRef;
	private int shieldCountMax;
	
	// VFX GameObject References
	private GameObject ShieldBase;
	private GameObject HullHit;

	// Collision Setup
	private SphereCollider ShipCollision;
	private SphereCollider ShipCollision2;
	private MeshCollider CapShipCollision;
	private MeshCollider CapShipCollision2;
	private Rigidbody ShipPhysics;
	
	// Weapons Control
	private float timeTrigger;
	private float chargeTimer;
	private int currentGun;
	
	// Audio
	private float initialEnginePitch;
	private float initialEngineVolume;
	
	// Calculating Current Movement
	private float currentForwardAcceleration;
	
	// Reference Vectors
	private Vector3 shipVectorToCamera;
	
	// Velocity Referencing
	private float speedRef;
	private bool powerSpin;
	private float randomSpin;
	
	// Separate Vars for Tweaking Steering Input Values
	private float refSteeringX;
	private float refSteeringY;
	private float refSteeringZ;
	
	private float currentSteeringX;
	private float currentSteeringY;
	private float currentSteeringZ;
	
	private Vector3 currentSteering;
	private Vector3 currentHeading;
	
	// Roll Control: Used when Maneuvering
	private float Roll;
	private bool inManeuver = false;
	private float rollTime;
	// Debug & Optimization
	private int framecounter;
	// Hit Checking
	private float frontTimer;
	private float rearTimer;
	
	// Damage Handling for Beam Weapons
	private bool isBeamWeapon;
	private Vector3 beamContact;
	
	// Death Sequence
	private GameObject explosion;
	private GameObject deathSparks;
	private float destroyTimer;
	private float lingerTime;
	private ParticleSystem[] subParticles;
	
	// Shoot Call from AI, with distance and mode(layered or alternating muzzles):
	// Cease Fire
	public void CeaseFire () {
		foreach(WeaponController gun in shipGuns){
			gun.wantToFire = false;
		}
	}
	// Fire All Muzzles at Once, or Sequentially
	public void FireGuns (float distance, int mode) {
		if(!isDestroyed) {
			foreach(WeaponController gun in shipGuns){
				gun.wantToFire = false;
			}
		}
		// Mode 0 is all at once:
		if(mode == 0) {
			foreach(WeaponController bang in shipGuns){
				// Mode 0 lets every gun that fits in the current power fire in the same call, each
				// draining its own cost; with powerLevel 60 and three guns of drain 25, the first
				// two fire and the third is refused because only 10 remains.
				if(bang.capacitorDrain <= powerLevel && chargeTimer <= 0) {
					bang.wantToFire = true;
					if(bang.drain) {
						powerLevel = powerLevel - bang.capacitorDrain;
					}
				}
				else 
					bang.wantToFire = false;
			}
		}
		// Mode 1 is sequential:
		else {
			foreach(WeaponController banger in shipGuns){
				banger.wantToFire = false;
				// Wraps the sequential index back to zero once it passes the last gun, so a
				// shrinking or short list never leaves it stranded; the wrap is checked per gun,
				// so an index too high for every gun is reset on the first one.
				if(currentGun > shipGuns.Count -1) {
					currentGun = 0;
				}
				// Check to see if this is the current weapon index:
				if(banger.sequentialNumber == currentGun) {
					// Check to see if this weapon has enough power to fire
					if(banger.capacitorDrain + Random.Range(1, 5) <= powerLevel && chargeTimer <= 0) {
						// Make sure the timer is 0 so it doesnt get flagged to fire again before it gets processed
						if(timeTrigger <= 0) {
							// timeTrigger is a shared gate for sequential fire, so only one gun
							// can be flagged until half of its refire time has passed; a gun with
							// refireRate 0.4 blocks the next gun for 0.2 seconds.
							banger.wantToFire = true;
							if(banger.drain) {
								powerLevel = powerLevel - banger.capacitorDrain;
								// Only guns that drain power set the gate, so a gun with drain off
								// advances the index without holding back the next gun.
								timeTrigger = banger.refireRate/2;
								// After the gun is flagged to fire, go to the next one
								currentGun++;
							}
							// This weapon doesnt actually require a power level to fire, set the same and go to the next projectile
							else currentGun++;
						}
						else {
							banger.wantToFire = false;
						}
					}
					// Use not enough power, so go to the next weapon:
					else currentGun++;
				}
			}
		}
	}
	// Capacitors for recharging weapons and shields
	void DoCapacitors () {
		if(powerLevel < powerMax) {
			// Power refills at a fixed 12 units per second whatever powerMax is, so with the
			// default 60 an empty store takes five seconds to refill.
			powerLevel = powerLevel + 12 * Time.deltaTime;
		}
		// Flag the weapons urge to fire capablity - if we are almost dry cap, put the guns on cooldown for 1 second at least
		if(powerLevel < (powerMax/10)) {
			chargeTimer = 1;
		}
		if(chargeTimer >= 0) {
			// The charge timer falls at 20 per second, so once power recovers a timer of 1 clears
			// in about 0.05 seconds.
			chargeTimer -= 20 * Time.deltaTime;
		}
		timeTrigger -= Time.deltaTime;
	}
	
	void Start () {
		// This value is overwritten again below before use, so only the later range decides the
		// linger time.
		lingerTime = Random.Range(0.05f, 6f);
		deathSpin = new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), Random.Range(-1f,1f)).normalized;
		// The ID is random, not unique; two ships can draw the same value, and their shots then
		// ignore each other because hits are filtered by firingShipID.
		shipID = Random.Range(-65000, 65000);
		MainCam = Camera.main;
		directionRef = gameObject.transform.right;
		// This finds all weapon scripts in the individual weapon slots on the ship
		individualWeapons = gameObject.GetComponentsInChildren<WeaponController>();
		// Initialize Power Stores
		powerLevel = powerMax;
		// Create list for artillery turrets and list for missile tubes
		shipGuns = new List<WeaponController>();
		shipWeapons = new List<WeaponController>(); 
		lingerTime = Random.Range(0.25f, 6f);
		foreach(WeaponController w in individualWeapons) {
			if(w.weaponType == WeaponController.WeaponType.Gun || w.weaponType == WeaponController.WeaponType.Beam)
				shipGuns.Add(w);
			if(w.weaponType == WeaponController.WeaponType.Missile)
				shipWeapons.Add(w);
		}
		// Initialize Fuel Value
		actualFuel = fuel;
		// Divide the top speed by a factor to give it a workable speed
		forwardTopSpeed = maxSpeed/speedFactor;
		// By default initialize speed and lights
		actualSpeed = 0f;
		// Find the Flare Object - IN this case, fighters and bombers only
		if(shipClass == defineClass.Fighter || shipClass == defineClass.Bomber) {
			engineFlares = transform.FindChild("Drive Flare").gameObject;
		// Assign a texture so it can be adjusted in shader
			engineFlares.renderer.material.mainTexture = flareTex;
		}
		// Give us a collection of Flare Display options
		EngineBurnFlares = gameObject.GetComponentsInChildren<FlareDistanceScale>();	
		// Throttle Id
		actualThrottle = 0;
		// The turn rates are set in degrees per second in the inspector and divided by 90 here, so
		// 20 becomes about 0.22; Start must run only once or the rates shrink again.
		pitchRate = pitchRate/90;
		yawRate = yawRate/90;
		spinRate = spinRate/90;
		
		// Load and Assign Shields according to Faction
		if(shipClass == defineClass.Fighter || shipClass == defineClass.Bomber) {
			if(shipFaction == defineFaction.Ctholtian) 				ShieldBase = Resources.Load("FX/AlienShield_Small") as GameObject;
			else ShieldBase = Resources.Load("FX/HumanShield_Small") as GameObject;
		}
		else {
			if(shipFaction == defineFaction.Ctholtian) 				ShieldBase = Resources.Load("FX/AlienShield_Capship") as GameObject;
			else ShieldBase = Resources.Load("FX/HumanShield_Capship") as GameObject;			
		}
		
		// Load Standard Hull Hit FX
		HullHit = Resources.Load("FX/Hit_Hull") as GameObject;
		
		Shields = new Vector2(forwardShield,rearShield);
		Armor = new Vector4(frontArmor, backArmor, rightArmor, leftArmor);
		Armor2 = new Vector2((frontArmor + backArmor)/2, (rightArmor + leftArmor)/2);
		// Core damage starts at one eighth of total armour, so four plates of 10 give 5, and the
		// ship dies once hull hits take that much.
		CoreDamage = (frontArmor + backArmor + rightArmor + leftArmor)/8;
		if(gameObject.audio) {
			initialEnginePitch = gameObject.audio.pitch;
			initialEngineVolume = gameObject.audio.volume;
		}
		// Set for guns
		foreach(WeaponController muzzle in shipWeapons) {
			muzzle.firingShipID = shipID;
		}
		foreach(WeaponController muzzle in shipGuns) {
			muzzle.firingShipID = shipID;
		}
	}
	
	// Do Throttle and Power
	void DoThrottle () {
		
		// If destroyed, the prediction for missiles can go wild. Comment out calcs for missle prediction after death sequence
		if(!isDestroyed) 	speedRef = actualSpeed;
		
		// If we have an audio component attached, adjust our audio pitch and volume to the forward acceleration
		if(gameObject.audio) {
			float pitchRefReq = 0;
			float volRefReq = 0;
			if(!afterBurn) {
				// Below afterburn, pitch runs from half to full and volume from a quarter to full
				// as throttle goes from 0 to 1; afterburn instead drops pitch to a quarter and
				// lifts volume 3.3 times.
				pitchRefReq = Mathf.Lerp(initialEnginePitch/2, initialEnginePitch, throttle);
				volRefReq = Mathf.Lerp(initialEngineVolume/4, initialEngineVolume, throttle);
			}
			else {
				pitchRefReq = initialEnginePitch*0.25f;
				volRefReq = initialEngineVolume*3.3f;
			}
			
			gameObject.audio.pitch = pitchRefReq;
			gameObject.audio.volume = volRefReq;
		}

		// Check to see which Drive sequence to use if we are a Bomber or Fighter. Check for Main Camera first:
		MainCam = Camera.main;
				// Check to see if this is a slave ship :
				if(isSlave) {
					// If this is a slave, we need to use the parent GameObject to find direction to camera
					shipVectorToCamera = (MainCam.transform.position - gameObject.transform.parent.position).normalized;
				}
				else 
					// Get a vector to camera if camera is valid
					shipVectorToCamera = (MainCam.transform.position - gameObject.transform.position).normalized;
				// The angle between the nose and the camera; above 70 degrees the camera is
				// roughly behind or beside the ship, which is when the engine flares are shown.
				float viewAngle = Vector3.Angle(gameObject.transform.forward, shipVectorToCamera);
		
		// Only fighters and bombers get drive flare handling, because engineFlares is only looked
		// up for those classes in Start.
		if(shipClass == defineClass.Fighter) {
			Color throt = new Color (throttle, throttle, throttle, 1);
			engineFlares.renderer.material.color = throt;
			float accelTimeRef = 0;
			// Allow smooth transitions from cruise to afterburn speed and the reverse
			if(!afterBurn) {
				/* Divide by the Speed Factor which is more of a readable value
				 * it is used so Unitys force measurements can be given with a
				 * more interpretable representation. Forward speed needs to be divided
				 * by this factor for both steering and thrust so it all inter-mingles
				 * properly. PhysX is currently the bottle neck, pushing alot of vector
				 * values still causes desynchronization at high speed.
				*/
				forwardTopSpeed = maxSpeed/speedFactor;
				currentForwardAcceleration = forwardTopSpeed*actualThrottle;
				// Actual Throttle is used as a ramp up/down for pilot throttle orders
				// This allows more natural feeling from the AI, even in a manual mode scenario.
				actualThrottle = Mathf.SmoothDamp(actualThrottle, throttle, ref accelTimeRef, acceleration/50);
			}
				if(afterBurn && !isDestroyed) {
				// Afterburn forces full throttle before computing the force, so the speed target
				// is always the full afterburn top speed, 1200/15 = 80 by default.
				actualThrottle = 1;
				forwardTopSpeed = afterBurnSpeed/speedFactor;
				// PhysX Only acts on Forward speed with this method :
				currentForwardAcceleration = forwardTopSpeed*actualThrottle;
				actualThrottle = Mathf.SmoothDamp(actualThrottle, throttle, ref accelTimeRef, acceleration/100);
			}
			
			float accelTimeRef2 = 0;
			
			// Setup based on AfterBurn or "Powered" State
			if(!afterBurn) {
				actualSpeed = Mathf.SmoothDamp(actualSpeed, currentForwardAcceleration, ref accelTimeRef2, inertia/50);
				engineFlares.renderer.material.mainTexture = flareTex;
				if(EngineBurnFlares.Length > 0) {
					foreach(FlareDistanceScale ScaleEngineToView in EngineBurnFlares) {
						// Set the display mode i.e. texture, set in the inspector
						ScaleEngineToView.flareDisplay = flareDrive;
						// If we are over a certain limit, set the flares:, so we dont worry about them when using the fleet lights
						if(viewAngle > 70 && throttle > 0.65f) {
							ScaleEngineToView.flareMultiplier = 1;
						}
						else {
							ScaleEngineToView.flareMultiplier = 0;
						}
					}
				}
			}
			else if(afterBurn && actualFuel > 0 && !isDestroyed) {								
				// Afterburn uses inertia/120 instead of inertia/50, so speed settles faster than
				// under normal drive.
				actualSpeed = Mathf.SmoothDamp(actualSpeed, currentForwardAcceleration, ref accelTimeRef2, inertia/120);
				// Use the reconfigured main Drive Flare and set it to burn to differentiate the engine vibe.
				engineFlares.renderer.material.mainTexture = burnTex;
				// Reset the color back to the still state
				Color ag = new Color(1,1,1,1);
				engineFlares.renderer.material.color = ag;
				if(EngineBurnFlares.Length > 0) {
					foreach(FlareDistanceScale ScaleEngineToView in EngineBurnFlares) {
						ScaleEngineToView.flareDisplay = flareBurn;
						if(viewAngle > 70f) {
							ScaleEngineToView.flareMultiplier = 1.6f;
						}
						else {
							ScaleEngineToView.flareMultiplier = 0;
						}							
					}
				}
			}
		}
	
		if(shipClass == defineClass.Bomber) {
			Color throt = new Color (throttle, throttle, throttle, 1);
			engineFlares.renderer.material.color = throt;
			float accelTimeRef = 0;
			// Divide by the Speed Factor which is more of a readable value
			forwardTopSpeed = maxSpeed/speedFactor;
			currentForwardAcceleration = forwardTopSpeed*actualThrottle;
			actualThrottle = Mathf.SmoothDamp(actualThrottle, throttle, ref accelTimeRef, acceleration/50);
			
			float accelTimeRef2 = 0;
			actualSpeed = Mathf.SmoothDamp(actualSpeed, currentForwardAcceleration, ref accelTimeRef2, inertia/50);
			engineFlares.renderer.material.mainTexture = flareTex;
			if(EngineBurnFlares.Length > 0) {
				foreach(FlareDistanceScale ScaleEngineToView in EngineBurnFlares) {
					ScaleEngineToView.flareDisplay = flareDrive;
					if(viewAngle > 70 && throttle > 0.65f) {
						ScaleEngineToView.flareMultiplier = 1;
					}
					else {
						ScaleEngineToView.flareMultiplier = 0;
					}							
				}
			}
		}
		// When halted on the Frame, Change up the throttle to try and move it again:
		// Remove this if dynamic movement through friction is introduced and works correctly.
		if(throttle == actualThrottle) {
			// When the eased throttle lands exactly on the order, it is nudged by a random amount
			// between 0.5 down and 0.1 up to keep the ship from sitting still; the clamp below
			// stops it going negative.
			actualThrottle = actualThrottle - Random.Range(-0.1f, 0.5f);
		}
		if(actualThrottle < 0) {
			actualThrottle = 0;
		}
		if(isDestroyed) {
			// A destroyed ship gets a random throttle each step, which only changes the flare and
			// audio colour since no forward thrust is applied while destroyed.
			throttle = Random.Range(-3f, 1f);
		}
		// Add Physical Force if not a slave ship with proper PhysX Stuff, this is the final throttle value
		if(!isSlave && ShipPhysics) {
			if(!isDestroyed) {
			// Make sure theres fuel before we give away our inertia
				if(actualFuel > 0) {
					gameObject.rigidbody.AddRelativeForce(Vector3.forward* actualSpeed * Time.deltaTime * movementPhysXMultiplier,ForceMode.Force);	
				}
				else {
					// With no fuel, thrust drops to a tenth rather than zero, so an empty ship
					// still creeps forward.
					gameObject.rigidbody.AddRelativeForce(Vector3.forward* actualSpeed/10 * Time.deltaTime * movementPhysXMultiplier,ForceMode.Force);										
				}
				// IF we have no fuel, disable afterburn forever until destroyed, since the ship is dead in the water regardless.
				if(actualFuel < 0) {
					afterBurn = false;
				}
			}
			// If we have been destroyed, there are a number of things that happen to a ship. For instance, we are no longer able to throttle up or use our weapons
			if(isDestroyed) {
				// randomSpin is never set here, so the powered-spin branch only runs if another
				// script assigns it.
				if(randomSpin > 0.025f) powerSpin = true;
				if(!powerSpin) {
						gameObject.rigidbody.AddForce(headingRef*speedRef * Time.deltaTime * movementPhysXMultiplier,ForceMode.Force);
				}
				// No variablity here, since the normal engine thrust coasts towards zero.
				else {
					gameObject.rigidbody.AddForce(Vector3.forward*speedRef*1.5f* Time.deltaTime * movementPhysXMultiplier,ForceMode.Force);										
				}
			}
			// Reduce the fuel based on how fast the ship is going, while using the afterburn more; its good for if you want to reduce the range
			// of the ships using more of the boost like Neutral or Pirate AI.
			actualFuel = actualFuel - 0.0001f*currentForwardAcceleration;			
		}
	}
	
	// Do Yaw and Pitch Steering
	void DoSteering () {
		// If we have a pitch override, lets use this to find the new orientation to the target POI, which might be a target or just wanderpoint.
		Vector3 targetPos = destination;
		
		// Normalize Steering Values
		float rateF = (pitchRate + yawRate + spinRate)/3;
		
		// Tweak the Steering Values for less Jerky feeling navigation
		currentSteeringX = Mathf.SmoothDamp(currentSteeringX, steering.x, ref refSteeringX, acceleration/10);
		currentSteeringY = Mathf.SmoothDamp(currentSteeringY, steering.y, ref refSteeringY, acceleration/10);
		currentSteeringZ = Mathf.SmoothDamp(currentSteeringZ, steering.z, ref refSteeringZ, acceleration/10);
		
		// if we are not destroyed, and there is no transform override, use the transform instead of rigidbody please
		if(!overRide) {
			// Multiple steering adjustments by rate, current steering value is a damped value of whatever the AI or player wants	
			if(currentSteeringX != 0) transform.RotateAroundLocal(Vector3.right, pitchRate * currentSteeringX * Time.deltaTime);
			if(currentSteeringY != 0) transform.RotateAroundLocal(Vector3.up, yawRate * currentSteeringY * Time.deltaTime);
			if(currentSteeringZ != 0) transform.RotateAroundLocal(Vector3.forward, spinRate * currentSteeringZ * Time.deltaTime);
			// Steering is only used to apply roll effect to the PhysX rigidbody:
			currentSteering = new Vector3(pitchRate * currentSteeringX * Time.deltaTime, yawRate * currentSteeringY * Time.deltaTime, spinRate * currentSteeringZ * Time.deltaTime) * movementPhysXMultiplier;
				// Apply Steering adjustments to the dynamic rigid body, if we have a rigidbody on the ship
				if(!isDestroyed && ShipPhysics && currentSteering != new Vector3(0,0,0)) gameObject.rigidbody.AddRelativeTorque(currentSteering, ForceMode.Impulse);
				// If we are destroyed, introduce a radom spin and multiple it by our spin rate(which is bound by the angular drag too)
				if(isDestroyed) {
					overRide = false;
					// Once destroyed, the ship gets a torque each step along a random axis picked
					// in Start, scaled by the average turn rate, which gives the death spin.
					gameObject.rigidbody.AddRelativeTorque(deathSpin*rateF*movementPhysXMultiplier/6, ForceMode.Impulse);
				}
		}
		// This is the part of code that instead of manipulating the transform components of x,y,z manipulates the direct rigidbody rotation. 
		else {
			if(isDestroyed) {
				gameObject.rigidbody.AddRelativeTorque(deathSpin*rateF*movementPhysXMultiplier/6, ForceMode.Impulse);
			}
			// If we still have control over the ship, but dont want to use the transform values:
			Quaternion rotation = Quaternion.LookRotation(targetPos - transform.position);
			
			// If we are still for some reason using the transform override, having a rigidbody doesnt hurt(unless crazy collisions to throw you off course while maneuvering, etc etc)
			if(ShipPhysics) gameObject.rigidbody.MoveRotation(Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime*rateF));
		}
	}
	// You can put your roll barrels right here, this is comfortable and all the motion is pre-calculated. If you want to force the motion, use a rigidbody:transform version
	void DoBarrelRoll (float strafeDist, float rollAmt, float maxRoll) {
		if(rollTime > 0.0f && inManeuver) {
			// Any positive rollTime with a manoeuvre active resets the timer and sets how long the
			// roll lasts as maxRoll/rollAmt.
			timeToRoll = maxRoll/rollAmt;
			rollTime = 0;
		}
		else if(inManeuver && rollTime <= timeToRoll) {
			rollTime += Time.deltaTime;
		}
	}
	
	// Maneuvering Code, i.e. tricks
	void DoManeuver () {
		// Use the spinRate (afterall a dodge roll is like a quick spin) divided by a factor
		float reduceTheSpinFactor = spinRate * 1.5f/260;
		// Ease the effect using orientation dampening
		float rollRef = 0;
		float rollAmount = 0;
		
		Roll = Mathf.SmoothDamp(Roll, 0, ref rollRef, 0.05f);
		
		// What we should be doing, sadly failing so far:
		if(inManeuver) {
			gameObject.transform.position += directionRef * rollAmount * Time.deltaTime;
		}
		if(!inManeuver)
			directionRef = Vector3.Normalize(gameObject.transform.right);
	}	
	
	// Only do particle effect for shield, and pass the strenth via a shader:
	// Only walked to handle pure shield hits, hull hits too far for these requirements
	public void DoShieldHit(Vector3 Pos, Vector3 Rot, float intensity, bool BeamShield) {
		// Limit instantiation to at most 10 shield effects, and beam hits to every 8th frame
		// Destroyed effects are dropped from the list first, so only live ones count.
		shieldList.RemoveAll(shield => !shield);
		if(!BeamShield) {
			// Non-beam hits add a shield effect only while fewer than ten are listed and the
			// direction is non-zero.
			if(shieldList.Count < 10 && Rot != Vector3.zero)
				shieldList.Add(Instantiate(ShieldBase, Pos, Quaternion.LookRotation(Rot)) as GameObject);
		}
		else if(framecounter%8 == 0) {
			shieldList.Add(Instantiate(ShieldBase, Pos, Quaternion.LookRotation(Rot)) as GameObject);
		}
		// Scale according to diameter, so if the ship is bigger, the shield effect is as well
		foreach(GameObject shield in shieldList) {
			if(shield) {
				shield.transform.parent = gameObject.transform;
				ShieldControl BulletHitShield = (ShieldControl)shield.GetComponent("ShieldControl");
				if(shipClass != defineClass.Capital) {
					shield.transform.localScale = new Vector3(diameter*0.65f,diameter*0.65f,diameter*0.65f);
				}
				// Leave fixed for capship
				else shield.transform.localScale = new Vector3(22,22,22);
			}
		}	

	}
	
	// Perform the desired Hull Hit effect
	void DoHullHit (Vector3 Pos) {
		if(isBeamWeapon) {
			// Beam hits use the contact point the beam reported instead of the projectile's
			// position, which for a beam is not where it touches the hull.
			Pos = beamContact;
		}
		GameObject partfx = (GameObject) Instantiate(HullHit, Pos, Quaternion.identity);
		partfx.transform.parent = gameObject.transform;
	}
	
	// If we are lower, recharge the shield to forward(along x axis) or read(along y axis), with a momentary timer for being damaged before recharging proper
	void DoShields () {
		
		if(Shields.x < forwardShield) {
			// Each shield waits until its hit timer passes before recharging, at
			// shieldRechargeRate/6 per second, so the default 12 gives 2 per second.
			if(frontTimer <= Time.time)							
				Shields.x += shieldRechargeRate/6 * Time.deltaTime;
		}
		if(Shields.y < rearShield) {
			if(rearTimer <= Time.time)							
				Shields.y += shieldRechargeRate/6 * Time.deltaTime;
		}
	}	
	// Basic Collisions preculling enemy and friendly fire
	void OnTriggerStay(Collider other) {
		// We dont handle missle collisions here in missles. We do it by proximity first, and really no matter what, we use the beams first.
		
		// This will evaluate the angle of the collision. It also specifies from where the shot came from, in case this is close-up and will be able to do more
		// accurate hull damage based off the location.
		if(other.gameObject.CompareTag("Weapon")) {
			// Get basic orientation from vector to Collider to 0 offset of gameobject, this will work, but complicated Physical objects will change this up
			Vector3 hullRot = gameObject.transform.position;
			Vector3 collisionHitRot = (hullRot) - other.transform.position;
			Vector3 shipHitNormalRot = -collisionHitRot.normalized;
			
			// Get actual Position of hit, depending on transform or PhysX
			Vector3 actualPos = rigidbody.ClosestPointOnBounds(other.transform.position);
			Vector3 normalizedPos = (other.transform.position - actualPos);
			
			// Get Hit Angles, which divide up the ship along its diameter, which runs lengthwise, in 8 sections.
			// Top Level Normalization:
			float frontHit = Vector3.Angle(gameObject.transform.forward, shipHitNormalRot);
			float sideHit = Vector3.Angle(-gameObject.transform.right, shipHitNormalRot);
			float vertHit = Vector3.Angle(-gameObject.transform.up, shipHitNormalRot);
			
			// Note that reversing anything yields a 180 - Angle, so for instance LeftFront yields 135, RightFront yields 45 :
			// Foremost & Aftmost Points yield zero because theyre actually centered.
			// RightRear yields 225
			// RightBack yields 315
			// LeftRear yields 135
			// LeftBack yields 45
			// OverHead yields 225, UnderNeath yields 315
			ProjectileController bullet = (ProjectileController)other.collider.gameObject.GetComponent("ProjectileController");
			
			
			// Filter out your own ships hits beforehand, then define if theres some shield left, and if not, then when to count against armor absorbtion and core damage
			if(shipID != bullet.firingShipID) {
				if(bullet.projectileType == ProjectileController.ProjectileType.Beam) {
					isBeamWeapon = true;
				}
				else isBeamWeapon = false;
				if(isBeamWeapon) {
					beamContact = bullet.beamHitPos;
				}
				if(frontHit < 90 && Shields.x > 0) {
					// Calculate Shield Loss first:
					Shields.x -= bullet.damage;
					// Then overflow damage for Armor if shields are depleted
					if(Shields.x < 0) {
						// Only the negative remainder reaches armour: damage 30 on 20 shield takes 10.
						Armor.x += Shields.x;
						Shields.x = 0;
					}
					// Shield wont recharge for a moment after being hit
					frontTimer = Time.time + shieldRechargeRate/6;
					// The shield took this bolt, so no armour plate below takes it again.
					if(!isBeamWeapon)
						bullet.hitDetected = true;
					if(shipClass == defineClass.Capital) {
						DoShieldHit(actualPos, normalizedPos, 1, isBeamWeapon);
					}
					else
						DoShieldHit(gameObject.transform.position, shipHitNormalRot, 1, isBeamWeapon);
				}
				
				if(frontHit >= 90 && Shields.y > 0) {				
					Shields.y -= bullet.damage;
					if(Shields.y < 0) {
						Armor.y += Shields.y;
						Shields.y = 0;
					}
					rearTimer = Time.time + shieldRechargeRate/6;
					if(!isBeamWeapon)
						bullet.hitDetected = true;
					if(shipClass == defineClass.Capital) {
						DoShieldHit(actualPos, normalizedPos, 1, isBeamWeapon);
					}
					else
						DoShieldHit(gameObject.transform.position, shipHitNormalRot, 1, isBeamWeapon);
					// Note backside hits draw from Side Armor Values in the original formula (backHit > 1). Only need to determine whether a hit was general or to the side in this case.
				}
				
				// LeftRear is between 135 and 180, so Forward Shields can be Overloaded:
				if(frontHit >= 135 && Shields.y < 1 && !bullet.hitDetected) {
					Armor.w -= bullet.damage;
					// Once a plate is below 2, further hits on it also take from the core total
					// that decides death.
					if(Armor.w < 2)
						CoreDamage -= bullet.damage;					
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				// RightFront is between 0 and 45, so Rear Shields can be Overloaded:
				if(frontHit <= 45 && Shields.x < 1 && !bullet.hitDetected) {
					Armor.x -= bullet.damage;
					if(Armor.x < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				if(sideHit <= 45 && frontHit < 90 && Shields.x < 1 && !bullet.hitDetected) {
					Armor.y -= bullet.damage;
					if(Armor.y < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				// Left Side is between 135 and 180, so can only overload the forward shield:
				if(sideHit >= 135 && frontHit < 90 && Shields.x < 1 && !bullet.hitDetected) {
					Armor.z -= bullet.damage;
					if(Armor.z < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				
				
				if(sideHit <= 45 && frontHit >= 90 && Shields.y < 1 && !bullet.hitDetected) {
					Armor.y -= bullet.damage;
					if(Armor.y < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				if(sideHit >= 135 && frontHit >= 90 && Shields.y < 1 && !bullet.hitDetected) {
					Armor.z -= bullet.damage;
					if(Armor.z < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				
				if(vertHit <= 45 && frontHit < 90 && Shields.x < 1 && !bullet.hitDetected) {
					Armor2.x -= bullet.damage;
					if(Armor2.x < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				if(vertHit >= 135 && frontHit < 90 && Shields.x < 1 && !bullet.hitDetected) {
					Armor2.y -= bullet.damage;
					if(Armor2.y < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				
				
				if(vertHit <= 45 && frontHit >= 90 && Shields.y < 1 && !bullet.hitDetected) {
					Armor2.x -= bullet.damage;
					if(Armor2.x < 2)
						CoreDamage -= bullet.damage;					
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				if(vertHit >= 135 && frontHit >= 90 && Shields.y < 1 && !bullet.hitDetected) {
					Armor2.y -= bullet.damage;
					if(Armor2.y < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				
				// Else open to anything from the top and bottom, where the effects are less major than side-impacts hurt from superior structure
				if(!bullet.hitDetected && frontHit < 90 && Shields.x < 1) {
					Armor.w -= bullet.damage;
					if(Armor.w < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
				
				if(!bullet.hitDetected && frontHit >= 90 && Shields.y < 1) {				
					Armor.x -= bullet.damage;
					if(Armor.x < 2)
						CoreDamage -= bullet.damage;
					DoHullHit(other.transform.position);
					if(!isBeamWeapon)
						bullet.hitDetected = true;
				}
					
				if(!isBeamWeapon) {
					// Non-beam projectiles are removed after their first pass here, carrying half
					// the ship's speed along its heading.
					bullet.KillMe(true, headingRef, speedRef * 0.5f);
				}
			}
		}
	}
	
	// Do physics if we hit with a ship
	void OnCollisionEnter(Collision other) {
		// Enforce a rigidbody, for now
		if(!other.gameObject.CompareTag("Weapon")) {
			if(other.transform.rigidbody)
				other.transform.rigidbody.AddForce(other.impactForceSum);
		}
	}
	// All handling for death is here
	void DoDamage() {
		// If we arent "destroyed,"(i.e. no more core armor, cover it up!)
		if(!isDestroyed) 	headingRef = gameObject.transform.forward;
		// Hold position when destroyed so we dont have the super crazy spin missles
		else {
			headingRef = headingRef;
		}
		// finally destroy when core damage is low enough, with a range of 1-6 in seconds:
		if(CoreDamage <= 0 && !isDestroyed) {
			// Death starts once, and destroyTimer records when, so the explosion waits lingerTime
			// from that moment.
			isDestroyed = true;
			destroyTimer = Time.time;
		}
		// Spin
		if(!deathSparks && isDestroyed) {
			if(shipFaction == defineFaction.Ctholtian)
				deathSparks = Instantiate(Resources.Load("FX/Deathspin_Alien_01")as GameObject,gameObject.transform.position, gameObject.transform.rotation) as GameObject;			
			else
				deathSparks = Instantiate(Resources.Load("FX/Deathspin_Human_01")as GameObject,gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			subParticles = deathSparks.GetComponentsInChildren<ParticleSystem>();
			// Scale Death Sparks to Ship Diameter
			deathSparks.transform.localScale = Vector3.one * diameter * 0.25f;
			deathSparks.transform.parent = gameObject.transform;
			foreach(ParticleSystem sScale in subParticles) {
					// Particle sizes are scaled by diameter/50, so a 13.5 ship gets about a
					// quarter of the authored size.
					sScale.startSize = sScale.startSize * (diameter/50);
			}
		}
		// Death Explosion
		if(isDestroyed && Time.time >= destroyTimer + lingerTime) {
			if(!explosion) {
				if(shipFaction == defineFaction.Ctholtian) {
					
					if(shipClass == defineClass.Fighter) {
						if(diameter >= 13)	explosion = Instantiate(Resources.Load("FX/Explosion_Alien_02")as GameObject,gameObject.transform.position, gameObject.transform.rotation) as GameObject;
						else explosion = Instantiate(Resources.Load("FX/Explosion_Alien_03")as GameObject,gameObject.transform.position, gameObject.transform.rotation) as GameObject;
					}
					else if(shipClass == defineClass.Bomber)	explosion = Instantiate(Resources.Load("FX/Explosion_Alien_01")as GameObject,gameObject.transform.position, Quaternion.identity) as GameObject;
					
				}
				else {
					if(shipClass == defineClass.Fighter)  {
						if(diameter >= 13)	explosion = Instantiate(Resources.Load("FX/Explosion_Human_02")as GameObject,gameObject.transform.position, gameObject.transform.rotation) as GameObject;
						else explosion = Instantiate(Resources.Load("FX/Explosion_Human_03")as GameObject,gameObject.transform.position, gameObject.transform.rotation) as GameObject;
					}
					else if(shipClass == defineClass.Bomber)	explosion = Instantiate(Resources.Load("FX/Explosion_Human_01") as GameObject,gameObject.transform.position, Quaternion.identity) as GameObject;
				}
			}
			// Give it some speed and direction
			if(explosion) {
				InheritMotion futurism = explosion.GetComponent<InheritMotion>();
				if(futurism) {
					futurism.direction = headingRef;
					futurism.speed = speedRef*0.65f;
					futurism.falloffTime = 2f;
				}
			}
			// Detach Death Sparks
			deathSparks.transform.parent = null;
			// No new particles on the death sparks in this case
			foreach(ParticleSystem lParticle in subParticles) {
				lParticle.enableEmission = false;
			}
			// Destroy at a little more of a random timeframe
			if(Time.time >= destroyTimer + lingerTime + 0.25f)
				Destroy(gameObject);
		}
	}
	// Enforce Collisions via inspector
	void SetupCollisions () {
		// Set our normal collisions
		if(shipClass == defineClass.Fighter || shipClass == defineClass.Bomber) {
			ShipCollision = (SphereCollider)gameObject.GetComponent("SphereCollider");
			if(!ShipCollision) {
				ShipCollision = (SphereCollider)gameObject.AddComponent("SphereCollider");
			}	
			// Two sphere colliders are wanted, a trigger for weapon hits and a slightly smaller
			// solid one, but both lookups take the first SphereCollider, so the second setup
			// changes the same collider.
			if(shipClass == defineClass.Fighter)
				ShipCollision.radius = diameter/2*0.65f;
			else
				ShipCollision.radius = diameter/2*0.65f;
			ShipCollision.isTrigger = true;
			ShipCollision.sharedMaterial = Resources.Load("Physx/ShipDynamic_01") as PhysicMaterial;
			
			ShipCollision2 = (SphereCollider)gameObject.GetComponent("SphereCollider");
			if(!ShipCollision2) {
				ShipCollision2 = (SphereCollider)gameObject.AddComponent("SphereCollider");
			}	
			if(shipClass == defineClass.Fighter)
				ShipCollision2.radius = diameter/2*0.64f;
			else
				ShipCollision2.radius = diameter/2*0.64f;
			ShipCollision2.isTrigger = false;
			ShipCollision2.sharedMaterial = Resources.Load("Physx/ShipDynamic_01") as PhysicMaterial;
			
			ShipPhysics = (Rigidbody)gameObject.GetComponent("Rigidbody");
			if(!ShipPhysics) {
				ShipPhysics = (Rigidbody)gameObject.AddComponent("Rigidbody");
			}	
			
			ShipPhysics.isKinematic = false;
			

			
			ShipPhysics.collisionDetectionMode = CollisionDetectionMode.Continuous;
			ShipPhysics.interpolation = RigidbodyInterpolation.None;
			// Take out the angular drag, its similar to throttle cut-off but unnecessary
			ShipPhysics.angularDrag = 45;
			ShipPhysics.drag = 35;
			
			// Mass grows with diameter; 13.5 gives about 0.017.
			ShipPhysics.mass = diameter*512*0.0000025f;
			
			ShipPhysics.useGravity = false;
		}
		else {
			// Capital ships must already have a MeshCollider and Rigidbody, since these are read
			// without the add fallback used for small ships.
			CapShipCollision = (MeshCollider)gameObject.GetComponent("MeshCollider");
			CapShipCollision.sharedMaterial = Resources.Load("Physx/ShipDynamic_01") as PhysicMaterial;
			CapShipCollision.isTrigger = true;
			
			ShipPhysics = (Rigidbody)gameObject.GetComponent("Rigidbody");
			ShipPhysics.isKinematic = false;
			ShipPhysics.mass = diameter*512*0.0000025f;
			// Take out the angular drag, its similar to throttle cut-off but unnecessary
			ShipPhysics.angularDrag = 45;
			ShipPhysics.drag = 35;
			ShipPhysics.collisionDetectionMode = CollisionDetectionMode.Continuous;
			ShipPhysics.interpolation = RigidbodyInterpolation.None;
			ShipPhysics.useGravity = false;	
		}
	}
	// Framewise tasks to be set up
	void Update () {
		// Collision setup runs in Update until a rigidbody exists, so it happens on the first
		// frame and not again.
		if(!ShipPhysics && !isSlave) {
			SetupCollisions();
		}
		framecounter++;
		if(!isSlave) {
			DoShields();		// Check for Current Shield Value, Replenish if hasnt been hit recently
			DoDamage();			// Check for Damage, Disable Electronics and Play FX when ready... the gauntlet...
			DoCapacitors();		// Cycle the power to be used by weapons and guns
		}
	}
	// Do Steering and Autospeedcontrol here
	void FixedUpdate () {
		// This is limited to the maximum clock, over-clockings yield faster speeds
		DoThrottle();
		if(!isSlave) {DoSteering();}
	}
}
