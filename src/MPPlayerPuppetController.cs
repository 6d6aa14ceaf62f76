/*
 * Drives one player's server-side ship from the input fields stored in its MPPlayer. Each frame it
 * ramps speed toward a throttle target, pushes the rigidbody forward, applies steering torque and
 * counts down the weapon cooldown. Collisions with Weapon-tagged projectiles reduce armor and
 * report deaths to the MPServer.
 */
using UnityEngine;

public class MPPlayerPuppetController : MonoBehaviour
{
	[HideInInspector]
	public MPServer server;
	[HideInInspector]
	public MPPlayer player;
	
	private void  OnCollisionEnter(Collision other) 
    {
        if (other.gameObject.CompareTag("Weapon"))
        {
            MPProjectilePuppetController projectile = other.gameObject.GetComponent<MPProjectilePuppetController>();

            if (!projectile)
            {
                Debug.LogError("Something with a weapon tag collided with a player puppet but had no projectile puppet controller script component on it");
            }

            // Projectiles hitting their own shooter are ignored and left flying.
            if (projectile.owner == player.networkPlayer)
            {
                return;
            }

            player.armor -= projectile.damage;

            // Armor starts at 100, so with 25 damage per hit the fourth hit brings it to 0, kills
            // the player and destroys the ship across the network.
            if (player.armor <= 0f)
            {
                server.PrintDebugText("Player '" + player.name + "' (ID: " + player.id + ") has died");
                server.KillAPlayer(player.networkPlayer);
                Network.Destroy(gameObject);
            }
            else
            {
                server.PrintDebugText("Player '" + player.name + "' (ID: " + player.id + ") has been hit, remaining armor: " + player.armor);
            }

            // A projectile that hits another player is always destroyed, whether or not the hit
            // kills.
            Network.Destroy(other.gameObject);
        }
	}
	
	private void DoThrottle()
	{
		//Framerate independent.
		float acceleration = 5f;
		float deceleration = 2f;

		float engineAcceleration = 1250f;

        // Increase target speed
        if (player.throttleButtonDown && !player.brakeButtonDown)
        {
            // The target rises or falls by 1 per second and stays clamped to 0..1; holding both
            // keys leaves it unchanged.
            player.targetSpeed += Time.deltaTime;

            if (player.targetSpeed > 1f)
            {
                player.targetSpeed = 1f;
            }
        }
        // Decrease target speed
        else if (player.brakeButtonDown && !player.throttleButtonDown)
		{
			player.targetSpeed -= Time.deltaTime;
			
			if (player.targetSpeed < 0)
			{
				player.targetSpeed = 0;
			}
		}
		
		// Speed chases the target at 5 × 0.215 = 1.075 per second upward and 2 × 0.215 = 0.43 per
		// second downward, without overshooting.
		if (player.targetSpeed > player.speed)
		{
			player.speed += acceleration * 0.215f * Time.deltaTime;

			if (player.speed > player.targetSpeed)
			{
				player.speed = player.targetSpeed;
			}
		}
		else if (player.targetSpeed < player.speed)
		{
			player.speed -= deceleration * 0.215f * Time.deltaTime;

			if (player.speed < player.targetSpeed)
			{
				player.speed = player.targetSpeed;
			}
		}
		
		// At full speed and 60 fps this is 1250 × 5 / 60 ≈ 104 force units per frame.
		float forwardForceMagnitude = engineAcceleration * player.speed * 1f;
		
		rigidbody.AddRelativeForce(Vector3.forward * forwardForceMagnitude * 5f * Time.deltaTime, ForceMode.Force);	//x5 to counteract the forcemode.force
	}
	
	private void DoMouseLook()
	{
        //Used if player is manually adding torque to rotate ship
        float torqueForceMagnitude = 360f;

        // A positive steeringYaw turns about negative up; both torques are per-frame impulses.
        rigidbody.AddRelativeTorque(-(Vector3.up) * player.steeringYaw * torqueForceMagnitude * Time.deltaTime, ForceMode.Impulse);
        rigidbody.AddRelativeTorque((Vector3.right) * player.steeringPitch * torqueForceMagnitude * Time.deltaTime, ForceMode.Impulse);
	}
	
	private void DoWeaponCooldown()
	{
		if (player.weaponCooldown > 0f)
		{
			player.weaponCooldown -= Time.deltaTime;
		}

		if (player.weaponCooldown < 0f)
		{
			player.weaponCooldown = 0f;
		}
	}
	
	private void Update()
	{
        // Physics - Done in update due to forced smoothing
		DoThrottle();
		DoMouseLook();
		DoWeaponCooldown();
	}
}
