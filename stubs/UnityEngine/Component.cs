// Stand-in for Unity's Component and Behaviour: the link to the GameObject, lookups, enabled.
using System;

namespace UnityEngine
{
	/// <summary>A part of a GameObject.</summary>
	public abstract class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get => go; internal set => go = value; }
		public Transform transform => go?.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
	}

	/// <summary>A component that can be enabled and disabled.</summary>
	public abstract class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour mb) Engine.EnabledChanged(mb); }
		}

		public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
	}
}
