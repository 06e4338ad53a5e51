/*
 * Converts between UI and world units with a single static factor. ToUISpace multiplies by UIScale
 * and ToWorldSpace divides by it.
 */
using UnityEngine;

public class WorldSpaceUISpaceConverter
{
    public static float WorldScale = 1f;
    /// <summary>
    /// Example: ToUISpace(500) gives 0.9, and ToWorldSpace(0.9) gives 500. Changing this field
    /// affects every conversion, and zero makes ToWorldSpace return infinity or NaN.
    /// </summary>
    public static float UIScale = 0.0018f;

    public static float ToWorldSpace(float UISpace) { return UISpace / UIScale; }
    public static Vector2 ToWorldSpace(Vector2 UISpace) { return UISpace / UIScale; }
    public static Vector3 ToWorldSpace(Vector3 UISpace) { return UISpace / UIScale; }

    public static float ToUISpace(float WorldSpace) { return WorldSpace * UIScale; }
    public static Vector2 ToUISpace(Vector2 WorldSpace) { return WorldSpace * UIScale; }
    public static Vector3 ToUISpace(Vector3 WorldSpace) { return WorldSpace * UIScale; }

}
