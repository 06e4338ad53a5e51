using System;
using System.Linq;
using Velletra.Base.Math;
using UnityEngine;

/// <summary>
/// Applies a registered shader description to a Unity material: creates the material for the
/// described shader, writes the defaults, and writes each Velletra material property value to the
/// shader property or keyword the description links it to.
/// </summary>
public static class ShaderDescriptionMaterialApplier
{
    /// <summary>
    /// A material for the shader registered under shaderName, with the description's defaults;
    /// null when no description is registered or the shader is not available.
    /// </summary>
    public static Material CreateMaterial(string shaderName)
    {
        var description = ShaderDescriptions.Instance.GetShaderDescription(shaderName);
        return description == null ? null : CreateMaterial(description);
    }

    public static Material CreateMaterial(IShaderDescription description)
    {
        var shader = Shader.Find(description.Key);
        if (shader == null)
            return null;
        var material = new Material(shader);
        ApplyDefaults(description, material);
        return material;
    }

    /// <summary>
    /// Writes every constant default of the description (generated defaults and linked textures
    /// are resolved by the property system) and sets the render queue.
    /// </summary>
    public static void ApplyDefaults(IShaderDescription description, Material material)
    {
        foreach (var info in description.ColorPropAndShaderKeys)
            SetColor(material, info, info.DefaultValue);
        foreach (var info in description.VectorPropAndShaderKeys.Concat(description.UvPropAndShaderKeys))
        {
            if (info.DefaultGenerator == null)
                SetVector(material, info, info.DefaultValue);
        }
        foreach (var info in description.ScalarPropAndShaderKeys)
            SetScalar(material, info, info.DefaultValue);
        foreach (var info in description.BooleanPropAndShaderKeys)
            SetBoolean(material, info, info.DefaultValue);
        foreach (var info in description.KeywordPropAndShaderKeys)
            SetKeyword(material, info, info.DefaultValue);
        UpdateRenderQueue(description, material);
    }

    /// <summary>
    /// Writes value to whichever of the description's entries is named propName; false when the
    /// description has no such property or the value is of the wrong kind.
    /// </summary>
    public static bool TryApply(IShaderDescription description, Material material, string propName, object value)
    {
        switch (value)
        {
            case Color4F color when Find(description.ColorPropAndShaderKeys, propName) is { } colorInfo:
                SetColor(material, colorInfo, color);
                return true;
            case Float4 vector when (Find(description.VectorPropAndShaderKeys, propName) ?? Find(description.UvPropAndShaderKeys, propName)) is { } vectorInfo:
                SetVector(material, vectorInfo, vector);
                return true;
            case bool flag when Find(description.BooleanPropAndShaderKeys, propName) is { } boolInfo:
                SetBoolean(material, boolInfo, flag);
                return true;
            case bool flag when Find(description.KeywordPropAndShaderKeys, propName) is { } keywordInfo:
                SetKeyword(material, keywordInfo, flag);
                UpdateRenderQueue(description, material);
                return true;
            case Texture texture when Find(description.TexturePropAndShaderKeys, propName) is { } textureInfo:
                SetTexture(material, textureInfo, texture);
                return true;
            case null when Find(description.TexturePropAndShaderKeys, propName) is { } clearedInfo:
                SetTexture(material, clearedInfo, null);
                return true;
        }

        if (IsNumber(value) && Find(description.ScalarPropAndShaderKeys, propName) is { } scalarInfo)
        {
            SetScalar(material, scalarInfo, Convert.ToDouble(value));
            UpdateRenderQueue(description, material);
            return true;
        }
        return false;
    }

    public static void SetColor(Material material, ColorMatPropInfo info, Color4F value)
    {
        material.SetColor(info.ShaderKey, ToColor(value));
    }

    public static void SetVector(Material material, VectorMatPropInfo info, Float4 value)
    {
        material.SetVector(info.ShaderKey, ToVector4(value));
    }

    public static void SetTexture(Material material, TextureMatPropInfo info, Texture texture)
    {
        material.SetTexture(info.ShaderKey, texture);
    }

    public static void SetBoolean(Material material, BooleanMatPropInfo info, bool value)
    {
        material.SetFloat(info.ShaderKey, value ? 1f : 0f);
    }

    public static void SetKeyword(Material material, KeywordMatPropInfo info, bool enabled)
    {
        SetKeyword(material, info.ShaderKey, enabled);
    }

    /// <summary>
    /// Writes the float, then applies the attached data of every range the value lies in
    /// (keywords switched on or off, other properties set).
    /// </summary>
    public static void SetScalar(Material material, ScalarMatPropInfo info, double value)
    {
        var f = (float)value;
        material.SetFloat(info.ShaderKey, f);
        foreach (var data in info.Attached)
        {
            if (f < data.Range.Min || f > data.Range.Max)
                continue;
            foreach (var keyword in data.KeywordsOn ?? Array.Empty<string>())
                SetKeyword(material, keyword, true);
            foreach (var keyword in data.KeywordsOff ?? Array.Empty<string>())
                SetKeyword(material, keyword, false);
            foreach (var mod in data.ColorModifications ?? Array.Empty<Tuple<string, Color4F>>())
                material.SetColor(mod.Item1, ToColor(mod.Item2));
            foreach (var mod in data.FloatModifications ?? Array.Empty<Tuple<string, float>>())
                material.SetFloat(mod.Item1, mod.Item2);
            foreach (var mod in data.VectorModifications ?? Array.Empty<Tuple<string, Float4>>())
                material.SetVector(mod.Item1, ToVector4(mod.Item2));
        }
    }

    /// <summary>
    /// The render queue follows the keywords now enabled on the material.
    /// </summary>
    public static void UpdateRenderQueue(IShaderDescription description, Material material)
    {
        material.renderQueue = description.CalculateRenderOrder(material.shaderKeywords);
    }

    private static void SetKeyword(Material material, string keyword, bool enabled)
    {
        if (enabled)
            material.EnableKeyword(keyword);
        else
            material.DisableKeyword(keyword);
    }

    private static T Find<T>(System.Collections.Generic.List<T> infos, string propName) where T : MatPropInfo
    {
        return infos?.FirstOrDefault(i => i.PropName == propName);
    }

    private static bool IsNumber(object value) =>
        value is double || value is float || value is int || value is long || value is decimal;

    private static Color ToColor(Color4F c) => new Color(c.r, c.g, c.b, c.a);

    private static Vector4 ToVector4(Float4 v) => new Vector4(v.x, v.y, v.z, v.w);
}
