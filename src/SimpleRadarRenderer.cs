/*
 * Keeps one radar blip for each ship under "Ship Container", except the one named "Player Ship".
 * blipDict maps each blip to its ship. Each frame, missing blips are added, blips whose ship was
 * destroyed are removed, and the rest are moved, scaled and tinted relative to the main camera.
 * Removal runs before the update so that no destroyed ship's position is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleRadarRenderer : MonoBehaviour {
	
	public GameObject fighterBlip, targetedFighterBlip, capshipBlip, targetedCapshipBlip;
	public Transform radarMapCenter, radarBlipParent;
	
	Dictionary<Transform, Transform> blipDict;
	
	Transform shipContainer;
	public float radarMapXScale = 0.33f;
	public float radarMapYScale = 0.25f;	

	/// <summary>
	/// Color takes values from 0 to 1, so 0-to-255 channel values are divided by 255.
	/// </summary>
	private Color ALNClose = new Color(225, 0, 82) / 255f;
	private Color ALNFar = new Color(20, 10, 20) / 255f;
	
	void Start ()
	{
		blipDict = new Dictionary<Transform, Transform>();
		shipContainer = GameObject.Find("Ship Container").transform;
	}

	void CheckForNewBlipsToBeAdded ()
	{
		foreach (Transform ship in shipContainer) {
			if (ship.name != "Player Ship") {
				bool exists = false;
				// Blips are keyed by blip, so finding a ship means scanning every value, once per
				// ship each frame.
				foreach (KeyValuePair<Transform, Transform> itr in blipDict) {
					if (itr.Value == ship) {
						exists = true;
						break;
					}
				}
				if (! exists) {
					// Every ship gets a fighterBlip.
					GameObject newBlip = (GameObject)Instantiate(fighterBlip);					
					newBlip.transform.parent = radarBlipParent;
					blipDict.Add(newBlip.transform, ship);
				}
			}
		}
	}
	
	void CheckForOldBlipsToBeRemoved ()
	{
		// Removing an entry invalidates the enumerator, so a copy is walked and every dead blip
		// goes before the update reads the ships.
		foreach (KeyValuePair<Transform, Transform> itr in new List<KeyValuePair<Transform, Transform>>(blipDict)) {
			if (! itr.Value) {
				blipDict.Remove(itr.Key);
				Destroy(itr.Key.gameObject);
			}
		}
	}
	
	void UpdateBlips ()
	{
		foreach (KeyValuePair<Transform, Transform> itr in blipDict) {
			Vector3 shipDif = itr.Value.position - Camera.main.transform.position;
			float dist = shipDif.magnitude;
			shipDif.Normalize();
			
			float right = Vector3.Dot(shipDif, Camera.main.transform.right);
			float up = Vector3.Dot(shipDif, Camera.main.transform.up);
			
			itr.Key.position = radarMapCenter.transform.position;
			// Offsets the blip from the map centre by the ship's right and up direction
			// components. A ship straight ahead or straight behind sits at the centre.
			itr.Key.Translate(right * radarMapXScale, up * radarMapYScale, -0.0035f);	
			
			// Maps distance to a 0 to 1 range: 500 or less gives 0 (scale 2), 2000 or more gives 1
			// (scale 0.5), and 1250 gives 0.5 (scale 1.25).
			dist = (dist - 500) / 1500;
			dist = (dist < 0) ? 0 : dist;
			dist = (dist> 1) ? 1 : dist;
			
			float ratio = 0.5f + (1.0f - dist) * 1.5f;
			itr.Key.localScale = new Vector3(ratio, ratio, ratio);
			
			// Gives 1 for a ship dead ahead, 0.5 beside the camera and 0 behind it, so blips fade
			// from the bright colour to the dark one.
			float ahead = (Vector3.Dot(shipDif, Camera.main.transform.forward) + 1.0f) / 2.0f;
			Color ALNBlip = Color.Lerp(ALNFar, ALNClose, ahead);
			itr.Key.renderer.material.SetColor("_Color", ALNBlip);
		}
	}
	
	void Update ()
	{
		CheckForNewBlipsToBeAdded();
		CheckForOldBlipsToBeRemoved();
		UpdateBlips();
	}
}
