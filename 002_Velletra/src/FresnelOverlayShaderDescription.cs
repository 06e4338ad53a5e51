/*
 * Describes the FresnelOverlay shader graph in the same shape as the FresnelMultiply description:
 * a transparent render queue, a key equal to the graph path, and typed property lists. Its Color,
 * Fresnel Power and Fresnel Reverse entries use the same reference names and defaults as
 * FresnelMultiply. It has no offsets, alpha multiplier or Vector Space scalar.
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

public class FresnelOverlayShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns the Transparent queue (3000) for every keyword set, because currKeywords is not
    /// read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return (int)UnityEngine.Rendering.RenderQueue.Transparent;
    }
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
    public static string ShaderGraph_Name => "Shader Graphs/FresnelOverlay";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Defaults to white with zero alpha. The alpha is editable and HDR is off.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
        {
            new ColorMatPropInfo("Color", "Color_F7951E9C", new Color4F(1,1,1,0.000f),
                new ColorPropertyMetadata { Name = "Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true } })
        },
    };
    /// <summary>
    /// No vector, texture or UV properties are declared.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
    };
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };
    /// <summary>
    /// Fresnel Power is the only scalar. It is a float that defaults to 1, with no UI range or
    /// step.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
    {
        {
            new ScalarMatPropInfo("Fresnel Power", "Vector1_56D0EDC9", 1.00,
                new ScalarPropertyMetadata
                {
                    Name = "Fresnel Power", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
    };
    /// <summary>
    /// The boolean Fresnel Reverse starts false. The keyword and custom lists below stay empty.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
        {
            new BooleanMatPropInfo("Fresnel Reverse", "Boolean_E08AA6FB", false,
                new BooleanPropertyMetadata
                {
                    Name = "Fresnel Reverse", Category = WellKnownPropertyCategories.Material,
                    Edit = new BooleanEditingMetadata { }
                })
        },
    };
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };
}
