using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static GamePrefabs;
using B = Build;

/// <summary>
/// Builds the Game scene in code: the objects that Game's code reads, with the names, tags, child
/// order, colliders and fields it expects, built inactive, wired, then activated in the order
/// Unity's load would wake them. Also prints the board for `show` and resolves the board names a
/// user types ("tile:X,Y", "piece:TYPE").
/// </summary>
public static class GameScene
{
	/// <summary>The board: 9 x 9 cells 1.15 apart, row i at z = -1.15 i, column j at x = 1.15 j (LevelManager).</summary>
	static readonly Vector3 boardCentre = new Vector3(4.6f, 0.05f, -4.6f);

	public static void Build()
	{
		var camera = B.Make("Main Camera", null);
		var world = B.Make("Game", null);
		var background = B.Make("Background", null);
		var gradient = B.Make("Gradient", null);
		var particle = B.Make("Particle", null);
		var prefabs = B.Make("Prefabs", null);
		var canvas = B.Make("Canvas", null);
		var managers = B.Make("GameManager", null);
		var tap = B.Make("TapAction", null);
		var navigation = B.Make("PageNavigation", null);
		var fps = B.Make("Fps", null);

		// Managers first, so that the other parts can be pointed at them; GameManagerScript comes last,
		// after HintManager, whose instance its Awake reads through InputManager.clickAllow.
		var hints = managers.AddComponent<HintManager>();
		foreach (var t in new[] { typeof(LevelManager), typeof(UndoManager), typeof(InputManager), typeof(MovementManager),
			typeof(ElementManager), typeof(PlayerUtility), typeof(AnimatingLineController), typeof(AchievementManagerScript), typeof(lineGentrator) })
			managers.AddComponent(t);
		var boxes = managers.AddComponent<BoxPariticle>();
		var gms = managers.AddComponent<GameManagerScript>();
		var undo = managers.GetComponent<UndoManager>();

		// Camera: orthographic, straight down on the board's centre, row 0 at the top, column 0 at the
		// left, so that a tap on a tile's centre meets that tile or the piece on it first.
		// Camera_AspectRatio sets its size at Start: 4.8 on the start's 16:9 landscape screen, where
		// all 9 x 9 tiles show.
		camera.tag = "MainCamera";
		var cam = camera.AddComponent<Camera>();
		camera.AddComponent<GlitchEffect>();
		camera.AddComponent<MK.Glow.MKGlowFree>();
		camera.AddComponent<Kirnu.MarvelousBloom>();
		camera.transform.localRotation = Quaternion.Euler(90, 0, 0);
		camera.transform.localPosition = boardCentre + new Vector3(0, 30, 0);
		gms.mainCamera = cam;

		// The board's holders: tiles, pieces (with TweenAnimations as a direct child), highlights,
		// the selection frame, the tap marker and the floating boxes, whose grid maps as the board's.
		gms.gameHolder = world.transform;
		gms.tileHolder = Node("Tiles", world.transform);
		gms.playerHolder = Node("Players", world.transform);
		var tween = Node("TweenAnimations", gms.playerHolder).gameObject.AddComponent<TweenAnimations>();
		tween.playerBounceCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.05f), new Keyframe(1, 1));
		tween.MovementCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		gms.highlightObjectHolder = Node("Highlights", world.transform);
		gms.tileSelected = Node("TileSelected", world.transform);
		Node("Fill", gms.tileSelected, typeof(MeshRenderer));
		Kids(Node("Bars", gms.tileSelected), 8, typeof(MeshRenderer));
		gms.tileSelected.gameObject.SetActive(false);
		gms.tapAnimationObject = Node("TapAnimation", world.transform);
		Node("Inner", gms.tapAnimationObject, typeof(SpriteRenderer));
		Node("Outer", gms.tapAnimationObject, typeof(SpriteRenderer));
		gms.tapAnimationObject.gameObject.SetActive(false);
		boxes.boxHolder = Node("Boxes", world.transform);
		boxes.boxHolder.localPosition = new Vector3(0, -3, 0);
		boxes.boxHolder.localRotation = Quaternion.Euler(0, 90, 0);

		// Empty space: a wide box under the board tagged "DeSelect"; its object sits left of column 0,
		// where a tap or a hold on it meets no tile or piece.
		background.tag = "DeSelect";
		background.AddComponent<MeshRenderer>();
		background.transform.localPosition = new Vector3(-1.3f, -1, -4.6f);
		var floor = background.AddComponent<BoxCollider>();
		floor.size = new Vector3(60, 0.1f, 60);
		floor.center = new Vector3(5.9f, 0, 0);
		gms.backgroundPlane = background.transform;
		Materials(gradient.AddComponent<MeshRenderer>(), 1);
		gradient.transform.localPosition = new Vector3(4.6f, -2, -4.6f);
		gms.gradientPlane = gradient.transform;
		camera.AddComponent<Camera_AspectRatio>().gredient_panel = gradient;
		particle.AddComponent<ParticleSystem>();
		gms.particle = particle;
		gms.mkGlow = new Material(Shader.Find(DataManager.shaderName));

		GamePrefabs.Build(prefabs.transform, gms, boxes);
		BuildUi(canvas.transform, gms, hints, undo);
		gms.tapAction = tap.AddComponent<TapAction>();
		navigation.AddComponent<AndroidPageNavigation>();
		fps.AddComponent<Fps_Show>();

		// Start-up order: the camera before GameManagerScript's Awake, every Awake
		// before the first Start. The prefabs' holder and the tutorial's TapAction stay inactive.
		foreach (var go in new[] { camera, world, background, gradient, particle, canvas, managers, navigation, fps })
			go.SetActive(true);
	}

	/// <summary>The canvas: the main panel with the game's buttons, the pause panel, the hint purchase panel and the toast.</summary>
	static void BuildUi(Transform canvas, GameManagerScript gms, HintManager hints, UndoManager undo)
	{
		float width = Screen.width, height = Screen.height;
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);

		// Main panel: 0 title, 1 level, 2 the in-game title {chapter, {level}}, 3 the Go screen's button,
		// then the buttons of the game, which the panel's CanvasGroup blocks during holds and transitions.
		var main = B.UI("mainPanel", canvas, width, height, typeof(Image), typeof(CanvasGroup));
		gms.mainPanel = main;
		B.UI("title", main, 1600, 300, typeof(Text)).localPosition = new Vector3(0, 160, 0);
		B.UI("level", main, 1600, 200, typeof(Text)).localPosition = new Vector3(0, -160, 0);
		var inGame = B.UI("gameTitle", main, 600, 200, typeof(CanvasGroup));
		inGame.GetComponent<CanvasGroup>().alpha = 0;
		B.UI("chapter", inGame, 600, 100, typeof(Text));
		B.UI("levelNumber", B.UI("levelBox", inGame, 200, 100), 200, 100, typeof(Text));
		var goButton = B.Button("goButton", main, gms.goButtonAciion);
		var goGroup = goButton.gameObject.AddComponent<CanvasGroup>();
		goGroup.alpha = 0;
		goGroup.blocksRaycasts = false;
		B.Button("goHomeButton", goButton, gms.levelStartScreentoHome);
		B.UI("Image", B.UI("loading", goButton, 100, 100), 100, 100, typeof(Image));
		goButton.gameObject.SetActive(false);
		gms.moreButton = B.Button("moreButton", main, gms.moreAction, typeof(CanvasGroup));
		gms.undoButton = B.Button("undoButton", main, undo.startUndo, typeof(CanvasGroup));
		gms.hintButton = B.Button("hintButton", main, gms.hintAction, typeof(CanvasGroup));
		B.UI("Image", B.UI("icon", gms.hintButton, 100, 100), 100, 100, typeof(Image));
		hints.hintLable = B.UI("hintLable", B.UI("badge", gms.hintButton, 50, 50, typeof(Image)), 50, 50, typeof(Text)).GetComponent<Text>();

		// Pause panel: 0 shade, 1 the content that slides in.
		var more = B.UI("morePanel", canvas, width, height, typeof(Image), typeof(CanvasGroup));
		gms.morePanel = more;
		B.UI("shade", more, width, height, typeof(Image));
		var content = B.UI("moreContent", more, width, height, typeof(CanvasGroup));
		gms.reloadButton = B.Button("reloadButton", content, gms.reload);
		gms.homeButton = B.Button("homeButton", content, gms.home);
		gms.levelSelectionButton = B.Button("levelSelectionButton", content, gms.levelSelection);
		gms.moreCloseButton = B.Button("moreCloseButton", content, gms.moreClose);
		gms.moreCloseButton.localScale = new Vector3(1, 0, 1);
		more.gameObject.SetActive(false);

		// Hint purchase panel: 0 the content; each pack is {0 title, 1 its button with its price}.
		var buy = B.UI("buyHintPanel", canvas, width, height, typeof(Image));
		gms.buyHintPanel = buy;
		var offers = B.UI("buyHintContent", buy, width, height, typeof(CanvasGroup));
		offers.GetComponent<CanvasGroup>().alpha = 0;
		offers.GetComponent<CanvasGroup>().blocksRaycasts = false;
		gms.packOneButton = Pack("packOne", offers, gms.packOneButtonClicked);
		gms.packTwoButton = Pack("packTwo", offers, gms.packTwoButtonClicked);
		gms.packThreeButton = Pack("packThree", offers, gms.packThreeButtonClicked);
		gms.rewardVidoeButton = B.Button("rewardVidoeButton", offers, gms.rewardVideoButtonClicked);
		B.UI("label", gms.rewardVidoeButton, 300, 100, typeof(Text));
		gms.hintBuyButton = B.Button("hintBuyButton", offers, gms.buyHintAction);
		gms.hintBuyPageCloseButton = B.Button("hintBuyPageCloseButton", offers, gms.buyHintCloseAction);
		buy.gameObject.SetActive(false);

		B.UI("Text", B.UI("Toast", canvas, 800, 150, typeof(CanvasGroup), typeof(ShowToast), typeof(ToastPrinter)), 800, 150, typeof(Text));
	}

	static RectTransform Pack(string name, Transform parent, UnityAction clicked)
	{
		var card = B.UI(name, parent, 400, 400);
		B.UI("title", card, 400, 100, typeof(Text));
		var button = B.Button(name + "Button", card, clicked);
		B.UI("price", button, 300, 100, typeof(Text));
		return button;
	}

	/// <summary>
	/// The object a board name stands for: "tile:X,Y" the tile at row X, column Y (named "Tile (X,Y)"
	/// by LevelManager), "piece:TYPE" the piece of that PlayerType (named after its type); null otherwise.
	/// </summary>
	public static GameObject FindBoardObject(string name)
	{
		var level = LevelManager.instance;
		if (level == null || level.mapData.Count == 0) return null;
		var parts = name.Split(':');
		if (parts.Length != 2) return null;
		if (parts[0] == "piece")
			return Enum.TryParse(parts[1], true, out PlayerType type) && level.playersDict.TryGetValue(type, out var p) ? p.gameObject : null;
		var xy = parts[1].Split(',');
		if (parts[0] != "tile" || xy.Length != 2 || !int.TryParse(xy[0], out int x) || !int.TryParse(xy[1], out int y)) return null;
		var tile = TileUtility.getTileForGridPosition(new Vector2(x, y));
		return tile == null ? null : tile.gameObject;
	}

	/// <summary>
	/// The board in short lines: the level, its cells, each tile with an element, each piece
	/// standing or finished with its stack, and the selected piece's path.
	/// </summary>
	public static void PrintBoard(TextWriter output)
	{
		var level = LevelManager.instance;
		if (level == null || level.mapData.Count == 0) return;
		output.WriteLine("board " + GameManagerScript.instance.levelIdToLoad);
		// The board's cells as runs per row ("3:1-8" is row 3, columns 1 to 8); the rest are holes.
		var cells = new List<string>();
		for (int i = 0; i < level.mapSizeX; i++)
			for (int j = 0; j < level.mapSizeY; j++)
			{
				if (level.mapData[i][j].tileElementType == ElementType.Empty) continue;
				int end = j;
				while (end + 1 < level.mapSizeY && level.mapData[i][end + 1].tileElementType != ElementType.Empty) end++;
				cells.Add(i + ":" + j + (end > j ? "-" + end : ""));
				j = end;
			}
		output.WriteLine("cells " + string.Join(" ", cells));
		foreach (var tile in level.mapData.Take(level.mapSizeX).SelectMany(row => row))
			if (tile.tileElementType != ElementType.None && tile.tileElementType != ElementType.Empty)
				output.WriteLine("tile " + Cell(tile.gridPosition) + " " + tile.tileElementType + Detail(tile) + (tile.elementState ? "" : " off"));
		foreach (var p in level.playersDict.Values)
		{
			bool done = level.finishedPlayer.Contains(p);
			if (!done && (!p.gameObject.activeSelf || PlayerUtility.instance.isStacked(p))) continue;
			output.WriteLine("piece " + p.type + (done ? " done" : " at " + Cell(p.currentGridPosition))
				+ (p.stackedPlayers.Count > 0 ? " stack [" + string.Join(", ", p.stackedPlayers) + "]" : ""));
			if (!done && p.traversePath != null && p.traversePath.Count > 1)
				output.WriteLine("path " + p.type + ": " + string.Join(" ", p.traversePath.Skip(1).Select(t => Cell(t.gridPosition))));
		}
	}

	static string Detail(Tile t)
	{
		switch (t.tileElementType)
		{
			case ElementType.Trigger: return " " + t.triggerPlayer + " switches " + Cell(t.triggerTargetGridPosition);
			case ElementType.JumpingTile: return " to " + Cell(t.jumpDestinationGridPosition);
			case ElementType.SwapTile: return " with " + Cell(t.swapPairGridPosition);
			case ElementType.InterchangeTile: return " " + t.interchangePortalType1 + "/" + t.interchangePortalType2;
			case ElementType.DirectionTile: return " " + t.directionTileType;
			case ElementType.BrokenTile: return t.tileStatus.isPlayerCanStay ? "" : " broken";
			default: return "";
		}
	}

	static string Cell(Vector2 v) => (int)v.x + "," + (int)v.y;
}
