/*
 * Describes the "Shader Graphs/Graph_Ground_Rock" shader to code that works through
 * IShaderDescription. It gives a fixed render order, a Key taken from the shader graph name, and a
 * separate list for each material property category. Only the texture category is populated, with
 * six entries built in the constructor. All other category lists are created empty. The get-only
 * properties keep each list reference fixed after construction, but the list contents stay
 * mutable.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Holo.HoloComponents;

public class Graph_Ground_RockShaderDescription : IShaderDescription
{
    /// <summary>
    /// currKeywords is not consulted, so the result is 2000 for any input, whether the array is
    /// empty, null or full.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
	}
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
        
	}

    /// <summary>
    /// Key returns this same literal, so the static name and an instance's Key always agree.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/Graph_Ground_Rock";
    public string Key => ShaderGraph_Name;
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    /// <summary>
    /// Every call creates fresh lists, so instances share no list objects.
    /// </summary>
    public Graph_Ground_RockShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
        // Each entry's metadata Name copies its first string, and its category is Material. The
        // second string differs only for Diffuse, which maps to "_Diffuse"; Gloss, Normal and the
        // unity_ entries reuse their first string. Normal is the only entry with the Normal
        // texture usage, and the other five use Generic. Compared with the cave ground
        // description, this list adds Gloss between Diffuse and Normal.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Diffuse", "_Diffuse", PropertyId.Empty, new LinkPropertyMetadata { Name = "Diffuse", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("Gloss", "Gloss", PropertyId.Empty, new LinkPropertyMetadata { Name = "Gloss", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata { Name = "Normal", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Normal}} }),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
        };
        // The unused categories are given empty lists instead of null, so anything iterating all
        // categories can do so without guarding each one.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>();
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
