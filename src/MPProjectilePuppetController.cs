using UnityEngine;

public class MPProjectilePuppetController : MonoBehaviour
{
	//Owner so we don't hurt the shooter
	[HideInInspector]
	public NetworkPlayer owner;
	[HideInInspector]
	public float damage;
	
	/// <summary>
	/// 350 units per second along its facing, independent of frame rate.
	/// </summary>
	private void Update()
	{
		//Move the bullet continuously forward
        transform.position += transform.forward * Time.deltaTime * 350.0f;
	}
}
