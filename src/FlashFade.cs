using UnityEngine;

/// <summary>
/// Cockpit weapon flash: its material fades from full to nothing over FadeOffTime seconds, flickering if asked,
/// then the flash is removed.
/// </summary>
public class FlashFade : MonoBehaviour
{
	public float FadeOffTime = 0.25f;
	public bool Flicker = false;
	private float life = 0;

	void Update()
	{
		life += Time.deltaTime;
		float alpha = FadeOffTime > 0 ? Mathf.Clamp01(1 - life / FadeOffTime) : 0;
		if (Flicker)
			alpha *= Random.value;
		Color c = renderer.material.color;
		c.a = alpha;
		renderer.material.color = c;
		if (life >= FadeOffTime)
			Destroy(gameObject);
	}
}
