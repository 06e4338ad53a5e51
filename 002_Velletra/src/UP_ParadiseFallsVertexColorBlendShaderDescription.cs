/*
 * Describes one shader graph to the Velletra material system as a set of typed property lists,
 * where each entry pairs a user-facing name with a shader-side name, a default value and editing
 * metadata. The constructor fills all eight lists once, and the get-only properties then hand the
 * same list objects to every caller; the class holds no other state. The populated lists follow a
 * four-channel pattern, R, G, B and A: each channel has a tint color, a color texture, a normal
 * texture, an MRA texture and five scalars. Four further textures sit outside that pattern. The
 * remaining members return a fixed render order and leave the component they receive untouched.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Holo.HoloComponents;

/// <summary>
/// This class maps one Shader Graph onto Velletra material properties. In each entry, the first
/// string is the name users see and sync, and the second is the property name inside the shader.
/// The second string must match the shader's exact spelling, including the leading underscore, or
/// the value is never applied. That includes the "Tilling" spelling used in the scalar keys.
/// </summary>
public class UP_ParadiseFallsVertexColorBlendShaderDescription : IShaderDescription
{
    /// <summary>
    /// The result does not depend on currKeywords, because the body returns a literal. Every call,
    /// including one with a null or empty array, gets 2000. Making keywords affect the order would
    /// mean adding that logic here.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// The body is empty, so the component passed in, null included, is left exactly as it was, and
    /// nothing is thrown from here.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
    /// <summary>
    /// Static, so the graph name can be read without creating an instance. Key below returns this
    /// same string, so editing it here changes both.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/UP_Paradise Falls VertexColorBlend";
    /// <summary>
    /// Key forwards to ShaderGraph_Name on every read instead of storing its own copy, so the two
    /// values cannot drift apart.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// These eight get-only properties are assigned only in the constructor, so each list reference
    /// stays fixed for the life of the instance. The lists are still ordinary List&lt;T&gt;
    /// objects, so any holder can add or remove entries, and every other reader of this instance
    /// sees those changes.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    /// <summary>
    /// Uses the same VectorMatPropInfo element type as VectorPropAndShaderKeys but is kept as a
    /// separate list.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Builds every list in full. After the constructor returns, none of the eight properties is
    /// null, including the empty ones. In every entry, the display name is repeated as the Name in
    /// its metadata, so renaming an entry means changing both strings.
    /// </summary>
    public UP_ParadiseFallsVertexColorBlendShaderDescription()
    {
        // Four tint colors, one per channel. Each defaults to Color4F(1, 1, 1, 0): full value in
        // the three color components and zero in the fourth. The metadata turns alpha editing on
        // and leaves HDR off, so the fourth component is editable even though it starts at zero.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo("Color_Set_R", "_Color_Set_R", new Color4F(1.000000f, 1.000000f, 1.000000f, 0.000000f), new ColorPropertyMetadata{ Name = "Color_Set_R", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata{ AllowHdr = false, UsesAlpha = true }}),
            new ColorMatPropInfo("Color_Set_G", "_Color_Set_G", new Color4F(1.000000f, 1.000000f, 1.000000f, 0.000000f), new ColorPropertyMetadata{ Name = "Color_Set_G", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata{ AllowHdr = false, UsesAlpha = true }}),
            new ColorMatPropInfo("Color_Set_B", "_Color_Set_B", new Color4F(1.000000f, 1.000000f, 1.000000f, 0.000000f), new ColorPropertyMetadata{ Name = "Color_Set_B", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata{ AllowHdr = false, UsesAlpha = true }}),
            new ColorMatPropInfo("Color_Set_A", "_Color_Set_A", new Color4F(1.000000f, 1.000000f, 1.000000f, 0.000000f), new ColorPropertyMetadata{ Name = "Color_Set_A", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata{ AllowHdr = false, UsesAlpha = true }}),
        };
        // Set to an empty list rather than left null, so code that loops over it simply does
        // nothing instead of failing. The same holds for the other empty lists below.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo> { };
        // Sixteen texture slots. Each channel gets three, in the order color, normal, MRA, giving
        // twelve; four more follow whose display and shader names are the same string with no
        // underscore prefix. Every slot starts at PropertyId.Empty, so no texture is linked until
        // one is assigned. The Usage tag is the only other difference between entries: the five
        // normal entries use TextureType.Normal, and the other eleven, including the MRA maps, use
        // TextureType.Color.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Color_R", "_Color_R", PropertyId.Empty, new LinkPropertyMetadata { Name = "Color_R", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("Normal_R", "_Normal_R", PropertyId.Empty, new LinkPropertyMetadata { Name = "Normal_R", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Normal }}}),
            new TextureMatPropInfo("MRA_R", "_MRA_R", PropertyId.Empty, new LinkPropertyMetadata { Name = "MRA_R", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("Color_G", "_Color_G", PropertyId.Empty, new LinkPropertyMetadata { Name = "Color_G", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("Normal_G", "_Normal_G", PropertyId.Empty, new LinkPropertyMetadata { Name = "Normal_G", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Normal }}}),
            new TextureMatPropInfo("MRA_G", "_MRA_G", PropertyId.Empty, new LinkPropertyMetadata { Name = "MRA_G", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("Color_B", "_Color_B", PropertyId.Empty, new LinkPropertyMetadata { Name = "Color_B", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("Normal_B", "_Normal_B", PropertyId.Empty, new LinkPropertyMetadata { Name = "Normal_B", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Normal }}}),
            new TextureMatPropInfo("MRA_B", "_MRA_B", PropertyId.Empty, new LinkPropertyMetadata { Name = "MRA_B", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("Color_A", "_Color_A", PropertyId.Empty, new LinkPropertyMetadata { Name = "Color_A", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("Normal_A", "_Normal_A", PropertyId.Empty, new LinkPropertyMetadata { Name = "Normal_A", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Normal }}}),
            new TextureMatPropInfo("MRA_A", "_MRA_A", PropertyId.Empty, new LinkPropertyMetadata { Name = "MRA_A", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata { Name = "Normal", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Normal }}}),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Color }}}),
        };
        // Like VectorPropAndShaderKeys, this list is empty, so the shader has no entries in it.
        UvPropAndShaderKeys = new List<VectorMatPropInfo> { };
        // Twenty scalars, five per channel in the same order: UV tiling, normal intensity,
        // metallic, roughness and AO. Each channel's defaults are 1.0, 1.0, 0.0, 0.5 and 1.0
        // respectively, so all four channels start out identical. UiRangeMin, UiRangeMax and
        // UiIncrement are all null, so the metadata sets no bounds or step, and nothing in this
        // class limits the values to a range.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("UV_Tilling_R", "_UV_Tilling_R", 1.0, new ScalarPropertyMetadata{ Name="UV_Tilling_R", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Normal_Intensity_R", "_Normal_Intensity_R", 1.0, new ScalarPropertyMetadata{ Name="Normal_Intensity_R", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Metallic_Intensity_R", "_Metallic_Intensity_R", 0.0, new ScalarPropertyMetadata{ Name="Metallic_Intensity_R", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Roughness_Intensity_R", "_Roughness_Intensity_R", 0.5, new ScalarPropertyMetadata{ Name="Roughness_Intensity_R", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("AO_Intensity_R", "_AO_Intensity_R", 1.0, new ScalarPropertyMetadata{ Name="AO_Intensity_R", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("UV_Tilling_G", "_UV_Tilling_G", 1.0, new ScalarPropertyMetadata{ Name="UV_Tilling_G", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Normal_Intensity_G", "_Normal_Intensity_G", 1.0, new ScalarPropertyMetadata{ Name="Normal_Intensity_G", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Metallic_Intensity_G", "_Metallic_Intensity_G", 0.0, new ScalarPropertyMetadata{ Name="Metallic_Intensity_G", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Roughness_Intensity_G", "_Roughness_Intensity_G", 0.5, new ScalarPropertyMetadata{ Name="Roughness_Intensity_G", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("AO_Intensity_G", "_AO_Intensity_G", 1.0, new ScalarPropertyMetadata{ Name="AO_Intensity_G", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("UV_Tilling_B", "_UV_Tilling_B", 1.0, new ScalarPropertyMetadata{ Name="UV_Tilling_B", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Normal_Intensity_B", "_Normal_Intensity_B", 1.0, new ScalarPropertyMetadata{ Name="Normal_Intensity_B", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Metallic_Intensity_B", "_Metallic_Intensity_B", 0.0, new ScalarPropertyMetadata{ Name="Metallic_Intensity_B", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Roughness_Intensity_B", "_Roughness_Intensity_B", 0.5, new ScalarPropertyMetadata{ Name="Roughness_Intensity_B", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("AO_Intensity_B", "_AO_Intensity_B", 1.0, new ScalarPropertyMetadata{ Name="AO_Intensity_B", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("UV_Tilling_A", "_UV_Tilling_A", 1.0, new ScalarPropertyMetadata{ Name="UV_Tilling_A", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Normal_Intensity_A", "_Normal_Intensity_A", 1.0, new ScalarPropertyMetadata{ Name="Normal_Intensity_A", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Metallic_Intensity_A", "_Metallic_Intensity_A", 0.0, new ScalarPropertyMetadata{ Name="Metallic_Intensity_A", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Roughness_Intensity_A", "_Roughness_Intensity_A", 0.5, new ScalarPropertyMetadata{ Name="Roughness_Intensity_A", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("AO_Intensity_A", "_AO_Intensity_A", 1.0, new ScalarPropertyMetadata{ Name="AO_Intensity_A", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        };
        // No boolean properties are described for this shader.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo> { };
        // With no keyword entries, this class maps nothing onto shader keywords, and
        // CalculateRenderOrder ignores any keywords it is given anyway.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo> { };
        // Custom entries are empty too, so every value this description maps goes through the
        // color, texture and scalar lists above.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo> { };
    }
}
