// Stand-in for Unity's Instantiate: deep copy of a GameObject hierarchy with its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Copies objects as Unity's Instantiate does.</summary>
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(source, map);
			root.objectName = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, pair.Value, map);
			var t = root.transform;
			t.localPos = position ?? source.transform.position;
			t.localRot = rotation ?? source.transform.rotation;
			t.localScl = source.transform.localScale;
			foreach (var o in map.Values)
				if (o is GameObject g) Engine.objects.Add(g); else Engine.components.Add((Component)o);
			Engine.Wake(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(true) { objectName = src.name, tag = src.tag, active = src.active };
			map[src] = g;
			foreach (var c in src.components)
			{
				if (c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children)
			{
				var cg = CopyTree(child.gameObject, map);
				cg.transform.parentT = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		/// <summary>Fields Unity serializes: public or [SerializeField] ones of the game, every one of the engine's own, none [NonSerialized].</summary>
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType, engine))
						list.Add(f);
			}
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t, bool engine, bool element = false)
		{
			if (engine || t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (IsList(t) || t.IsArray) return !element && Serializable(ElementType(t), false, true) && (IsList(t) || t.GetArrayRank() == 1);
			if (t.IsGenericType) return false;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			// Any value type passes here, whereas Unity serializes a struct of the game's own code
			// only when it is marked [Serializable], so more fields are copied than in Unity.
			return t.IsValueType || t.IsSerializable;
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
			InitSerialized(to);
		}

		/// <summary>Null serialized strings, lists and arrays become empty, as Unity's serializer leaves them.</summary>
		internal static void InitSerialized(object target)
		{
			foreach (var f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null || f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
				var t = f.FieldType;
				// Only strings, arrays and lists are filled in; a null field of a [Serializable]
				// plain class stays null here, while Unity's serializer gives it a new instance.
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
			}
		}

		/// <summary>A field's value in the copy: objects of the copied hierarchy remapped, lists and arrays and plain data copied.</summary>
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var arr = (Array)a.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
					return arr;
				case IList l when IsList(v.GetType()):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) nl.Add(CopyValue(e, map));
					return nl;
			}
			var type = v.GetType();
			if (type.IsValueType || typeof(Delegate).IsAssignableFrom(type) || type.IsGenericType || !type.IsSerializable) return v;
			var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			// Nested plain objects are copied however deep they go, whereas Unity's serializer
			// stops at a depth of ten levels.
			CopyFields(v, copy, map);
			return copy;
		}
	}
}
