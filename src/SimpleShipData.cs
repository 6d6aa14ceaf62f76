/*
 * Holds a ship's state as public fields with no logic: pilot and killer names, race, speeds and
 * throttle, fuel, turn rates, and front and rear shields and armor.
 */
using UnityEngine;

public class SimpleShipData : MonoBehaviour {
	
	public enum ShipRace {Human, Alien};
	public bool isAlive;
	public string pilotName, killerName;
	public ShipRace race;
	public float diameter, topSpeed, afterBurnSpeed;
	public float throttle, throttleTarget, acceleration, deceleration;
	public bool isAfterburning;
	public float fuel, maxFuel;
	public Vector3 direction;
	public float pitchSpeed, yawSpeed, rollSpeed;
	public float frontShield, rearShield;
	public float frontArmor, rearArmor;
}
