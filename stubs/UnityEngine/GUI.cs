// Stand-in for Unity's immediate-mode GUI: labels are not drawn, only kept for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		static readonly List<string> drawn = new List<string>();
		/// <summary>The labels of the last frame's OnGUI pass.</summary>
		public static readonly List<string> labels = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(text); }

		internal static void EndFrame()
		{
			labels.Clear();
			labels.AddRange(drawn);
			drawn.Clear();
		}

		internal static void Clear()
		{
			drawn.Clear();
			labels.Clear();
		}
	}

	/// <summary>Fades and blocks a UI subtree (alpha 1, blocking raycasts, interactable by default).</summary>
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool blocksRaycasts = true;
		public bool interactable = true;
	}
}
