/*
 * Fades this object's material alpha from 1 to 0 over fadeTime once fadeIn seconds pass after
 * Awake, then back up to 1 during the fadeOutTime seconds ending at fadeOut.
 */
using UnityEngine;

public class CinematicFade : MonoBehaviour
{
	Material CineFader;
	
	public float fadeIn;
	public float fadeTime;
	public float fadeOut;
	public float fadeOutTime;
	
	private float timeWhenAwakened;
	private float start;
	private float end;
	
	float CineAlpha;
	
	void Awake ()
	{
		CineFader = gameObject.renderer.material;
		timeWhenAwakened = Time.timeSinceLevelLoad;
	}
	
	void Update ()
	{
		start = timeWhenAwakened + fadeIn;
		end = timeWhenAwakened + fadeOut;
		
		if (Time.timeSinceLevelLoad > start && Time.timeSinceLevelLoad <= end-fadeOutTime) {
			// SmoothStep clamps its input, so after start + fadeTime alpha stays at 0; halfway
			// through fadeTime the input is 0.5 and alpha is 0.5.
			CineAlpha = Mathf.SmoothStep(1, 0, 1 - (start + fadeTime - Time.timeSinceLevelLoad) / fadeTime);
		} else if (Time.timeSinceLevelLoad > end-fadeOutTime && Time.timeSinceLevelLoad < end ) {
			CineAlpha = Mathf.SmoothStep(0, 1, - ((end-fadeOutTime - Time.timeSinceLevelLoad) / fadeOutTime));
		}
		CineFader.color = new Color(1,1,1,CineAlpha);
		
	}
}
