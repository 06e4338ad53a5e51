/*
 * Describes the "Stepico/Particles/Fire" shader to the material system as data. The constructor
 * fills typed lists, and each entry pairs an entry name with the shader's own property key, a
 * default value and editing metadata such as category, UI range and texture usage. The description
 * is found by Key, and its render order is a fixed constant. It declares two textures, each with a
 * UV offset entry that points back at that texture's shader key, plus seven scalars, five of which
 * carry HARDWARE_ keys for render state. The color, vector, boolean, keyword and custom lists are
 * created empty.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Base.Math;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;

/// <summary>
/// Holds no state beyond the lists set in the constructor, so every instance describes the shader
/// identically.
/// </summary>
public class FireShaderDescription : IShaderDescription
{
    /// <summary>
    /// Never reads currKeywords, so any keyword set, whether empty or null, yields 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 3000; }
    /// <summary>
    /// The body is empty, so the component passed in is left as it is.
    /// </summary>
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma) { }

    /// <summary>
    /// Static, so the shader name can be read without an instance; Key returns this same string.
    /// </summary>
    public static string ShaderGraph_Name => "Stepico/Particles/Fire";
    
    /// <summary>
    /// Returns ShaderGraph_Name, so renaming the shader means changing only that one string.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each list is get-only and assigned once in the constructor, so none is null afterwards even
    /// when it has no entries; the list contents themselves stay mutable.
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
    /// In each entry the first argument names the entry, the second is the shader's property key,
    /// the third is the default and the last is editor metadata. For textures and scalars the entry
    /// name equals the metadata Name; the UV entries differ.
    /// </summary>
    public FireShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
        // Both textures default to PropertyId.Empty, so no texture is linked until one is
        // assigned. Both are tagged with Albedo usage, the color ramp included.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo(
                "Texture",
                "_MainTex",
                PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Texture",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo }
                    }
                }),
            new TextureMatPropInfo(
                "Color Ramp Texture",
                "_ColorRampTex",
                PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Color Ramp Texture",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo }
                    }
                }),
            };
        // Each UV entry refers to a texture through that texture's shader key (_MainTex or
        // _ColorRampTex) and draws its value from the same "_Uvs" generator reference; both are
        // flagged Advanced. Changing a texture key above therefore needs the matching UV entry
        // changed too.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>
            {
                new VectorMatPropInfo(
                    "Texture_Uvs",
                    "_MainTex",
                    new VectorGeneratorRef(new PropertyId("_Uvs")),
                    new VectorPropertyMetadata()
                    {
                        Name = "Texture UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv },
                        Advanced = true
                    }),
                new VectorMatPropInfo(
                    "Color Ramp Texture_Uvs",
                    "_ColorRampTex",
                    new VectorGeneratorRef(new PropertyId("_Uvs")),
                    new VectorPropertyMetadata()
                    {
                        Name = "Color Ramp Texture UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv },
                        Advanced = true
                    })
                    
            };
        // Opacity defaults to 1 with a UI range of 0 to 1, while every other scalar leaves range
        // and increment null. The HARDWARE_ entries hold render state as plain numbers: cull 0,
        // blend source 5, blend destination 10, depth write 0 and depth test 4, all with the
        // unknown scalar interpretation.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo(
                "Opacity",
                "_Opacity",
                1.0000000000000000,
                new ScalarPropertyMetadata()
                {
                    Name = "Opacity",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ValueUnknown, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null },
                }),
            new ScalarMatPropInfo(
                "Intencity",
                "_Intensity",
                1.0000000000000000,
                new ScalarPropertyMetadata()
                {
                    Name = "Intencity",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ValueUnknown, UiRangeMin = null, UiRangeMax = null, UiIncrement = null },
                }),
            new ScalarMatPropInfo(
                "Cull faces",
                "HARDWARE_CullMode",
                0.0,
                new ScalarPropertyMetadata()
                {
                    Name = "Cull faces",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ValueUnknown, UiRangeMin = null, UiRangeMax = null, UiIncrement = null },
                }),
            new ScalarMatPropInfo(
                "Blend Source",
                "HARDWARE_BlendSrc",
                5.0,
                new ScalarPropertyMetadata()
                {
                    Name = "Blend Source",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ValueUnknown, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                }),
            new ScalarMatPropInfo(
                "Blend Destination",
                "HARDWARE_BlendDst",
                10.0,
                new ScalarPropertyMetadata()
                {
                    Name = "Blend Destination",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ValueUnknown, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                }),
            new ScalarMatPropInfo(
                "Depth write",
                "HARDWARE_ZWrite",
                0.0,
                new ScalarPropertyMetadata()
                {
                    Name = "Depth write",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ValueUnknown, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                }),
            new ScalarMatPropInfo(
                "Depth test",
                "HARDWARE_ZTest",
                4.0,
                new ScalarPropertyMetadata()
                {
                    Name = "Depth test",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ValueUnknown, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        };
        // These lists are assigned even though they are empty, so no property returns null.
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
