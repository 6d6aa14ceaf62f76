// Engine stand-in (not the real engine): rotations; Euler angles apply Z, then X, then Y.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Quaternion, this struct defines no == or != operator, so two values cannot be
	/// compared with them as scripts may do in Unity.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			if(axis == Vector3.zero) return identity;
			float h = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		public Vector3 eulerAngles
		{
			get
			{
				// Entries m(row, column) of the matrix Ry * Rx * Rz; row 1 is (cx sz, cx cz, -sx).
				double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), cx = Math.Sqrt(m10 * m10 + m11 * m11);
				double ex = Math.Atan2(-2 * (y * z - w * x), cx), ey, ez = 0;
				if(cx > 1e-5)
				{
					ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2(m10, m11);
				}
				else ey = Math.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}
		static float Degrees(double radians) => (float)(radians * 180 / Math.PI + 360) % 360;

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if(f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if(r.sqrMagnitude < 1e-10f) r = Vector3.Cross(Vector3.Cross(f, Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward), f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// Quaternion of the matrix whose columns are r, u, f.
			float trace = r.x + u.y + f.z, s;
			if(trace > 0)
			{
				s = (float)Math.Sqrt(trace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if(r.x > u.y && r.x > f.z)
			{
				s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if(u.y > f.z)
			{
				s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, ka = 1 - t, kb = t;
			if(dot < 0)
			{
				dot = -dot;
				kb = -t;
			}
			if(dot < 0.9995f)
			{
				double angle = Math.Acos(dot), sin = Math.Sin(angle);
				ka = (float)(Math.Sin((1 - t) * angle) / sin);
				kb = (float)(Math.Sin(t * angle) / sin) * Math.Sign(kb);
			}
			Quaternion q = new Quaternion(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
	}
}
