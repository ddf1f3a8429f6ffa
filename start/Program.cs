using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>The start: boots the game and plays it from typed commands, one a line.</summary>
public static class Program
{
	/// <summary>Args: [--data DIR] [INPUT]; without INPUT the commands come from standard input.</summary>
	public static int Main(string[] args)
	{
		string data = Path.Combine(Directory.GetCurrentDirectory(), "data"), input = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else input = args[i];
		}
		TextReader reader = input == null ? Console.In : new StreamReader(input);
		Launcher.Boot(data);
		string line;
		while ((line = reader.ReadLine()) != null)
		{
			Launcher.Execute(line, Console.Out);
			if (line.Trim() == "quit") return 0;
		}
		Launcher.Execute("quit", Console.Out);
		return 0;
	}
}

/// <summary>What the host does: sets the device up, loads Home, and turns commands into input between frames.</summary>
public static class Launcher
{
	const float Settle = 0.1f;

	/// <summary>Where the command output and the toasts go.</summary>
	public static TextWriter Output = Console.Out;

	/// <summary>
	/// A fresh session as the player starts one: the engine and the game's session state reset,
	/// PlayerPrefs and the cloud store in dataDir, the billing settings, both scenes, Home loaded.
	/// </summary>
	public static void Boot(string dataDir, string streamingAssets = null)
	{
		Directory.CreateDirectory(dataDir);
		Engine.PlayerPrefsPath = Path.Combine(dataDir, "prefs.txt");
		Engine.Reset();
		// The game's session state starts again, as in a new process.
		DataManager.splashScreenShown = false;
		DataManager.transitionToHomeType = 0;
		DataManager.playedLevelCountThisSession = 0;
		DataManager.adTimer = new DateTime();
		DataManager.currentTheme = null;
		InputManager._clickAllow = true;
		CloudServices.StorePath = Path.Combine(dataDir, "cloud.txt");
		NPBinding.Reset();
		Engine.SetScreen(1920, 1080);
		Engine.SetDataPath(streamingAssets ?? FindStreamingAssets());
		NPSettings.Billing.Products = new[]
		{
			new BillingProduct("Solutions", "com.talmera.stackandcrack.solutions", 1.99f, "$1.99", "USD"),
			new BillingProduct("Remove Ads", "com.talmera.stackandcrack.removeads", 0.99f, "$0.99", "USD"),
			new BillingProduct("5 Hints", "com.talmera.stackandcrack.5hints", 0.99f, "$0.99", "USD"),
			new BillingProduct("15 Hints", "com.talmera.stackandcrack.15hints", 1.99f, "$1.99", "USD"),
			new BillingProduct("50 Hints", "com.talmera.stackandcrack.50hints", 4.99f, "$4.99", "USD"),
		};
		Engine.RegisterScene("Home", HomeScene.Build);
		Engine.RegisterScene("Game", GameScene.Build);
		Engine.LoadScene("Home");
	}

	/// <summary>The repository's StreamingAssets folder, looked for upwards from the working and the program's folder.</summary>
	static string FindStreamingAssets()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (Directory.Exists(Path.Combine(dir.FullName, "StreamingAssets")))
					return Path.Combine(dir.FullName, "StreamingAssets");
		return Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
	}

	/// <summary>Runs one command between frames; an unknown command or name is reported on one line.</summary>
	public static void Execute(string line, TextWriter output)
	{
		Output = output;
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		try
		{
			switch (words[0])
			{
				case "wait" when words.Length == 2: Engine.Run(Number(words[1])); return;
				case "click" when words.Length == 2: Click(words[1], output); break;
				case "tap" when words.Length == 2: Touch(Find(words[1], output), 0, Vector2.zero); break;
				case "hold" when words.Length == 3: Touch(Find(words[1], output), Number(words[2]), Vector2.zero); break;
				case "drag" when words.Length == 4: Drag(Find(words[1], output), new Vector2(Number(words[2]), Number(words[3]))); break;
				case "back" when words.Length == 1: Engine.PressKey(KeyCode.Escape); Engine.Step(); break;
				case "show" when words.Length == 1: Show(output); return;
				case "quit" when words.Length == 1: Engine.Quit(); return;
				default: output.WriteLine("unknown command: " + line.Trim()); return;
			}
			Engine.Run(Settle);
		}
		catch (FormatException) { output.WriteLine("unknown command: " + line.Trim()); }
		catch (Exception e) { output.WriteLine("error: " + line.Trim() + ": " + e.Message); }
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>Active objects named by the last part of the path whose ancestors hold the earlier parts in order.</summary>
	static IEnumerable<GameObject> FindAll(string path)
	{
		string[] parts = path.Split('/');
		foreach (GameObject go in Engine.AllObjects())
		{
			if (go.name != parts[^1] || !go.activeInHierarchy) continue;
			int i = parts.Length - 2;
			for (Transform t = go.transform.parent; t != null && i >= 0; t = t.parent)
				if (t.name == parts[i]) i--;
			if (i < 0) yield return go;
		}
	}

	/// <summary>
	/// An active object by name, or by a path of names such as book2/3 where the name alone is not
	/// unique; in the Game scene also a board name ("tile:X,Y", "piece:TYPE").
	/// </summary>
	public static GameObject FindByPath(string name) =>
		FindAll(name).FirstOrDefault() ?? (Engine.ActiveScene == "Game" ? GameScene.FindBoardObject(name) : null);

	static GameObject Find(string name, TextWriter output)
	{
		GameObject go = FindByPath(name);
		if (go == null) output.WriteLine("not found: " + name);
		return go;
	}

	/// <summary>Why a click on the object would not reach its button, or null when it would (as Unity's raycast and Selectable decide).</summary>
	static string Blocked(GameObject go)
	{
		Button button = Build.Find<Button>(go);
		if (button == null) return "no button";
		if (!button.enabled || !button.interactable) return "not interactable";
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			CanvasGroup group = Build.Find<CanvasGroup>(t.gameObject);
			if (group != null && (!group.blocksRaycasts || !group.interactable)) return "blocked";
		}
		return null;
	}

	/// <summary>A UI button's click (selected, then onClick), or a tap on a world object with a collider.</summary>
	static void Click(string name, TextWriter output)
	{
		GameObject go = FindAll(name).FirstOrDefault(g => Blocked(g) == null) ?? FindByPath(name);
		if (go == null) { output.WriteLine("not found: " + name); return; }
		string why = Blocked(go);
		if (why == null)
		{
			EventSystem.current.SetSelectedGameObject(go);
			Build.Find<Button>(go).onClick.Invoke();
		}
		else if (why == "no button" && Build.Find<Collider>(go) != null) Touch(go, 0, Vector2.zero);
		else output.WriteLine(why + ": " + name);
	}

	static Vector2 ScreenPoint(GameObject go) => Camera.main.WorldToScreenPoint(go.transform.position);

	/// <summary>A touch on the object's screen point: Began, Stationary for the seconds held, Moved by the drag, Ended.</summary>
	static void Touch(GameObject go, float seconds, Vector2 drag)
	{
		if (go == null) return;
		Vector2 p = ScreenPoint(go);
		Engine.SetTouch(p, TouchPhase.Began);
		Engine.Step();
		if (seconds > 0) Engine.Run(seconds);
		for (int i = 1; drag != Vector2.zero && i <= 5; i++)
		{
			Engine.SetTouch(p + drag * (i / 5f), TouchPhase.Moved);
			Engine.Step();
		}
		Engine.SetTouch(p + drag, TouchPhase.Ended);
		Engine.Step();
		Engine.ClearTouch();
	}

	/// <summary>A drag as Unity's event system sends it to the object's drag handlers, in five steps; a touch drag otherwise.</summary>
	static void Drag(GameObject go, Vector2 delta)
	{
		if (go == null) return;
		if (!go.TryGetComponent(out IDragHandler h)) { Touch(go, 0, delta); return; }
		var e = new PointerEventData(EventSystem.current) { position = ScreenPoint(go) };
		((IBeginDragHandler)h).OnBeginDrag(e);
		for (int i = 0; i < 5; i++)
		{
			e.delta = delta / 5f;
			e.position += e.delta;
			h.OnDrag(e);
			Engine.Step();
		}
		((IEndDragHandler)h).OnEndDrag(e);
	}

	/// <summary>The visible texts of active objects in hierarchy order, then, in the Game scene, the board.</summary>
	static void Show(TextWriter output)
	{
		foreach (GameObject go in Engine.AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			string text = null;
			if (Build.Find<Text>(go) is Text t && t.enabled && t.color.a > 0) text = t.text;
			else if (Build.Find<TextMesh>(go) is TextMesh m) text = m.text;
			if (string.IsNullOrWhiteSpace(text) || Hidden(go)) continue;
			output.WriteLine(text);
		}
		foreach (string label in GUI.labels) output.WriteLine(label);
		if (Engine.ActiveScene == "Game") GameScene.PrintBoard(output);
	}

	static bool Hidden(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (Build.Find<CanvasGroup>(t.gameObject) is CanvasGroup g && g.alpha <= 0) return true;
		return false;
	}
}
