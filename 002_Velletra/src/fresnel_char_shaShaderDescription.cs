/*
 * Describes the fresnel_char_sha shader graph: a transparent render queue, a key equal to the
 * graph path, and the colour, vector and scalar properties a material can set. Most reference
 * names here are the display name with spaces replaced by underscores and an underscore prefix.
 * Relocate is the exception and is used unchanged. Compared with the FresnelMultiply and
 * FresnelOverlay descriptions, this one adds a vector property and declares no boolean.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;
using UnityEngine;

public class fresnel_char_shaShaderDescription : IShaderDescription
{
    /// <summary>
    /// Always returns the Transparent queue (3000), because currKeywords is ignored.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return (int)UnityEngine.Rendering.RenderQueue.Transparent;
    }
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
    public static string ShaderGraph_Name => "Shader Graphs/fresnel_char_sha";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// The default colour is a fully opaque tint with alpha 1. HDR is allowed here, unlike the two
    /// other Fresnel descriptions.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
        {
            new ColorMatPropInfo("Color", "_Color", new Color4F(0.7476007f,1,0.4496855f,1),
                new ColorPropertyMetadata { Name = "Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = true, UsesAlpha = true } })
        },
    };
    /// <summary>
    /// Relocate is a four-component vector that defaults to all zeros and is marked for Vector
    /// interpretation. Its display name and reference name are identical.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
        {
            new VectorMatPropInfo("Relocate", "Relocate", new Float4(0,0,0,0),
                new VectorPropertyMetadata { Name = "Relocate", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Vector } })
        },
    };
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
    };
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };
    /// <summary>
    /// Four float scalars with no UI range or step. The defaults mix literal types: 1.08f and
    /// 17.84f are float, 224 is an int and 1.00 is a double. Brightness at 224 is far larger than
    /// the other defaults, so check it before rescaling.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
    {
        {
            new ScalarMatPropInfo("Fresnel Power", "_Fresnel_Power", 1.08f,
                new ScalarPropertyMetadata
                {
                    Name = "Fresnel Power", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
        {
            new ScalarMatPropInfo("Soft Edge Border", "_Soft_Edge_Border", 17.84f,
                new ScalarPropertyMetadata
                {
                    Name = "Soft Edge Border", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
        {
            new ScalarMatPropInfo("Brightness", "_Brightness", 224,
                new ScalarPropertyMetadata
                {
                    Name = "Brightness", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
        {
            new ScalarMatPropInfo("Scale", "_Scale", 1.00,
                new ScalarPropertyMetadata
                {
                    Name = "Scale", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
    };
    /// <summary>
    /// No boolean, keyword or custom properties are declared.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
    };
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };
}
