/*
 * Keeps one radar blip tracking its ship. Each frame it places the blip on the radar face from the
 * ship's direction relative to the main camera, scales it by distance and ship class, and tints it
 * by faction and by whether the ship lies ahead or behind. It destroys itself once the ship is
 * gone.
 */
using UnityEngine;

public class RadarBlipController : MonoBehaviour 
{
	public Transform radarMapCenter;
	public GameObject ship;
	public Texture normalBlip, targetedBlip;
    public float radarMapXScale = 0.33f;
    public float radarMapYScale = 0.25f;
	ShipController ShipInfo;
	
	/// <summary>
	/// Colours are written in 0-255 and divided by 255 to fit Color's 0-1 range.
	/// </summary>
	private Color PSNClose = new Color(7f, 108f, 188f) / 255f;
	private Color PSNFar = new Color(10f, 10f, 20f) / 255f;
	
	private Color LSCClose = new Color(124f, 198f, 35f) / 255f;
	private Color LSCFar = new Color(0f, 75f, 24f) / 255f;
	
	private Color GCGClose = new Color(239f, 156f, 0f) / 255f;
	private Color GCGFar = new Color(74f, 45f, 13f) / 255f;
	
	private Color ALNClose = new Color(225f, 0f, 82f) / 255f;
	private Color ALNFar = new Color(20f, 10f, 20f) / 255f;
	
	private Color HZDClose = new Color(237f, 78f, 15f) / 255f;
	private Color HZDFar = new Color(94f, 34f, 10f) / 255f;
	
	private Color ASTClose = new Color(82f, 68f, 60f) / 255f;
	private Color ASTFar = new Color(34f, 28f, 27f) / 255f;

	/// <summary>
	/// Ships of a faction with no branch below keep this initial black.
	/// </summary>
	private Color currentColor = new Color(0f,0f,0f);
	
	void Start () 
	{
		ShipInfo = (ShipController)ship.gameObject.GetComponent("ShipController");
	}
	
	void Update () 
	{
		if (!ship) {
			Destroy(gameObject);
			return;
		}
		
		Vector3 diffVec = ship.transform.position - Camera.main.transform.position;
		float distance = diffVec.magnitude;
		diffVec.Normalize();
		
		// The right and up parts of the unit direction, each in -1..1, offset the blip; a ship
		// straight ahead or behind sits at the centre.
		float diffRight = Vector3.Dot(diffVec, Camera.main.transform.right);
		float diffUp = Vector3.Dot(diffVec, Camera.main.transform.up);
		 
		gameObject.transform.position = radarMapCenter.transform.position;
		gameObject.transform.Translate(radarMapXScale * diffRight, radarMapYScale * diffUp, -0.0035f);
		// Distance maps 500-2000 units to 0-1, giving a scale from 2 down to 0.5; at 1250 units it
		// is 0.5 and the scale 1.25. SuperHeavy ships get three times that.
		distance = (distance - 500) / 1500;
			
		if (distance < 0.0f)
			distance = 0;
			
		if (distance > 1.0f)
			distance = 1;	

		float blipscale = 0.5f + (1-distance) * 1.5f;
		
		if (ShipInfo.shipClass == ShipController.defineClass.SuperHeavy)
		{
			gameObject.transform.localScale= new Vector3(blipscale * 3.0f, blipscale * 3.0f, blipscale * 3.0f);
		}
		else
		{
			gameObject.transform.localScale= new Vector3(blipscale, blipscale, blipscale);
		}	
		
		
		// factor for the blip color
		float middleDot = (Vector3.Dot(diffVec, Camera.main.transform.forward) + 1)/2;
		// middleDot is 1 for a ship straight ahead, giving the Close colour, and 0 straight
		// behind, giving the Far colour.
		if (ShipInfo.shipFaction == ShipController.defineFaction.Procyon)
		{
			currentColor = Color.Lerp(PSNFar, PSNClose, middleDot);
		}
		else if (ShipInfo.shipFaction == ShipController.defineFaction.Luyten)
		{
			currentColor = Color.Lerp(LSCFar, LSCClose, middleDot);
		}
		else if (ShipInfo.shipFaction == ShipController.defineFaction.Goldilocks)
		{
			currentColor = Color.Lerp(GCGFar, GCGClose, middleDot);
		}
		else if (ShipInfo.shipFaction == ShipController.defineFaction.Ctholtian)
		{
			currentColor = Color.Lerp(ALNFar, ALNClose, middleDot);
		}

	
		// A blip added at run time has no texture set and keeps the one its prefab carries.
		if (normalBlip)
			renderer.material.SetTexture("_Texture", normalBlip);
		renderer.material.SetColor("_Color", currentColor);
		
		
		
	
	}
}
