using System;
using UnityEngine;

/// <summary>
/// Intro scene. It types a warning, then credits, and after fadeOut seconds or a skip it loads
/// scene 1.
/// </summary>
public class LogoIntro : MonoBehaviour
{
	public Transform Debris;
	public FadeObjectInOut backgroundFader;
	public GameObject lensflareFader;
	public GameObject Background;
	public EasyFontTextMesh textObj;
	public float timeScale;
	public GameObject mainMenuRoot;
	public GameObject Planet;
	public Texture2D[] planetTextures;
	public Camera displayCamera;
	public ButtonController SkipButton;
	
	private string initialText = ">>> Warning! <<<\nTHIS IS AN ALPHA BUILD OF AN UNFINISHED GAME.\nBUGS AND CRASHES MAY OCCUR.\nPLEASE SEND AnY FEEDBACK TO: \n\n\nFEEDBACK(at)SPACEGAME-STUDIO.EXAMPLE";
	private string creditsText = "jon Miller\n Peter Grant\n anD Carl Stone\n \nPresent:";
	
	private float lastBlendInTime;

	private bool fadeDone = false;
	private bool doneWithIntro = false;
	
	public float fadeOut = 32.0f;
	public float skewAmount = 20.0f;		// Skew angle for root menu object. Applied at a magnitude based on cursor position.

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
		cInput.SetKey("Cycle Missiles",  Keys.E, Keys.Joystick1Button2);
		cInput.SetKey("Target Nearest Enemy",  Keys.R, Keys.Joystick1Button1);
		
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
		// Capping the frame rate at 60 fixes the frame rate, but not the per-frame timers used in
		// other scenes.
		Application.targetFrameRate = 60;
	
		// Defaults are set here so bindings exist before any later scene reads them.
		LoadDefaultKeyBindings();
		
		//Set intro animation speed.
		animation["LogoIntro"].speed = 0.5f * timeScale;
		
		//Set initial Text.
		textObj.Text = initialText;
		
		//Set Planet to random texture and scale, and play animation at reduced speed
		float scaleFactor = UnityEngine.Random.Range(1.0f, 2.0f);
		Planet.animation["PlanetAnimation"].normalizedTime = UnityEngine.Random.Range(0.1f, 0.8f);
		Planet.animation["PlanetAnimation"].speed = 0.2f * timeScale;
		// The integer Range excludes its maximum, so indices 0 to 5 are used and planetTextures
		// needs at least six entries.
		Planet.renderer.material.mainTexture = planetTextures[UnityEngine.Random.Range(0, 6)];
		Planet.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		Planet.transform.rotation = Quaternion.Euler(0.0f, 180.0f, UnityEngine.Random.Range(-180, 180));
		
		//Fade into level
		CameraFade.StartAlphaFade(Color.black, true, 6.0f, 0.5f);
		
		//Disable this lens flare to avoid flashing at the beginning.
		lensflareFader.collider.enabled = false;
	}
	
	/*** Function: BlendInTextCharByChar                                           ***/
	//	textMesh 	- 	TextMesh to which add characters one by one.
	// 	text 		- 	String to add one character one time.
	// 	delay 		- 	Delay between adding two characters.
	// --------------------------------------------------------
	private void BlendInTextCharByChar(TextMesh textMesh, string text, float delay) {
		// Stops once the target is fully typed. The current length indexes the next character.
		if(textMesh.text.Length >= text.Length)
			return;
		
		// Adds at most one character per frame, so a delay shorter than the frame time still types
		// only one character each frame.
		if(Time.time > lastBlendInTime + delay) {
			textMesh.text += text[textMesh.text.Length];
			lastBlendInTime = Time.time;
			if(textMesh.gameObject.audio)
				textMesh.gameObject.audio.Play();
		}
	}
	
	/*** Function: AdvBlendInTextCharByChar                                        ***/
	//	textMesh 	- 	EasyFontTextMesh to which add characters one by one.
	// 	text 		- 	String to add one character one time.
	// 	delay 		- 	Delay between adding two characters.
	// --------------------------------------------------------
	private void AdvBlendInTextCharByChar(EasyFontTextMesh textMesh, string text, float delay) {
		if(textMesh.Text.Length >= text.Length)
			return;
		
		if(Time.time > lastBlendInTime + delay) {
			textMesh.Text += text[textMesh.Text.Length];
			lastBlendInTime = Time.time;
			if(textMesh.gameObject.audio)
				textMesh.gameObject.audio.Play();
		}
	}
	
	
	/*** Function: Do Initial Text Animation ****/
	// --------------------------------------------------------
	private void DoTextAnimation() {
		// Text timing uses Time.time from app start, not from level load, so it assumes this is
		// the first scene.
		if(Time.time < 1.5f)
			textObj.Text = string.Empty;
		else if (Time.time < 12f) {
			AdvBlendInTextCharByChar(textObj, initialText, 0.03f);
		}
	}
	
	/*** Function: Do Credits Animation                   ***/
	// --------------------------------------------------------
	private void DoCreditsAnimation() {
		// Update calls this only after 11 seconds. Before 12 it clears the warning, then types the
		// credits.
		if (Time.time < 12f) {
			textObj.Text = string.Empty;
		} else if (Time.time > 12f) {
			AdvBlendInTextCharByChar(textObj, creditsText, 0.05f);
		}
	}
	
	/*** Function: Update                                 ***/
	// --------------------------------------------------------
	void Update () {
		//Setup background stuff.
		float scaleFactor = UnityEngine.Random.Range(1.0f, 3.0f);
		float randomRotX = UnityEngine.Random.Range(-180, 180);
		float randomRotY = UnityEngine.Random.Range(-180, 180);
		float randomRotZ = UnityEngine.Random.Range(-180, 180);
		
		//**** Handle Text Animation ****/
		if(Time.time < 10)
			DoTextAnimation();
		// From 10 to 11 seconds neither branch runs, so the finished warning stays on screen.
		if(Time.time > 11 && Time.time < 19)
			DoCreditsAnimation();
		if(Time.time > 19)
			textObj.Text = string.Empty;
		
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
			lensflareFader.collider.enabled = false;
			backgroundFader.FadeOut(2.0f);
		}
		
		//Check for intro fadeout
		if (fadeOut < Time.timeSinceLevelLoad && !doneWithIntro) {
			// doneWithIntro keeps this from starting a new fade every frame after the deadline.
			CameraFade.StartAlphaFade(Color.black, false, 2.0f, 0.125f, () => { 		
					Application.LoadLevel(1);
			});
			doneWithIntro = true;
		}

		//Check for skip.
		if(SkipButton.hasBeenPressed){
			// Nothing stops repeated skips from starting more fades. Each press clears only its
			// own flag.
			CameraFade.StartAlphaFade(Color.black, false, 2.0f, 0.125f, () => { 		
					Application.LoadLevel(1);
			});
			SkipButton.hasBeenPressed = false;
		}
		
	}
}
