/*
 * Describes one shader graph to the material system: a fixed key and shader name, a constant
 * render order, and lists that pair each editor-facing property name with the shader's internal
 * property name, a default value and editing metadata. The constructor builds all eight lists once
 * per instance. Only the color, texture and scalar lists hold entries; the rest are created empty
 * so callers can walk every category without null checks.
 */
using System.Collections.Generic;
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

public class Emissive_blink_trans_shaShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns the same value for every input, so currKeywords is never read and may be empty or
    /// null.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }


    /// <summary>
    /// Static, so all instances share it, and Key returns it so a lookup by key and a lookup by
    /// shader graph name resolve to the same string.
    /// </summary>
    public static string ShaderGraph_Name { get; } = "Shader Graphs/Emissive_blink_trans_sha";
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// These list properties are get-only and set only in the constructor, so each reference is
    /// fixed per instance, though list contents can still be changed by whoever holds them.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public Emissive_blink_trans_shaShaderDescription()
    {
        // The one color property's default is given as four components; alpha is editable and HDR
        // values are turned off in its editor.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo("Color", "_Color", new Color4F(1,0,0,0),
                new ColorPropertyMetadata
                {
                    Name = "Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata
                    {
                        UsesAlpha = true,
                        AllowHdr = false
                    }
                })
        };

        // Left empty rather than null, like the other empty categories below, so enumeration is
        // always safe.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // The texture default is PropertyId.Empty, so no texture is linked until one is assigned,
        // and the link editor only offers content whose texture usage is Albedo.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Albedo", "Texture2D_4D03C2A7", PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "Albedo",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo }
                    }
                })
        };

        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // Defaults are 1, 10, 4 and 1 in list order; only Reverse Light sets a UI range, 0 to 1,
        // and the others leave their range unset.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Albedo Multiplier", "Vector1_A4FE606A", 1,
                new ScalarPropertyMetadata
                {
                    Name = "Albedo Multiplier",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value,
                    }
                }),
            new ScalarMatPropInfo("Light speed", "Vector1_AA6DE798", 10,
                new ScalarPropertyMetadata
                {
                     Name = "Light speed",
                     Category = WellKnownPropertyCategories.Material,
                     Edit = new ScalarEditingMetadata
                     {
                         ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value,
                     }
                 }),
            new ScalarMatPropInfo("Light Frequency", "Light_Frequency", 4,
                new ScalarPropertyMetadata
                {
                    Name = "Light Frequency",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value,
                    }
                }),
            new ScalarMatPropInfo("Reverse Light", "Reverse_Light", 1,
                new ScalarPropertyMetadata
                {
                    Name = "Reverse Light",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value,
                        UiRangeMin = 0,
                        UiRangeMax = 1
                    }
                })
        };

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
