/*
 * Describes one hair shader graph's editable material properties as data, exposed through
 * IShaderDescription. The constructor builds one list per property kind: four colors, three
 * textures, three texture UV offsets and a long list of scalars. It leaves plain vectors,
 * booleans, keywords and custom properties as empty lists, and the getters return those same list
 * instances. Each entry pairs a display name with an underscore-prefixed shader key, a default
 * value and editor metadata. Key is the shader graph path, render order is a constant and keyword
 * upgrading is a no-op, so nothing needs to be called in any order after construction.
 */
using Velletra.Base.Math;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using System.Collections.Generic;
using VectorEditingMetadata = Velletra.Comm.Prop.VectorProp.VectorEditingMetadata;

/// <summary>
/// Holds no state besides the property lists, so two instances differ only in that each owns its
/// own lists.
/// </summary>
public class HairShader2_AS_RRF_STANDARD_URP_DitherCutoutShaderDescription : IShaderDescription
{
    /// <summary>
    /// currKeywords is never read, so any keyword set, an empty array and even null all give the
    /// same result, 2000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
		return 2000;
	}
    
    /// <summary>
    /// gma is neither read nor changed, so calling this leaves any material exactly as it was.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
		//Base version does nothing
	}


    /// <summary>
    /// Static, so the path can be read without an instance; the instance Key below forwards to it,
    /// which makes both values identical.
    /// </summary>
    public static string ShaderGraph_Name => "RRF_HumanShaders/HairShader2/HairShader2_AS_RRF_STANDARD_URP_DitherCutout";

    public string Key => ShaderGraph_Name;



	/// <summary>
	/// Assigned only in the constructor, but the List itself stays mutable, so code holding this
	/// reference can add or remove entries afterwards.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public HairShader2_AS_RRF_STANDARD_URP_DitherCutoutShaderDescription()
    {
	    // Each color entry passes the display name, the shader key, the default RGBA and metadata
	    // whose Name repeats the display name. The key drops spaces and parentheses and adds a
	    // leading underscore, so "Secondary Highlight Color" becomes "_SecondaryHighlightColor".
	    // All four disable HDR and let the alpha channel be edited.
	    List<ColorMatPropInfo> colors = new();
	    colors.Add(new ColorMatPropInfo("VariantColor1_Gloss(A)", "_VariantColor1_GlossA", new Color4F(0.8897059f, 0.1308391f, 0.1308391f, 0.516f), new ColorPropertyMetadata() { Name = "VariantColor1_Gloss(A)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true } }));
	    colors.Add(new ColorMatPropInfo("Variant_Color2_Gloss(A)", "_Variant_Color2_GlossA", new Color4F(0f, 0.1356491f, 0.7867647f, 0.516f), new ColorPropertyMetadata() { Name = "Variant_Color2_Gloss(A)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true } }));
	    // Defaults to all zeros, alpha included, while both variant colors above default to an
	    // alpha of 0.516.
	    colors.Add(new ColorMatPropInfo("MainHighlight_Color", "_MainHighlight_Color", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata() { Name = "MainHighlight_Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true } }));
	    colors.Add(new ColorMatPropInfo("Secondary Highlight Color", "_SecondaryHighlightColor", new Color4F(0.8862069f, 0.8862069f, 0.8862069f, 0f), new ColorPropertyMetadata() { Name = "Secondary Highlight Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true } }));
	    ColorPropAndShaderKeys = colors;

	    // Stays empty even though the UV offset entries built below share the VectorMatPropInfo
	    // type, because those go to UvPropAndShaderKeys instead.
	    VectorPropAndShaderKeys = new List<VectorMatPropInfo>();


	    // The three entries have no default value; each passes PropertyId.Empty as its third
	    // argument. The content type tells the editor what kind of texture to accept: Normal for
	    // the normal map and Color for the other two.
	    List<TextureMatPropInfo> textures = new();
		textures.Add(new TextureMatPropInfo("NormalMap", "_NormalMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "NormalMap", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal } } }));
		textures.Add(new TextureMatPropInfo("BaseTexture", "_BaseTexture", PropertyId.Empty, new LinkPropertyMetadata() { Name = "BaseTexture", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Color } } }));
		textures.Add(new TextureMatPropInfo("ExtraCutting(R)", "_ExtraCuttingR", PropertyId.Empty, new LinkPropertyMetadata() { Name = "ExtraCutting(R)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Color } } }));
		TexturePropAndShaderKeys = textures;

	    // The second argument of each entry repeats a texture key from the list above, so
	    // "NormalMap_Uvs" belongs to "_NormalMap". Each entry uses a VectorGeneratorRef built from
	    // "_Uvs", is read as an Offset and is marked Advanced. A texture added above would need a
	    // matching entry here to get its own offset.
	    List<VectorMatPropInfo> vectors = new();
	    vectors.Add(new VectorMatPropInfo("NormalMap_Uvs", "_NormalMap", new VectorGeneratorRef(new("_Uvs")), new VectorPropertyMetadata() { Name = "NormalMap UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Offset }, Advanced = true }));
	    vectors.Add(new VectorMatPropInfo("BaseTexture_Uvs", "_BaseTexture", new VectorGeneratorRef(new("_Uvs")), new VectorPropertyMetadata() { Name = "BaseTexture UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Offset }, Advanced = true }));
	    vectors.Add(new VectorMatPropInfo("ExtraCutting(R)_Uvs", "_ExtraCuttingR", new VectorGeneratorRef(new("_Uvs")), new VectorPropertyMetadata() { Name = "ExtraCutting(R) UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Offset }, Advanced = true }));
	    UvPropAndShaderKeys = vectors;

	    // Each scalar passes the display name, the shader key, the default value and Real-typed
	    // metadata. UiRangeMin and UiRangeMax bound the editor control, so Light_Bias defaults to
	    // 0 and is edited between 0 and 0.1.
	    List<ScalarMatPropInfo> scalars = new();
	    scalars.Add(new ScalarMatPropInfo("Light_Bias", "_Light_Bias", 0, new ScalarPropertyMetadata() { Name = "Light_Bias", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0, UiRangeMax = 0.1f } }));
	    scalars.Add(new ScalarMatPropInfo("Light_Scale", "_Light_Scale", 0, new ScalarPropertyMetadata() { Name = "Light_Scale", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0, UiRangeMax = 10 } }));
	    scalars.Add(new ScalarMatPropInfo("LightScatter", "_LightScatter", 0, new ScalarPropertyMetadata() { Name = "LightScatter", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0, UiRangeMax = 1 } }));
	    scalars.Add(new ScalarMatPropInfo("BaseIllumination", "_BaseIllumination", 0.15f, new ScalarPropertyMetadata() { Name = "BaseIllumination", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0, UiRangeMax = 1 } }));
	    scalars.Add(new ScalarMatPropInfo("SSS", "_SSS", 0, new ScalarPropertyMetadata() { Name = "SSS", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0, UiRangeMax = 1 } }));
	    // Defaults to 1 within a range of 0 to 2, so the editor can push this value above 1.
	    scalars.Add(new ScalarMatPropInfo("Alpha_Level", "_Alpha_Level", 1, new ScalarPropertyMetadata() { Name = "Alpha_Level", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0, UiRangeMax = 2 } }));
	    scalars.Add(new ScalarMatPropInfo("Custom_ColourMix", "_Custom_ColourMix", 0.25f, new ScalarPropertyMetadata() { Name = "Custom_ColourMix", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0, UiRangeMax = 1 } }));
	    scalars.Add(new ScalarMatPropInfo("BumpPower", "_BumpPower", 0.5f, new ScalarPropertyMetadata() { Name = "BumpPower", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0, UiRangeMax = 5 } }));
	    scalars.Add(new ScalarMatPropInfo("Metallic", "_Metallic", 0, new ScalarPropertyMetadata() { Name = "Metallic", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0, UiRangeMax = 1 } }));
	    // The only ranges here that go below zero are the two highlight positions, from -1 to 3
	    // with a default of 0.
	    scalars.Add(new ScalarMatPropInfo("Main Highlight Position", "_MainHighlightPosition", 0f, new ScalarPropertyMetadata() { Name = "Main Highlight Position", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = -1f, UiRangeMax = 3f } }));
	    scalars.Add(new ScalarMatPropInfo("Main Highlight Strength", "_MainHighlightStrength", 0.25f, new ScalarPropertyMetadata() { Name = "Main Highlight Strength", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 2f } }));
	    // The exponents default to 0.2 but allow up to 1000, so the editor range spans far more
	    // than the default.
	    scalars.Add(new ScalarMatPropInfo("Main Highlight Exponent", "_MainHighlightExponent", 0.2f, new ScalarPropertyMetadata() { Name = "Main Highlight Exponent", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 1000 } }));
	    scalars.Add(new ScalarMatPropInfo("Secondary Highlight Position", "_SecondaryHighlightPosition", 0f, new ScalarPropertyMetadata() { Name = "Secondary Highlight Position", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = -1f, UiRangeMax = 3f } }));
	    scalars.Add(new ScalarMatPropInfo("Secondary Highlight Strength", "_SecondaryHighlightStrength", 0.25f, new ScalarPropertyMetadata() { Name = "Secondary Highlight Strength", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 2f } }));
	    scalars.Add(new ScalarMatPropInfo("Secondary Highlight Exponent", "_SecondaryHighlightExponent", 0.2f, new ScalarPropertyMetadata() { Name = "Secondary Highlight Exponent", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 1000 } }));
	    scalars.Add(new ScalarMatPropInfo("Spread", "_Spread", 0, new ScalarPropertyMetadata() { Name = "Spread", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 3f } }));
	    scalars.Add(new ScalarMatPropInfo("NoisePower", "_NoisePower", 0f, new ScalarPropertyMetadata() { Name = "NoisePower", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 2000 } }));
	    // The default keeps its full float literal and lies inside the 0.01 to 1.01 editor range.
	    scalars.Add(new ScalarMatPropInfo("Stretch", "_Stretch", 0.496139585971832f, new ScalarPropertyMetadata() { Name = "Stretch", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0.01f, UiRangeMax = 1.01f } }));
	    scalars.Add(new ScalarMatPropInfo("XTiling", "_XTiling", 0f, new ScalarPropertyMetadata() { Name = "XTiling", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 1f, UiRangeMax = 8f } }));
	    scalars.Add(new ScalarMatPropInfo("PushHairs", "_PushHairs", 0, new ScalarPropertyMetadata() { Name = "PushHairs", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 1f } }));
	    scalars.Add(new ScalarMatPropInfo("PushHairs_Bias", "_PushHairs_Bias", 0, new ScalarPropertyMetadata() { Name = "PushHairs_Bias", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 10 } }));
	    // Default 0.5 within 0 to 1; the dithering amount below defaults to 0 over the same range.
	    scalars.Add(new ScalarMatPropInfo("AlphaClipThreshold", "_AlphaClipThreshold", 0.5f, new ScalarPropertyMetadata() { Name = "AlphaClipThreshold", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 1 } }));
	    scalars.Add(new ScalarMatPropInfo("Dithering Amount", "_DitheringAmount", 0f, new ScalarPropertyMetadata() { Name = "Dithering Amount", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real, UiRangeMin = 0f, UiRangeMax = 1 } }));
	    // Sets no UiRangeMin or UiRangeMax, unlike every other scalar, and its key is all
	    // lowercase instead of following the display name's capitals.
	    scalars.Add(new ScalarMatPropInfo("Environment Reflections", "_environmentreflections", 1f, new ScalarPropertyMetadata() { Name = "Environment Reflections", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Real } }));
	    // After this line the list holds 24 scalars, in the order they were added.
	    ScalarPropAndShaderKeys = scalars;

	    // Assigned empty lists rather than left null, so code that walks every property list can
	    // iterate these without a null check.
	    BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();

	    KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();

	    CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }

	/// <summary>
	/// These getters have no setters; each is assigned once in the constructor, so every list is in
	/// place once construction finishes.
	/// </summary>
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	/// <summary>
	/// Holds the texture-linked UV offsets, kept apart from VectorPropAndShaderKeys although both
	/// lists hold the same entry type.
	/// </summary>
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
}
