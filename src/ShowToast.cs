using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message in the current language, then fades it away. The object holds a
/// CanvasGroup and a Text among its children.
/// </summary>
public class ShowToast : MonoBehaviour
{
    public static ShowToast instance;
    Sequence toastSequence;

    void Awake()
    {
        instance = this;
        GetComponent<CanvasGroup>().alpha = 0;
    }

    public void ShowToastWithString(string key)
    {
        GetComponentInChildren<Text>().text = LanguageManager.currentLanguage[key];
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (toastSequence != null)
        {
            toastSequence.Kill();
        }
        group.alpha = 1;
        toastSequence = DOTween.Sequence();
        toastSequence.AppendInterval(1.5f);
        toastSequence.Append(group.DOFade(0, 0.5f));
    }
}
