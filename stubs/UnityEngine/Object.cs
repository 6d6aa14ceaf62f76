// Engine stand-in (not the real engine): the base of every engine object, with Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextID;
		int instanceID = ++nextID;
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceID; }
		public override string ToString() { return name; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if(aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : false; }
		public override int GetHashCode() { return instanceID; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if(obj) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.Objects)
			{
				if(!go.activeInHierarchy) continue;
				if(type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				else foreach(Component c in go.components) if(type.IsInstanceOfType(c)) found.Add(c);
			}
			// Like the engine: an array of the asked type, so a script may cast it.
			Object[] all = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(all);
			return all;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, (Vector3?)position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if(!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneHierarchy(source, null, map);
			copy.name = source.name + "(Clone)";
			if(position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			else { copy.transform.localPosition = source.transform.position; copy.transform.localRotation = source.transform.rotation; }
			foreach(KeyValuePair<Object, Object> pair in map)
			{
				Component c = pair.Value as Component;
				if(c != null && !(c is Transform)) CopyFields((Component)pair.Key, c, map);
			}
			Engine.Activate(copy);
			return map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if(parent != null) copy.transform.SetParentRaw(parent);
			foreach(Component c in source.components)
			{
				if(c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach(Transform child in source.transform.children.ToArray()) CloneHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			List<FieldInfo> fields;
			if(!fieldCache.TryGetValue(from.GetType(), out fields))
			{
				fields = new List<FieldInfo>();
				for(Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						fields.Add(f);
				fieldCache[from.GetType()] = fields;
			}
			// Every instance field declared below Component, public or private, is copied, with
			// engine objects of the cloned hierarchy remapped and any other reference shared with
			// the source. Unity copies only serialized fields, so in Unity private unserialized
			// fields keep their initial values and serializable plain classes are given their own
			// copies.
			foreach(FieldInfo f in fields) f.SetValue(to, Remap(f.GetValue(from), map));
			to.AfterClone(from);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if(o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Array array = value as Array;
			if(array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for(int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if(list != null && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
