// Replacement for the cInput plug-in (not the original): named keys and axes bound to keyboard, mouse buttons and mouse movement.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Keys
{
	public const string A = "A", D = "D", E = "E", Q = "Q", R = "R", S = "S", T = "T", W = "W", Tab = "Tab";
	public const string Mouse0 = "Mouse0", Mouse1 = "Mouse1";
	public const string MouseLeft = "MouseLeft", MouseRight = "MouseRight", MouseUp = "MouseUp", MouseDown = "MouseDown";
	public const string Joy1Axis1Negative = "Joy1Axis1Negative", Joy1Axis1Positive = "Joy1Axis1Positive";
	public const string Joy1Axis2Negative = "Joy1Axis2Negative", Joy1Axis2Positive = "Joy1Axis2Positive";
	public const string Joy1Axis3Negative = "Joy1Axis3Negative", Joy1Axis3Positive = "Joy1Axis3Positive";
	public const string Joy1Axis4Negative = "Joy1Axis4Negative", Joy1Axis4Positive = "Joy1Axis4Positive";
	public const string Joystick1Button0 = "Joystick1Button0", Joystick1Button1 = "Joystick1Button1", Joystick1Button2 = "Joystick1Button2",
		Joystick1Button3 = "Joystick1Button3", Joystick1Button4 = "Joystick1Button4", Joystick1Button5 = "Joystick1Button5", Joystick1Button6 = "Joystick1Button6";
}

public static class cInput
{
	// Keyboard axes move toward their target at this rate per second of game time and fall back at the same rate; mouse movement passes straight.
	const float sensitivity = 3f;
	static Dictionary<string, string[]> keys = new Dictionary<string, string[]>();
	static Dictionary<string, string[]> axes = new Dictionary<string, string[]>();
	static Dictionary<string, float[]> smoothed = new Dictionary<string, float[]>();

	public static void SetKey(string name, string primary, string secondary = null)
	{
		keys[name] = new string[] { primary, secondary };
	}

	public static void SetAxis(string name, string negative, string positive)
	{
		axes[name] = new string[] { negative, positive };
	}

	public static bool GetKey(string name) { return Check(name, 0); }
	public static bool GetKeyDown(string name) { return Check(name, 1); }
	public static bool GetKeyUp(string name) { return Check(name, 2); }
	public static bool GetButton(string name) { return Check(name, 0); }
	public static bool GetButtonDown(string name) { return Check(name, 1); }
	public static bool GetButtonUp(string name) { return Check(name, 2); }

	public static float GetAxis(string name)
	{
		string[] pair;
		if (!axes.TryGetValue(name, out pair))
			return 0;
		float[] s;
		if (!smoothed.TryGetValue(name, out s))
			smoothed[name] = s = new float[] { 0, Time.time };
		float target = (Check(pair[1], 0) ? 1 : 0) - (Check(pair[0], 0) ? 1 : 0);
		s[0] = Mathf.MoveTowards(s[0], target, sensitivity * (Time.time - s[1]));
		s[1] = Time.time;
		return s[0] + Movement(pair[1]) - Movement(pair[0]);
	}

	// kind: 0 held, 1 pressed this frame, 2 released this frame; true when any button or key bound to the name is.
	static bool Check(string name, int kind)
	{
		string[] bound;
		if (!keys.TryGetValue(name, out bound))
			return false;
		foreach (string k in bound)
		{
			KeyCode code;
			if (k == null || k.StartsWith("Joy") || k.Length > 6 && k.StartsWith("Mouse"))
				continue;
			if (k.StartsWith("Mouse"))
			{
				int b = k[5] - '0';
				if (kind == 0 ? Input.GetMouseButton(b) : kind == 1 ? Input.GetMouseButtonDown(b) : Input.GetMouseButtonUp(b))
					return true;
			}
			else if (Enum.TryParse(k, out code) && (kind == 0 ? Input.GetKey(code) : kind == 1 ? Input.GetKeyDown(code) : Input.GetKeyUp(code)))
				return true;
		}
		return false;
	}

	// The mouse movement bound to a name (through Keys.MouseLeft...), 0 without one.
	static float Movement(string name)
	{
		string[] bound;
		if (!keys.TryGetValue(name, out bound))
			return 0;
		switch (bound[0])
		{
			case Keys.MouseRight: return Mathf.Max(0, Input.GetAxis("Mouse X"));
			case Keys.MouseLeft: return Mathf.Max(0, -Input.GetAxis("Mouse X"));
			case Keys.MouseUp: return Mathf.Max(0, Input.GetAxis("Mouse Y"));
			case Keys.MouseDown: return Mathf.Max(0, -Input.GetAxis("Mouse Y"));
		}
		return 0;
	}
}
