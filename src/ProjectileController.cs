/*
 * Moves and ends three kinds of projectile. Bolts fly straight and vanish after range; missiles
 * coast at startVelocity, ignite after 110 units and steer toward a jittered point around
 * targetToSeek; beams step through a timed animation state machine and raycast each physics step
 * to size their visual and spawn impacts. Non-beam projectiles also sweep each physics step with a
 * raycast so fast shots stop at surfaces instead of passing through. KillMe ends bolts and
 * missiles, from hit code such as PlayerDamageController or on range expiry.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour {
	
	public enum ProjectileType{
		Bolt,
		Beam,
		Missile,
		Special,
	};
	
	public ProjectileType projectileType;
	public float 		BeamDuration;
	
	public GameObject 	Beam;
	public GameObject 	BeamFlash;
	public CapsuleCollider BeamCollision;
	public float        BeamLength;
	public bool 	ControlFPS = true;
	
	public float velocity, range, damage, shieldhulldist;
	
	public GameObject destroyEffect;
	public GameObject missileTrail;
	float dist;
	
	public bool hitDetected;		
	/// <summary>
	/// Every layer except 12; used by the beam raycast.
	/// </summary>
	LayerMask ignoreMask = ~(1 << 12);
	
	public LayerMask layerMask;
	
	public Transform targetToSeek;
	private Vector3 pointToSeek;
	public int firingShipID;
	
	// continuous collision detection, etc
	private float minimumExtent;
	private float partialExtent;
	private float sqrMinimumExtent;
	private Vector3 previousPosition;
	private Rigidbody myRigidbody;
	private float trueVelocity;
	public float startVelocity;
    public float missileAgility = 1.0f;

	public float skinWidth = 1.0f;
	private ShipController huntedShip;
	private ParticleSystem[] subParticles;
	
	private GameObject	Trail;
	private GameObject	HitEffect;
	private AnimateTiledTexture BeamAnimation;
	private AnimateTiledTexture FlashAnimation;

	private bool fireEngine;
	private float turnRate;
	private float beamLife;
	private float beamLength;
	private int beamState;
	private int frameCounter;

	public Vector3 beamHitPos;
	private int randomCalc;
	
	void Awake()
	{
		if (projectileType == ProjectileType.Bolt || projectileType == ProjectileType.Missile)
		{
			// this is used for continuous collision detection
			myRigidbody = rigidbody;
			previousPosition = myRigidbody.position;
			// minimumExtent is the smallest half-size of the collider bounds; a step longer than
			// it triggers the sweep in FixedUpdate. With the default skinWidth of 1, partialExtent
			// is 0, so a hit snaps the projectile exactly onto the surface.
			minimumExtent = Mathf.Min(Mathf.Min(collider.bounds.extents.x, collider.bounds.extents.y), collider.bounds.extents.z);
			partialExtent = minimumExtent * (1.0f - skinWidth);
			sqrMinimumExtent = minimumExtent * minimumExtent;

			gameObject.transform.RotateAroundLocal(Vector3.forward,Random.Range(0f,360f));
			
			// A sixth of full velocity is added to the launch speed, e.g. velocity 600 and
			// startVelocity 20 give 120.
			startVelocity = startVelocity + velocity/6.0f;
			trueVelocity = startVelocity;

			subParticles = gameObject.GetComponentsInChildren<ParticleSystem>();
			// Engine particles stay stopped until the missile ignites in Update.
			foreach (ParticleSystem sub in subParticles)
				sub.Stop();

			if (targetToSeek)
				huntedShip = targetToSeek.gameObject.GetComponent<ShipController>();
		}
		
		if (projectileType == ProjectileType.Beam)
		{
			BeamAnimation = (AnimateTiledTexture)Beam.GetComponent("AnimateTiledTexture");
			FlashAnimation = (AnimateTiledTexture)BeamFlash.GetComponent("AnimateTiledTexture");
			
			Beam.transform.localScale = new Vector3(1,1,range);
		}
	}

	void Update () 
	{
		if (targetToSeek)
		{
			if (!huntedShip)
				huntedShip = targetToSeek.gameObject.GetComponent<ShipController>();

			pointToSeek = targetToSeek.position;

			// Beyond 150 units the aim is a random point 200 units from the target, chosen anew
			// each frame; closer in the spread tightens to 5 units.
			if ((gameObject.transform.position-pointToSeek).magnitude>150.0f)
			{
				pointToSeek = targetToSeek.position + Random.onUnitSphere * 200.0f;
			}
			else
			{
				pointToSeek = targetToSeek.position + Random.onUnitSphere * 5.0f;
			}


			

		}
		else
		{
			// just point in random direction
			pointToSeek = gameObject.transform.position + Random.onUnitSphere * 300.0f;
		}

		if (projectileType == ProjectileType.Bolt)
		{
			dist = dist + velocity * Time.deltaTime;
			if(dist>=range)
				Destroy(gameObject);
		}
		
		if (projectileType == ProjectileType.Missile)
		{
			// Missile range counts nominal velocity, not the eased trueVelocity actually flown, so
			// it acts as a time budget.
			dist = dist + velocity * Time.deltaTime;
			if(dist>=range)
			{
				KillMe(true, Vector3.zero, 0);
			}
		

			
			
			// The trail is created once, and only if the missile has at least one particle system
			// to loop over.
			if (dist>110)
			{
				fireEngine = true;

				
				foreach (ParticleSystem sub in subParticles)
				{
					sub.Play();
					
					if (!Trail)
					{
						Trail = (GameObject)Instantiate(missileTrail, gameObject.transform.position, gameObject.transform.rotation);
						Trail.transform.parent = gameObject.transform;
					}
				}
			}
		}
	}

    public void KillMe(bool withHitEffect, Vector3 hitObjectDirection, float hitObjectSpeed)
	{
		subParticles = gameObject.GetComponentsInChildren<ParticleSystem>();
		
		if (projectileType == ProjectileType.Missile)
		{
			if (Trail)
				Trail.transform.parent = null;
			// Trail and particles are unparented and stop looping so they can play out after the
			// missile is destroyed; the EngineFlare child goes at once.
			foreach (ParticleSystem sub in subParticles)
			{
				sub.gameObject.transform.parent = null;
				sub.loop = false;
				
				if (sub.gameObject.name == "EngineFlare")
					Destroy(sub.gameObject);
			}
			
			if (withHitEffect)
			{
				HitEffect = (GameObject)Instantiate(destroyEffect, transform.position, transform.rotation);
				
				// An InheritMotion on the hit effect takes the struck object's direction and
				// speed, with a 2 second falloff.
				InheritMotion sub = HitEffect.GetComponent<InheritMotion>();
				if (sub)
				{
					sub.direction = hitObjectDirection;
					sub.speed = hitObjectSpeed;
					sub.falloffTime = 2.0f;
				}
			}
			
			Destroy(gameObject);
		}
		
		if (projectileType == ProjectileType.Bolt)
		{	
			if (withHitEffect)
				HitEffect = (GameObject)Instantiate(destroyEffect, transform.position, transform.rotation);					
			Destroy(gameObject);
		}	
	}

	void FixedUpdate () 
	{
		randomCalc = Random.Range(2,5);

		if (projectileType == ProjectileType.Bolt)
		{
			// Time.deltaTime inside FixedUpdate returns the fixed timestep, so movement is per
			// physics step.
			transform.rigidbody.position += transform.forward * velocity * Time.deltaTime;
		}

		if (projectileType == ProjectileType.Missile)
		{

			// Slower missiles turn harder: velocity 300 gives mobility 2.5, and 150 or less gives
			// 3.
			float mobility = 2.0f + Mathf.Clamp01(150.0f / velocity);

			

			if (fireEngine)
			{
				
				// Within 90 units of a live target, speed eases toward half of velocity scaled by
				// the target's throttle; otherwise it eases up to full velocity.
				if ((gameObject.transform.position-pointToSeek).magnitude<90.0f && !huntedShip.isDestroyed)
				{
					trueVelocity = Mathf.Lerp(trueVelocity, velocity * huntedShip.throttle * 0.5f, Time.deltaTime * 2.0f);
				}
				else
				{
					trueVelocity = Mathf.Lerp(trueVelocity, velocity, Time.deltaTime * 1.0f);

				}
			

				Quaternion rotationToTarget = Quaternion.LookRotation(pointToSeek - transform.position);
			
				if (fireEngine)
				{
				
					// Within 40 units the turn rate climbs toward 3; farther out it settles toward
					// 1 four times more slowly. The slerp step multiplies it by mobility and
					// missileAgility.
					if ((gameObject.transform.position-pointToSeek).magnitude<40.0f)
					{
						turnRate = Mathf.Lerp(turnRate, 3.0f, Time.deltaTime);
					}
					else
					{
						turnRate = Mathf.Lerp(turnRate, 1.0f, Time.deltaTime/4.0f);
					}

					transform.rigidbody.MoveRotation(Quaternion.Slerp(transform.rotation, rotationToTarget, Time.deltaTime * mobility  * turnRate * missileAgility));
				}
				
			}
			else
			{
				trueVelocity = Mathf.Lerp(trueVelocity, startVelocity, Time.deltaTime * 1.0f);	
			}
			transform.rigidbody.position += transform.forward * trueVelocity * Time.deltaTime;		
		}
			
		if (projectileType == ProjectileType.Beam)
		{
		
			// this is most likely a bad way to handle playing non-looping animation and then turning them into loops.
			if (beamState==0)
			{
				// States run 0 start init, 1 wait for init to finish, 2 fire for BeamDuration, 3
				// start dissipating, 4 wait and destroy; with ControlFPS the clips play at 16, 32
				// and 24 fps.
				BeamAnimation.PlayAnim("init",AnimateTiledTexture.PlayMode.Play);
				FlashAnimation.PlayAnim("init",AnimateTiledTexture.PlayMode.Play);
				if (ControlFPS)
				{
					BeamAnimation.fps=16;
					FlashAnimation.fps=16;
				}
				
				
				beamState++;
			}
			if (BeamAnimation.isDone && beamState==1)
			{
				BeamAnimation.PlayAnim("firing",AnimateTiledTexture.PlayMode.PlayAndLoop);
				FlashAnimation.PlayAnim("firing",AnimateTiledTexture.PlayMode.PlayAndLoop);
				beamLife = BeamDuration;
				
				if (ControlFPS)
				{
					BeamAnimation.fps=32;
					FlashAnimation.fps=32;
				}
				
				beamState++;
			}
			if (beamState==2)
			{
				beamLife-=Time.deltaTime;
				// The capsule spans the full range along local Y, centred halfway out.
				BeamCollision.height=range;
				BeamCollision.center=new Vector3(0,range/2,0);
				if(beamLife<=0)
				{
					beamState++;
				}
			}
			if (beamState==3)
			{
				BeamAnimation.PlayAnim("disappate",AnimateTiledTexture.PlayMode.Play);
				FlashAnimation.PlayAnim("disappate",AnimateTiledTexture.PlayMode.Play);
				
				if (ControlFPS)
				{
					BeamAnimation.fps=24;
					FlashAnimation.fps=24;
				}
				
				beamState++;
			}
			if (beamState==4 && BeamAnimation.isDone)
			{
                Destroy(gameObject);
			}
			
			if (beamState<3)
			{
				RaycastHit hit;
				// The beam's axis is local up; the ray starts range/80 ahead of the origin, e.g. 4
				// units for a range of 320.
				Vector3 forwardFlat = gameObject.transform.TransformDirection(Vector3.up) * range;
			
				if (Physics.Raycast(gameObject.transform.position + forwardFlat/80, gameObject.transform.TransformDirection(Vector3.up), out hit, range, ignoreMask)) 
				{
					// Impact effects spawn on every physics step while firing, not during the init
					// states.
					if (beamState==2)
					{
						Instantiate(destroyEffect, hit.point, Quaternion.LookRotation(hit.normal));
					}
									
					beamLength = hit.distance;
					beamHitPos = hit.point;
				}
				else
				{
					beamLength = range;
				}
			
			
			// Scale z is (beamLength + 2.5) / BeamLength: a hit at 97.5 with BeamLength 50 gives
			// 2; with no hit, range is used.
			Beam.transform.localScale = new Vector3(1,1,(beamLength+2.5f) / BeamLength);
			
			}
			
			frameCounter ++;
			
			if(!BeamCollision)
			{
				Destroy(gameObject);
			}
		}
	
		if (projectileType != ProjectileType.Beam)
		{
			Vector3 movementThisStep = myRigidbody.position - previousPosition;
			float movementSqrMagnitude = movementThisStep.sqrMagnitude;
			
			// On a hit along the last step, the projectile is pulled back to the surface minus
			// partialExtent along its motion, so its collider meets what it would have skipped.
			if (movementSqrMagnitude > sqrMinimumExtent)
			{
				float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
				RaycastHit hitInfo;
				
				if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value))
				{	
					myRigidbody.position = hitInfo.point - (movementThisStep/movementMagnitude) * partialExtent;
				}
			}
			
			// Stored after any correction so the next sweep starts from the actual position.
			previousPosition = myRigidbody.position;
		}
	}
}
