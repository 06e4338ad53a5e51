/*
 * Describes the shader named "Unlit/StencilBlack" through IShaderDescription, with a fixed render
 * order and a key equal to that name. The constructor fills one vector entry, a colour-interpreted
 * Shadow Gradient, and one scalar, Shadow Intensity. The other six lists stay empty, and keyword
 * upgrading does nothing.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using ScalarProp = Velletra.Comm.Prop.ScalarProp;
using VectorProp = Velletra.Comm.Prop.VectorProp;

public class StencilBlackShaderDescription : IShaderDescription
{
    /// <summary>
    /// The expression is the compile-time constant 3005 and does not depend on currKeywords. The
    /// array is never read, so a null argument gives the same result.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000 + 5;
    }

    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Key forwards to this property, so the two values cannot differ.
    /// </summary>
    public static string ShaderGraph_Name => "Unlit/StencilBlack";

    public string Key => ShaderGraph_Name;

    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public StencilBlackShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>() { };

        // VectorInterpretationEnum.Color marks the Float4 default (0, 1, 0, 1) as a colour value
        // rather than a plain four-component vector.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
        {
            new VectorMatPropInfo("Shadow Gradient", "_ShadowGradient",
                new Float4(0f, 1f, 0f, 1f),
                new VectorProp.VectorPropertyMetadata 
                {
                    Name = "Shadow Gradient", Category = WellKnownPropertyCategories.Material,
                    Edit = new VectorProp.VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Color, }
                })
        };

        TexturePropAndShaderKeys = new List<TextureMatPropInfo>() { };

        UvPropAndShaderKeys = new List<VectorMatPropInfo>() { };

        // The default of 0.5 sits in the middle of its 0 to 1 editor range.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo("Shadow Intensity", "_ShadowIntensity", 0.5,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "Shadow Intensity", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0, UiRangeMax = 1,}
                })
        };

        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>() { };

        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
        {
        };

        CustomPropAndShaderKeys = new List<CustomMatPropInfo>() { };
    }
}
