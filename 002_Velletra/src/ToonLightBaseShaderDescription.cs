/*
 * Describes one toon-style shader to the material system: a fixed render order, an empty keyword
 * upgrade step, and typed lists that pair each editor-facing property name with a shader property
 * key, a default value and editing metadata. Colors, textures, texture UV transforms and scalars
 * are filled in, while the vector, boolean, keyword and custom lists are empty. The lists are
 * read-only auto-properties created once per instance, and each UV entry is tied to a texture by
 * sharing its shader key.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Holo.HoloComponents;
using Velletra.Holo;
using Velletra.Comm.Comm.LiveTypes;
using ColorProp = Velletra.Comm.Prop.ColorProp;
using LinkProp = Velletra.Comm.Prop.LinkProp;
using ScalarProp = Velletra.Comm.Prop.ScalarProp;
using VectorProp = Velletra.Comm.Prop.VectorProp;

/// <summary>
/// Holds no state beyond the property lists and the constant key, so separate instances describe
/// the same shader identically.
/// </summary>
public class ToonLightBaseShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keywords are never read, so null, empty or any other array gives the same order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // A constant order that does not depend on the material's keywords.
        return 2000;
    }
    /// <summary>
    /// Empty body: the component passed in is not read or changed, so materials using this shader
    /// keep their keywords as they are.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
    /// <summary>
    /// Static, so the shader name can be read without an instance.
    /// </summary>
    public static string ShaderGraph_Name => "Welneria/ToonLightBase";
    /// <summary>
    /// Returns the same string as ShaderGraph_Name, so the key matches across instances.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// In each entry the first string equals the metadata Name and the second is the shader-side
    /// key. The base color defaults to mid gray (0.5 per channel) and the outline to opaque black.
    /// Only SpecularColor allows HDR, so only it can be edited above 1, and all four edit alpha.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {
        new ColorMatPropInfo("Color", "_BaseColor", new Color4F(0.5f, 0.5f, 0.5f, 1f), new ColorProp.ColorPropertyMetadata()
        {
            Name = "Color",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorProp.ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }
        }),
        new ColorMatPropInfo("SpecularColor", "_SpecularColor", new Color4F(1f, 1f, 1f, 1f), new ColorProp.ColorPropertyMetadata()
        {
            Name = "SpecularColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorProp.ColorEditingMetadata() { AllowHdr = true, UsesAlpha = true }
        }),
        new ColorMatPropInfo("RimColor", "_RimColor", new Color4F(1f, 1f, 1f, 1f), new ColorProp.ColorPropertyMetadata()
        {
            Name = "RimColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorProp.ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }
        }),
        new ColorMatPropInfo("OutlineColor", "_OutlineColor", new Color4F(0f, 0f, 0f, 1f), new ColorProp.ColorPropertyMetadata()
        {
            Name = "OutlineColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorProp.ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }
        })
    };
    /// <summary>
    /// Empty: the only vector properties this shader exposes are the UV offset/scale entries, which
    /// are kept in UvPropAndShaderKeys.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// All three textures default to PropertyId.Empty, so a new material starts with no texture
    /// linked. Only the normal map is tagged with Normal usage; the base and occlusion maps are
    /// both tagged as Color.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        new TextureMatPropInfo("Texture", "_BaseMap", PropertyId.Empty, new LinkProp.LinkPropertyMetadata()
        {
            Name = "Texture",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkProp.LinkEditingMetadata() {ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color}}
        }),
        new TextureMatPropInfo("Normal Map", "_BumpMap", PropertyId.Empty, new LinkProp.LinkPropertyMetadata()
        {
            Name = "Normal Map",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkProp.LinkEditingMetadata() {ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal } }
        }),
        new TextureMatPropInfo("Occlusion Map", "_OcclusionMap", PropertyId.Empty, new LinkProp.LinkPropertyMetadata()
        {
            Name = "Occlusion Map",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkProp.LinkEditingMetadata() {ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color}}
        })
    };
    /// <summary>
    /// Each entry reuses the shader key of a texture above ("_BaseMap", "_BumpMap",
    /// "_OcclusionMap"), and its name is that texture's name plus "_Uvs". For example, "Normal Map"
    /// becomes "Normal Map_Uvs". All three entries build the same generator reference from the
    /// sanitized "_Uvs" path. They are marked Advanced and are read as offset/scale vectors.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
    {
        new VectorMatPropInfo("Texture_Uvs", "_BaseMap", new VectorProp.VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorProp.VectorPropertyMetadata() { Name = "Texture UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorProp.VectorEditingMetadata() { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.VectorOffsetScale }, Advanced = true }),
        new VectorMatPropInfo("Normal Map_Uvs", "_BumpMap", new VectorProp.VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorProp.VectorPropertyMetadata() { Name = "Normal Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorProp.VectorEditingMetadata() { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.VectorOffsetScale }, Advanced = true }),
        new VectorMatPropInfo("Occlusion Map_Uvs", "_OcclusionMap", new VectorProp.VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorProp.VectorPropertyMetadata() { Name = "Occlusion Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorProp.VectorEditingMetadata() { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.VectorOffsetScale }, Advanced = true })
    };
    /// <summary>
    /// The defaults with long decimal tails are the nearest float values of 0.04, 0.6, 0.65, 0.05,
    /// 0.4 and 0.15, written out as doubles. The UI range is 0 to 1 for every scalar except Normal
    /// Strength, which runs 0 to 2 with a default of 1. A null UiIncrement sets no step size.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new ScalarMatPropInfo("Normal Strength", "_BumpScale", 1.0, new ScalarProp.ScalarPropertyMetadata()
        {
            Name = "Normal Strength",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarProp.ScalarEditingMetadata { ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 2.0, UiIncrement = null  }
        }),
        new ScalarMatPropInfo("ShadowStep", "_ShadowStep", 0.5, new ScalarProp.ScalarPropertyMetadata()
        {
            Name = "ShadowStep",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarProp.ScalarEditingMetadata { ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null  }
        }),
        new ScalarMatPropInfo("ShadowStepSmooth", "_ShadowStepSmooth", 0.039999999105930328, new ScalarProp.ScalarPropertyMetadata()
        {
            Name = "ShadowStepSmooth",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarProp.ScalarEditingMetadata { ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null  }
        }),
        new ScalarMatPropInfo("SpecularStep", "_SpecularStep", 0.60000002384185791, new ScalarProp.ScalarPropertyMetadata()
        {
            Name = "SpecularStep",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarProp.ScalarEditingMetadata { ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null  }
        }),
        new ScalarMatPropInfo("SpecularStepSmooth", "_SpecularStepSmooth", 0.050000000745058063, new ScalarProp.ScalarPropertyMetadata()
        {
            Name = "SpecularStepSmooth",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarProp.ScalarEditingMetadata { ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null  }
        }),
        new ScalarMatPropInfo("RimStep", "_RimStep", 0.64999997615814209, new ScalarProp.ScalarPropertyMetadata()
        {
            Name = "RimStep",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarProp.ScalarEditingMetadata { ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null  }
        }),
        new ScalarMatPropInfo("RimStepSmooth", "_RimStepSmooth", 0.40000000596046448, new ScalarProp.ScalarPropertyMetadata()
        {
            Name = "RimStepSmooth",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarProp.ScalarEditingMetadata { ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null  }
        }),
        new ScalarMatPropInfo("OutlineWidth", "_OutlineWidth", 0.15000000596046448, new ScalarProp.ScalarPropertyMetadata()
        {
            Name = "OutlineWidth",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarProp.ScalarEditingMetadata { ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null  }
        })
    };
    /// <summary>
    /// Empty, so enumerating it yields no boolean toggles for this shader.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// Empty, so no keyword is exposed as a material property.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// Empty, so the shader has no custom property entries.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new()
    {
    };
}
