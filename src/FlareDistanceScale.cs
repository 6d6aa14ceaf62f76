using UnityEngine;

/// <summary>
/// Engine flare display the ship sets: which flare to show and how strongly.
/// </summary>
public class FlareDistanceScale : MonoBehaviour
{
	public Flare flareDisplay;
	public float flareMultiplier;
}
