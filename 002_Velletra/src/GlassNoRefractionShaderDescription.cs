/*
 * Describes one shader graph as a fixed set of editable material properties: one color, two
 * vectors, six textures and eight scalars, with empty UV, boolean, keyword and custom lists. Each
 * entry carries a name, a shader-side key, a default value and editing metadata that sets the
 * category and how the value is edited. The render order is a constant, the key is the shader
 * graph path, and keyword upgrading does nothing, so every instance behaves the same.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Shader description for the GlassNoRefraction shader.
/// </summary>
public class GlassNoRefractionShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is never read, so any input, including null or an empty array, gets the
    /// same order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // This constant is returned no matter which keywords are enabled.
        return 3000;
    }

    /// <summary>
    /// The body is empty, so the passed component is left exactly as it was.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// It is static so callers can look up the shader path without an instance; Key returns this
    /// same string, so the two cannot drift apart.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/GlassNoRefraction";
    public string         Key                 => ShaderGraph_Name;

    /// <summary>
    /// Getter-only with an initializer, so each instance builds its own list once at construction;
    /// the list itself is still mutable by callers. The alpha of the default color is below 1, and
    /// UsesAlpha is set so the editor exposes it.
    /// </summary>
    public List<ColorMatPropInfo>    ColorPropAndShaderKeys   { get; } = new()
    {
        new("MainCol", "_MainCol", new(1f, 1f, 1f, 0.5019608f), new()
        {
            Name        = "MainCol",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { AllowHdr = false, UsesAlpha = true }
        })
    };

    /// <summary>
    /// Both vector defaults leave w at 0, and both are edited as directions. The keys keep their
    /// leading underscore, so the second string must match the shader's property name exactly and
    /// is not derived from the first.
    /// </summary>
    public List<VectorMatPropInfo>   VectorPropAndShaderKeys  { get; } = new()
    {
        new("FresnelOffset", "_FresnelOffset", new(1f, 1f, 0f, 0f), new()
        {
            Name        = "FresnelOffset",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Direction }
        }),
        new("FresnelScale", "_FresnelScale", new(1f, 1f, 1f, 0f), new()
        {
            Name        = "FresnelScale",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Direction }
        })
    };
    /// <summary>
    /// Every texture defaults to PropertyId.Empty, so no texture is assigned until one is set. Only
    /// BaseMap uses an underscore-prefixed key, so each key string has to be copied exactly.
    /// </summary>
    public List<TextureMatPropInfo>  TexturePropAndShaderKeys { get; } = new()
    {
        new("BaseMap", "_BaseMap", PropertyId.Empty, new()
        {
            Name        = "BaseMap",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } }
        }),
        new("NormalMap", "NormalMap", PropertyId.Empty, new()
        {
            Name        = "NormalMap",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap } }
        }),
        new("OcclusionMap", "OcclusionMap", PropertyId.Empty, new()
        {
            Name        = "OcclusionMap",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } }
        }),
        new("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new()
        {
            Name        = "unity_Lightmaps",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } }
        }),
        new("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new()
        {
            Name        = "unity_LightmapsInd",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } }
        }),
        new("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new()
        {
            Name        = "unity_ShadowMasks",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } }
        })
    };
    /// <summary>
    /// Empty, so this shader contributes no UV entries.
    /// </summary>
    public List<VectorMatPropInfo>   UvPropAndShaderKeys      { get; } = new();
    /// <summary>
    /// Only Metallic, Smoothness and FresnelOverlay get an editor range of 0 to 1; the rest leave
    /// the range and increment null, so the editor sets no bounds. Defaults are 1.0 except
    /// FresnelStrength at 2.5 and ReflectionProbeIntensity at 0.0.
    /// </summary>
    public List<ScalarMatPropInfo>   ScalarPropAndShaderKeys  { get; } = new()
    {
        new("NormalStrength", "NormalStrength", 1.0, new()
        {
            Name        = "NormalStrength",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
        new("Metallic", "Metallic", 1.0, new()
        {
            Name        = "Metallic",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null }
        }),
        new("Smoothness", "Smoothness", 1.0, new()
        {
            Name        = "Smoothness",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null }
        }),
        new("OcclusionStrength", "OcclusionStrength", 1.0, new()
        {
            Name        = "OcclusionStrength",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
        new("FresnelPowerPre", "FresnelPowerPre", 1.0, new()
        {
            Name        = "FresnelPowerPre",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
        new("FresnelStrength", "FresnelStrength", 2.5, new()
        {
            Name        = "FresnelStrength",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
        new("FresnelOverlay", "FresnelOverlay", 1.0, new()
        {
            Name        = "FresnelOverlay",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null }
        }),
        new("ReflectionProbeIntensity", "ReflectionProbeIntensity", 0.0, new()
        {
            Name        = "ReflectionProbeIntensity",
            Category    = WellKnownPropertyCategories.Material,
            Edit        = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        })
    };
    /// <summary>
    /// Empty, like the keyword and custom lists below, so callers that iterate these lists find
    /// nothing to apply.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys  { get; } = new();
    /// <summary>
    /// With no keyword entries, the keyword array passed to CalculateRenderOrder has no effect on
    /// this shader.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys  { get; } = new();
    /// <summary>
    /// Empty, so no custom properties are exposed.
    /// </summary>
    public List<CustomMatPropInfo>  CustomPropAndShaderKeys   { get; } = new();
}
