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

		ControlsOptionsMenu.BeginPage();

		if (GUILayout.Button("Weapon Flashes: " + (showWeaponFlashes ? "On" : "Off"), GUILayout.Width(250)))
			showWeaponFlashes = !showWeaponFlashes;

		if (GUILayout.Button("Cockpit Shake: " + (cockpitShake ? "On" : "Off"), GUILayout.Width(250)))
			cockpitShake = !cockpitShake;

		// Returns to the root page, as the Sound page's Back does.
		if (GUILayout.Button("Back", GUILayout.Width(100)))
			OptionsMenu.subMenu = OptionsMenu.SubMenu.Root;

		ControlsOptionsMenu.EndPage();
	}
}
