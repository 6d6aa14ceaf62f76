/*
 * Flies a free spectator camera. cInput throttle/brake and roll keys move a target point, the
 * camera eases toward it, and mouse axes yaw it about world up and pitch it about its own right
 * axis.
 */
using UnityEngine;

public class MPObserverCamera : MonoBehaviour
{
	public float movementSpeed = 200f;
	public float rotationSpeed = 2f;
	public float smoothness = 15f;

	private Transform shipContainer;
	/// <summary>
	/// Each frame the camera covers 1/smoothness of the gap to this point. With smoothness 15 and a
	/// 15-unit gap it moves 1 unit, so the easing depends on frame rate.
	/// </summary>
	private Vector3 wantedPosition;

	private void Start()
	{
		shipContainer = GameObject.Find("Ship Container").transform;
		if (!shipContainer)
		{
			Debug.LogError("Failed to find ship container game object in scene.");
		}

		wantedPosition = transform.position;
	}

	private void Update()
	{
        // Customized for cInput

        // Move Forward
        if (cInput.GetKey("Throttle"))
        {
            // Throttle wins over Brake, and Roll Left over Roll Right, when both are held.
            wantedPosition += transform.forward * movementSpeed * Time.deltaTime;
        }
        // Move Backward
        else if (cInput.GetKey("Brake"))
        {
            wantedPosition -= transform.forward * movementSpeed * Time.deltaTime;
        }
        // Move Left
        if (cInput.GetKey("Roll Left"))
        {
            wantedPosition -= transform.right * movementSpeed * Time.deltaTime;
        }
        // Move Right
        else if (cInput.GetKey("Roll Right"))
        {
            wantedPosition += transform.right * movementSpeed * Time.deltaTime;
        }

        // Move smoothly to desired position
        transform.position += (wantedPosition - transform.position) / smoothness;

        // Rotate Yaw
        transform.RotateAround(Vector3.up, (rotationSpeed) * Time.deltaTime * cInput.GetAxis("Mouse Yaw"));
                   
        // Rotate Pitch
        transform.RotateAround(transform.right, rotationSpeed * Time.deltaTime * cInput.GetAxis("Mouse Pitch"));
	}
}
