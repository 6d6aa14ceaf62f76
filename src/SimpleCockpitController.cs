/*
 * Drives the cockpit display each frame. It keeps the cockpit root on the ship's pose and updates
 * the throttle gauge, the speed readouts and the aiming cursors from the ship data and the player
 * controller's mouse position. shipTransform and shipData are set right after the cockpit is
 * instantiated, before Start runs and uses shipTransform to find the controller.
 */
using UnityEngine;

public class SimpleCockpitController : MonoBehaviour
{
	//Found on Instantiation
	[HideInInspector] public Transform shipTransform; //Input
	[HideInInspector] public SimpleShipData shipData; //Input
	
	//Components
	public GameObject throttleComponent;
	public GameObject reticuleComponent;
	public GameObject movementCursorComponent;
	public GameObject throttleStickComponent;
	public TextMesh throttleTextComponent;
	public TextMesh throttleTargetTextComponent;
	public Transform shipRoot;
	
	private SimplePlayerController playerController;
	
	private void Start() 
	{	
		playerController = (SimplePlayerController)shipTransform.gameObject.GetComponent("SimplePlayerController");
	}
	
	//Throttle Texture is 4x1 frames
	private void DoThrottleAnimation() {
		throttleComponent.animation.Play("value");
		// The clip is sampled at throttle times 0.75, so throttle 1 lands at the start of the last
		// quarter and throttle 0.5 gives normalized time 0.375.
		throttleComponent.animation["value"].normalizedTime = shipData.throttle * 0.75f;
	}
	
	private void DoThrottleStickAnimation() {
		
	}
	
	private void DoThrottleTextAnimation() {
		// Readouts are throttle times top speed, rounded up; 0.5 of 101 gives 50.5, shown as 51.
		throttleTextComponent.text = Mathf.Ceil(shipData.throttle * shipData.topSpeed).ToString();
		throttleTargetTextComponent.text = Mathf.Ceil(shipData.throttleTarget * shipData.topSpeed).ToString();
	}
	
	//Reticule texture is 4x3 frames
	private void DoReticuleAnimation() {
		reticuleComponent.animation.Play("allguns");
		
		// The mouse offset from screen centre is scaled to -1..1 and halved. On an 800-wide
		// screen, mouse x 600 gives (600 - 400) / 400 = 0.5, then 0.25.
		float ReticulePositionX = Mathf.Clamp((playerController.absoluteMousePosition.x - (Screen.width / 2)) / (Screen.width / 2), -1, 1) / 2;
		float ReticulePositionY = Mathf.Clamp((playerController.absoluteMousePosition.y - (Screen.height / 2)) / (Screen.height / 2), -1, 1) / 2;
		
		movementCursorComponent.transform.localPosition = new Vector3(-ReticulePositionX * (ReticulePositionY + 1.3f), -0.01f, ReticulePositionY * 0.75f);
		reticuleComponent.transform.localPosition = new Vector3(-ReticulePositionX / 4, ReticulePositionY / 8, 0);
		
		// PingPong mirrors negative offsets, so alpha is 0.2 plus 0.8 times the summed offset
		// sizes. The cursor is faint (0.2) at centre and fully opaque when both offsets reach 0.5.
		Color cursorColor = new Color(1, 1, 1, (Mathf.Clamp01(Mathf.PingPong(ReticulePositionX, 1) + Mathf.PingPong(ReticulePositionY, 1)) * 0.8f) + 0.2f);
		movementCursorComponent.renderer.material.color = cursorColor;
	}
	
	private void Update()
	{
		shipRoot.position = shipTransform.position;
		shipRoot.rotation = shipTransform.rotation;
		
		DoThrottleAnimation();
		DoThrottleStickAnimation();
		DoThrottleTextAnimation();
		DoReticuleAnimation();
	}
}
