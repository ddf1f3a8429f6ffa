/*
 * Shows frame time and frames per second in the top-left corner, smoothed by moving the average
 * 10% toward each new frame time.
 */
using UnityEngine;

public class Fps_Show : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Font size is 2% of screen height: 1080 pixels gives 21.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = Color.black;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
