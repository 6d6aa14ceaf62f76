// Engine stand-in (not the real engine): immediate-mode GUI that records each frame's items; clicks and field values come from the host.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		/// <summary>
		/// Size comes from a fixed 8 units per character and a height of 20, not from measuring the
		/// text in a font as Unity does.
		/// </summary>
		public Vector2 CalcSize(GUIContent content) { return new Vector2(8 * (content.text ?? "").Length, 20); }
		/// <summary>
		/// The style name is ignored and a default style comes back, whereas Unity looks the named
		/// style up in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
		internal float width = -1;
	}

	public static class GUI
	{
		public class Item
		{
			public string kind, text;
			public Rect rect;
			public bool enabled;
			static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
			public override string ToString()
			{
				return kind + " \"" + text + "\" (" + F(rect.x) + "," + F(rect.y) + "," + F(rect.width) + "," + F(rect.height) + ")" + (enabled ? "" : " disabled");
			}
		}
		public delegate void WindowFunction(int id);

		public static List<Item> LastFrame = new List<Item>();
		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();
		static List<Item> items = new List<Item>();
		static string click, lastLabel;
		static Dictionary<string, string> fields = new Dictionary<string, string>();
		static Vector2 origin;
		static Stack<Vector2> origins = new Stack<Vector2>();

		internal static void ClickNext(string captionPrefix) { click = captionPrefix; }
		internal static void SetField(string label, string value) { fields[label] = value; }
		internal static void BeginFrame()
		{
			items = new List<Item>();
			enabled = true;
			lastLabel = null;
			origin = new Vector2();
			origins.Clear();
			GUILayout.Reset();
		}
		internal static void EndFrame() { LastFrame = items; }

		internal static void Add(string kind, Rect r, string text)
		{
			items.Add(new Item { kind = kind, text = text ?? "", rect = new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height), enabled = enabled });
			lastLabel = kind == "Label" ? text : null;
		}
		internal static bool Press(Rect r, string text)
		{
			Add("Button", r, text);
			if(click == null || !(text ?? "").StartsWith(click, StringComparison.Ordinal)) return false;
			click = null;
			return enabled;
		}
		// The value the host set for the label drawn just before, else the given one.
		internal static string Field(string kind, Rect r, string value)
		{
			string label = lastLabel, v;
			if(enabled && label != null && (fields.Remove(label, out v) || fields.Remove(label.TrimEnd(':'), out v))) value = v;
			Add(kind, r, value);
			return value;
		}
		internal static float Bar(Rect r, float value)
		{
			float v;
			return float.TryParse(Field("Scrollbar", r, value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : value;
		}
		internal static void Push(Rect r) { origins.Push(origin); origin = new Vector2(origin.x + r.x, origin.y + r.y); }
		internal static void Pop() { origin = origins.Pop(); }

		public static void Label(Rect r, string text) { Add("Label", r, text); }
		public static void Box(Rect r, string text) { Add("Box", r, text); }
		public static bool Button(Rect r, string text) { return Press(r, text); }
		public static string TextField(Rect r, string text) { return Field("TextField", r, text); }
		public static void DrawTextureWithTexCoords(Rect r, Texture image, Rect texCoords) { Add("Texture", r, image ? image.name : ""); }
		/// <summary>
		/// The rectangle comes back unchanged, since windows never move here.
		/// </summary>
		public static Rect Window(int id, Rect r, WindowFunction func, string title)
		{
			Add("Window", r, title);
			Push(r);
			func(id);
			Pop();
			return r;
		}
		/// <summary>
		/// Empty body: a window cannot be dragged, unlike in Unity.
		/// </summary>
		public static void DragWindow(Rect r) {}
		public static void BeginGroup(Rect r) { Push(r); }
		public static void EndGroup() { Pop(); }
	}

	public static class GUILayout
	{
		class Lay { public float x, y, w, h; public bool horiz; }
		static Lay lay = new Lay();
		static Stack<Lay> lays = new Stack<Lay>();

		internal static void Reset() { lay = new Lay(); lays.Clear(); }
		internal static Rect Place(float w, float h, GUILayoutOption[] options)
		{
			foreach(GUILayoutOption o in options) { if(o.width >= 0) w = o.width; }
			Rect r = lay.horiz ? new Rect(lay.x + lay.w, lay.y, w, h) : new Rect(lay.x, lay.y + lay.h, w, h);
			Grow(w, h);
			return r;
		}
		static void Grow(float w, float h)
		{
			if(lay.horiz) { lay.w += w; lay.h = Math.Max(lay.h, h); }
			else { lay.h += h; lay.w = Math.Max(lay.w, w); }
		}
		static Rect Size(string text, GUILayoutOption[] options) { return GUILayoutUtility.GetRect(new GUIContent(text), GUI.skin.label, options); }
		static void Begin(bool horiz)
		{
			lays.Push(lay);
			lay = new Lay { x = lay.horiz ? lay.x + lay.w : lay.x, y = lay.horiz ? lay.y : lay.y + lay.h, horiz = horiz };
		}
		static void End() { Lay c = lay; lay = lays.Pop(); Grow(c.w, c.h); }

		public static GUILayoutOption Width(float w) { return new GUILayoutOption { width = w }; }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Add("Label", Size(text, options), text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Press(Size(text, options), text); }
		public static float HorizontalScrollbar(float value, float size, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			float end = rightValue - size;
			return Mathf.Clamp(GUI.Bar(Place(100, 20, options), value), Math.Min(leftValue, end), Math.Max(leftValue, end));
		}
		/// <summary>
		/// Empty body: no space is taken, so following items sit right after the previous one
		/// instead of being pushed to the far edge as in Unity.
		/// </summary>
		public static void FlexibleSpace() {}
		public static void BeginArea(Rect r) { GUI.Push(r); lays.Push(lay); lay = new Lay(); }
		public static void EndArea() { lay = lays.Pop(); GUI.Pop(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Begin(false); }
		public static void EndVertical() { End(); }
		/// <summary>
		/// The position comes back unchanged and nothing is clipped or scrolled; the view only
		/// stacks its contents vertically, unlike Unity.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { Begin(false); return scrollPosition; }
		public static void EndScrollView() { End(); }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			Vector2 s = style.CalcSize(content);
			return GUILayout.Place(s.x, s.y, options);
		}
	}
}
