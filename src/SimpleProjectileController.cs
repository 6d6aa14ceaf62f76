/*
 * Moves and ends one projectile, with the behaviour chosen by projectileType. Bolts and missiles
 * are moved directly through their rigidbody in FixedUpdate, with a raycast swept between physics
 * steps so fast shots stop at what they pass through. Update picks a jittered seek point and uses
 * up range, ending the projectile through KillMe. Missiles ignite after 110 units and then steer
 * and throttle toward the seek point. A beam steps through an animation state machine (0 to 4)
 * whose length is set each step by a linecast, and it destroys itself when the state machine
 * finishes.
 */
using UnityEngine;

public class SimpleProjectileController : MonoBehaviour {
	
	public enum ProjectileType {Bolt, Beam, Missile, Special};
	public ProjectileType projectileType;
	
	public float BeamDuration;
	public GameObject Beam, BeamFlash;
	public CapsuleCollider BeamCollision;
	public float BeamLength;
	
	public float velocity, range, missileAgility = 1.0f;
	public float damage, skinWidth = 1.0f, shieldhulldist;
	public GameObject destroyEffect;
	public GameObject missileTrail;
	
	private float dist;
	public bool hitDetected;
	/// <summary>
	/// Excludes layers 12 and 13 from the beam linecast; every other layer can shorten the beam.
	/// </summary>
	private LayerMask ignoreMask = ~((1 << 12) | (1 << 13));
	public LayerMask layerMask;
	public Transform targetToSeek;
	public string ownerName;
    private Vector3 pointToSeek;
    private float minimumExtent, partialExtent, sqrMinimumExtent;
    private Vector3 previousPosition;
    private Rigidbody myRigidbody;
	private float trueVelocity;
	public float startVelocity;
	private ShipController huntedShip;
	private ParticleSystem[] subParticles;
	private GameObject Trail;
	private GameObject HitEffect;
	private AnimateTiledTexture BeamAnimation, FlashAnimation;
	private bool fireEngine;
	/// <summary>
	/// Starts at 0, so a freshly ignited missile turns slowly and ramps up its turning.
	/// </summary>
	private float turnRate;
	private float beamLife;
	private float beamLength;
	/// <summary>
	/// 0 starts the init animation, 1 waits for it to finish, 2 fires, 3 starts the dissipate
	/// animation, and 4 waits for it to finish before destroying the object.
	/// </summary>
	private int beamState;
	private int frameCounter;
	private int randomCalc;

	
	void Awake ()
	{
		if (projectileType == ProjectileType.Bolt || projectileType == ProjectileType.Missile) {
			//init rigidbody and raycast integration
	        this.myRigidbody = this.rigidbody;
	        this.previousPosition = this.myRigidbody.position;
	        // Smallest half-extent of the collider bounds. The raycast sweep runs only when a step
	        // moves farther than this.
	        this.minimumExtent = Mathf.Min(Mathf.Min(this.collider.bounds.extents.x, this.collider.bounds.extents.y), this.collider.bounds.extents.z);
	        // Distance kept back from a hit point. With the default skinWidth of 1 this is 0, so
	        // the shot is placed exactly at the hit. With skinWidth 0.5 and an extent of 0.2, it
	        // is placed 0.1 back.
	        this.partialExtent = this.minimumExtent * (1.0f - this.skinWidth);
	        this.sqrMinimumExtent = this.minimumExtent * this.minimumExtent;
			//randomize orientation
			this.gameObject.transform.RotateAroundLocal(Vector3.forward, Random.Range(0f, 360f));
			//acceleration for non-locals
			startVelocity += velocity / 6;
			trueVelocity = startVelocity;
			//init visual effects
			subParticles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
			// Exhaust particles stay stopped until the missile passes 110 units.
			foreach (ParticleSystem particle in subParticles) particle.Stop();
			if (targetToSeek) huntedShip = targetToSeek.gameObject.GetComponent<ShipController>();
		}
		
		if (projectileType == ProjectileType.Beam)
		{
			BeamAnimation = (AnimateTiledTexture) Beam.GetComponent("AnimateTiledTexture");
			FlashAnimation = (AnimateTiledTexture) BeamFlash.GetComponent("AnimateTiledTexture");
			Beam.transform.localScale = new Vector3(1.0f, 1.0f, range);
		}
	}
	
	void Update ()
	{
		//revise the bolts 'target seeking' here
		if (targetToSeek) {
			if (!huntedShip) huntedShip = targetToSeek.gameObject.GetComponent<ShipController>();
			pointToSeek = targetToSeek.position;
			// Beyond 150 units the aim point is scattered anywhere within 200 units of the target,
			// and closer in within 5 units. Without a target, the point is a random spot 300 units
			// away, picked again each frame.
			if ((this.gameObject.transform.position - pointToSeek).magnitude > 150) pointToSeek = targetToSeek.position + Random.onUnitSphere * 200;
	            else pointToSeek = targetToSeek.position + Random.onUnitSphere * 5;
		} else {
			pointToSeek = this.gameObject.transform.position + Random.onUnitSphere * 300;
		}

		//update timers for death conditions and play fire effects
		if (projectileType == ProjectileType.Bolt)
		{
			dist += velocity * Time.deltaTime;
			// Travelled distance is counted at the nominal velocity, not at the missile's actual
			// speed. A bolt ends with no hit effect.
			if (dist >= range) KillMe(false, Vector3.zero, 0);
		}
		
		if (projectileType == ProjectileType.Missile)
		{
			dist += velocity * Time.deltaTime;
			if (dist >= range) KillMe(true, Vector3.zero, 0);
			// Past 110 units the missile ignites and plays its particles. The trail is created
			// once, on the first particle system, and is parented so that it moves with the
			// missile.
			if (dist > 110) { 
				fireEngine = true;
				foreach (ParticleSystem particle in subParticles) {
					particle.Play();
					if (!Trail) {
						Trail = (GameObject) Instantiate(missileTrail, this.gameObject.transform.position, this.gameObject.transform.rotation);
						Trail.transform.parent = this.gameObject.transform;
					}
				}
			}
		}
	}
	
	public void KillMe(bool withHitEffect, Vector3 hitObjectDirection, float hitObjectSpeed) {
		subParticles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		if (projectileType == ProjectileType.Missile)
		{
			if (Trail) Trail.transform.parent = null;
			foreach (ParticleSystem particle in subParticles) {
				// Particles are detached and stop looping so that they can finish playing after
				// the missile is destroyed. The "EngineFlare" particles are removed at once.
				particle.gameObject.transform.parent = null;
				particle.loop = false;
				if (particle.gameObject.name == "EngineFlare") Destroy(particle.gameObject);
			}
			if (withHitEffect)
			{
				HitEffect = (GameObject) Instantiate(destroyEffect, transform.position, transform.rotation);
				// The explosion receives the hit object's direction and speed, fading over 2
				// seconds, so it drifts with what was hit.
				InheritMotion motion = HitEffect.GetComponent<InheritMotion>();
				if (motion)
				{
					motion.direction = hitObjectDirection;
					motion.speed = hitObjectSpeed;
					motion.falloffTime = 2;
				}
			}
			Destroy(this.gameObject);
		}
		// Beams are not destroyed here; they end only through their own state machine.
		if (projectileType == ProjectileType.Bolt) Destroy(this.gameObject);
	}
	
	void FixedUpdate () {
		//to extend collision detection based duration, the beam deactivation could move to the contact partner
		//more efficent for long distances, however direct and reliable at short ranges
		
		//update position and rotation
		if (projectileType == ProjectileType.Bolt) transform.rigidbody.position += transform.forward * velocity * Time.deltaTime;
		if (projectileType == ProjectileType.Missile) {
			// Example: velocity 150 or less gives 3, velocity 300 gives 2.5, and faster missiles
			// approach 2, so slower missiles turn harder.
			float magicFactor = 2.0f + Mathf.Clamp01((150.0f / velocity));
			if (fireEngine) {
				// Within 90 units of a living target, speed eases toward half of velocity scaled
				// by the target's throttle, so the missile matches its target's speed.
				if ((this.gameObject.transform.position - pointToSeek).magnitude < 90.0f && !huntedShip.isDestroyed) {
					trueVelocity = Mathf.Lerp(trueVelocity, velocity * huntedShip.throttle * 0.5f, Time.deltaTime * 2);
				} else {
					trueVelocity = Mathf.Lerp(trueVelocity, velocity, Time.deltaTime * 1);
				}
			} else {
				// Before ignition, speed eases toward startVelocity.
				trueVelocity = Mathf.Lerp(trueVelocity, startVelocity, Time.deltaTime * 1);
			}
			Quaternion rotTo = Quaternion.LookRotation(pointToSeek - transform.position);
			if (fireEngine) {
				// Turning only happens after ignition. Within 40 units, turnRate rises quickly
				// toward 3; otherwise it drifts slowly toward 1.
				if ((this.gameObject.transform.position - pointToSeek).magnitude < 40.0f) {
					turnRate = Mathf.Lerp(turnRate, 3, Time.deltaTime);
				} else {
					turnRate = Mathf.Lerp(turnRate, 1, Time.deltaTime / 4);
				}
				transform.rigidbody.MoveRotation(Quaternion.Slerp(transform.rotation, rotTo, Time.deltaTime * magicFactor * turnRate * missileAgility));
			}
			transform.rigidbody.position += transform.forward * trueVelocity * Time.deltaTime;
		}
		
		//beam firing logic
		//this animation is controlled by the AnimateTiledTexture script
		//exactly simulates a tiled flipbook with power level factor
		if (projectileType == ProjectileType.Beam) {
			if (beamState == 0) {
				BeamAnimation.PlayAnim("init", AnimateTiledTexture.PlayMode.Play);
				FlashAnimation.PlayAnim("init", AnimateTiledTexture.PlayMode.Play);
				BeamAnimation.fps = 16;
				FlashAnimation.fps = 16;
				beamState ++;
			}
			// Entered once the init animation reports done; beamLife starts counting down only
			// from here.
			if (BeamAnimation.isDone  && beamState == 1) {
				BeamAnimation.PlayAnim("firing", AnimateTiledTexture.PlayMode.PlayAndLoop);
				FlashAnimation.PlayAnim("firing", AnimateTiledTexture.PlayMode.PlayAndLoop);
				beamLife = BeamDuration;
				BeamAnimation.fps = 32;
				FlashAnimation.fps = 32;
				beamState ++;
			}
			if (beamState == 2) {
				beamLife -= Time.deltaTime;
				RaycastHit hit;
				// The beam reaches the first non-ignored hit, or the full range when nothing is
				// hit.
				if (Physics.Linecast(this.gameObject.transform.position, this.gameObject.transform.position + this.gameObject.transform.forward * range, out hit, ignoreMask)) {
					beamLength = hit.distance;
				} else {
					beamLength = range;
				}
				Beam.transform.localScale = new Vector3(1.0f, 1.0f, beamLength);
				// The collider is resized only on frames where the counter is divisible by a
				// random 2 to 4. Frame 0 always qualifies; frame 6 qualifies when 2 or 3 is drawn.
				randomCalc = Random.Range(2, 5);
				if (BeamCollision && (frameCounter % randomCalc == 0)){
					BeamCollision.height = beamLength;
					// The capsule's centre is placed at half the beam length along local Y, so the
					// capsule spans the whole beam.
					BeamCollision.center = new Vector3(0.0f, beamLength/2, 0.0f);					
				}
				frameCounter ++;
				if (beamLife <= 0) {
					beamState ++;
				}
			}
			if (beamState == 3) {
				//no collider should be active here
				BeamAnimation.PlayAnim("disappate", AnimateTiledTexture.PlayMode.Play);
				FlashAnimation.PlayAnim("disappate", AnimateTiledTexture.PlayMode.Play);
				BeamAnimation.fps = 24;
				FlashAnimation.fps = 24;
				beamState ++;
			}
			if (beamState == 4) {
				if (BeamAnimation.isDone) Destroy(this.gameObject);
			}
			// Losing the beam's collider ends the beam immediately, in whatever state it was.
			if (!BeamCollision) Destroy(this.gameObject);
		}

		//continous collision detection section		
		//0 and 2 are active, 1 and 3 only used in fancy ways...
        if (this.projectileType != ProjectileType.Beam) {
	        var movementVector = this.myRigidbody.position - this.previousPosition;
	        var movementVectorMagnitude = movementVector.sqrMagnitude;
			// Compares squared lengths to skip the square root. Example: an extent of 0.5 gives
			// 0.25, so a step of 0.4 units (0.16 squared) is not swept.
			if (movementVectorMagnitude > this.sqrMinimumExtent) {
				var movementVectorLength = Mathf.Sqrt(movementVectorMagnitude);
				RaycastHit raycastHit;
				if (Physics.Raycast(this.previousPosition, movementVector, out raycastHit, movementVectorLength, this.layerMask.value)) {
					// Puts the projectile partialExtent short of the hit point along its path, so
					// the next physics step registers the contact instead of passing through.
					this.myRigidbody.position = raycastHit.point - (movementVector / movementVectorLength) * this.partialExtent;
				}
			}
			// Stores the position after any correction, so the next sweep starts from where the
			// projectile actually is.
			this.previousPosition = this.myRigidbody.position;
        }
	}
}
