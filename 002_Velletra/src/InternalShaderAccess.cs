/*
 * Looks up shaders by name once, when the class is first used, and caches each one in a read-only
 * property. Shader.Find returns null for a shader it cannot find.
 */
using UnityEngine;

public static class InternalShaderAccess
{
    public static Shader LitShader { get; } = Shader.Find("Velletra/Lit");
    public static Shader GlassShader { get; } = Shader.Find("Velletra/Glass");
    public static Shader UnlitShader { get; } = Shader.Find("Velletra/Unlit");
    public static Shader LineShader { get; } = Shader.Find("Custom/LineShader");
    public static Shader UiBlur { get; } = Shader.Find("Velletra/UiBlur");
}
