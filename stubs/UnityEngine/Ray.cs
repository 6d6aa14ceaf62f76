// Engine stand-in (not the real engine): a ray with a normalized direction.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

		public Vector3 direction { get => dir; set => dir = value.normalized; }
	}
}
