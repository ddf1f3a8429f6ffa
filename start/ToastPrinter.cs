using UnityEngine;
using UnityEngine.UI;

/// <summary>On the ShowToast object: prints "Toast: text" each time a message is shown.</summary>
public class ToastPrinter : MonoBehaviour
{
	Text label;
	CanvasGroup group;
	string lastText = "";
	float lastAlpha;

	void Start()
	{
		label = GetComponentInChildren<Text>();
		group = GetComponent<CanvasGroup>();
	}

	void LateUpdate()
	{
		if ((label.text != lastText || group.alpha > lastAlpha + 0.01f) && group.alpha > 0)
			Launcher.Output.WriteLine("Toast: " + label.text);
		lastText = label.text;
		lastAlpha = group.alpha;
	}
}
