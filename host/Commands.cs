// The host's typed commands (DESIGN.md): input, IMGUI clicks and fields, and what the scene holds.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the input state that commands leave between frames, and turns each script line into input,
/// GUI actions or console output.
/// </summary>
public class Commands
{
	/// <summary>
	/// Frames still to run before a wait is over.
	/// </summary>
	int waitFrames;
	/// <summary>
	/// Mouse movement added each frame until another move command changes it; move 0 0 stops it.
	/// </summary>
	Vector3 moveEachFrame;
	/// <summary>
	/// The key that a key command pressed, to be released after one frame.
	/// </summary>
	KeyCode? releaseNext;

	public bool Ready { get { return waitFrames == 0 && releaseNext == null; } }

	// Runs one frame of the game with the input the commands set.
	public void Frame()
	{
		// The mouse moves before the step, so the game sees the motion in that frame.
		if(moveEachFrame != Vector3.zero) Input.MoveMouse(moveEachFrame.x, moveEachFrame.y);
		Engine.Step();
		if(waitFrames > 0) waitFrames--;
		// The release comes after the step, so a key command holds the key for exactly one frame.
		if(releaseNext != null) { Input.SetKey(releaseNext.Value, false); releaseNext = null; }
	}

	// Runs one command line; false at quit.
	public bool Run(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # are skipped and do not end the run.
		if(line.Length == 0 || line.StartsWith("#")) return true;
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch(verb)
		{
		case "quit": return false;
		// Seconds at 60 frames each, rounded up, so wait 0.5 gives 30 frames. The 0.001 stops a
		// product that float error puts just above a whole number from gaining a frame, and the
		// least wait is 1 frame.
		case "wait": waitFrames = Math.Max(1, (int)Math.Ceiling(Number(rest) * 60 - 0.001)); break;
		case "key": Input.SetKey(Key(rest), true); releaseNext = Key(rest); break;
		case "hold": Input.SetKey(Key(rest), true); break;
		case "release": Input.SetKey(Key(rest), false); break;
		case "mouse": Input.SetMousePosition(new Vector3(Number(words[0]), Number(words[1]), 0)); break;
		case "move": moveEachFrame = new Vector3(Number(words[0]), Number(words[1]), 0); break;
		case "press": Press(rest); break;
		case "button": GUI.ClickNext(rest); break;
		case "set":
			int split = rest.IndexOf(':');
			// The name ends at a colon if there is one, else at the last space: set Volume 0.5
			// sets Volume to 0.5.
			if(split < 0) split = rest.LastIndexOf(' ');
			GUI.SetField(rest.Substring(0, split), rest.Substring(split + 1).Trim());
			break;
		case "type": Input.SetInputString(rest); break;
		case "gui": foreach(object item in GUI.LastFrame) Console.WriteLine(item); break;
		case "show": Show(rest); break;
		// Prints the subtree of each root object.
		case "tree": foreach(GameObject go in Engine.Objects.Where(o => o.transform.parent == null)) Tree(go.transform, ""); break;
		default: Console.WriteLine("Unknown command: " + line); break;
		}
		return true;
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	static GameObject FindAny(string name)
	{
		GameObject go = GameObject.Find(name);
		// Falls back to a plain name match over Engine.Objects when GameObject.Find returns null.
		return go != null ? go : Engine.Objects.FirstOrDefault(o => o.name == name);
	}

	// Puts the mouse over the named object as the DisplayCamera sees it (the menu may move with the mouse: aim until the
	// button's own ray test finds it), then presses and releases over it, a frame each, as ButtonController needs.
	void Press(string name)
	{
		GameObject target = FindAny(name), display = GameObject.FindGameObjectWithTag("DisplayCamera");
		if(target == null || !target.collider || display == null) { Console.WriteLine("No button named " + name + " under a DisplayCamera"); return; }
		Camera camera = display.camera;
		RaycastHit hit;
		// At most ten aiming frames; the loop ends as soon as the ray from the current mouse
		// position hits the target's collider within 1000.
		for(int i = 0; i < 10 && !target.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 1000f); i++)
		{
			Input.SetMousePosition(camera.WorldToScreenPoint(target.collider.bounds.center));
			Frame();
		}
		Input.SetKey(KeyCode.Mouse0, true);
		Frame();
		Input.SetKey(KeyCode.Mouse0, false);
		Frame();
	}

	static void Show(string name)
	{
		GameObject go = FindAny(name);
		if(go == null) { Console.WriteLine("No object named " + name); return; }
		Console.WriteLine(go.name + " active=" + go.activeInHierarchy + " position=" + go.transform.position + " rotation=" + go.transform.eulerAngles);
		foreach(Component c in go.GetComponents<Component>())
		{
			if(c is Transform) continue;
			Console.WriteLine("  " + c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : ""));
			// Public instance fields, leaving out those that Component itself declares.
			foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				if(f.DeclaringType != typeof(Component)) Console.WriteLine("    " + f.Name + " = " + Describe(f.GetValue(c)));
			// Only readable, non-indexed properties declared on the component's own type.
			foreach(PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if(p.GetIndexParameters().Length == 0 && p.CanRead) Console.WriteLine("    " + p.Name + " = " + Describe(p.GetValue(c)));
		}
	}

	static string Describe(object value)
	{
		// Engine objects are tested through their bool conversion and print null when it is false,
		// otherwise their name.
		if(value is Object) return (Object)value ? ((Object)value).name : "null";
		return value == null ? "null" : value.ToString();
	}

	static void Tree(Transform t, string indent)
	{
		Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
		// Each level of depth adds two spaces of indent.
		foreach(Transform child in t) Tree(child, indent + "  ");
	}
}
