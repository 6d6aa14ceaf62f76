// Engine stand-in (not the real engine): keyboard and mouse input, set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Space, Return, Escape, Tab, Backspace, Delete, UpArrow, DownArrow, LeftArrow, RightArrow,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
		Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), release = new HashSet<KeyCode>();
		static Vector2 delta;

		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; private set; } = "";

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
		/// <summary>
		/// Only "Mouse X" and "Mouse Y" are known here, each a tenth of the mouse movement this
		/// frame; every other axis name gives 0, whereas Unity reads axes such as Horizontal from
		/// the keys set up for them.
		/// </summary>
		public static float GetAxis(string name) { return name == "Mouse X" ? delta.x * 0.1f : name == "Mouse Y" ? delta.y * 0.1f : 0; }

		// A key released in the frame it went down stays held for that frame and is up in the next.
		internal static void SetKey(KeyCode k, bool isDown)
		{
			if(isDown) { release.Remove(k); if(held.Add(k)) down.Add(k); }
			else if(down.Contains(k)) release.Add(k);
			else if(held.Remove(k)) up.Add(k);
		}
		internal static void SetMousePosition(Vector3 p) { mousePosition = p; }
		internal static void MoveMouse(float dx, float dy)
		{
			delta = new Vector2(delta.x + dx, delta.y + dy);
			mousePosition = new Vector3(mousePosition.x + dx, mousePosition.y + dy, 0);
		}
		internal static void SetInputString(string s) { inputString = s; }
		internal static void Reset()
		{
			held.Clear();
			release.Clear();
			EndFrame();
			mousePosition = Vector3.zero;
		}
		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			foreach(KeyCode k in release) { held.Remove(k); up.Add(k); }
			release.Clear();
			inputString = "";
			delta = new Vector2();
		}
	}
}
