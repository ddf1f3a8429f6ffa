// Stand-in for Unity's Transform and RectTransform: hierarchy, child order, local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale of an object, and its place in the hierarchy.</summary>
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => parentT == null ? localPos : parentT.TransformPoint(localPos);
			set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT == null ? localRot : parentT.rotation * localRot;
			set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform root => parentT == null ? this : parentT.root;
		public int childCount => children.Count;

		public Transform parent { get => parentT; set => SetParent(value, true); }

		public Vector3 TransformPoint(Vector3 p)
		{
			var q = localRot * Vector3.Scale(p, localScl) + localPos;
			return parentT == null ? q : parentT.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			return Unscale(Quaternion.Inverse(localRot) * (p - localPos));
		}

		/// <summary>A world direction (with length) in local space, scale undone.</summary>
		internal Vector3 InverseTransformVector(Vector3 v)
		{
			if (parentT != null) v = parentT.InverseTransformVector(v);
			return Unscale(Quaternion.Inverse(localRot) * v);
		}

		Vector3 Unscale(Vector3 v) => new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void SetParent(Transform p) => SetParent(p, true);

		/// <summary>Moves under a new parent (last child); keeps the world position, rotation and scale when asked.</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (was != go.activeInHierarchy) { if (was) Engine.Sleep(go); else Engine.Wake(go); }
		}

		/// <summary>Child i; past the last child, blank children named "" are added up to i (placeholder art).</summary>
		public Transform GetChild(int index)
		{
			if (index < 0) throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
			while (children.Count <= index)
			{
				var g = new GameObject("");
				g.transform.SetParent(this, false);
			}
			return children[index];
		}

		/// <summary>A direct child by name, or a path of names separated by '/'; null when missing.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				Transform found = null;
				foreach (var c in t.children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public int GetSiblingIndex() => parentT == null ? Engine.RootIndex(go) : parentT.children.IndexOf(this);

		/// <summary>Walks the children by index, live, as Unity's enumerator does.</summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}

	/// <summary>A UI transform: size and rect (every GameObject's transform is one in the stand-in).</summary>
	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}
}
