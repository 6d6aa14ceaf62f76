/*
 * Creates radar blips. SpawnRadarBlip picks a fighter or capital-ship blip prefab, plain or
 * targeted, from the ship's class, stores the instance on the ship's ShipController, parents it
 * under radarBlipParent and attaches a RadarBlipController set up with this manager's radar centre
 * and scales. Ships without a ShipController get no blip.
 */
using UnityEngine;

public class RadarManager : MonoBehaviour {
	
	public GameObject fighterBlip;
	public GameObject targetedFighterBlip;
	public GameObject capshipBlip;
	public GameObject targetedCapshipBlip;
	public Transform radarMapCenter;
	public Transform radarBlipParent;
    public float radarMapXScale = 0.33f;
    public float radarMapYScale = 0.25f;
	
	public void SpawnRadarBlip(GameObject ship, bool isTargeted = false)
	{
		if (!ship)
			return;
			
		ShipController shipInfo = (ShipController)ship.GetComponent("ShipController");
		if (!shipInfo)
			return;
		
		// Capital, SuperHeavy and Corvette use the capital-ship prefabs; Fighter and Bomber use
		// the fighter ones.
		if (isTargeted)
		{
			if (shipInfo.shipClass == ShipController.defineClass.Capital)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(targetedCapshipBlip);
			}
			else if (shipInfo.shipClass == ShipController.defineClass.SuperHeavy)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(targetedCapshipBlip);
			}
			else if (shipInfo.shipClass == ShipController.defineClass.Corvette)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(targetedCapshipBlip);
			}
			else if (shipInfo.shipClass == ShipController.defineClass.Fighter)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(targetedFighterBlip);
			}
			else if (shipInfo.shipClass == ShipController.defineClass.Bomber)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(targetedFighterBlip);
			}
		}
		else
		{
			if (shipInfo.shipClass == ShipController.defineClass.Capital)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(capshipBlip);
			}
			else if (shipInfo.shipClass == ShipController.defineClass.SuperHeavy)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(capshipBlip);
			}
			else if (shipInfo.shipClass == ShipController.defineClass.Corvette)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(capshipBlip);
			}
			else if (shipInfo.shipClass == ShipController.defineClass.Fighter)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(fighterBlip);
			}
			else if (shipInfo.shipClass == ShipController.defineClass.Bomber)
			{
				shipInfo.radarBlip = (GameObject)Instantiate(fighterBlip);
			}
		}
		
		shipInfo.radarBlip.transform.parent = radarBlipParent;
		
		// The controller is added at run time, so it gets its centre, scales and ship here; it
		// reads the ship's ShipController in its own Start.
		RadarBlipController blipInfo = (RadarBlipController)shipInfo.radarBlip.AddComponent("RadarBlipController");
		blipInfo.radarMapCenter = radarMapCenter;
		blipInfo.radarMapXScale = radarMapXScale;
		blipInfo.radarMapYScale = radarMapYScale;
		blipInfo.ship = ship;
	}
}
