// Stand-in for the Unity engine: Bounds (an axis-aligned box)
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size => extents * 2f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public bool Intersects(Bounds o) =>
			min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;

		public void Encapsulate(Bounds b)
		{
			Vector3 lo = Vector3.Min(min, b.min), hi = Vector3.Max(max, b.max);
			extents = (hi - lo) * 0.5f;
			center = lo + extents;
		}
	}
}
