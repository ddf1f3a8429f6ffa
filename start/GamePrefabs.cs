using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs that the Game scene's code instantiates, built in code. Each template is active
/// itself but parked under an inactive holder, so it never runs in the scene, while Instantiate
/// gives an active copy at the root, as a prefab asset does in Unity. Parts that the code only
/// colours or fills are blank placeholders.
/// </summary>
public static class GamePrefabs
{
	/// <summary>Builds every template under holder and points the fields of gms and boxes at them.</summary>
	public static void Build(Transform holder, GameManagerScript gms, BoxPariticle boxes)
	{
		gms.tilePreFab = Tile(holder);
		gms.playerPrefab = Piece(holder);
		gms.textPrefab = Text(holder);
		gms.trigger = Trigger(holder, "Trigger");
		gms.crossTrigger = Trigger(holder, "CrossTrigger");

		// JD: 0 the mesh, 1 the particle, 2 the marker shown while the jump is switched off.
		gms.jumpDestination = Node("JD", holder);
		Node("Mesh", gms.jumpDestination, typeof(MeshRenderer));
		Node("Particle", gms.jumpDestination, typeof(ParticleSystem));
		Node("Off", gms.jumpDestination, typeof(MeshRenderer)).gameObject.SetActive(false);

		// Shards: ten random picks are destroyed from them, the rest stay.
		gms.brokenPrefab = Node("Broken", holder);
		Kids(gms.brokenPrefab, 16, typeof(MeshRenderer));

		gms.interchange = Node("Interchange", holder, typeof(MeshRenderer));
		Kids(gms.interchange, 3, typeof(MeshRenderer));

		// Direction tile: 0-7 the arrows, 8 the stop sign (shown only for Stop), 9 border, 10 background.
		gms.directionTile = Node("DirectionTile", holder);
		Kids(gms.directionTile, 11, typeof(MeshRenderer));
		gms.directionTile.GetChild(8).gameObject.SetActive(false);

		// The end portal's burst: child 1 spawns the small boxes that fly into the portal.
		var box = Node("PortalBox", holder, typeof(MeshRenderer), typeof(EndPortelBox));
		gms.bookEndParticlePrefab = Node("BookEndParticle", holder);
		Node("Glow", gms.bookEndParticlePrefab, typeof(ParticleSystem));
		var burst = Node("Boxes", gms.bookEndParticlePrefab).gameObject.AddComponent<EndPortelBoxParicle>();
		burst.boxParticlePrefab = box.gameObject;
		burst.count = 6;
		burst.cubeSize = new Vector3(0.8f, 0.8f, 0.8f);
		burst.waitingTime = 0.1f;
		burst.minParticleSize = 0.05f;
		burst.maxParticleSize = 0.12f;

		gms.godParticlePrefab = Node("GodParticle", holder, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
		gms.glowPlanePrefab = Node("GlowPlane", holder, typeof(MeshRenderer));
		gms.finalTextPrefab = Node("FinalText", holder, typeof(TextMesh), typeof(MeshRenderer));
		gms.swapParticle = Node("SwapParticle", holder, typeof(MeshRenderer));
		Node("Particle", gms.swapParticle, typeof(ParticleSystem));
		gms.bookParticle = Node("BookParticle", holder, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
		Kids(gms.bookParticle, 2, typeof(ParticleSystem));

		// The floating boxes around the board: a box of two materials (body, lines) and its shadow.
		var floating = Node("Box", holder, typeof(Box));
		Materials(floating.gameObject.AddComponent<MeshRenderer>(), 2);
		boxes.prefab = floating.gameObject;
		boxes.shadowPrefab = Node("BoxShadow", holder, typeof(MeshRenderer)).gameObject;
	}

	/// <summary>
	/// Tile: exactly three children, 0 the path tint, 1 the collider the taps and the pieces meet
	/// (enabled by PathManager on a piece's path only), 2 the hint marker. Grid cells are 1.15 apart,
	/// the tile 1 wide and 0.1 thick; the collider (0.6 high) reaches into a piece standing on it.
	/// </summary>
	static Transform Tile(Transform holder)
	{
		var tile = Node("Tile", holder, typeof(MeshRenderer));
		tile.localScale = new Vector3(1, 0.1f, 1);
		tile.gameObject.AddComponent<Tile>().godPoweredTiles = new List<Vector2>();
		Node("Path", tile, typeof(MeshRenderer));
		var hit = Node("Collider", tile, typeof(TileCollider));
		hit.gameObject.tag = "tile";
		var box = hit.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(1, 6, 1);
		box.enabled = false;
		Node("Marker", tile, typeof(MeshRenderer)).GetComponent<MeshRenderer>().enabled = false;
		return tile;
	}

	/// <summary>
	/// Piece: LevelManager names the clones after their type, takes the height of one (0.56, as
	/// HintManager stacks its marker) from this template, and sizes the collider.
	/// </summary>
	static Transform Piece(Transform holder)
	{
		var piece = Node("Player", holder, typeof(MeshRenderer), typeof(BoxCollider), typeof(Player));
		piece.localScale = new Vector3(1, 1, 0.56f);
		piece.gameObject.tag = "gameplayer";
		foreach (var n in new[] { "Arrow<", "Arrow>", "Shadow", "glow" }) Node(n, piece, typeof(MeshRenderer));
		return piece;
	}

	/// <summary>Element letter: 0 back, 1 up to four running lines, 2 fill.</summary>
	static Transform Text(Transform holder)
	{
		var text = Node("Text", holder, typeof(TextMesh), typeof(MeshRenderer));
		Node("Back", text, typeof(MeshRenderer));
		Kids(Node("Lines", text), 4, typeof(TrailRenderer), typeof(AnimatingLines));
		Node("Fill", text, typeof(MeshRenderer));
		return text;
	}

	/// <summary>
	/// Trigger and CrossTrigger share one shape: 0 border, 1 fill, 2, and 3 the moving part
	/// {0 {0, 1, 2 the arrows, 3 {0}}, 1 {0}, 2 the letter}; the straight one reads 3/0/0-3, the cross 3/0/0-1, 3/1, 3/2.
	/// </summary>
	static Transform Trigger(Transform holder, string name)
	{
		var t = Node(name, holder, typeof(TriggerController));
		Node("Border", t, typeof(MeshRenderer));
		Node("Fill", t, typeof(MeshRenderer));
		Node("Base", t);
		var moving = Node("Moving", t);
		var arrows = Node("Arrows", moving);
		Kids(arrows, 4, typeof(SpriteRenderer));
		Node("0", arrows.GetChild(3), typeof(SpriteRenderer));
		Node("0", Node("Sign", moving, typeof(SpriteRenderer)), typeof(SpriteRenderer));
		Node("Letter", moving, typeof(SpriteRenderer));
		return t;
	}

	/// <summary>A new child with the given components.</summary>
	internal static Transform Node(string name, Transform parent, params Type[] components) => global::Build.Make(name, parent, components).transform;

	/// <summary>count children named by their index, each with the given components.</summary>
	internal static void Kids(Transform parent, int count, params Type[] components)
	{
		for (int i = 0; i < count; i++) Node(i.ToString(), parent, components);
	}

	/// <summary>Gives a renderer count materials of the game's shader.</summary>
	internal static void Materials(Renderer r, int count)
	{
		var m = new Material[count];
		for (int i = 0; i < count; i++) m[i] = new Material(Shader.Find(DataManager.shaderName));
		r.materials = m;
	}
}
