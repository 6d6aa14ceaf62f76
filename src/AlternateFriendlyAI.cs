using UnityEngine;

/// <summary>
/// Drives an allied ship: locks the first eligible small Ctholtian ship under the transform
/// container, steers at it, pulses afterburn, and fires only when aimed.
/// </summary>
public class AlternateFriendlyAI : MonoBehaviour
{
	enum AIMode
	{
		Approaching,
		Fleeing
	}
	
	ShipController ship;
	GameObject transformList;
	GameObject target;
	AIMode mode;
	
	const float NEAR_RANGE = 100;
	float fleeTimer;
	const float FLEE_TIME = 5;	// Arbitrary 5 second flee timer.
	/// <summary>
	/// Staggers the first volley by 0 to 2 seconds; once it reaches zero it stays there, so later
	/// shots are not delayed.
	/// </summary>
	float randomFireDelay = Random.value * 2;
	float afterburnLimiter;
	
	void Start ()
	{
		ship = (ShipController) gameObject.GetComponent("ShipController");
		transformList = GameObject.Find("Transform Container");
		target = null;
		ship.overRide = true;
		ship.isSlave = false;
		ship.throttle = 1;
	}
	
	void Update ()
	{
		// Because the list of targets is dynamic and keeps changing, the nme
		// designated previously might no longer exist, so we need to revalidate
		// our target on every update.
		if (!target && transformList)
		{
			foreach (Transform cur in transformList.transform)
			{
				ShipController CS = cur.GetComponent<ShipController>();
				
				// Super heavy, capital and corvette classes are skipped, so only smaller Ctholtian
				// ships are chosen.
				if (CS && CS.shipFaction == ShipController.defineFaction.Ctholtian && CS.shipClass != ShipController.defineClass.SuperHeavy && CS.shipClass != ShipController.defineClass.Capital && CS.shipClass != ShipController.defineClass.Corvette)
				{
					target = cur.gameObject;
					break;
				}
			}
		}
		
		if (!target)
		{
			return;
		}
		
		ship.destination = target.transform.position;
		Vector3 destination = target.transform.position;
		Vector3 dirToDest = destination - transform.position;
		
		// Afterburn cycle: off while the timer is positive, on from 0 down to -3 (about 3
		// seconds), then a new 3 to 18 second wait.
		afterburnLimiter -= Time.deltaTime;
		
		if (afterburnLimiter < -3)
		{
			ship.afterBurn = false;
			afterburnLimiter = (Random.value * 15) + 3;
		}
		else if (afterburnLimiter < 0 && ship.afterBurn == false)
		{
			ship.afterBurn = true;
		}
		
		float dotForTarget = Vector3.Dot(transform.forward.normalized, dirToDest.normalized);
		
		// If we are not currently pointing at the target, we need to hold our fire.
		
		if(dotForTarget >= 0.95f && !ship.isDestroyed)
		{
			if(randomFireDelay <= 0)
			{
				// Below 85% of max power the second argument is 1, otherwise 0.
				if(ship.powerLevel < ship.powerMax*0.85f)
				{
					ship.FireGuns(dirToDest.magnitude, 1);
				}
				else
				{
					ship.FireGuns(dirToDest.magnitude, 0);
				}
			}
			else
			{
				randomFireDelay -= Time.deltaTime;
			}
		}
		else
		{
			ship.CeaseFire();
		}
	}
}
