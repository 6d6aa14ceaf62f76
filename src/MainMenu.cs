using System;
using UnityEngine;

/// <summary>
/// Main menu scene. It shows the cursor-driven skew and camera tilt, a cycling background, and news
/// text fetched from the web.
/// </summary>
public class MainMenu : MonoBehaviour
{
	public Transform Debris;
	public FadeObjectInOut backgroundFader;
	public GameObject lensflareFader;
	public GameObject Background;
	public GameObject mainMenuRoot;
	public GameObject Planet;
	public Camera displayCamera;
	public Texture2D[] planetTextures;

	public AnimateTiledTexture CursorControl;
	
	public ButtonController mMButtonSolo;
	public ButtonController mMButtonMulti;
	public ButtonController mMButtonOptions;
	public GameObject optionsMenu;
	public ButtonController mMButtonCredits;
	public ButtonController mMButtonQuit;
	public GameObject mMCursor;

	public EasyFontTextMesh displayText;
	
	public bool isOptionsMenuOpen = false;
		
	public float skewAmount = 20.0f;		// Skew angle for root menu object. Applied at a magnitude based on cursor position.
	
	private GameObject music;
	private WWW infoText;
	
	private int timer = 0;
	private bool fadeDone = false;
	
	/*** Function: Remap Keys                             ***/
	// --------------------------------------------------------
	private void LoadDefaultKeyBindings() {
		// Mouse control key bindings.
		cInput.SetKey("Mouse Left",  Keys.MouseLeft);
		cInput.SetKey("Mouse Right",  Keys.MouseRight);
		cInput.SetKey("Mouse Up",  Keys.MouseUp);
		cInput.SetKey("Mouse Down",  Keys.MouseDown);
		
		cInput.SetKey("Nose Left",  Keys.Joy1Axis1Negative);
		cInput.SetKey("Nose Right",  Keys.Joy1Axis1Positive);
		cInput.SetKey("Nose Up",  Keys.Joy1Axis2Negative);
		cInput.SetKey("Nose Down",  Keys.Joy1Axis2Positive);
		
		cInput.SetKey("Fire Guns",  Keys.Mouse0, Keys.Joystick1Button0);
		cInput.SetKey("Fire Missiles",  Keys.Mouse1, Keys.Joystick1Button5);
		
		cInput.SetKey("Throttle",  Keys.W, Keys.Joy1Axis3Negative);
		cInput.SetKey("Brake",  Keys.S, Keys.Joy1Axis3Positive);
		cInput.SetKey("Roll Left",  Keys.A, Keys.Joy1Axis4Negative);
		cInput.SetKey("Roll Right",  Keys.D, Keys.Joy1Axis4Positive);
		
		cInput.SetKey("Cycle Guns",  Keys.Q, Keys.Joystick1Button3);
		// These bindings differ from the intro's. Whichever scene runs last sets the ones in
		// effect.
		cInput.SetKey("Cycle Missiles",  Keys.E, Keys.Joystick1Button6);
		cInput.SetKey("Target Nearest Enemy",  Keys.R, Keys.Joystick1Button1);
		cInput.SetKey("Target Nearest Enemy to Crosshair",  Keys.T, Keys.Joystick1Button2);
		
		cInput.SetKey("Orbit Camera",  Keys.Tab, Keys.Joystick1Button4);
		
		cInput.SetAxis("Roll","Roll Left","Roll Right");
		
		cInput.SetAxis("Mouse Yaw","Mouse Left","Mouse Right");
		cInput.SetAxis("Mouse Pitch","Mouse Up","Mouse Down");
		
		cInput.SetAxis("Joy Yaw","Nose Left","Nose Right");
		cInput.SetAxis("Joy Pitch","Nose Up","Nose Down");
		
		cInput.SetAxis("Roll","Roll Left","Roll Right");
	}
	
	/*** Function: Start                                  ***/
	// --------------------------------------------------------
	void Start () {
		LoadDefaultKeyBindings();
		
		//Get music.
		music = GameObject.FindGameObjectWithTag("Music");
		
		//Get remote info text.
		infoText = new WWW("http://www.spacegame-studio.example/info.txt");
		Screen.showCursor = false;
		
		//Initialize Background and Debris.
		Background.animation["BackgroundAnimation"].speed = 0.5F;
		
		//Set Planet to random texture and scale, and play animation at 20% speed
		float scaleFactor = UnityEngine.Random.Range(1.0f, 3.0f);
		Planet.animation["PlanetAnimation"].normalizedTime = UnityEngine.Random.Range(0.1f, 0.8f);
		Planet.animation["PlanetAnimation"].speed = 0.2f;
		Planet.renderer.material.mainTexture = planetTextures[UnityEngine.Random.Range(0, 6)];
		Planet.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		Planet.transform.rotation = Quaternion.Euler(0.0f, 180.0f, UnityEngine.Random.Range(-180, 180));

		//Fade into level
		CameraFade.StartAlphaFade(Color.black, true, 4.0f, 0.5f);
		
		//Disable this lens flare to avoid flashing at the beginning.
		lensflareFader.collider.enabled = false;
	}
	
	/*** Function: Update                                 ***/
	// --------------------------------------------------------
	// This function executes once every frame and handles the main menu cursor control and button checks.
	void Update () {
		// Set every frame, because the options overlay turns the cursor on.
		Screen.showCursor = false;
		
		// Check if remote info() request is done.
		if(infoText.isDone)
			displayText.Text = infoText.text.ToUpper();

		//Setup background stuff.
		float scaleFactor = UnityEngine.Random.Range(1.0f, 3.0f);
		float randomRotX = UnityEngine.Random.Range(-180, 180);
		float randomRotY = UnityEngine.Random.Range(-180, 180);
		float randomRotZ = UnityEngine.Random.Range(-180, 180);
		
		//Get normalized screen coordinates of mouse.
		float xCord = ((Input.mousePosition.x/Screen.width) * 2.0f) - 1.0f;
		float yCord = ((Input.mousePosition.y/Screen.height) * 2.0f) - 1.0f;
		
		//Update Graphical User Interface cursor position.
		mMCursor.transform.localPosition = new Vector3((xCord/2.1f), (yCord/3.35f), 0.5f);

		//Pivot camera angles on screen.
		Quaternion cameraRotation = Quaternion.Euler(-yCord, xCord, 0.0f);
		transform.rotation = cameraRotation;
		
		//Skew main menu.
		float skewXAmount = (skewAmount * xCord) - (skewAmount/2.0f);
	    float skewYAmount = (skewAmount * yCord) - (skewAmount/2.0f);

		Vector3 skewRotation = new Vector3(skewYAmount / 2.0f, 180 - skewXAmount, 0.0f);
		mainMenuRoot.transform.eulerAngles = skewRotation;
		
		// The count is in frames, not seconds. At 60 fps, 1800 frames is about 30 seconds before
		// the background fades in.
		if(timer > 1800 && !fadeDone)
		{
			backgroundFader.FadeIn(1.0f);
			lensflareFader.collider.enabled = true;
			timer = 0;
			fadeDone = true;
		}
			
		//Check for mouse clicks.
		if(Input.GetMouseButtonDown(0)){
			CursorControl.PlayAnim("click", AnimateTiledTexture.PlayMode.PlayAndLoop);
			Debug.Log("click Detected");
		}
		
		if(Input.GetMouseButtonUp(0))
			CursorControl.PlayAnim("loop", AnimateTiledTexture.PlayMode.PlayAndLoop);

		//Increment timer var.
		timer++;	
			
		//**** Handle Background and Debris ****/
		if(backgroundFader.fadeAlpha == 1.0 && fadeDone) {	
			Debris.rotation = Quaternion.Euler(randomRotX, randomRotY, randomRotZ);
			
			//Randomize background and planet.
			Background.animation["BackgroundAnimation"].normalizedTime = UnityEngine.Random.Range(0.1f, 0.8f);
			Planet.animation["PlanetAnimation"].normalizedTime = UnityEngine.Random.Range(0.1f, 0.8f);
			Planet.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
			Planet.renderer.material.mainTexture = planetTextures[UnityEngine.Random.Range(0, 6)];
			Planet.transform.rotation = Quaternion.Euler(0.0f, 180.0f, UnityEngine.Random.Range(-180, 180));
			
			fadeDone = false;
			timer = 0;
			lensflareFader.collider.enabled = false;
			backgroundFader.FadeOut(2.0f);
		}
		
		//Check for button clicks.
		if (mMButtonSolo.hasBeenPressed) {
			CameraFade.StartAlphaFade(Color.black, false, 1.0f, 0.125f, () => { 
				Destroy(music);
				// Scene index 2 is the level loaded from Solo.
				Application.LoadLevel(2); 
			}); // Fade to black & Load Tutorial level.
			mMButtonSolo.hasBeenPressed = false;
		}
		
		if (mMButtonOptions.hasBeenPressed && !(isOptionsMenuOpen)) {
				GameObject menu = (GameObject) Instantiate(optionsMenu);
				
				OptionsMenu newMenu = menu.GetComponent<OptionsMenu>();
				newMenu.mainMenu = this;
				
				isOptionsMenuOpen = true;
				mMButtonOptions.hasBeenPressed = false;
		}
		
		// Credits only clears its flag, so a press is dropped.
		if (mMButtonCredits.hasBeenPressed) 
			mMButtonCredits.hasBeenPressed = false;
		
		if (mMButtonQuit.hasBeenPressed) {
			CameraFade.StartAlphaFade(Color.black, false, 1.0f, 0.125f, () => { 
				Application.Quit(); 
			}); // Fade to black & Exit Application.
			mMButtonQuit.hasBeenPressed = false;
		}
	}
}
