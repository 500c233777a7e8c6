// Stand-in for the Unity engine: colliders as world boxes, Raycast against them, and trigger enter messages
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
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
				var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
				return b;
			}
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider?.transform;
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1;
	}

	public static class Physics
	{
		internal static HashSet<long> touching = new HashSet<long>();

		static List<Collider> Colliders()
		{
			var l = new List<Collider>();
			foreach (var g in Engine.world)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.components) if (c is Collider k && k.enabled) l.Add(k);
			return l;
		}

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
					hit = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) };
			}
			return hit.collider != null;
		}

		internal static void Triggers()
		{
			var all = Colliders();
			var now = new HashSet<long>();
			var enter = new List<(Collider, Collider)>();
			foreach (var a in all)
			{
				if (!Receives(a.gameObject)) continue;
				var ab = a.bounds;
				foreach (var b in all)
				{
					if (b.gameObject == a.gameObject || !ab.Intersects(b.bounds)) continue;
					long key = Math.Min(a.id, b.id) * (1L << 32) + Math.Max(a.id, b.id);
					if (now.Add(key) && !touching.Contains(key)) enter.Add((a, b));
				}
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
