// Replacement for the CameraFade plug-in (not the original): a full-screen colour fade kept as an alpha (nothing is drawn), then a callback.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public Color fadeColor;
	public float alpha, fadeDuration, fadeDelay, elapsed;
	public bool isFadeIn, fading;
	Action onFadeDone;

	// A new fade replaces the running one (its callback is dropped).
	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay = 0, Action onFadeDone = null)
	{
		CameraFade f = (CameraFade)FindObjectOfType(typeof(CameraFade));
		if (!f)
			f = new GameObject("CameraFade").AddComponent<CameraFade>();
		f.fadeColor = color;
		f.isFadeIn = isFadeIn;
		f.fadeDuration = duration;
		f.fadeDelay = delay;
		f.onFadeDone = onFadeDone;
		f.elapsed = 0;
		f.alpha = isFadeIn ? 1 : 0;
		f.fading = true;
	}

	void Update()
	{
		if (!fading)
			return;
		elapsed += Time.deltaTime;
		float t = fadeDuration > 0 ? Mathf.Clamp01((elapsed - fadeDelay) / fadeDuration) : elapsed >= fadeDelay ? 1 : 0;
		alpha = isFadeIn ? 1 - t : t;
		if (t < 1)
			return;
		fading = false;
		Action done = onFadeDone;
		onFadeDone = null;
		if (done != null)
			done();
	}
}
