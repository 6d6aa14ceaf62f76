using UnityEngine;

/// <summary>
/// Menu button that swaps hover and normal labels, plays tiled hover or idle animation, and sets
/// hasBeenPressed on left mouse release.
/// </summary>
public class ButtonController : MonoBehaviour 
{
	// This string will hold the text label for this button.
	public string ButtonLabel;
	
	// This string will hold the alternate label for this button. 
	public string HoverLabel;
	
	// This defines whether hovering over a button will alter the text.
	public bool useHoverText;
	
	// This is the particle effect that will be triggered when this button is pressed.
	public ParticleSystem buttonActivateFX;
	
	// Experimenting with new text rendering.
	public bool useTexture = true;
	
	// The display camera is where all of the 2D elements of the cockpit are rendered. This includes
	// all of the scrolling text displays, which as you can imagine, are text, and therefore, need to be
	// rendered with a camera.
	GameObject displayCamera;
	// We will cache the text portion of this text display for faster look up updates.
	TextMesh buttonText;
	/// <summary>
	/// Used only when no TextMesh child exists; one of the two must be present or the label writes
	/// throw.
	/// </summary>
	EasyFontTextMesh buttonTextAdv;
	
	[HideInInspector]
	public  bool hasBeenPressed;
	[HideInInspector]
	public bool isHovered;
	
	// Caches the animation player's reference to this button.
	AnimateTiledTexture ButtonAnim;
	
	void Start () 
	{
		displayCamera = GameObject.FindGameObjectWithTag("DisplayCamera");
		// Get the appropriate reference to the label.
		buttonText = gameObject.GetComponentInChildren<TextMesh>();
		// TextMesh takes priority over EasyFontTextMesh when both are children.
		if(!buttonText){ buttonTextAdv = gameObject.GetComponentInChildren<EasyFontTextMesh>(); }
		if(buttonText)
		{
			// Set the button label to the upper case version.
			buttonText.text = ButtonLabel.ToUpper();	
		}
		else
		{
			// Set the button label to the upper case version.
			buttonTextAdv.Text = ButtonLabel.ToUpper();
		}
	
		if(useTexture)
		{ButtonAnim = gameObject.GetComponent<AnimateTiledTexture>();}
		
	}
	
	void DetectClick ()
	{
		RaycastHit rayHit;
		// The ray comes from the display camera, not the main camera, because the buttons render
		// there.
		Ray ray = displayCamera.camera.ScreenPointToRay (Input.mousePosition);
		
		if  (gameObject.collider.Raycast (ray, out rayHit, 1000.0f)) 
		{ 
			isHovered = true;
			if(useTexture)
			{ButtonAnim.PlayAnim("hover", AnimateTiledTexture.PlayMode.PlayAndLoop);}
			
			if(useHoverText)
			{
				if(buttonText)
				{
					// When we are hovering, change to the button over text.
					buttonText.text = HoverLabel.ToUpper();	
				}
				else
				{
					// When we are hovering, change to the button over text.
					buttonTextAdv.Text = HoverLabel.ToUpper();	
				}
			}
			
			// Release, not press, counts as a click, and only while the cursor is over the
			// collider.
			if(Input.GetMouseButtonUp (0))
			{
				hasBeenPressed = true;
				Debug.Log("Button Press Detected");
			}

		} 
		else
		{
			isHovered = false;
			
			if(useHoverText)
			{
				if(buttonText)
				{
					// When we are not hovering the mouse over the object, set to the "let go" label.
					buttonText.text = ButtonLabel.ToUpper();	
				}
				else
				{
					buttonTextAdv.Text = ButtonLabel.ToUpper();	
				}
			}
			
			if(useTexture)
			{ButtonAnim.PlayAnim("idle", AnimateTiledTexture.PlayMode.PlayAndLoop);	}		
		}
	}
	
	// Run each frame
	void Update ()
	{
		// Detect for a click event on this object.
		DetectClick();
	}
}
