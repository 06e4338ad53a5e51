/*
 * Describes the GlowStrip shader graph to the material property system. It gives a fixed render
 * order, a key equal to the graph's name, and one list per property kind. Each list entry pairs an
 * editor-facing property key with the material property name in the shader, a default value, and
 * editing metadata such as category, HDR/alpha flags or UI range. Each instance builds its own
 * lists once, through getter-only property initializers.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;
using UnityEngine.Rendering;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

// ReSharper disable once CheckNamespace
//NOTE: This class must be named after the Shader Graph
public class GlowStripShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keywords are ignored, so any array, empty or null, gives 3000. That equals Unity's
    /// RenderQueue.Transparent value.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// The body is empty, so the given component is left exactly as it was.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/GlowStrip";
    /// <summary>
    /// Reads the static name on every call, so the instance key and ShaderGraph_Name always match.
    /// </summary>
    public string Key => ShaderGraph_Name;

    // All props map Velletra prop -> Shader prop keys
    #region PROP / SHADER KEYS
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new ColorMatPropInfo(
            velletraPropKey: "Color",
            shaderMatKey: "_Color",
            defaultValue: new Color4F(0.0f, 0.0f, 0.0f, 0.0f),
            metadata: new ColorPropertyMetadata
            {
                Name = "Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = true,
                    UsesAlpha = true
                }
            })
    };
    /// <summary>
    /// Both vectors use the same string for the editor key and the shader key, unlike Color, whose
    /// shader name is "_Color". The defaults are Direction (1,0,0,0) and Tiling (0.1,0.1,0,0).
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
        new VectorMatPropInfo(
            velletraPropKey: "Direction",
            shaderMatKey: "Direction",
            defaultValue: new Float4(1.000000f, 0.000000f, 0.000000f, 0.000000f),
            metadata: new VectorPropertyMetadata
            {
                Name = "Direction",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Unset
                }
            }),
        new VectorMatPropInfo(
            velletraPropKey: "Tiling",
            shaderMatKey: "Tiling",
            defaultValue: new Float4(0.100000f, 0.100000f, 0.000000f, 0.000000f),
            metadata: new VectorPropertyMetadata
            {
                Name = "Tiling",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Unset
                }
            }),
        };
    /// <summary>
    /// The arguments are positional: editor key, shader material key, default link
    /// (PropertyId.Empty), then metadata. The first texture has a short editor name over a
    /// generated shader name. The second uses its generated name for both keys. Both are tagged as
    /// sprites.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("Texture2D", "_SampleTexture2D_10a243c652d6408984b147b6e79a2532_Texture_1",
            PropertyId.Empty, new LinkPropertyMetadata { Name = "Texture2D", Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Sprite } } }),
        new TextureMatPropInfo("SampleTexture2D_4c82ba50158a42ccbb28302c522c2982_Texture_1", "_SampleTexture2D_4c82ba50158a42ccbb28302c522c2982_Texture_1",
            PropertyId.Empty, new LinkPropertyMetadata { Name = "SampleTexture2D_4c82ba50158a42ccbb28302c522c2982_Texture_1", Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Sprite } } }),
        };
    /// <summary>
    /// Left empty, so this shader exposes no UV properties.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
        };
    /// <summary>
    /// The default is the float 0.1f widened to double, which gives about 0.10000000149 rather than
    /// exactly 0.1. The UI range is 0 to 1, and no step size is set.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo(
            velletraPropKey: "Time",
            shaderMatKey: "Time",
            defaultValue: (double)0.100000f,
            metadata: new ScalarPropertyMetadata
            {
                Name = "Time",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear,
                    UiRangeMin = 0.0,
                    UiRangeMax = (double)1.000000f,
                    UiIncrement = null
                }
            }),
        };
    /// <summary>
    /// This list and the keyword and custom lists below are non-null but empty, so none of those
    /// property kinds are exposed.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
        };
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
        };
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
        };
    #endregion
}
