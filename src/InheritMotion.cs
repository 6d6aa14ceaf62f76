using UnityEngine;

/// <summary>
/// Carries an effect (an explosion) along the direction it was given, slowing to a stop over falloffTime seconds.
/// </summary>
public class InheritMotion : MonoBehaviour
{
	public Vector3 direction;
	public float speed;
	public float falloffTime = 1.0f;
	private float slowing;

	void Start()
	{
		slowing = Mathf.Abs(speed) / Mathf.Max(falloffTime, 0.001f);
	}

	void Update()
	{
		transform.position += direction * speed * Time.deltaTime;
		speed = Mathf.MoveTowards(speed, 0, slowing * Time.deltaTime);
	}
}
