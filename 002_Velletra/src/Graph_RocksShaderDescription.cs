/*
 * Describes the "Shader Graphs/Graph_Rocks" shader through IShaderDescription. It returns a
 * constant render order and a Key equal to the shader graph name, and it exposes one list of
 * property info per material category. The constructor is the only place the lists are assigned.
 * It puts six entries in the texture list and leaves every other list empty. Callers can add to or
 * remove from these lists, but they cannot replace them.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Holo.HoloComponents;

public class Graph_RocksShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array has no effect here: any input, including null or an empty array, returns
    /// 2000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
	}
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
        
	}

    /// <summary>
    /// Each read yields the same literal, and Key reads it, so lookups by the static name and by an
    /// instance's Key line up.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/Graph_Rocks";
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
    /// Lists are built per instance, so edits to one instance's lists stay local to it.
    /// </summary>
    public Graph_RocksShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
        // All six entries use the same string for both leading arguments, a metadata Name matching
        // it, PropertyId.Empty, the Material category and Generic texture usage. The first three,
        // Rock, RockAO and RockNorm, are specific to this shader. The three unity_ entries match
        // those in the other shader descriptions.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Rock", "Rock", PropertyId.Empty, new LinkPropertyMetadata { Name = "Rock", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("RockAO", "RockAO", PropertyId.Empty, new LinkPropertyMetadata { Name = "RockAO", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("RockNorm", "RockNorm", PropertyId.Empty, new LinkPropertyMetadata { Name = "RockNorm", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
        };
        // The empty lists stand in for categories this shader lacks, and they keep every property
        // non-null for callers.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>();
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
