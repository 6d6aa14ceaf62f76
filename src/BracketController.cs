using UnityEngine;

/// <summary>
/// Moves cockpit brackets to the locked target's screen direction and scrubs the "scale" clip by
/// distance.
/// </summary>
public class BracketController : MonoBehaviour
{
	TargetManager targetManager;
	CockpitController cockpit;
	Animation bracketAnimation;
	ShipController ship;
	float shipSize;

	// Use this for initialization
	void Start () 
	{
		targetManager = GameObject.FindGameObjectWithTag("TarComDisplay").GetComponent<TargetManager>();
		cockpit = (CockpitController) GameObject.FindGameObjectWithTag("Cockpit").GetComponent("CockpitController");
		bracketAnimation = (Animation) gameObject.GetComponent("Animation");		
		bracketAnimation.animation.Play("scale");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!targetManager.currentTarget)
		{
			// With no target, brackets are parked at z = -1.
			if (gameObject.transform.localPosition.z != -1)
			{
				gameObject.transform.localPosition = new Vector3 (0,0,-1);
			}
		}
		
		if (!targetManager.currentTarget)
		{
			return;
		}
		
		ship = (ShipController) targetManager.currentTarget.GetComponent("ShipController");
		shipSize = ship.diameter;

		Vector3 camToObj = targetManager.currentTarget.transform.position - Camera.main.transform.position;
		float distance = camToObj.magnitude;
		camToObj.Normalize();
		float xAngle = Vector3.Dot(camToObj, Camera.main.transform.right);
		float yAngle = Vector3.Dot(camToObj, Camera.main.transform.up);
		
		// we need to invert the animation based on whether the ship is behind us or in front of us.
		// Unlike all other cases, this fades in and out abruptly
		float zAngle = (Vector3.Dot(camToObj, Camera.main.transform.forward)+1) / 2;
		zAngle = zAngle < 0 ? 0 : zAngle; // ensure we don't drop below zero
		zAngle = zAngle > 1 ? 1 : zAngle;	// ensure we don't go above 1
		
		// Larger ships saturate sooner: diameter 5 gives a 1000 unit range, so 500 units away
		// yields 0.5 and animSpot 0.5. A diameter of 15 or more makes the divisor zero or
		// negative, and the clamp then pins distance to 0 or 1.
		distance = distance / (1500.0f - (shipSize *100));
		distance = distance < 0 ? 0 : distance; // ensure we don't drop below zero
		distance = distance > 1 ? 1 : distance;	// ensure we don't go above 1
		
		float animSpot = 1 - distance;
		
		float BehindMult = 0;
		
		if(zAngle < 0.5f)
		{
			// Pushing z to -1 for targets behind is what makes the bracket cut in and out
			// abruptly.
			BehindMult = -1;
		}
		else
		{
			BehindMult = 0;
		}

		// Position us byond the crosshair that the target is in. We need to take our screen offset
		// into account so that the brackets track dead on with the ship.
		float CamPosX = cockpit.cockpitRoot.transform.localPosition.x;
		float CamPosY = cockpit.cockpitRoot.transform.localPosition.y;
		
		// Set our position.
		Vector3 transformAdjust = new Vector3(-xAngle*4.5f + CamPosX, yAngle*4 - CamPosY, BehindMult);
		bracketAnimation["scale"].normalizedTime = animSpot;
		
		gameObject.transform.localPosition = transformAdjust;
	}
}
