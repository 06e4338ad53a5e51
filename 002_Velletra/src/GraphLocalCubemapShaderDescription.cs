/*
 * Describes one shader graph to the Velletra material system by implementing IShaderDescription.
 * The constructor fills typed lists, and each entry pairs an editor-facing display name with the
 * shader property it drives, plus a default value and editing metadata. Key returns the same
 * string as the static ShaderGraph_Name, so the instance key and the static name always agree. The
 * render order is a fixed value whatever keywords are passed. All list properties are get-only and
 * assigned once in the constructor, so they are ready as soon as the object exists.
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

public class GraphLocalCubemapShaderDescription : IShaderDescription
{
    /// <summary>
    /// Expression-bodied, so each read returns the same literal. Key forwards to it, so changing
    /// this string changes the instance key as well.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/GraphLocalCubemap";

	/// <summary>
	/// Returns a constant. currKeywords is never read, so every keyword combination gives 2000,
	/// including an empty or null array.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 2000;
	}

    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

    /// <summary>
    /// Mirrors ShaderGraph_Name rather than storing a separate copy that could drift.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// The eight lists below are get-only auto-properties, so only the constructor can assign them.
    /// The List objects themselves can still be changed by any caller holding the reference.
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
    /// Every list is created here, including the categories this shader does not use, so no
    /// property is ever null after construction. An empty list simply contributes no properties.
    /// </summary>
    public GraphLocalCubemapShaderDescription()
    {
        this.ColorPropAndShaderKeys = new List<ColorMatPropInfo>();

        this.VectorPropAndShaderKeys = new List<VectorMatPropInfo>();

        // Each entry gives the display name, the shader property name, PropertyId.Empty, and link
        // metadata in the Material category. The two names can differ: "Color / Smoothness" drives
        // "Color_Smoothness", and "Emission" drives "_Emission" with a leading underscore. The
        // unity_ lightmap and shadow-mask entries use one string for both. The two packed maps are
        // tagged Sprite usage, Normal gets Normal usage, and the rest get Default.
        this.TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("Color / Smoothness", "Color_Smoothness", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Color / Smoothness", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Sprite } } }),
            new TextureMatPropInfo("Metallic / AO / Smoothness", "Metallic_AO_Smoothness", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Metallic / AO / Smoothness", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Sprite } } }),
            new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Normal", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal } } }),
            new TextureMatPropInfo("Emission", "_Emission", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Emission", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
            new TextureMatPropInfo("Cubemap", "Cubemap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Cubemap", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata() { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata() { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata() { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
        };

        // No UV transforms are declared for any of the textures above.
        this.UvPropAndShaderKeys = new List<VectorMatPropInfo>();

        // The third argument is the default value, and the UiRange bounds set the editor control's
        // range. UiIncrement is null, so no step size is given. Each default lies inside its
        // range: Reflection Intensity starts at 5 of 0 to 100, Normal Intensity at 1 of -1 to 1
        // (so it can be set negative), and Material / Cubemap Blend at 0.5, the midpoint of 0 to
        // 1.
        this.ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Metallic Intensity", "Metallic_Intensity", 0.0, new ScalarPropertyMetadata(){ Name = "Metallic Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement=null } }),
            new ScalarMatPropInfo("Smoothness Intensity", "Smoothness_Intensity", 1.0, new ScalarPropertyMetadata(){ Name = "Smoothness Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement=null } }),
            new ScalarMatPropInfo("Normal Intensity", "Normal_Intensity", 1.0, new ScalarPropertyMetadata(){ Name = "Normal Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = -1.0, UiRangeMax = 1.0, UiIncrement=null } }),
            new ScalarMatPropInfo("Reflection Intensity", "Reflection_Intensity", 5.0, new ScalarPropertyMetadata(){ Name = "Reflection Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 100, UiIncrement=null } }),
            new ScalarMatPropInfo("Emissive Intensity", "Emissive_Intensity", 0.0, new ScalarPropertyMetadata(){ Name = "Emissive Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 10, UiIncrement=null } }),
            new ScalarMatPropInfo("Material / Cubemap Blend", "Material_Cubemap_Blend", 0.5, new ScalarPropertyMetadata(){ Name = "Material / Cubemap Blend", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement=null } }),
        };

        // A single toggle, off by default, mapped to "Smoothness_from_Albedo_Alpha" with plain
        // BooleanEditingMetadata.
        this.BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {
            new BooleanMatPropInfo("Smoothness from Albedo Alpha", "Smoothness_from_Albedo_Alpha", false, new BooleanPropertyMetadata(){ Name = "Smoothness from Albedo Alpha", Category = WellKnownPropertyCategories.Material, Edit=new BooleanEditingMetadata() })
        };

        // The keyword and custom lists stay empty, so this shader declares no keyword toggles or
        // custom properties.
        this.KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        this.CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
