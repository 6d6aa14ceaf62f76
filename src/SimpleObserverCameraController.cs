/*
 * Drives a spectator camera whose mode is static, so resetCameraMode and the on-screen buttons
 * switch it from anywhere. In Free mode the camera flies on the ship input keys and mouse axes. In
 * Follow mode it sits behind one child of "Ship Container" and cycles to another child whenever
 * that target disappears. When the container is empty, it falls back to Free mode.
 */
using UnityEngine;

public class SimpleObserverCameraController : MonoBehaviour {
	
	public enum ObserverMode {Free, Follow, Cockpit};
	public float movementSpeed = 4.0f;
	public float rotationSpeed = 0.03f;
	
	public static ObserverMode observerMode = ObserverMode.Free;
	private Transform shipContainer;	
	private Transform objectToFollow;
	/// <summary>
	/// The index is increased before use and wraps to 0. With three ships, successive picks go 1,
	/// 2, 0.
	/// </summary>
	private int currentFollowTargetIndex;
	
	public static void resetCameraMode ()
	{
		observerMode = ObserverMode.Free;
	}
	
	private void PickFollowTarget ()
	{
		if (shipContainer.childCount > 0)
		{
			// Picks the next ship by position among the container's children. Example: with 3
			// children and index 2, the index becomes 3, which wraps to 0.
			if (++currentFollowTargetIndex >= shipContainer.childCount)
				currentFollowTargetIndex = 0;
			objectToFollow = shipContainer.GetChild(currentFollowTargetIndex);
		}
		else
		{	//Auto-switch to Free observer mode in case no ship object was found to follow
			observerMode = ObserverMode.Free;
		}
	}
	
	void Start ()
	{
		// An object named "Ship Container" must already exist at Start, or reading .transform from
		// the null result throws.
		shipContainer = GameObject.Find("Ship Container").transform;
	}

	void Update ()
	{
		if (observerMode == ObserverMode.Free) {
			// Movement has no Time.deltaTime factor, so the camera moves movementSpeed units each
			// frame.
			if (cInput.GetKey("Throttle"))
				transform.position += transform.forward * movementSpeed;
			else if (cInput.GetKey("Brake"))
				transform.position -= transform.forward * movementSpeed;
			
			if (cInput.GetKey("Roll Left"))
				transform.position -= transform.right * movementSpeed;
			else if (cInput.GetKey("Roll Right"))
				transform.position += transform.right * movementSpeed;
			
			transform.RotateAround(transform.up, rotationSpeed * cInput.GetAxis("Mouse Yaw"));
			transform.RotateAround(transform.right, rotationSpeed * cInput.GetAxis("Mouse Pitch"));			
		} else if (observerMode == ObserverMode.Follow) {
			if (objectToFollow)
			{
				// Places the camera 15 units behind and 3 units above the ship. It then looks at a
				// point 1000 units ahead using the ship's up vector, so the view rolls with the
				// ship.
				transform.position = objectToFollow.position - objectToFollow.forward * 15.0f + objectToFollow.up * 3.0f;
				transform.LookAt(objectToFollow.position + objectToFollow.forward * 1000.0f, objectToFollow.up);
			}
			else
			{
				// A destroyed target compares as false, so the camera moves on to another ship or
				// drops back to Free mode.
				PickFollowTarget();
			}
		}
	}
	
	private void OnGUI ()
	{
		string modeText = "Free";
		if (observerMode == ObserverMode.Follow && objectToFollow) {
			// The followed transform must carry SimpleShipData to supply the pilot name.
			SimpleShipData shipData = objectToFollow.GetComponent<SimpleShipData>();
			modeText = "Follow (" + shipData.pilotName + ")";
		} else if (observerMode == ObserverMode.Cockpit) {
			modeText = "Cockpit";
		}
		GUI.Box(new Rect(0, Screen.height - 100, Screen.width, 50), "Camera Mode: " + modeText);
		if (GUI.Button(new Rect(10, Screen.height - 80, 160, 25), "Free")) {
			observerMode = ObserverMode.Free;
		}
		// The Follow button is greyed out when there are no ships to follow.
		if (shipContainer.childCount <= 0)
			GUI.enabled = false;
		if (GUI.Button(new Rect(180, Screen.height - 80, 160, 25), "Follow")) {
			observerMode = ObserverMode.Follow;
			PickFollowTarget();
		}
		GUI.enabled = false;
		if (GUI.Button(new Rect(350, Screen.height - 80, 160, 25), "Cockpit")) {
		}
		// Restores GUI.enabled so that any GUI drawn after this point is not left greyed out.
		GUI.enabled = true;
	}	
}
