// Stand-in for Unity's renderers and render assets: placeholders that keep their state, drawing nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Draws an object with materials (here: keeps them). Its materials are instanced per renderer on first access, as in Unity.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = { new Material((Shader)null) };

		Material Own(int i)
		{
			if (mats[i] != null && mats[i].owner != this) mats[i] = new Material(mats[i]) { owner = this, objectName = mats[i].name + " (Instance)" };
			return mats[i];
		}

		public Material material
		{
			get { if (mats.Length == 0) mats = new[] { new Material((Shader)null) }; return Own(0); }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}

		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
			set => mats = (Material[])value.Clone();
		}

		/// <summary>World box of a unit cube through the object's transform.</summary>
		public Bounds bounds => Bounds.World(transform, Vector3.zero, Vector3.one);
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		List<Vector3> points = new List<Vector3>();
		public int positionCount
		{
			get => points.Count;
			set { while (points.Count < value) points.Add(Vector3.zero); points.RemoveRange(value, points.Count - value); }
		}
		/// <summary>
		/// An index past the end grows the line to index + 1 points in this stub, where Unity
		/// reports an out-of-bounds error and sets nothing.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { if (index >= points.Count) positionCount = index + 1; points[index] = position; }
	}

	public class TrailRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	/// <summary>Shader properties of a surface: colours, floats, textures, render queue.</summary>
	public class Material : Object
	{
		[NonSerialized] internal Renderer owner;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader;
		public int renderQueue = 2000;

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; objectName = shader?.name ?? ""; }

		public Material(Material source)
		{
			shader = source.shader; renderQueue = source.renderQueue; objectName = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0;
		public void SetTexture(string name, Texture value) => textures[name] = value;
		public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;

		internal override Object CloneAsset() => new Material(this) { objectName = name + "(Clone)" };
	}

	/// <summary>A shader, by name only.</summary>
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, even a name no shader has, where Unity returns null
		/// for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { objectName = name };
	}

	public class Texture : Object { }

	public class Sprite : Object { }

	/// <summary>3D text: keeps text, colour and size.</summary>
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}
}
