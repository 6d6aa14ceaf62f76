/*
 * Flies a player ship from the mouse and input axes. Update builds a virtual mouse position from
 * the "Mouse Yaw" and "Mouse Pitch" axes, keeps the cursor locked, and fires every child weapon
 * while "Fire Guns" is held. FixedUpdate turns that position's offset from screen centre into
 * pitch and yaw, smooths roll, ramps the throttle and writes velocity and angular velocity to the
 * rigidbody. Projectile hits drain shield and then armour on SimpleShipData.
 */
using UnityEngine;

public class SimplePlayerController : MonoBehaviour
{
	public Vector2 absoluteMousePosition;
	
	private SimpleMissionManager missionManager;
	private SimpleShipData shipData;
	private float forwardTopSpeed;
	
	private float xMove;
	private float yMove;

	private float roll;
	private bool firstRun = true;
	
	void DoMouseLook ()
	{
		// The offset from centre is normalised to half the screen and clamped, so with width 800
		// and x 600 the result is (600 - 400) / 400 = 0.5.
		float xMousePos = Mathf.Clamp ( ( absoluteMousePosition.x - ( Screen.width / 2 ) ) / ( Screen.width / 2 ), -1f, 1f );
		float yMousePos = Mathf.Clamp ( ( absoluteMousePosition.y - ( Screen.height / 2 ) ) / ( Screen.height / 2 ), -1f, 1f );
		
		float dampVelocity = 0;
		float yDampVelocity = 0;
		
		xMove = Mathf.SmoothDamp ( xMove, xMousePos, ref dampVelocity, 0.05f );
		yMove = Mathf.SmoothDamp ( yMove, yMousePos, ref yDampVelocity, 0.05f );
	}
	private void DoRoll ()
	{
		float dampVelocity = 0;
		roll = Mathf.SmoothDamp (roll, -cInput.GetAxis ("Roll"), ref dampVelocity, 0.05f);
	}
	private void DoThrottle ()
	{
		// Holding both keys or neither leaves the target unchanged, and the target moves one unit
		// per second within 0 to 1.
		if ( cInput.GetKey ("Throttle") && !cInput.GetKey ("Brake") )
			shipData.throttleTarget = Mathf.Min ( shipData.throttleTarget + Time.deltaTime, 1f );
		else if ( cInput.GetKey ("Brake") && !cInput.GetKey ("Throttle") )
			shipData.throttleTarget = Mathf.Max ( shipData.throttleTarget - Time.deltaTime, 0f );
		// The throttle chases the target at the acceleration rate when rising and at the
		// deceleration rate when falling.
		shipData.throttle = Mathf.MoveTowards ( shipData.throttle, shipData.throttleTarget, ( shipData.throttleTarget > shipData.throttle ? shipData.acceleration : shipData.deceleration ) * Time.deltaTime );
		// The whole velocity is replaced every step, so speed is throttle times topSpeed along the
		// ship's nose.
		rigidbody.velocity = transform.forward * shipData.throttle * shipData.topSpeed;
	}

	void  Start ()
	{
		missionManager = (SimpleMissionManager)GameObject.Find ("Manager").GetComponent ("SimpleMissionManager");
		shipData = GetComponent<SimpleShipData> ();
	}
	
	// Another player's bolt takes the shield, then the armour; at zero the player is killed.
	void OnTriggerEnter ( Collider other )
	{
		SimpleProjectileController bolt = other.GetComponent<SimpleProjectileController> ();
		if ( shipData.frontShield >= bolt.damage )
			shipData.frontShield -= bolt.damage;
		else
		{
			// With shield 5 and damage 8, the armour loses 3 and the shield drops to 0.
			shipData.frontArmor -= bolt.damage - shipData.frontShield;
			shipData.frontShield = 0f;
		}
		bolt.KillMe ( false, Vector3.zero, 0 );
		if ( shipData.frontArmor <= 0f )
			missionManager.KillPlayer ( bolt.ownerName );
	}

	
	
	
	// Update is called once per frame
	void  Update ()
	{	
		if ( firstRun )
		{
			absoluteMousePosition = new Vector2 ( Input.mousePosition.x, Input.mousePosition.y );
			firstRun = false;
		}
		
		if ( !Screen.lockCursor )
		{
			Screen.lockCursor = true;
		}
		
		absoluteMousePosition.x += cInput.GetAxis ("Mouse Yaw") * 15 * ControlsOptionsMenu.mouseSensitivity;
		// Scaling by height over width lets the same mouse motion give a similar normalised change
		// on both axes, and the sign is flipped unless invertPitch is set.
		absoluteMousePosition.y += cInput.GetAxis ("Mouse Pitch") * 15 * ControlsOptionsMenu.mouseSensitivity * ( ControlsOptionsMenu.invertPitch ? 1 : -1 ) * ((float)Screen.height / (float)Screen.width);
		
		if ( cInput.GetKey ("Fire Guns") )
			foreach ( SimpleWeaponController weapon in GetComponentsInChildren<SimpleWeaponController> () )
				weapon.Shoot ();
	}
	void FixedUpdate ()
	{
		// The mouse is read in the first Update; a physics step before it would steer toward the screen corner.
		if ( firstRun ) return;
		DoMouseLook ();
		DoRoll ();
		DoThrottle ();
		// The speeds are treated as degrees per second and converted to radians.
		rigidbody.angularVelocity = transform.TransformDirection ( new Vector3 ( -yMove * shipData.pitchSpeed, xMove * shipData.yawSpeed, roll * shipData.rollSpeed ) * Mathf.Deg2Rad );
	}
}
