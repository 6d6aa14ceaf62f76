/*
 * Hides the system cursor, fades in from black, and each frame moves a custom cursor to the mouse
 * while the camera drifts smoothly after it.
 */
using UnityEngine;

public class RaceSelect : MonoBehaviour
{
	public Camera displayCamera;
	
	// button textures
	public Texture2D[] raceSelectButtonTextures;
	
	// move cursor on select
	public GameObject mMCursor;
	
	private float xMove;
	private float yMove;
	private float xVelocity;
	private float yVelocity;
	
	public float skewAmount = 20f;
	public float xAmount = 2f;
	public float yAmount = 1f;
	
	public float flashRate = 5f;
	
	void Start ()
	{
		// hide the reg. cursor
		Screen.showCursor = false;
		
		CameraFade.StartAlphaFade( Color.black, true, 4.0f, 0.5f );
	}
	
	void Update ()
	{
		// Maps the mouse to -1..1 across the screen: left edge -1, centre 0, right edge 1.
		float xMouse = Input.mousePosition.x / Screen.width * 2 - 1;
		float yMouse = Input.mousePosition.y / Screen.height * 2 - 1;
		
		// follow the mouse
		mMCursor.transform.localPosition = new Vector3( xMouse / 2.1f, yMouse / 3.35f, .5f );
		
		xMove = Mathf.SmoothDamp(xMove,xMouse,ref xVelocity,0.1f);
		yMove = Mathf.SmoothDamp(yMove,yMouse,ref yVelocity,0.1f);
		
		transform.position = new Vector3( xMove * xAmount, yMove * yAmount, 0.0f );
	}
}
