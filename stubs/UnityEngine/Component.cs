// Engine stand-in (not the real engine): components, behaviours and the script base class.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		/// <summary>
		/// A public field that can be reassigned in this stub, unlike Unity, where gameObject is
		/// read-only.
		/// </summary>
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentsInChildren(type, includeInactive); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public NetworkView networkView { get { return gameObject.networkView; } }

		internal virtual void AfterClone(Component original) {}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if(isEnabled == value) return;
				isEnabled = value;
				if(value && gameObject.activeInHierarchy) Engine.Invoke(this, "OnEnable");
				else if(!value && gameObject.activeInHierarchy) Engine.Invoke(this, "OnDisable");
			}
		}
	}

	/// <summary>
	/// Adds nothing to Behaviour in this stub, unlike Unity's MonoBehaviour, which adds coroutines,
	/// Invoke and similar members.
	/// </summary>
	public class MonoBehaviour : Behaviour {}
}
