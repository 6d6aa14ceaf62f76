// Engine stand-in (not the real engine): rigid bodies, the fixed-step simulation with trigger and collision messages, ray queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public Collider collider;
		/// The receiver's momentum relative to the other body.
		public Vector3 impactForceSum;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, freezeRotation;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		/// angularVelocity is in radians per second, world axes, at most 7 as the engine's default limit.
		public Vector3 velocity, angularVelocity;
		Vector3 accel, deltaV, angularAccel, angularDeltaV;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Add(false, force, mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { Add(false, transform.rotation * force, mode); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Add(true, transform.rotation * torque, mode); }

		public Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Collider c = GetComponent<Collider>();
			return c ? c.ClosestPointOnBounds(p) : transform.position;
		}

		void Add(bool angular, Vector3 f, ForceMode mode)
		{
			if(mode == ForceMode.Force || mode == ForceMode.Impulse) f = angular ? PerInertia(f) : f / mass;
			bool perStep = mode == ForceMode.Force || mode == ForceMode.Acceleration;
			if(angular && perStep) angularAccel += f;
			else if(angular) angularDeltaV += f;
			else if(perStep) accel += f;
			else deltaV += f;
		}

		/// Torque over the inertia of the body's collider: a solid sphere, or a box on its own axes.
		Vector3 PerInertia(Vector3 torque)
		{
			Collider c = GetComponent<Collider>();
			Shape s = c ? c.World() : null;
			if(s == null || s.ax == null)
			{
				float i = s == null ? mass : 0.4f * mass * s.r * s.r;
				return torque / (i > 0 ? i : mass);
			}
			Vector3 w = Vector3.zero;
			for(int k = 0; k < 3; k++)
			{
				float e1 = s.e[(k + 1) % 3], e2 = s.e[(k + 2) % 3], i = mass / 3 * (e1 * e1 + e2 * e2);
				w += s.ax[k] * (Vector3.Dot(torque, s.ax[k]) / (i > 0 ? i : mass));
			}
			return w;
		}

		internal void Integrate(float dt)
		{
			if(!isKinematic)
			{
				// Gravity is fixed at (0, -9.81, 0). That is Unity's default, but Unity lets it be
				// changed through Physics.gravity, which this stub lacks.
				velocity += (useGravity ? accel + new Vector3(0f, -9.81f, 0f) : accel) * dt + deltaV;
				angularVelocity += angularAccel * dt + angularDeltaV;
				velocity *= Math.Max(0f, 1 - drag * dt);
				angularVelocity *= Math.Max(0f, 1 - angularDrag * dt);
				if(freezeRotation) angularVelocity = Vector3.zero;
				float w = angularVelocity.magnitude;
				// The cap of 7 cannot be changed here, while Unity's Rigidbody exposes it as
				// maxAngularVelocity.
				if(w > 7f) { angularVelocity *= 7f / w; w = 7f; }
				transform.position += velocity * dt;
				if(w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
			}
			accel = deltaV = angularAccel = angularDeltaV = Vector3.zero;
		}
	}

	public static class Physics
	{
		/// Overlapping collider pairs of the last step, by their instance IDs.
		static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach(GameObject go in Engine.Objects)
				if(go.activeInHierarchy)
					foreach(Component c in go.components)
						if(c is T && !c.destroyed) list.Add((T)c);
			return list;
		}

		internal static void Simulate(float dt)
		{
			foreach(Rigidbody rb in Live<Rigidbody>()) rb.Integrate(dt);
			List<Collider> cols = Live<Collider>().FindAll(c => c.enabled);
			List<Shape> shapes = cols.ConvertAll(c => c.World());
			List<Rigidbody> bodies = cols.ConvertAll(c => c.attachedRigidbody);
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			List<Collider[]> sends = new List<Collider[]>();
			List<string> names = new List<string>();
			for(int i = 0; i < cols.Count; i++)
				for(int j = i + 1; j < cols.Count; j++)
				{
					if(ReferenceEquals(bodies[i], bodies[j]) || !shapes[i].Overlaps(shapes[j])) continue;
					int a = cols[i].GetInstanceID(), b = cols[j].GetInstanceID();
					long key = ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b);
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					now[key] = new Collider[] { cols[i], cols[j] };
					// Solid pairs only ever get OnCollisionEnter. Unity also sends OnCollisionStay
					// and OnCollisionExit, and it pushes overlapping bodies apart, which this step
					// never does, so bodies here pass through each other.
					if(!contacts.ContainsKey(key)) names.Add(trigger ? "OnTriggerEnter" : "OnCollisionEnter");
					else if(trigger) names.Add("OnTriggerStay");
					else continue;
					sends.Add(now[key]);
				}
			HashSet<Collider> live = new HashSet<Collider>(cols, ReferenceEqualityComparer.Instance);
			foreach(KeyValuePair<long, Collider[]> p in contacts)
				if(!now.ContainsKey(p.Key) && live.Contains(p.Value[0]) && live.Contains(p.Value[1]) && (p.Value[0].isTrigger || p.Value[1].isTrigger))
				{
					names.Add("OnTriggerExit");
					sends.Add(p.Value);
				}
			contacts = now;
			for(int i = 0; i < sends.Count; i++)
			{
				Deliver(names[i], sends[i][0], sends[i][1]);
				Deliver(names[i], sends[i][1], sends[i][0]);
			}
		}

		/// Sends a message to the collider's object and to its rigidbody's object if that is another one.
		static void Deliver(string message, Collider me, Collider other)
		{
			if(!me || !other) return;
			Rigidbody rb = me.attachedRigidbody, ob = other.attachedRigidbody;
			object arg = other;
			if(message == "OnCollisionEnter")
				arg = new Collision { collider = other, impactForceSum = ((rb ? rb.velocity : Vector3.zero) - (ob ? ob.velocity : Vector3.zero)) * (rb ? rb.mass : 0f) };
			Receive(me.gameObject, message, arg);
			if(rb && rb.gameObject != me.gameObject) Receive(rb.gameObject, message, arg);
		}

		static void Receive(GameObject go, string message, object arg)
		{
			if(!go || !go.activeInHierarchy) return;
			foreach(Component c in go.components.ToArray())
				if(c) Engine.Invoke(c, message, arg);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach(Collider c in Live<Collider>())
			{
				RaycastHit h = new RaycastHit();
				if(c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.World().Raycast(origin, direction, found ? hitInfo.distance : distance, ref h))
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
	}
}
