/*
 * Describes the "Shader Graphs/Graph_Cave_Ground" shader through the IShaderDescription members: a
 * fixed render order, a Key equal to the shader graph name, and one list per property category.
 * The constructor fills each list once. Only the texture list gets entries, five of them, and
 * every other category stays empty. The properties are get-only, so the list objects can't be
 * swapped out, though their contents can still be changed.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Holo.HoloComponents;

public class Graph_Cave_GroundShaderDescription : IShaderDescription
{
    /// <summary>
    /// Never reads currKeywords, so every keyword combination gives the same 2000, including an
    /// empty or null array.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
	}
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
        
	}

    /// <summary>
    /// This is expression-bodied, so each read returns the same literal. Key forwards to it, which
    /// lets callers match a description by the static name without creating an instance.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/Graph_Cave_Ground";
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
    /// Each instance builds its own lists, so changing one description's lists does not affect
    /// another's.
    /// </summary>
    public Graph_Cave_GroundShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
        // Every entry passes PropertyId.Empty and metadata in the Material category, and the
        // metadata Name repeats the first string. Only Diffuse has a different second string
        // ("_Diffuse"). Only Normal uses the Normal texture usage; the rest are Generic. The three
        // unity_ entries are declared exactly like the two textures before them.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Diffuse", "_Diffuse", PropertyId.Empty, new LinkPropertyMetadata { Name = "Diffuse", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata { Name = "Normal", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Normal}} }),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new Velletra.Comm.Content.TextureContentType { Usage = Velletra.Comm.Content.TextureContentType.TextureType.Generic}} }),
        };
        // These categories get empty lists rather than null, so callers can enumerate them without
        // a null check.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>();
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
