// Engine stand-in (not the real engine): colliders and their world shapes, with overlap and ray tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds no friction or bounciness values in this stub, unlike Unity's PhysicMaterial, which
	/// has them.
	/// </summary>
	public class PhysicMaterial : Object
	{
	}

	public abstract class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public PhysicMaterial sharedMaterial;

		internal abstract Shape World();

		public Rigidbody attachedRigidbody
		{
			get
			{
				for(Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if(rb) return rb;
				}
				return null;
			}
		}

		public Bounds bounds { get { Shape s = World(); return new Bounds((s.lo + s.hi) * 0.5f, s.hi - s.lo); } }

		public Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Shape s = World();
			return new Vector3(Math.Clamp(p.x, s.lo.x, s.hi.x), Math.Clamp(p.y, s.lo.y, s.hi.y), Math.Clamp(p.z, s.lo.z, s.hi.z));
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return enabled && gameObject.activeInHierarchy && World().Raycast(ray.origin, ray.direction, distance, ref hitInfo);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		internal override Shape World()
		{
			Vector3 p = Shape.Point(transform, center);
			return new Shape(this, p, p, radius * Shape.MaxScale(transform));
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		public Vector3 center;

		internal override Shape World()
		{
			// Radius and height both scale by the largest of the three scale components here;
			// Unity scales the height by the scale on the capsule's own axis and the radius by the
			// larger of the other two.
			float s = Shape.MaxScale(transform), r = radius * s;
			Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			Vector3 p = Shape.Point(transform, center), d = transform.rotation * axis * Math.Max(0f, height * s / 2 - r);
			return new Shape(this, p - d, p + d, r);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal override Shape World() { return new Shape(this, transform, center, size); }
	}

	/// The mesh is not rebuilt: the collider is the box of the mesh's local bounds, which the host may set.
	public class MeshCollider : Collider
	{
		internal Vector3 center, size = Vector3.one;

		internal override Shape World() { return new Shape(this, transform, center, size); }
	}

	/// A collider in world space: a segment a-b swept by radius r (sphere, capsule), or an oriented box
	/// (centre a, unit axes ax, half extents e); lo-hi is its axis-aligned bounding box.
	internal class Shape
	{
		internal Collider col;
		internal Vector3 a, b, lo, hi;
		internal float r;
		internal Vector3[] ax;
		internal float[] e;

		internal Shape(Collider c, Vector3 a, Vector3 b, float r)
		{
			col = c; this.a = a; this.b = b; this.r = r;
			lo = new Vector3(Math.Min(a.x, b.x) - r, Math.Min(a.y, b.y) - r, Math.Min(a.z, b.z) - r);
			hi = new Vector3(Math.Max(a.x, b.x) + r, Math.Max(a.y, b.y) + r, Math.Max(a.z, b.z) + r);
		}

		internal Shape(Collider c, Transform t, Vector3 center, Vector3 size)
		{
			col = c; a = b = Point(t, center);
			Vector3 s = t.lossyScale, ext = Vector3.zero;
			ax = new Vector3[] { t.rotation * Vector3.right, t.rotation * Vector3.up, t.rotation * Vector3.forward };
			e = new float[] { Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2 };
			for(int i = 0; i < 3; i++) ext += new Vector3(Math.Abs(ax[i].x), Math.Abs(ax[i].y), Math.Abs(ax[i].z)) * e[i];
			lo = a - ext; hi = a + ext;
		}

		internal static Vector3 Point(Transform t, Vector3 local)
		{
			Vector3 s = t.lossyScale;
			return t.position + t.rotation * new Vector3(local.x * s.x, local.y * s.y, local.z * s.z);
		}

		internal static float MaxScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}

		internal Vector3 Closest(Vector3 p)
		{
			if(ax == null)
			{
				Vector3 d = b - a;
				float l = Vector3.Dot(d, d);
				return l > 0 ? a + d * Math.Clamp(Vector3.Dot(p - a, d) / l, 0f, 1f) : a;
			}
			Vector3 q = a;
			for(int i = 0; i < 3; i++) q += ax[i] * Math.Clamp(Vector3.Dot(p - a, ax[i]), -e[i], e[i]);
			return q;
		}

		float Dist(Vector3 p) { return (p - Closest(p)).magnitude - r; }

		/// The distance to a convex shape is convex along a line, so a ternary search finds its minimum.
		static float ArgMin(Func<float, float> f, float lo, float hi)
		{
			for(int i = 0; i < 50; i++)
			{
				float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
				if(f(m1) < f(m2)) hi = m2; else lo = m1;
			}
			return (lo + hi) / 2;
		}

		internal bool Overlaps(Shape o)
		{
			if(lo.x > o.hi.x || o.lo.x > hi.x || lo.y > o.hi.y || o.lo.y > hi.y || lo.z > o.hi.z || o.lo.z > hi.z) return false;
			if(ax != null && o.ax != null)
			{
				List<Vector3> axes = new List<Vector3>(ax);
				axes.AddRange(o.ax);
				foreach(Vector3 u in ax)
					foreach(Vector3 v in o.ax) axes.Add(new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x));
				foreach(Vector3 l in axes)
					if(Vector3.Dot(l, l) > 1e-8f && Math.Abs(Vector3.Dot(o.a - a, l)) > Reach(l) + o.Reach(l)) return false;
				return true;
			}
			Shape s = ax == null ? this : o, t = s == this ? o : this;
			Vector3 d = s.b - s.a;
			return t.Dist(s.a + d * ArgMin(u => t.Dist(s.a + d * u), 0f, 1f)) <= s.r;
		}

		float Reach(Vector3 l)
		{
			float s = 0;
			for(int i = 0; i < 3; i++) s += e[i] * Math.Abs(Vector3.Dot(ax[i], l));
			return s;
		}

		/// A ray starting inside the shape does not hit it, as in the engine.
		internal bool Raycast(Vector3 o, Vector3 d, float max, ref RaycastHit hit)
		{
			d = d.normalized;
			// A ray whose span misses the bounding box misses the shape.
			Vector3 f = o + d * max;
			if(Math.Min(o.x, f.x) > hi.x || Math.Max(o.x, f.x) < lo.x || Math.Min(o.y, f.y) > hi.y || Math.Max(o.y, f.y) < lo.y || Math.Min(o.z, f.z) > hi.z || Math.Max(o.z, f.z) < lo.z) return false;
			float t;
			Vector3 n = Vector3.zero;
			if(ax != null)
			{
				float far = max;
				t = float.NegativeInfinity;
				for(int i = 0; i < 3; i++)
				{
					float p = Vector3.Dot(o - a, ax[i]), v = Vector3.Dot(d, ax[i]);
					if(Math.Abs(v) < 1e-9f)
					{
						if(Math.Abs(p) > e[i]) return false;
						continue;
					}
					float t1 = (-e[i] - p) / v, t2 = (e[i] - p) / v;
					if(Math.Min(t1, t2) > t) { t = Math.Min(t1, t2); n = v > 0 ? -ax[i] : ax[i]; }
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if(t < 0 || t > far) return false;
			}
			else
			{
				float end = Math.Min(max, Math.Max(0f, Math.Max(Vector3.Dot(a - o, d), Vector3.Dot(b - o, d)))), lo = 0;
				t = ArgMin(u => Dist(o + d * u), 0f, end);
				if(Dist(o) <= 0 || Dist(o + d * t) > 0) return false;
				for(int i = 0; i < 50; i++)
				{
					float m = (lo + t) / 2;
					if(Dist(o + d * m) > 0) lo = m; else t = m;
				}
				n = (o + d * t - Closest(o + d * t)).normalized;
			}
			hit = new RaycastHit { point = o + d * t, normal = n, distance = t, collider = col };
			return true;
		}
	}
}
