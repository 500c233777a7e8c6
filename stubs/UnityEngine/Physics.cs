// Stand-in for the Unity engine: colliders as world boxes, Raycast against them, and trigger enter messages
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var m = transform.localToWorldMatrix;
				Vector3 o = m.MultiplyPoint3x4(center), e = Vector3.zero;
				foreach (var d in new[] { new Vector3(size.x, 0, 0), new Vector3(0, size.y, 0), new Vector3(0, 0, size.z) })
				{
					var c = m.MultiplyPoint3x4(center + d) - o;
					e += new Vector3(Math.Abs(c.x), Math.Abs(c.y), Math.Abs(c.z));
				}
				return new Bounds(o, e);
			}
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class LayerMask
	{
		/// <summary>
		/// Unity's other built-in layers, such as Water, give -1 here.
		/// </summary>
		public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1;
	}

	public static class Physics
	{
		internal static HashSet<long> touching = new HashSet<long>();

		static List<Collider> Colliders() => Engine.Live().SelectMany(g => g.components).OfType<Collider>().Where(k => k.enabled).ToList();

		/// <summary>
		/// A ray that starts inside a box hits it at distance 0, whereas Unity skips colliders that
		/// contain the ray's origin.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default;
			foreach (var c in Colliders())
			{
				Bounds b = c.bounds;
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
					if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) near = float.PositiveInfinity; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && (hit.collider == null || near < hit.distance))
					hit = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
			}
			return hit.collider != null;
		}

		/// <summary>
		/// Any two overlapping enabled colliders count, without the trigger collider and Rigidbody
		/// that Unity requires, and no exit or stay messages are sent.
		/// </summary>
		internal static void Triggers()
		{
			var all = Colliders().Select(c => (c, b: c.bounds, r: Receives(c.gameObject))).ToArray();
			var now = new HashSet<long>();
			var enter = new List<(Collider, Collider)>();
			foreach (var a in all)
				if (a.r)
					foreach (var b in all)
					{
						if (b.c.gameObject == a.c.gameObject || !a.b.Intersects(b.b)) continue;
						long key = Math.Min(a.c.id, b.c.id) * (1L << 32) + Math.Max(a.c.id, b.c.id);
						if (now.Add(key) && !touching.Contains(key)) enter.Add((a.c, b.c));
					}
			touching = now;
			foreach (var (a, b) in enter)
			{
				if (a && b) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (a && b) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool Receives(GameObject g)
		{
			foreach (var c in g.components) if (c is MonoBehaviour m && Engine.Has(m, "OnTriggerEnter")) return true;
			return false;
		}
	}
}
