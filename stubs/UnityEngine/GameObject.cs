// Engine stand-in (not the real engine): game objects, their components, tags and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class HideInInspector : Attribute {}

	public class MultilineAttribute : Attribute
	{
		public MultilineAttribute() {}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		Transform transformComponent;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) : this(name, false) {}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach(Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool raw)
		{
			this.name = name;
			transformComponent = new Transform();
			transformComponent.gameObject = this;
			components.Add(transformComponent);
			isAsset = Engine.buildingAsset > 0;
			Engine.Register(this);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		/// <summary>
		/// Turning an object off sends no OnDisable to its scripts, unlike Unity; only turning it
		/// back on sends OnEnable.
		/// </summary>
		public void SetActive(bool value)
		{
			if(activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if(!was && activeInHierarchy) Engine.Activate(this, true);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public Component AddComponent(Type type)
		{
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if(activeInHierarchy) Engine.Awaken(c);
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach(Component c in components) if(!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach(Component c in components) if(!c.destroyed && Engine.TypeIs(c.GetType(), type)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if(!includeInactive && !activeSelf) return;
			found.AddRange(GetComponents(type));
			foreach(Transform child in transform.children) child.gameObject.Collect(type, includeInactive, found);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach(GameObject go in Engine.Objects)
				if(go.name == path[path.Length - 1] && go.activeInHierarchy && Matches(go.transform, path)) return go;
			return null;
		}
		static bool Matches(Transform t, string[] path)
		{
			for(int i = path.Length - 1; i >= 0; i--, t = t.parent)
				if(t == null || t.name != path[i]) return false;
			return true;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach(GameObject go in Engine.Objects) if(go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	}
}
