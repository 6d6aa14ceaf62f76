// Engine stand-in (not the real engine): the player loop that the host and the tests drive, one frame a step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		const float FixedStep = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<string> levelNames = new List<string>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static int buildingAsset;
		internal static string pendingLevel;
		static float fixedTime;
		public static string loadedLevelName = "";
		public static bool quitRequested;
		public static Action<string> LevelLoaded;

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

		public static void RegisterLevel(string name, Action build) { levelNames.Add(name); levels[name] = build; }
		public static string LevelName(int index) { return levelNames[index]; }

		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			buildingAsset++;
			try
			{
				GameObject go = new GameObject(name);
				build(go);
				return go;
			}
			finally { buildingAsset--; }
		}

		public static void Reset()
		{
			foreach(GameObject go in objects) go.destroyed = true;
			objects.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			quitRequested = false;
			fixedTime = 0;
			Time.time = Time.timeSinceLevelLoad = 0;
			Time.timeScale = 1;
		}

		// Loads a level now, as the end of a frame does after Application.LoadLevel.
		public static void LoadLevel(string name)
		{
			if(!levels.ContainsKey(name)) throw new ArgumentException("Level '" + name + "' is not registered.");
			// Every live object is destroyed, and no object is carried over to the new level,
			// unlike Unity, which keeps objects marked with DontDestroyOnLoad.
			foreach(GameObject go in Objects) DestroyNow(go);
			Time.timeSinceLevelLoad = 0;
			loadedLevelName = name;
			Network.LevelLoaded();
			levels[name]();
			if(LevelLoaded != null) LevelLoaded(name);
		}

		public static void Step()
		{
			Network.Poll();
			// Each frame advances Time by exactly 1/60 s times timeScale, whatever the wall-clock
			// time, whereas Unity measures the real time between frames.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while(fixedTime + FixedStep <= Time.time)
			{
				fixedTime += FixedStep;
				Time.deltaTime = FixedStep;
				Call("FixedUpdate");
				Physics.Simulate(FixedStep);
			}
			Time.deltaTime = frameDelta;
			Call("Update");
			Call("LateUpdate");
			GUI.BeginFrame();
			Call("OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			foreach(KeyValuePair<Object, float> pair in destroyQueue.ToArray())
				if(pair.Value <= Time.time) { destroyQueue.Remove(pair); DestroyNow(pair.Key); }
			if(pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
			Network.Flush();
		}

		static void Call(string message)
		{
			foreach(GameObject go in Objects)
				foreach(Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if(b == null || !b.enabled || b.destroyed || !b.awoken || !go.activeInHierarchy) continue;
					if(!b.started)
					{
						b.started = true;
						Invoke(b, "Start");
						if(!b.enabled || b.destroyed || !go.activeInHierarchy) continue;
					}
					Invoke(b, message);
				}
		}

		// Sends a message to every active and enabled script of the scene.
		public static void Broadcast(string message, params object[] args)
		{
			foreach(GameObject go in Objects)
				foreach(Component c in go.components.ToArray())
					if(c is MonoBehaviour && ((Behaviour)c).enabled && go.activeInHierarchy) Invoke(c, message, args);
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if(methods.TryGetValue(key, out found)) return found;
			for(Type t = type; t != null && found == null && t != typeof(Component); t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
			return methods[key] = found;
		}

		// Calls a method by name on one component, private ones too; true when it has one.
		public static bool Invoke(Component c, string message, params object[] args)
		{
			if(args == null) args = new object[0];
			MethodInfo m = FindMethod(c.GetType(), message, args.Length);
			if(m == null && args.Length > 0 && (m = FindMethod(c.GetType(), message, 0)) != null) args = new object[0];
			if(m == null || c.destroyed) return false;
			try { m.Invoke(c, args); }
			catch(TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace); }
			return true;
		}

		internal static void Register(GameObject go) { if(!go.isAsset) objects.Add(go); }

		internal static void Activate(GameObject go, bool enableAgain = false)
		{
			if(!go.activeInHierarchy) return;
			foreach(Component c in go.components.ToArray())
			{
				if(!c.awoken) Awaken(c);
				else if(enableAgain && c is Behaviour && ((Behaviour)c).enabled) Invoke(c, "OnEnable");
			}
			foreach(Transform child in go.transform.children.ToArray()) Activate(child.gameObject, enableAgain);
		}

		internal static void Awaken(Component c)
		{
			if(c.awoken || c.destroyed) return;
			c.awoken = true;
			Invoke(c, "Awake");
			if(c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Invoke(c, "OnEnable");
		}

		/// <summary>
		/// Destroying here only sets flags and detaches, and no OnDisable or OnDestroy message is
		/// sent, whereas Unity calls both on the scripts of a destroyed object or component.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if(!obj) return;
			GameObject go = obj as GameObject;
			if(go == null)
			{
				Component c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach(Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach(Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			go.transform.SetParentRaw(null);
			objects.Remove(go);
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type found;
			if(types.TryGetValue(name, out found)) return found;
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				found = a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				if(found != null) break;
			}
			if(found == null) throw new ArgumentException("No component class named " + name);
			return types[name] = found;
		}

		internal static bool TypeIs(Type type, string name)
		{
			for(Type t = type; t != null; t = t.BaseType) if(t.Name == name) return true;
			return false;
		}
	}
}
