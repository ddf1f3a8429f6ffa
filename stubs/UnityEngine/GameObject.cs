// Stand-in for Unity's GameObject: components, active state, tag.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>A scene object holding a transform and components.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			objectName = name;
			var t = new RectTransform();
			t.gameObject = this;
			components.Add(t);
			Engine.objects.Add(this);
		}

		/// <summary>Bare object used by Instantiate: not registered until the copy is complete.</summary>
		internal GameObject(bool unregistered) { }

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		/// <summary>Activates or deactivates the object; behaviours below get Awake/OnEnable or OnDisable as Unity calls them.</summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was == activeInHierarchy) return;
			if (value) Engine.Wake(this); else Engine.Sleep(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds a component; a behaviour wakes at once when the object is active.</summary>
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			Cloner.InitSerialized(c);
			components.Add(c);
			Engine.components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy) Engine.WakeBehaviour(mb);
			return c;
		}

		internal Component Find(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>Whether a missing component of this type is added blank (engine and plug-in types: placeholder art).</summary>
		internal static bool IsPlaceholder(Type t) => !t.IsAbstract && !t.IsInterface && typeof(Component).IsAssignableFrom(t)
			&& t.Assembly.GetName().Name != "Assembly-CSharp";

		public T GetComponent<T>()
		{
			var c = Find(typeof(T));
			if (c == null && IsPlaceholder(typeof(T))) c = AddComponent(typeof(T));
			return c is T t ? t : default;
		}

		/// <summary>The component if the object holds one (never adds a placeholder).</summary>
		public bool TryGetComponent<T>(out T component)
		{
			component = Find(typeof(T)) is T t ? t : default;
			return component != null;
		}

		public T GetComponentInChildren<T>()
		{
			var c = FindInChildren(typeof(T));
			if (c == null && IsPlaceholder(typeof(T))) c = AddComponent(typeof(T));
			return c is T t ? t : default;
		}

		Component FindInChildren(Type type)
		{
			var c = Find(type);
			if (c != null) return c;
			foreach (var child in transform.children)
				if ((c = child.gameObject.FindInChildren(type)) != null) return c;
			return null;
		}
	}
}
