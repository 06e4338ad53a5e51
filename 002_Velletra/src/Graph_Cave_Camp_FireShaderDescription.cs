/*
 * Describes the camp-fire shader graph through IShaderDescription, with the same layout as the
 * cubemap description. It has a static graph name reused as Key, a constant render order, and
 * constructor-built lists. Only the texture list has entries. No scalar, boolean, colour, vector
 * or keyword parameters are exposed, so editing is limited to the textures.
 */
using Velletra.Base;
using Velletra.EngineConnector;
using Velletra.Comm.Content;
using System.Collections.Generic;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.VectorProp;

using UnityEngine;

using Velletra.Holo;
using Velletra.Holo.HoloComponents;

public class Graph_Cave_Camp_FireShaderDescription : IShaderDescription
{
    public static string ShaderGraph_Name => "Shader Graphs/Graph_Cave_Camp_Fire";

	/// <summary>
	/// currKeywords is ignored, so the result is 2000 for any input, including an empty array.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 2000;
	}

    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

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
    /// All eight lists are assigned here, so none is ever null. Seven of them stay empty.
    /// </summary>
    public Graph_Cave_Camp_FireShaderDescription()
    {
        this.ColorPropAndShaderKeys = new List<ColorMatPropInfo>();

        this.VectorPropAndShaderKeys = new List<VectorMatPropInfo>();

        // Five textures are declared. "Diffuse" maps to "_Diffuse" with a leading underscore.
        // "Normal" keeps its name and is the only entry tagged Normal usage; the rest are Default.
        // The unity_ lightmap and shadow-mask slots use the same string for both the display name
        // and the shader name.
        this.TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("Diffuse", "_Diffuse", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Diffuse", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
            new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Normal", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal } } }),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata() { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata() { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata() { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
        };

        this.UvPropAndShaderKeys = new List<VectorMatPropInfo>();

        // Unlike the cubemap graph, no intensity sliders or blend values are declared, so the
        // shader's numeric inputs keep whatever values the graph itself defines.
        this.ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>();

        this.BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();

        this.KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        this.CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
