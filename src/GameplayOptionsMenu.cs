using UnityEngine;

/// <summary>
/// Gameplay page of the options overlay. Static, so the cockpit reads the same values in every scene.
/// </summary>
public class GameplayOptionsMenu : MonoBehaviour
{
	public static bool showWeaponFlashes = true;
	public static bool cockpitShake = true;

	void OnGUI()
	{
		if (OptionsMenu.subMenu != OptionsMenu.SubMenu.Gameplay)
			return;

		GUILayout.BeginArea(new Rect(Screen.width / 2 - 275, Screen.height / 2 - 275, 550, 550));
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical("box");

		if (GUILayout.Button("Weapon Flashes: " + (showWeaponFlashes ? "On" : "Off"), GUILayout.Width(250)))
			showWeaponFlashes = !showWeaponFlashes;

		if (GUILayout.Button("Cockpit Shake: " + (cockpitShake ? "On" : "Off"), GUILayout.Width(250)))
			cockpitShake = !cockpitShake;

		// Returns to the root page, as the Sound page's Back does.
		if (GUILayout.Button("Back", GUILayout.Width(100)))
			OptionsMenu.subMenu = OptionsMenu.SubMenu.Root;

		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
}
