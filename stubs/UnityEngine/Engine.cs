// Stand-in for Unity's player loop: the host API that steps frames, loads scenes and feeds input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's handle on the engine: a plain player loop of fixed frames.</summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static long frame;
		internal static double time;
		static string pendingScene;
		static AsyncOperation pendingOp;
		static string prefsPath;

		/// <summary>Fresh state: every object gone, no scene, time 0, input and selection cleared, PlayerPrefs reloaded.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToArray())
				if (g.transform.parentT == null) DestroyNow(g);
			foreach (var c in components) c.destroyed = true;
			foreach (var g in objects) g.destroyed = true;
			objects.Clear(); components.Clear(); destroyQueue.Clear(); coroutines.Clear();
			Physics.overlaps.Clear();
			GUI.Clear();
			frame = 0; time = 0;
			Time.deltaTime = 0;
			pendingScene = null; pendingOp = null; ActiveScene = null;
			Input.Clear();
			EventSystems.EventSystem.current.SetSelectedGameObject(null);
			Random.Seed(0);
			PlayerPrefs.Load(prefsPath);
		}

		public static string PlayerPrefsPath { get => prefsPath; set { prefsPath = value; PlayerPrefs.Load(value); } }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetDataPath(string path) => Application.dataPath = path;
		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static string ActiveScene { get; private set; }
		internal static bool HasScene(string name) => scenes.ContainsKey(name);

		/// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad is destroyed (OnDisable, OnDestroy), the selection cleared, then the builder runs.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (var g in objects.ToArray())
				if (g.transform.parentT == null && !g.keep && !g.destroyed) DestroyNow(g);
			Compact();
			EventSystems.EventSystem.current.SetSelectedGameObject(null);
			ActiveScene = name;
			build();
		}

		internal static void QueueScene(string name, AsyncOperation op) { pendingScene = name; pendingOp = op; }

		/// <summary>One frame: Start for new behaviours, triggers, Update, coroutines, LateUpdate, OnGUI, destroys, end-of-frame coroutines, scene load.</summary>
		public static void Step()
		{
			frame++;
			Time.deltaTime = FrameTime;
			time += FrameTime;
			Input.NextFrame();
			var live = components.OfType<MonoBehaviour>().ToArray();
			foreach (var b in live)
				if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
			Physics.CheckTriggers();
			foreach (var b in live) if (b.started && Runs(b)) Send(b, "Update");
			RunCoroutines(false);
			foreach (var b in live) if (b.started && Runs(b)) Send(b, "LateUpdate");
			foreach (var b in live) if (b.started && Runs(b)) Send(b, "OnGUI");
			GUI.EndFrame();
			// Destroyed objects are gone before rendering, so before the end-of-frame coroutines resume.
			while (destroyQueue.Count > 0)
			{
				var batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
			RunCoroutines(true);
			Compact();
			if (pendingScene != null)
			{
				string name = pendingScene;
				var op = pendingOp;
				pendingScene = null; pendingOp = null;
				LoadScene(name);
				op.isDone = true;
				op.progress = 1;
			}
		}

		/// <summary>Steps frames until that much simulated time (whole frames, rounded up) has passed.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 0.01); n > 0; n--) Step();
		}

		/// <summary>Every live GameObject: roots in creation order, each followed by its descendants.</summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.transform.parentT == null)
					foreach (var d in Descend(g.transform)) yield return d;
		}

		static IEnumerable<GameObject> Descend(Transform t)
		{
			yield return t.gameObject;
			foreach (var c in t.children.ToArray()) foreach (var d in Descend(c)) yield return d;
		}

		public static void SetTouch(Vector2 screenPosition, TouchPhase phase) => Input.SetTouch(screenPosition, phase);
		public static void ClearTouch() => Input.SetTouch(null, TouchPhase.Ended);
		public static void PressKey(KeyCode key) => Input.PressKey(key);

		/// <summary>Saves PlayerPrefs as Unity does when the application quits.</summary>
		public static void Quit() => PlayerPrefs.Save();

		internal static int RootIndex(GameObject g) => objects.Where(o => !o.destroyed && o.transform.parentT == null).ToList().IndexOf(g);

		static bool Runs(MonoBehaviour b) => !b.destroyed && b.isEnabled && b.go.activeInHierarchy;

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (c.Ready(endOfFrame)) c.Advance();
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- messages ----

		static MethodInfo Message(Type type, string name, Type arg)
		{
			if (messages.TryGetValue((type, name), out var m)) return m;
			var args = arg == null ? Type.EmptyTypes : new[] { arg };
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
			return messages[(type, name)] = m;
		}

		/// <summary>Calls a message of a behaviour if it has one; an IEnumerator result starts a coroutine; errors are logged.</summary>
		internal static void Send(MonoBehaviour b, string name, object arg = null)
		{
			var m = Message(b.GetType(), name, arg == null ? null : typeof(Collider));
			if (m == null) return;
			try
			{
				var r = m.Invoke(b, arg == null ? null : new[] { arg });
				if (r is System.Collections.IEnumerator e) b.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		internal static void LogException(Exception e) => Console.Error.WriteLine(e);

		// ---- activation ----

		internal static void WakeBehaviour(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.isEnabled && !b.live && !b.destroyed && b.go.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
		}

		static void SleepBehaviour(MonoBehaviour b)
		{
			if (b.live) { b.live = false; Send(b, "OnDisable"); }
			b.StopAllCoroutines();
		}

		/// <summary>An object became active in the hierarchy: Awake/OnEnable below it, parents first.</summary>
		internal static void Wake(GameObject g)
		{
			if (g.destroyed || !g.activeInHierarchy) return;
			foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b && g.activeInHierarchy) WakeBehaviour(b);
			foreach (var t in g.transform.children.ToArray()) if (t.go.active) Wake(t.go);
		}

		/// <summary>An object became inactive in the hierarchy: OnDisable below it, coroutines stopped.</summary>
		internal static void Sleep(GameObject g)
		{
			foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b) SleepBehaviour(b);
			foreach (var t in g.transform.children.ToArray()) if (t.go.active) Sleep(t.go);
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (b.destroyed || b.go == null || !b.go.activeInHierarchy) return;
			if (b.isEnabled) WakeBehaviour(b);
			else if (b.live) { b.live = false; Send(b, "OnDisable"); }
		}

		// ---- destruction ----

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			switch (o)
			{
				case GameObject g:
					if (g.activeInHierarchy) Sleep(g);
					g.transform.parentT?.children.Remove(g.transform);
					MarkDestroyed(g);
					break;
				case Transform _: break;
				case Component c:
					if (c is MonoBehaviour b) { SleepBehaviour(b); if (b.awoken) Send(b, "OnDestroy"); }
					c.destroyed = true;
					c.go.components.Remove(c);
					break;
				default: o.destroyed = true; break;
			}
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.components.ToArray())
			{
				if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
				c.destroyed = true;
			}
			foreach (var t in g.transform.children) MarkDestroyed(t.go);
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
		}
	}
}
