/*
 * Draws a centred root options window whose buttons pick a sub-menu or close it. Closing clears
 * the open flag on whichever menu spawned it and unpauses the mission manager, if one was found by
 * tag at start. Each frame it unlocks and shows the cursor; F10 unpauses and Escape quits.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
	public enum SubMenu { Root, Graphics, Sound, Gameplay, Controls }
	/// <summary>
	/// Static, so a chosen sub-menu stays selected across instances; OnGUI draws nothing unless
	/// this is Root.
	/// </summary>
	public static SubMenu subMenu = SubMenu.Root;
	
	public MainMenu mainMenu;
	public HumanShipSelect humanShipSelect;
	
	private MissionManager missionManager;

	/*** Function: Start                                 ***/
	// ------------------------------------------------------
	void Start() {
		GameObject missionManagerObj = GameObject.FindGameObjectWithTag("MissionManager");

		// With no tagged mission manager in the scene, the field stays null and every pause check
		// below is skipped.
		if (missionManagerObj) {
			missionManager = (MissionManager) missionManagerObj.GetComponent("MissionManager");
		}
	}
	
	/*** Function: OnGUI                                 ***/
	// ---------------------------------------------------------
	void OnGUI() {
		if (subMenu != SubMenu.Root)
			return;
		
		// A 550-pixel square centred on screen; e.g. at 1920x1080 its top-left corner is (685,
		// 265).
		GUILayout.BeginArea(new Rect(Screen.width/2 - 275, Screen.height/2 - 275, 550, 550));
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical("box");
		
		if (GUILayout.Button("Graphics", GUILayout.Width(150))) {
			subMenu = SubMenu.Graphics;
		}
		
		if (GUILayout.Button("Sound", GUILayout.Width(150))) {
			subMenu = SubMenu.Sound;
		}
		
		if (GUILayout.Button("Gameplay", GUILayout.Width(150))) {
			subMenu = SubMenu.Gameplay;
		}
		
		if (GUILayout.Button("Controls", GUILayout.Width(150))) {
			subMenu = SubMenu.Controls;
		}
		
		// Clearing the owner's flag lets its Options button spawn a new window again.
		if (GUILayout.Button("Done", GUILayout.Width(150))) {
			if (missionManager) {
				missionManager.isPaused = false;
			}
			
			if (mainMenu) {
				mainMenu.isOptionsMenuOpen = false;
			}
			
			if (humanShipSelect) {
				humanShipSelect.isOptionsMenuOpen = false;
			}
			
			Destroy(gameObject);		
		}
		
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	/*** Function: Update                                ***/
	// ------------------------------------------------------
	void Update() {
		if (Screen.lockCursor) {
			Screen.lockCursor = false;
		}
		
		if (!Screen.showCursor) {
			Screen.showCursor = true;
		}
		
		if (Input.GetKeyDown(KeyCode.F10)) {
			if (missionManager) {
				missionManager.isPaused = false;
			}
		} else if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		
		// Once the mission manager is unpaused, by F10 or elsewhere, this window destroys itself
		// on that frame.
		if (missionManager && !missionManager.isPaused) {
			Destroy(gameObject);
		}
	}
}
