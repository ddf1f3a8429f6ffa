// Stand-in for Unity's Input: a single touch, the mouse as Unity fills it from that touch, and key presses, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	/// <summary>A finger on the screen.</summary>
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input of the current frame.</summary>
	public static class Input
	{
		static Touch? touch, next;
		static bool nextSet;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount => touch.HasValue ? 1 : 0;
		public static Vector3 mousePosition { get; private set; }

		public static Touch GetTouch(int index) => index == 0 && touch.HasValue ? touch.Value : throw new System.ArgumentException("Index out of bounds.");
		public static bool GetMouseButtonUp(int button) => button == 0 && touch.HasValue && (touch.Value.phase == TouchPhase.Ended || touch.Value.phase == TouchPhase.Canceled);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		internal static void SetTouch(Vector2? position, TouchPhase phase)
		{
			nextSet = true;
			next = position.HasValue ? new Touch { position = position.Value, phase = phase } : (Touch?)null;
		}

		internal static void PressKey(KeyCode key) => nextKeys.Add(key);

		/// <summary>Moves to the next frame: the touch set by the host, else the last one carried on (Began/Moved become Stationary, Ended/Canceled end).</summary>
		internal static void NextFrame()
		{
			if (nextSet) touch = next;
			else if (touch.HasValue)
			{
				var p = touch.Value.phase;
				touch = p == TouchPhase.Ended || p == TouchPhase.Canceled ? (Touch?)null : new Touch { position = touch.Value.position, phase = TouchPhase.Stationary };
			}
			if (touch.HasValue) mousePosition = touch.Value.position;
			nextSet = false;
			(keys, nextKeys) = (nextKeys, keys);
			nextKeys.Clear();
		}

		internal static void Clear()
		{
			touch = next = null; nextSet = false;
			keys.Clear(); nextKeys.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
