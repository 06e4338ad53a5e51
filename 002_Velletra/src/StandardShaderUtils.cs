/*
 * Puts a material into one of four blend setups by writing its source and destination blend
 * factors, depth writing, three alpha keywords and render queue together, so each mode leaves none
 * of another mode's settings behind.
 */
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Switches a Standard-shader material between its blend modes at runtime, setting the blend
/// factors, depth writing, keywords and render queue each mode needs.
/// </summary>
public static class StandardShaderUtils
{
    public enum BlendMode
    {
        Opaque,
        Cutout,
        Fade,
        Transparent,
    }

    public static void ChangeRenderMode(Material material, BlendMode blendMode)
    {
        // A value outside the four named modes matches no case and leaves the material unchanged.
        switch (blendMode)
        {
            case BlendMode.Opaque:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // A queue of -1 makes Unity use the shader's own render queue again.
                material.renderQueue = -1;
                break;
            case BlendMode.Cutout:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.EnableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = (int)RenderQueue.AlphaTest;
                break;
            case BlendMode.Fade:
                // Fade is ordinary alpha blending: result = source × alpha + destination × (1 −
                // alpha), so alpha 0.25 keeps 75% of what is behind.
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                // The blended modes stop writing depth, so surfaces drawn after them that lie
                // behind them still show.
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.EnableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = (int)RenderQueue.Transparent;
                break;
            case BlendMode.Transparent:
                // Transparent takes the source at full weight and only dims the background by
                // alpha, the premultiplied form that its keyword turns on.
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = (int)RenderQueue.Transparent;
                break;
        }
    }
}
