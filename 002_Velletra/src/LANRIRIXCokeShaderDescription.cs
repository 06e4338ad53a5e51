/*
 * Describes one shader graph, named by the static ShaderGraph_Name string, to consumers of
 * IShaderDescription. Key returns that same string, and the property lists say which material
 * inputs the graph exposes. Only the color, texture and scalar lists have entries: one color, four
 * textures and one scalar, all in the Material category. CalculateRenderOrder returns a constant
 * and UpgradeOldShaderKeywords changes nothing, so call order does not matter and no state is
 * shared beyond the lists each instance builds.
 */
using System.Collections.Generic;

using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

using UnityEngine;



/***************************************************************
* THIS FILE WAS AUTO-GENERATED. * YOUR MANUAL CHANGES WILL BE * OVERWRITTEN UPON REGENERATION.
***************************************************************/



public class LANRIRIXCokeShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores currKeywords, so the result is 3000 whether the array is empty, null or full. 3000
    /// is the value Unity uses for its Transparent render queue.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// The body is empty, so the component passed in is neither read nor changed, and a null
    /// argument raises no error.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/LANRIRIX-Coke";
    /// <summary>
    /// Key and ShaderGraph_Name return the same literal, so a lookup by Key must use the full path,
    /// including the text before the slash.
    /// </summary>
    public string Key => ShaderGraph_Name;




    /// <summary>
    /// The default color is red 0.627451 (160/255), green 0.1372549 (35/255), blue 0 and alpha 0.
    /// Property initializers run per instance, so each instance gets its own list; the property has
    /// no setter, but the list can still be changed in place.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new ColorMatPropInfo("MainColor", "_MainColor", new Color4F(0.627451f,0.1372549f,0,0), new ColorPropertyMetadata
        {
            Name = "MainColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true,
            },
        }),
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// Four entries, each with PropertyId.Empty and Linear usage. For bubble_texture, the second
    /// string is the first with a leading underscore. Texture2D maps to a different, longer key, so
    /// one name cannot be derived from the other.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("bubble_texture", "_bubble_texture", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "bubble_texture",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Linear,
                },
            },
        }),
        new TextureMatPropInfo("Texture2D", "_Texture2DAsset_0990942046a78481b622a61c728e6b38_Out_0", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Texture2D",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Linear,
                },
            },
        }),
        new TextureMatPropInfo("Texture2DAsset_bce96fb37cd3d985bd545d626b3ba3fd_Out_0", "_Texture2DAsset_bce96fb37cd3d985bd545d626b3ba3fd_Out_0", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Texture2DAsset_bce96fb37cd3d985bd545d626b3ba3fd_Out_0",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Linear,
                },
            },
        }),
        new TextureMatPropInfo("Texture2DAsset_f95c410be00d9a8b879e5c225d17ed1b_Out_0", "_Texture2DAsset_f95c410be00d9a8b879e5c225d17ed1b_Out_0", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Texture2DAsset_f95c410be00d9a8b879e5c225d17ed1b_Out_0",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Linear,
                },
            },
        }),
    };

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// OverallBrightness defaults to 5, and its UI minimum, maximum and increment are all null, so
    /// the metadata sets no bounds on it.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo("OverallBrightness", "_OverallBrightness", 5, new ScalarPropertyMetadata
        {
            Name = "OverallBrightness",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
    };

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
}
