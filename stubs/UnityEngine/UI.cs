// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvents (UnityEngine.Events): state holders, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>A list of callbacks invoked in order.</summary>
	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}
}

namespace UnityEngine.UI
{
	/// <summary>A UI element drawn in a colour.</summary>
	public abstract class Graphic : Behaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		/// <summary>Estimate: half the font size per character.</summary>
		public float preferredWidth => (text?.Length ?? 0) * fontSize * 0.5f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	/// <summary>A clickable button; the host clicks it with onClick.Invoke().</summary>
	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class GridLayoutGroup : Behaviour
	{
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing = Vector2.zero;
	}
}
