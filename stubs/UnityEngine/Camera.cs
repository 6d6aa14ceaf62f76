// Engine stand-in (not the real engine): cameras with a perspective projection on the 1920 x 1080 screen, and the camera add-ons.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;

		// The enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Engine.Objects)
				{
					if(!go.activeInHierarchy || go.tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if(c && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// View-space direction (z = 1) through a screen point, and back.
		Vector2 Tan { get { float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); return new Vector2(t * Screen.width / Screen.height, t); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector2 t = Tan;
			Vector3 d = transform.rotation * new Vector3((2 * p.x / Screen.width - 1) * t.x, (2 * p.y / Screen.height - 1) * t.y, 1);
			return new Ray(transform.position + d * nearClipPlane, d);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector2 t = Tan;
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((v.x / (v.z * t.x) + 1) * Screen.width / 2, (v.y / (v.z * t.y) + 1) * Screen.height / 2, v.z);
		}
	}

	public class GUILayer : Behaviour {}
	public class FlareLayer : Behaviour {}
	public class AudioListener : Behaviour {}
}
