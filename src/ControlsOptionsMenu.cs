using UnityEngine;

/// <summary>
/// Controls page of the options overlay. Static, so the cockpits read the same values in every scene.
/// </summary>
public class ControlsOptionsMenu : MonoBehaviour
{
	public static float mouseSensitivity = 1.0f;
	public static bool invertPitch = false;
	public static bool aimWithController = false;
	public static float controllerCalibration = 1.0f;

	void OnGUI()
	{
		if (OptionsMenu.subMenu != OptionsMenu.SubMenu.Controls)
			return;

		BeginPage();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Mouse Sensitivity:", GUILayout.Width(150));
		mouseSensitivity = GUILayout.HorizontalScrollbar(mouseSensitivity, 0, 0.1f, 3, GUILayout.Width(150));
		GUILayout.Label(mouseSensitivity.ToString("0.00"), GUILayout.Width(50));
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Controller Calibration:", GUILayout.Width(150));
		controllerCalibration = GUILayout.HorizontalScrollbar(controllerCalibration, 0, 0.1f, 3, GUILayout.Width(150));
		GUILayout.Label(controllerCalibration.ToString("0.00"), GUILayout.Width(50));
		GUILayout.EndHorizontal();

		if (GUILayout.Button("Invert Pitch: " + (invertPitch ? "On" : "Off"), GUILayout.Width(250)))
			invertPitch = !invertPitch;

		if (GUILayout.Button("Aim With Controller: " + (aimWithController ? "On" : "Off"), GUILayout.Width(250)))
			aimWithController = !aimWithController;

		// Returns to the root page, as the Sound page's Back does.
		if (GUILayout.Button("Back", GUILayout.Width(100)))
			OptionsMenu.subMenu = OptionsMenu.SubMenu.Root;

		EndPage();
	}

	// The centred 550 by 550 box the Sound page draws in, for the Controls and Gameplay pages.
	public static void BeginPage()
	{
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 275, Screen.height / 2 - 275, 550, 550));
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical("box");
	}

	public static void EndPage()
	{
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
}
