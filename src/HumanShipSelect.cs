using System;
using UnityEngine;

/// <summary>
/// Hangar scene controller. Each frame it reads button flags, clears the ones it acts on, and
/// drives ship switching through a fade out, swap and fade in sequence.
/// </summary>
public class HumanShipSelect : MonoBehaviour
{
	public enum ShipChoice { Boomslang, Copperhead, Diamondback, Cobra, Hognose }
	/// <summary>
	/// Static, so the chosen ship outlives scene loads and is what the hangar shows first on
	/// return.
	/// </summary>
	public static ShipChoice playerShip = ShipChoice.Boomslang;

	public Camera displayCamera;
	public Texture2D[] raceSelectButtonTextures;
	public GameObject[] shipSelection;
	public GameObject[] shipInfo;
	public EasyFontTextMesh controls;
	public EasyFontTextMesh controlsText;
	public GameObject mMCursor;
	public GameObject floatingMenu;
	public GameObject controlsInfo;
	public GameObject optionsMenu;
	
	public bool isOptionsMenuOpen = false;
	
	public float skewAmount = 20.0f;		// Skew angle for root menu object. Applied at a magnitude based on cursor position.
	public float xAmount = 2.0f;			// Number of degrees to rotate in X when cursor is all the way over to one side.
	public float yAmount = 1.0f;			// Number of degrees to rotate in Y when cursor is all the way over to one side.
	public float flashRate = 5.0f;
	
	public GameObject noFlyWarning;			// Warning message pops up saying you can't fly this ship (Diamondback, Hognose)

	private float xMove = 0.0f;	// Smoothed X movement based on player cursor position on the X axis.
	private float yMove = 0.0f; // Smoothed Y movement based on player cursor position on the Y axis.
	private float xVelocity = 0.0f;	private float yVelocity = 0.0f;	// Smoothing velocities, kept from frame to frame.

	private Animation MenuAnimation;
	
	private ButtonController PlayButton;
	private ButtonController InfoButton;
	private ButtonController NextButton;
	private ButtonController OptionsButton;
	private ButtonController ControlsButton;
	private ButtonController StatsButton;
	private ButtonController FlyButton;
	
	private bool isStats = true;
	private bool isRetracted = true;
	private bool loadingLevel = false;
	
	private GameObject Music;
	private bool faded = false;
	private bool fading = false;
	
	private ShipChoice switchTo;
	
	/*** Function: Init                            ***/
	// ------------------------------------------------------
	void Start () {
		Screen.showCursor = false;
	
		//Set default loadout.
		foreach(GameObject a in shipSelection){
			// Scene objects must be named "LaunchBay_" plus the enum name exactly, or no bay is
			// shown.
			string c = "LaunchBay_" + HumanShipSelect.playerShip;	
			if (String.Equals(a.gameObject.name, c)) {
				a.SetActive(true);
			}
			else
				a.SetActive(false);
		}
		
		foreach(GameObject a in shipInfo){
			string c = playerShip + "_Display";	
			if (String.Equals(a.gameObject.name, c)) {
				a.SetActive(true);
			}
			else
				a.SetActive(false);
		}
		
		//Retract the flying menu.
		MenuAnimation = floatingMenu.GetComponentInChildren<Animation>();
		MenuAnimation.Play("retract");
		// Jumping to the end of the clip makes the menu start fully retracted with no visible
		// animation.
		MenuAnimation["retract"].normalizedTime = 1;
		
		//Setup menu buttons.
		PlayButton = GameObject.Find("PlayButton_01").GetComponent<ButtonController>();
		OptionsButton = GameObject.Find("OptionsButton_01").GetComponent<ButtonController>();
		NextButton = GameObject.Find("NextButton_01").GetComponent<ButtonController>();
		InfoButton = GameObject.Find("InfoButton_01").GetComponent<ButtonController>();
		ControlsButton = GameObject.Find("ControlsButton_01").GetComponent<ButtonController>();
		StatsButton = GameObject.Find("StatsButton_01").GetComponent<ButtonController>();
		FlyButton = GameObject.Find("FlyButton_01").GetComponent<ButtonController>();
		
		//Get music object and fade in menu.
		Music = GameObject.FindGameObjectWithTag("Music");
		// Four second fade in from black after half a second.
		CameraFade.StartAlphaFade(Color.black, true, 4.0f, 0.5f);
	}
	
	/*** Function: Update                                        ***/
	// -------------------------------------------------------------
	// This function executes once every frame and handles the main menu cursor control and button checks.
	void Update () {
		//Get normalized screen coordinates of mouse.
		float xCord = Mathf.Clamp((((Input.mousePosition.x/Screen.width) * 2.0f) - 1.0f), -1.0f, 1.0f);	
		// Maps the cursor to -1..1 on each axis; the clamp holds that range when the mouse leaves
		// the window.
		float yCord = Mathf.Clamp((((Input.mousePosition.y/Screen.height) * 2.0f) - 1.0f), -1.0f, 1.0f);
		
		//Smooth out cursor movement so it drifts to where it should be.
		xMove = Mathf.SmoothDamp(xMove, xCord, ref xVelocity, 0.1f);
		yMove = Mathf.SmoothDamp(yMove, yCord, ref yVelocity, 0.1f);

		//Update Graphical User Interface cursor position.
		mMCursor.transform.localPosition = new Vector3((xCord/5.1f), (yCord/8.0f), 0.5f);

		//Move the floating menu opposite to the cursor.
		floatingMenu.transform.localPosition = new Vector3((-xCord/2.0f) + 3.0f, (-yCord/4.0f) + 7.0f, 68.0f);

		//Pivot camera angles on screen.
		transform.position = new Vector3(xMove * xAmount, yMove * yAmount, -160.0f);
		
		
		
		//Select Next Ship in line.
		if(playerShip == ShipChoice.Boomslang)
			switchTo = ShipChoice.Copperhead;
			
		// These checks run in order, so the chain must stay cyclic. Each enum value maps to the
		// next, and Hognose wraps to Boomslang.
		if(playerShip == ShipChoice.Copperhead)
			switchTo = ShipChoice.Diamondback;
			
		if(playerShip == ShipChoice.Diamondback)
			switchTo = ShipChoice.Cobra;
			
		if(playerShip == ShipChoice.Cobra)
			switchTo = ShipChoice.Hognose;
			
		if(playerShip == ShipChoice.Hognose)
			switchTo = ShipChoice.Boomslang;

		//**** Perform Ship Switching Animation. ****//
		if(NextButton.hasBeenPressed && !fading && isStats){
			// Clearing the flag and setting fading stops a second press from starting another fade
			// before the swap finishes.
			NextButton.hasBeenPressed = false;
			fading = true;
			// The fade out only sets faded. The swap itself happens further down in a later frame.
			CameraFade.StartAlphaFade(Color.black, false, 0.5f, 0.0f, () => { faded = true; });
		}
		
		//**** Handle Stats and Options Display *****//
		if(isRetracted){		
			// The Fly button shows only while the menu is retracted.
			if(!FlyButton.gameObject.activeInHierarchy)
				FlyButton.gameObject.SetActive(true);
				
			//Do warning stuffs.
			if(FlyButton.isHovered){
				// The warning shows only for the ships that cannot be flown, and hides as soon as
				// the hover ends.
				if(playerShip == ShipChoice.Diamondback || playerShip == ShipChoice.Hognose){
					noFlyWarning.SetActive(true);
				}
			}
			else
				noFlyWarning.SetActive(false);
				
			//Handle click on Fly button.
			if(FlyButton.hasBeenPressed){
			
				// Disable Flying the frigate and bomber.
				if(!(playerShip == ShipChoice.Diamondback || playerShip == ShipChoice.Hognose)){
					// Five second fade out, then the cockpit scene loads inside the callback.
					CameraFade.StartAlphaFade(Color.black, false, 5.0f, 0.125f, () => { 
							Application.LoadLevel("CockpitTest");  
					}); // Fade to black & Load cockpit scene.
					MusicManager.SetIntensity(MusicState.Training2);
					Debug.Log("Fading out music");
				}
				
				// The flag is cleared and the button hidden even for ships that cannot be flown,
				// so a press on them does nothing visible.
				FlyButton.hasBeenPressed = false;
				FlyButton.gameObject.SetActive(false);
			}
		}else
			FlyButton.gameObject.SetActive(false);
			
		//Handle info button click.
		if (InfoButton.hasBeenPressed && !isRetracted) {
			// This branch sets isRetracted true and clears the flag, so the extend check below
			// cannot also fire in the same frame.
			InfoButton.hasBeenPressed = false;
			MenuAnimation.Play("retract");
			isRetracted = true;
		}
			
		if (InfoButton.hasBeenPressed && isRetracted) {
			InfoButton.hasBeenPressed = false;
			MenuAnimation.Play("extend");
			isRetracted = false;
		}
		
		//Handle Stats Button
		if(StatsButton.hasBeenPressed && !isStats){
			controlsInfo.SetActive(false);
			foreach(GameObject a in shipInfo){
				// Stats view shows the display object named after the current ship plus
				// "_Display".
				string c = playerShip + "_Display";	
				if (String.Equals(a.gameObject.name, c)) {
					a.SetActive(true);
				}
				else
					a.SetActive(false);
			}
		
			StatsButton.hasBeenPressed = false;
			isStats = true;
		}
		
		//Handle Controls Button		
		if(ControlsButton.hasBeenPressed && isStats){
			// The Controls view replaces every ship stats panel.
			controlsInfo.SetActive(true);
			foreach(GameObject a in shipInfo){
				a.SetActive(false);
			}
		
			ControlsButton.hasBeenPressed = false;
			isStats = false;
		}
		
		//Handle animation flags
		if(faded && isStats){
			//Setup new ship.
			foreach(GameObject a in shipSelection){
				string c = "LaunchBay_" + switchTo;	
				if (String.Equals(a.gameObject.name, c)) {
					a.SetActive(true);
				}
				else
					a.SetActive(false);
			}
			
			//Setup new ship info.
			foreach(GameObject a in shipInfo){
				string c = switchTo + "_Display";	
				if (String.Equals(a.gameObject.name, c)) {
					a.SetActive(true);
				}
				else
					a.SetActive(false);
			}
			
			// playerShip changes only after both object sets are swapped. The next frame then
			// picks a new switchTo from it.
			playerShip = switchTo;
			// fading is released only when the fade in completes, so Next stays locked for the
			// whole sequence.
			CameraFade.StartAlphaFade(Color.black, true, 1.0f, 0.0f, () => { fading = false; });
			faded = false;
		}
		
		
		
		//Display Labels.
		if(playerShip == ShipChoice.Boomslang){
			// Labels are rewritten every frame from playerShip.
			controlsText.Text = ("Strike Recon").ToUpper();
			controls.Text = ("F=207 Boomslang").ToUpper();
		}
		
		if(playerShip == ShipChoice.Copperhead){
			controlsText.Text = ("Attack Patrol").ToUpper();
			controls.Text = ("A=21 Copperhead").ToUpper();
		}
		
		if(playerShip == ShipChoice.Diamondback){
			controlsText.Text = ("Stealth Recon").ToUpper();
			controls.Text = ("AS=42 Diamondback").ToUpper();
		}
		
		if(playerShip == ShipChoice.Cobra){
			controlsText.Text = ("Artillery Gunboat").ToUpper();
			controls.Text = ("AF=33 Cobra.GX2").ToUpper();
		}
		
		if(playerShip == ShipChoice.Hognose){
			controlsText.Text = ("Antimatter Bomber").ToUpper();
			controls.Text = ("B=19 Hognose").ToUpper();
		}
	
		if (PlayButton.hasBeenPressed) {
			// Disable Flying the frigate and bomber.
			if(!(playerShip == ShipChoice.Diamondback || playerShip == ShipChoice.Hognose)){
				// Loading waits for the retract animation; the check below starts the fade.
				loadingLevel = true;
				MenuAnimation.Play("retract");
				MusicManager.SetIntensity(MusicState.Training2);
				Debug.Log("Fading out music");
			}
			
			PlayButton.hasBeenPressed = false;
		}
		
		//Fade into next level and load it when retraction animation is done.
		if (MenuAnimation["retract"].normalizedTime > 0.95f && loadingLevel) {
			CameraFade.StartAlphaFade(Color.black, false, 2.0f, 1.5f, () => { 
				// Destroying the music object keeps it from carrying into the cockpit scene.
				Destroy(Music);
				Application.LoadLevel("CockpitTest"); 
			}); // Fade to black & Load cockpit scene.

			loadingLevel = false;
			MusicManager.SetIntensity(MusicState.Training2);
			Debug.Log("Fading out music");
		}
		
		if (OptionsButton.hasBeenPressed && !(isOptionsMenuOpen)) {
				// A new overlay is created each time. The open flag blocks duplicates until
				// OptionsMenu clears it.
				GameObject menu = (GameObject) Instantiate(optionsMenu);
				
				OptionsMenu newMenu = menu.GetComponent<OptionsMenu>();
				// The back reference lets the overlay reset isOptionsMenuOpen when it closes.
				newMenu.humanShipSelect = this;
				
				isOptionsMenuOpen = true;
				OptionsButton.hasBeenPressed = false;
		}
		
		if (Input.GetKeyDown(KeyCode.F12)) {
			// Time.time in the name keeps each screenshot from overwriting the previous one.
			Application.CaptureScreenshot("screenshot" + Time.time + ".png");
		}
	}
}
