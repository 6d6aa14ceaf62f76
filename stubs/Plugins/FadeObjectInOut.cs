// Replacement for the FadeObjectInOut plug-in (not the original): an object's fade alpha moved to 1 or 0 over a time.
using UnityEngine;

public class FadeObjectInOut : MonoBehaviour
{
	public float fadeAlpha;
	float target, rate;

	public void FadeIn(float time) { Fade(1, time); }
	public void FadeOut(float time) { Fade(0, time); }

	void Fade(float to, float time)
	{
		target = to;
		rate = time > 0 ? 1 / time : 0;
		if (time <= 0)
			fadeAlpha = to;
	}

	void Update()
	{
		fadeAlpha = Mathf.MoveTowards(fadeAlpha, target, rate * Time.deltaTime);
	}
}
