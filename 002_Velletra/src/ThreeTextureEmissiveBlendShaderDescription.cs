/*
 * Declares one shader's editable material properties as typed lists, each entry pairing a display
 * name, a shader property name, a default value and editor metadata. The constructor fills all
 * eight lists once, and callers read them through the IShaderDescription members. Render order is
 * a fixed value whatever keywords are active. Keyword upgrading leaves the material component
 * untouched.
 */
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
using System.Collections.Generic;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

/// <summary>
/// Describes the "Custom/ThreeTextureEmissiveBlend" shader to Velletra. The display names, shader
/// property names and defaults listed here are the synchronized material properties for that
/// shader, so a shader property name that changes in the shader must change here too.
/// </summary>
public class ThreeTextureEmissiveBlendShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is ignored, so every keyword combination gets the same order, and a null
    /// or empty array is accepted.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // Changing this constant changes the order for every material that uses this description.
        return 2000;
    }

    /// <summary>
    /// The body is empty, so the component passed in is returned to the caller unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

    /// <summary>
    /// Being static, the shader name can be read without building an instance.
    /// </summary>
    public static string ShaderGraph_Name => @"Custom/ThreeTextureEmissiveBlend";
    /// <summary>
    /// Key returns the same string as ShaderGraph_Name, so renaming the shader changes both at
    /// once.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Every list has a private setter and is assigned only in the constructor, so each one is
    /// non-null once an instance exists.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; private set; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; private set; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; private set; }
    /// <summary>
    /// Each UV entry reuses its texture's shader name (for example "_MainTex1") and adds a "_Uvs"
    /// vector generator, which links a scale-offset vector to that texture. These entries are
    /// marked Advanced.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; private set; }
    /// <summary>
    /// The blend factors default to 0.5 with an editor range of 0 to 1. Emission intensity defaults
    /// to 1 with a range of 0 to 5. These ranges are editor metadata only; nothing here clamps the
    /// values.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; private set; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; private set; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; private set; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; private set; }

    /// <summary>
    /// Each instance builds its own lists, so editing one description's lists does not affect
    /// another's. The emission color starts as opaque white (1,1,1,1), uses alpha and disallows
    /// HDR. The three textures start as PropertyId.Empty and accept pipeline-input textures.
    /// </summary>
    public ThreeTextureEmissiveBlendShaderDescription()
    {
        // Colors
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
    {
        new("Emission Color", "_EmissionColor", new Color4F(1, 1, 1, 1),
            new ColorPropertyMetadata
            {
                Name = "Emission Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }
            })
    };

        // No direct vector props (UV offsets live in UvPropAndShaderKeys)
        VectorPropAndShaderKeys = new();

        // Textures
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
    {
        new("Texture 1", "_MainTex1", PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "Texture 1",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.PipelineInput } }
            }),
        new("Texture 2", "_MainTex2", PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "Texture 2",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.PipelineInput } }
            }),
        new("Texture 3", "_MainTex3", PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "Texture 3",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.PipelineInput } }
            })
    };

        // UV Offsets
        UvPropAndShaderKeys = new List<VectorMatPropInfo>
    {
        new("Texture 1_Uvs", "_MainTex1",
            new VectorGeneratorRef(new PropertyId("_Uvs")),
            new VectorPropertyMetadata
            {
                Name = "Texture 1 UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.TextureScaleOffset },
                Advanced = true
            }),
        new("Texture 2_Uvs", "_MainTex2",
            new VectorGeneratorRef(new PropertyId("_Uvs")),
            new VectorPropertyMetadata
            {
                Name = "Texture 2 UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.TextureScaleOffset },
                Advanced = true
            }),
        new("Texture 3_Uvs", "_MainTex3",
            new VectorGeneratorRef(new PropertyId("_Uvs")),
            new VectorPropertyMetadata
            {
                Name = "Texture 3 UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.TextureScaleOffset },
                Advanced = true
            })
    };

        // Scalars: Blend factors & Intensity
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
    {
        new("Blend Factor 1", "_Blend1", 0.5, new ScalarPropertyMetadata
        {
            Name = "Blend Factor 1",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null }
        }),
        new("Blend Factor 2", "_Blend2", 0.5, new ScalarPropertyMetadata
        {
            Name = "Blend Factor 2",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null }
        }),
        new("Emission Intensity", "_EmissionIntensity", 1, new ScalarPropertyMetadata
        {
            Name = "Emission Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic, UiRangeMin = 0, UiRangeMax = 5, UiIncrement = null }
        })
    };

        // These three lists are empty rather than null, so this shader has no boolean, keyword or
        // custom properties to synchronize.
        BooleanPropAndShaderKeys = new();
        KeywordPropAndShaderKeys = new();
        CustomPropAndShaderKeys = new();
    }
}
