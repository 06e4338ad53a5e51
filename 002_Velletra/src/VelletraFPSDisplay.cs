/*
 * Shows frame time and frame rate, smoothed over frames, as a small dark blue label at the
 * top-left of the screen.
 */
using UnityEngine;

public class VelletraFpsDisplay : MonoBehaviour
{
    float deltaTime;

    /// <summary>
    /// Moves 10% toward each frame's unscaled time: starting from 0, a 0.02 s frame gives 0.002.
    /// </summary>
    void Update() => deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.LowerLeft;
        // Font size is 2% of the screen height in integer maths: 1080 gives 21.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);

    }
}
