/*
 * Describes one glass shader graph as lists of editable material properties, each entry pairing a
 * display label, a shader key string, a default value and editing metadata whose Name repeats the
 * label. The constructor builds every list once. The render order is a fixed value, and the
 * keyword upgrade makes no changes. Key points at the static shader graph name.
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

public class GlassShaderShaderDescription : IShaderDescription
{
    /// <summary>
    /// These getter-only lists are assigned once in the constructor, and each holds one kind of
    /// property. Kinds this shader lacks get an empty list rather than null.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Ignores currKeywords and always returns 3000, so no keyword combination changes where this
    /// shader is ordered.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// Has an empty body, so the material component passed in keeps whatever keywords it already
    /// has.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Key and the static ShaderGraph_Name yield the same string, and the static form can be read
    /// without creating an instance.
    /// </summary>
    public string Key => ShaderGraph_Name;
    public static string ShaderGraph_Name => "Shader Graphs/GlassShader";
    
    public GlassShaderShaderDescription()
    {
        // Both tints edit alpha but not HDR. They default to alpha 0: tint A is white (1,1,1,0)
        // and tint B is black (0,0,0,0).
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new("Fresnel Tint A", "Fresnel_Tint_A", new Color4F(1f, 1f, 1f, 0f), new ColorPropertyMetadata
            {
                Name = "Fresnel Tint A", Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }),
            new("Fresnel Tint B", "Fresnel_Tint_B", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata
            {
                Name = "Fresnel Tint B", Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }),
        };

        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // All three texture slots start at PropertyId.Empty instead of a linked asset. They differ
        // only in the TextureContentType Usage each declares: MainTexture, Mask and Opacity.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new("TintTexture", "_TintTexture", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "TintTexture", Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.MainTexture
                    }
                }
            }),
            new("Combination", "_Combination", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Combination", Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.Mask
                    }
                }
            }),
            new("Opacity", "Opacity", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Opacity", Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.Opacity
                    }
                }
            }),
        };

        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // Smoothness defaults to 0 and Fresnel to 1, neither with a UI range. Opacity Multiplier
        // defaults to 0 and is the only scalar with a UI range, -1 to 1, so its default sits in
        // the middle of that range.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new("Smoothness", "Smoothness", 0, new ScalarPropertyMetadata
            {
                Name = "Smoothness", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericNumber }
            }),
            new("Opacity Multiplier", "Opacity_Multiplier", 0, new ScalarPropertyMetadata
            {
                Name = "Opacity Multiplier", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericNumber, UiRangeMin = -1, UiRangeMax = 1, }
            }),
            new("Fresnel", "Fresnel", 1, new ScalarPropertyMetadata
            {
                Name = "Fresnel", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericNumber }
            }),
        };

        // The boolean, keyword and custom lists stay empty, so this shader exposes none of those
        // property kinds.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {
        };

        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
        {
        };
        
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {
        };
    }
}
