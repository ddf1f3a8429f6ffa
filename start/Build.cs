using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders use to make objects in code. A root made here stays inactive
/// until the builder activates it, so every Awake runs only after the fields are wired.
/// </summary>
public static class Build
{
	/// <summary>A new object under parent (an inactive root when parent is null) with the components.</summary>
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		if (parent != null) go.SetActive(true);
		return go;
	}

	/// <summary>A UI object; its transform is a RectTransform of the given size.</summary>
	public static RectTransform UI(string name, Transform parent, float width, float height, params Type[] components)
	{
		var rect = (RectTransform)Make(name, parent, components).transform;
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	/// <summary>A button with an Image whose click calls the action.</summary>
	public static RectTransform Button(string name, Transform parent, UnityAction action, params Type[] more)
	{
		RectTransform rect = UI(name, parent, 200, 200, typeof(Image), typeof(Button));
		foreach (Type t in more) rect.gameObject.AddComponent(t);
		if (action != null) rect.GetComponent<Button>().onClick.AddListener(action);
		return rect;
	}

	/// <summary>A Text element.</summary>
	public static Text Text(string name, Transform parent, string text = "", params Type[] more)
	{
		RectTransform rect = UI(name, parent, 400, 100, typeof(Text));
		foreach (Type t in more) rect.gameObject.AddComponent(t);
		Text label = rect.GetComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>A toggle button as HomeManager.disableButton fades it: Image, child 0 Image, its child 0 Image.</summary>
	public static RectTransform Toggle(string name, Transform parent, UnityAction action, params Type[] more)
	{
		RectTransform button = Button(name, parent, action, more);
		UI("icon", UI("background", button, 200, 200, typeof(Image)), 100, 100, typeof(Image));
		return button;
	}

	/// <summary>The component of that type on the object, or null; unlike GetComponent, never adds one.</summary>
	public static T Find<T>(GameObject go) where T : Component
	{
		return go.TryGetComponent(out T c) ? c : null;
	}
}
