/*
 * Plays this object's audio once, on the first frame more than timeToPlay seconds after Start.
 */
using UnityEngine;

public class CinematicSound : MonoBehaviour
{
	public float timeToPlay;
	private float timeAwakened;
	private bool hasPlayed;
	
	void Start ()
	{
		timeAwakened = Time.timeSinceLevelLoad;
	}
	
	void Update ()
	{
		if (Time.timeSinceLevelLoad > timeAwakened + timeToPlay && hasPlayed == false) {
		 	gameObject.audio.Play();
			hasPlayed = true;
		}
	}
}
