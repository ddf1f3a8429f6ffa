// Stand-in for Unity's Rect, Bounds and Ray.
using System;

namespace UnityEngine
{
	/// <summary>A 2D rectangle from a corner and a size.</summary>
	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
		public Vector2 center => new Vector2(x + width / 2, y + height / 2);
	}

	/// <summary>An axis-aligned box from a centre and a size.</summary>
	[Serializable]
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		/// <summary>Whether the boxes overlap (touching faces do not count).</summary>
		public bool Intersects(Bounds o) => min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;

		/// <summary>The box around the eight corners of a local box carried into world space.</summary>
		internal static Bounds World(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 lo = Vector3.one * float.MaxValue, hi = Vector3.one * float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				var p = t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
				lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	/// <summary>A half-line from an origin along a unit direction.</summary>
	public struct Ray
	{
		Vector3 dir;
		public Vector3 origin;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get => dir; set => dir = value.normalized; }
	}
}
