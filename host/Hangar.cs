// The hangar level: a launch bay and a ship panel for each ship, the floating menu and its buttons, the controls panel, the no-fly warning.
using System;
using UnityEngine;

public static partial class Levels
{
	static void HumanShipSelect()
	{
		Camera camera = MakeCamera("Main Camera", "MainCamera");
		Transform display = MakeCamera("Display Camera", "DisplayCamera", camera.transform).transform;
		HumanShipSelect select = camera.gameObject.AddComponent<HumanShipSelect>();
		select.mMCursor = Make("Cursor", display);
		select.floatingMenu = Animated("FloatingMenu", "retract", 1, display);
		select.floatingMenu.GetComponent<Animation>().AddClip("extend", 1);
		Transform menu = select.floatingMenu.transform;
		// One entry per ShipChoice name, so index i of shipSelection and shipInfo follows the
		// enum's order.
		string[] ships = Enum.GetNames(typeof(HumanShipSelect.ShipChoice));
		select.shipSelection = new GameObject[ships.Length];
		select.shipInfo = new GameObject[ships.Length];
		for(int i = 0; i < ships.Length; i++)
		{
			select.shipSelection[i] = Make("LaunchBay_" + ships[i]);
			// Every launch bay stands at the same spot, 10 below and 80 behind the origin.
			select.shipSelection[i].transform.position = new Vector3(0, -10, -80);
			select.shipInfo[i] = Make(ships[i] + "_Display", menu);
		}
		select.controls = Make("ShipName", menu).AddComponent<EasyFontTextMesh>();
		select.controlsText = Make("ShipRole", menu).AddComponent<EasyFontTextMesh>();
		select.controlsInfo = Make("ControlsInfo", menu);
		// The controls panel and the no-fly warning both start hidden.
		select.controlsInfo.SetActive(false);
		select.noFlyWarning = Make("NoFlyWarning", menu);
		select.noFlyWarning.SetActive(false);
		string[] buttons = { "Play", "Next", "Info", "Options", "Controls", "Stats", "Fly" };
		for(int i = 0; i < buttons.Length; i++)
			MenuButton(buttons[i] + "Button_01", menu, new Vector3(i < 4 ? -12 : 12, 6 - (i % 4) * 4, 0), buttons[i]).transform.localScale = new Vector3(3, 3, 3);
		select.optionsMenu = OptionsOverlay();
	}
}
