// Stand-in for Unity's Object: names, Unity's null for destroyed objects, Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>Base of every engine object; a destroyed one compares equal to null and is false as a bool.</summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool destroyQueued;
		internal string objectName = "";

		public string name
		{
			get => this is Component c ? (c.gameObject != null ? c.gameObject.name : objectName) : objectName;
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else objectName = value; }
		}

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Copies an object (a GameObject with its children and components, or an asset) and wakes the copy.</summary>
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> (T)Cloner.Clone(original, position, rotation);

		/// <summary>Shallow copy used for assets (materials, sprites ...).</summary>
		internal virtual Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.destroyed = copy.destroyQueued = false;
			copy.objectName = objectName + "(Clone)";
			return copy;
		}

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyQueued) return;
			obj.destroyQueued = true;
			Engine.destroyQueue.Add(obj);
		}

		/// <summary>Keeps the root of the object across scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}
}
