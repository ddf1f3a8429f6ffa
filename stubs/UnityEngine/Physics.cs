// Stand-in for Unity's colliders and physics queries: box raycasts and trigger enter/exit, no dynamics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A collider of an object.</summary>
	public abstract class Collider : Component
	{
		public bool enabled = true;
		internal bool Live => !destroyed && enabled && go.activeInHierarchy;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	/// <summary>A box collider: centre and size in its object's local space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds => Bounds.World(transform, center, size);
	}

	/// <summary>What a raycast hit.</summary>
	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	/// <summary>Physics queries over the box colliders of active objects.</summary>
	public static class Physics
	{
		internal static readonly List<(BoxCollider, BoxCollider)> overlaps = new List<(BoxCollider, BoxCollider)>();

		/// <summary>The nearest enabled box collider of an active object along the ray, within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = default;
			float best = maxDistance;
			foreach (var c in Engine.components)
			{
				if (!(c is BoxCollider box) || !box.Live) continue;
				var t = box.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformVector(ray.direction);
				Vector3 lo = box.center - box.size * 0.5f, hi = box.center + box.size * 0.5f;
				float near = 0, far = best;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
					float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
					if (a > b) (a, b) = (b, a);
					near = Math.Max(near, a); far = Math.Min(far, b);
					miss = near > far;
				}
				if (miss || (near == 0 && Inside(o, lo, hi))) continue;
				best = near;
				hitInfo = new RaycastHit { collider = box };
			}
			return hitInfo.collider != null;
		}

		static bool Inside(Vector3 p, Vector3 lo, Vector3 hi) => p.x > lo.x && p.x < hi.x && p.y > lo.y && p.y < hi.y && p.z > lo.z && p.z < hi.z;

		/// <summary>Sends OnTriggerEnter/OnTriggerExit to both objects of each pair of live box colliders that began or stopped overlapping.</summary>
		internal static void CheckTriggers()
		{
			var live = Engine.components.OfType<BoxCollider>().Where(c => c.Live).ToArray();
			var boxes = live.Select(c => c.bounds).ToArray();
			var now = new List<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
					if (live[i].go != live[j].go && boxes[i].Intersects(boxes[j])) now.Add((live[i], live[j]));
			var before = new HashSet<(BoxCollider, BoxCollider)>(overlaps);
			var after = new HashSet<(BoxCollider, BoxCollider)>(now);
			foreach (var (a, b) in overlaps)
				if (!after.Contains((a, b)) && a.Live && b.Live) { Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a); }
			foreach (var (a, b) in now)
				if (!before.Contains((a, b))) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
			overlaps.Clear();
			overlaps.AddRange(now);
		}

		static void Tell(Collider to, string message, Collider other)
		{
			foreach (var c in to.go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) Engine.Send(b, message, other);
		}
	}
}
