/*
 * Describes the material properties of the Eyeball shader graph through the IShaderDescription
 * interface. The constructor fills fixed lists, one per property kind. Each entry pairs a display
 * name with the shader-side property key, a default value and editor metadata: two textures, five
 * free-float scalars and one boolean. The color, vector, UV, keyword and custom lists stay empty.
 * The render order is a constant, and no keyword upgrade is done.
 */
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

public class EyeballShaderDescription : IShaderDescription
{

    /// <summary>
    /// Returns 3000 for any keyword set, even an empty or null array, because currKeywords is never
    /// read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// Does nothing, so the component passed in is left as it was and no keywords are migrated for
    /// this shader.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static, so the name can be read without an instance; Key forwards to it, so the
    /// description's key always equals the shader graph name.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/Eyeball";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// These get-only properties are assigned once in the constructor, but the lists themselves can
    /// still be changed by anyone holding them.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public EyeballShaderDescription()
    {
        // Lists with no properties are empty rather than null, so callers can iterate every list
        // without a null check.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
        };

        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // Each texture's Usage limits which content can be linked to it: a cubemap for the
        // reflection and a 2D texture for the cutout. Both share the same PropertyId.Empty
        // argument.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Reflection Cube", "Cubemap_4696502E", PropertyId.Empty, new LinkPropertyMetadata
            {
                 Name = "Reflection Cube",
                 Category = WellKnownPropertyCategories.Material,
                 Edit = new LinkEditingMetadata
                 {
                     ContentType = new TextureContentType
                     {
                         Usage = TextureContentType.TextureType.Cubemap
                     }
                 }
             })
            , new TextureMatPropInfo("Reflection Cutout", "Texture2D_B16A872D", PropertyId.Empty, new LinkPropertyMetadata
            {
                 Name = "Reflection Cutout",
                 Category = WellKnownPropertyCategories.Material,
                 Edit = new LinkEditingMetadata
                 {
                     ContentType = new TextureContentType
                     {
                         Usage = TextureContentType.TextureType.Texture2D
                     }
                 }
             })
        };

        // Kept empty, so no UV transform values are exposed through this list.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // Every scalar is a FreeFloat with null UI range and increment, so the editor imposes no
        // bounds or step size. The defaults are 0.0 for Reflection Mult and for Offset X, Y and Z,
        // and 1.0 for Reflection Power.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Reflection Mult", "Vector1_15D64EC7", 0.0, new ScalarPropertyMetadata
             {
                 Name = "Reflection Mult",
                 Category = WellKnownPropertyCategories.Material,
                 Edit = new ScalarEditingMetadata
                 {
                     ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFloat,
                     UiRangeMin = null,
                     UiRangeMax = null,
                     UiIncrement = null
                 }
             })
            , new ScalarMatPropInfo("Reflection Power", "Vector1_EBE3D479", 1.0, new ScalarPropertyMetadata
             {
                 Name = "Reflection Power",
                 Category = WellKnownPropertyCategories.Material,
                 Edit = new ScalarEditingMetadata
                 {
                     ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFloat,
                     UiRangeMin = null,
                     UiRangeMax = null,
                     UiIncrement = null
                 }
             })
            , new ScalarMatPropInfo("Offset X", "Vector1_504A3C4F", 0.0, new ScalarPropertyMetadata
             {
                 Name = "Offset X",
                 Category = WellKnownPropertyCategories.Material,
                 Edit = new ScalarEditingMetadata
                 {
                     ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFloat,
                     UiRangeMin = null,
                     UiRangeMax = null,
                     UiIncrement = null
                 }
             })
            , new ScalarMatPropInfo("Offset Y", "Vector1_57624972", 0.0, new ScalarPropertyMetadata
             {
                 Name = "Offset Y",
                 Category = WellKnownPropertyCategories.Material,
                 Edit = new ScalarEditingMetadata
                 {
                     ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFloat,
                     UiRangeMin = null,
                     UiRangeMax = null,
                     UiIncrement = null
                 }
             })
            , new ScalarMatPropInfo("Offset Z", "Vector1_4933B11E", 0.0, new ScalarPropertyMetadata
             {
                 Name = "Offset Z",
                 Category = WellKnownPropertyCategories.Material,
                 Edit = new ScalarEditingMetadata
                 {
                     ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFloat,
                     UiRangeMin = null,
                     UiRangeMax = null,
                     UiIncrement = null
                 }
             })
        };

        // The single boolean defaults to false and carries an empty editing metadata object rather
        // than a null one.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {
            new BooleanMatPropInfo("Use Cutout", "Boolean_8DE6AFAF", false, new BooleanPropertyMetadata
             {
                 Name = "Use Cutout",
                 Category = WellKnownPropertyCategories.Material,
                 Edit = new BooleanEditingMetadata
                 {
                 }
             })
        };

        // No keyword properties, so this description maps no material settings to shader keywords.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
        {
        };

        // The custom list is built the same way as the others so it is never null.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>() { };
    }
}
