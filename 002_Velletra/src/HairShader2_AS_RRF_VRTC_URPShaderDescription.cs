/*
 * Declares the material properties a client can show and set for one shader graph, grouped by
 * kind. The groups are colors, textures, one UV transform per texture and scalars, plus empty
 * groups for vectors, booleans, keywords and custom properties. The constructor builds all eight
 * lists once and exposes them through get-only properties, so they are never unset after
 * construction. Each entry pairs a display name with an underscore-prefixed shader property name,
 * a default value and editing metadata. The shader is identified by its graph path, which is also
 * the description's key, and it reports a fixed render order.
 */
using System.Collections.Generic;
using Velletra.Base.Math;

using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Prop.JournalInterop;

/// <summary>
/// The only instance state is the eight property lists; the key and render order are computed from
/// constants on each call.
/// </summary>
public class HairShader2_AS_RRF_VRTC_URPShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 2000 for every keyword array, including null or empty, because the parameter is
    /// never read, so enabling or disabling keywords never changes where this shader sorts.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// Makes no change to the given component, so materials keep whatever keywords they already
    /// carry; since the argument is never dereferenced, a null component passes through without
    /// error.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

    /// <summary>
    /// Static, so the graph path can be read without constructing the description.
    /// </summary>
    public static string ShaderGraph_Name
    {
        get { return "RRF_HumanShaders/HairShader2/HairShader2_AS_RRF_VRTC_URP"; }
    }

    /// <summary>
    /// Forwards to the static path instead of storing a copy, so the key and ShaderGraph_Name
    /// always return the same string.
    /// </summary>
    public string Key
    {
        get { return ShaderGraph_Name; }
    }

    /// <summary>
    /// These get-only auto-properties can only be assigned in the constructor. The List objects
    /// they return are still mutable, so a caller that adds or removes entries changes what every
    /// later reader of this instance sees.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    /// <summary>
    /// Uses the same element type as VectorPropAndShaderKeys but holds texture transforms. Each
    /// entry's shader key names a texture from TexturePropAndShaderKeys rather than a property of
    /// its own.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }



    /// <summary>
    /// Each group is built in its own braced block, so names such as cols and texs stay local to
    /// that block. No list reads another, so the block order does not affect the result. Every
    /// property must be assigned here because none has a setter.
    /// </summary>
    public HairShader2_AS_RRF_VRTC_URPShaderDescription()
    {
        //Color Props
        {
            var cols = new List<ColorMatPropInfo>();

            // Arguments are display name, shader property name, default RGBA and metadata whose
            // Name repeats the display name. The shader name is the display name with spaces,
            // hyphens and parentheses removed and an underscore added in front. For example,
            // "RootColor-Power(A)" becomes "_RootColorPowerA" and "Secondary Highlight Color"
            // becomes "_SecondaryHighlightColor". The two strings are separate arguments, so
            // changing one does not change the other.
            cols.Add(new ColorMatPropInfo("SpecColor", "_SpecColor", new Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata() { Name = "SpecColor", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }, }));
            cols.Add(new ColorMatPropInfo("RoughColor", "_RoughColor", new Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata() { Name = "RoughColor", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }, }));
            // Every color sets AllowHdr false and UsesAlpha true, so the alpha channel is
            // editable. Alpha defaults differ per entry (0.516 here, 0.453 and 0.484 below) rather
            // than being opaque 1.
            cols.Add(new ColorMatPropInfo("VariantColor1_Gloss(A)", "_VariantColor1_GlossA", new Color4F(0.8897059f, 0.1308391f, 0.1308391f, 0.516f), new ColorPropertyMetadata() { Name = "VariantColor1_Gloss(A)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }, }));
            cols.Add(new ColorMatPropInfo("Variant_Color2_Gloss(A)", "_Variant_Color2_GlossA", new Color4F(0f, 0.1356491f, 0.7867647f, 0.516f), new ColorPropertyMetadata() { Name = "Variant_Color2_Gloss(A)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }, }));
            cols.Add(new ColorMatPropInfo("RootColor-Power(A)", "_RootColorPowerA", new Color4F(0.1102941f, 0.1005623f, 0.1005623f, 0.453f), new ColorPropertyMetadata() { Name = "RootColor-Power(A)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }, }));
            cols.Add(new ColorMatPropInfo("TipColor-Power(A)", "_TipColorPowerA", new Color4F(0.9448277f, 1f, 0f, 0.484f), new ColorPropertyMetadata() { Name = "TipColor-Power(A)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }, }));
            // Defaults to all zeros, alpha included. The secondary highlight below defaults to a
            // light gray whose alpha is also zero.
            cols.Add(new ColorMatPropInfo("MainHighlight_Color", "_MainHighlight_Color", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata() { Name = "MainHighlight_Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }, }));
            cols.Add(new ColorMatPropInfo("Secondary Highlight Color", "_SecondaryHighlightColor", new Color4F(0.8862069f, 0.8862069f, 0.8862069f, 0f), new ColorPropertyMetadata() { Name = "Secondary Highlight Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }, }));
            ColorPropAndShaderKeys = cols;
        }
        //Vector props
        {
            // Assigned an empty list rather than null, so callers can enumerate it without a null
            // check; this shader declares no plain vector properties.
            VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
        }
        //Texture Props
        {
            var texs = new List<TextureMatPropInfo>();

            // PropertyId.Empty as the default means no texture is linked until one is set. Shader
            // keys follow the same rule as colors; for example, "ExtraCutting(R)" becomes
            // "_ExtraCuttingR". The ContentType usage tags the expected texture kind: RoughMap is
            // Gloss, NormalMap is Normal, and the other four, including SpecMap, are AlbedoColor.
            texs.Add(new TextureMatPropInfo("BaseMap", "_BaseMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "BaseMap", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.AlbedoColor }, } }));
            texs.Add(new TextureMatPropInfo("SpecMap", "_SpecMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "SpecMap", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.AlbedoColor }, } }));
            texs.Add(new TextureMatPropInfo("RoughMap", "_RoughMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "RoughMap", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Gloss }, } }));
            texs.Add(new TextureMatPropInfo("NormalMap", "_NormalMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "NormalMap", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal }, } }));
            texs.Add(new TextureMatPropInfo("VRTC", "_VRTC", PropertyId.Empty, new LinkPropertyMetadata() { Name = "VRTC", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.AlbedoColor }, } }));
            texs.Add(new TextureMatPropInfo("ExtraCutting(R)", "_ExtraCuttingR", PropertyId.Empty, new LinkPropertyMetadata() { Name = "ExtraCutting(R)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.AlbedoColor }, } }));
            TexturePropAndShaderKeys = texs;
        }
        //UV props
        {
            var uvs = new List<VectorMatPropInfo>();
            // There is one UV entry per texture, in the same order. Each entry's second argument
            // is exactly the texture's shader key (here "_BaseMap"), and its display name is the
            // texture name plus "_Uvs". A new texture therefore needs a matching entry here with
            // an identical key.
            uvs.Add(new VectorMatPropInfo("BaseMap_Uvs", "_BaseMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "BaseMap UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv01Xy01ZwTilingOffset, }, Advanced = true, }));
            uvs.Add(new VectorMatPropInfo("SpecMap_Uvs", "_SpecMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "SpecMap UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv01Xy01ZwTilingOffset, }, Advanced = true, }));
            uvs.Add(new VectorMatPropInfo("RoughMap_Uvs", "_RoughMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "RoughMap UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv01Xy01ZwTilingOffset, }, Advanced = true, }));
            uvs.Add(new VectorMatPropInfo("NormalMap_Uvs", "_NormalMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "NormalMap UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv01Xy01ZwTilingOffset, }, Advanced = true, }));
            // Every UV entry shares a generator reference to "_Uvs" and the Uv01Xy01ZwTilingOffset
            // interpretation, and is marked Advanced. Only the names and keys vary between
            // entries.
            uvs.Add(new VectorMatPropInfo("VRTC_Uvs", "_VRTC", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "VRTC UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv01Xy01ZwTilingOffset, }, Advanced = true, }));
            uvs.Add(new VectorMatPropInfo("ExtraCutting(R)_Uvs", "_ExtraCuttingR", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "ExtraCutting(R) UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv01Xy01ZwTilingOffset, }, Advanced = true, }));

            UvPropAndShaderKeys = uvs;
        }
        //Scalar Props
        {
            var flts = new List<ScalarMatPropInfo>();

            // Arguments are display name, shader key, default as a double and metadata with a UI
            // range; every scalar uses the F0 interpretation. Bounds such as 0.1000000014901161
            // are the float value 0.1f widened to double, which is why they show long decimals.
            // Keep them as written if values are compared against float data.
            flts.Add(new ScalarMatPropInfo("Light_Bias", "_Light_Bias", 0d, new ScalarPropertyMetadata() { Name = "Light_Bias", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 0.1000000014901161d, }, }));
            flts.Add(new ScalarMatPropInfo("Light_Scale", "_Light_Scale", 0d, new ScalarPropertyMetadata() { Name = "Light_Scale", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 10d, }, }));
            flts.Add(new ScalarMatPropInfo("LightScatter", "_LightScatter", 0d, new ScalarPropertyMetadata() { Name = "LightScatter", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 1d, }, }));
            // The default 0.1500000059604645 is 0.15f widened to double, like the other long
            // decimals in this list.
            flts.Add(new ScalarMatPropInfo("BaseIllumination", "_BaseIllumination", 0.1500000059604645d, new ScalarPropertyMetadata() { Name = "BaseIllumination", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 2d, }, }));
            flts.Add(new ScalarMatPropInfo("SSS", "_SSS", 0d, new ScalarPropertyMetadata() { Name = "SSS", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 2d, }, }));
            // Both range bounds are null, so no UI limits are given. It is the only scalar here
            // without a range.
            flts.Add(new ScalarMatPropInfo("UseVRTC_BiasAndScale?", "_UseVRTC_BiasAndScale", 0d, new ScalarPropertyMetadata() { Name = "UseVRTC_BiasAndScale?", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = null, UiRangeMax = null, }, }));
            flts.Add(new ScalarMatPropInfo("VRTC_Bias", "_VRTC_Bias", 0d, new ScalarPropertyMetadata() { Name = "VRTC_Bias", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 1d, }, }));
            // VRTC_Scale defaults to 1 within 0..4, while VRTC_Bias above defaults to 0 within
            // 0..1.
            flts.Add(new ScalarMatPropInfo("VRTC_Scale", "_VRTC_Scale", 1d, new ScalarPropertyMetadata() { Name = "VRTC_Scale", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 4d, }, }));
            flts.Add(new ScalarMatPropInfo("BumpPower", "_BumpPower", 0.5d, new ScalarPropertyMetadata() { Name = "BumpPower", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 5d, }, }));
            flts.Add(new ScalarMatPropInfo("Metallic", "_Metallic", 0d, new ScalarPropertyMetadata() { Name = "Metallic", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 1d, }, }));
            // The position ranges (-1..3) are the only scalar ranges in this group that start
            // below zero; the exponent entries below allow up to 1000.
            flts.Add(new ScalarMatPropInfo("Main Highlight Position", "_MainHighlightPosition", 0d, new ScalarPropertyMetadata() { Name = "Main Highlight Position", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = -1d, UiRangeMax = 3d, }, }));
            flts.Add(new ScalarMatPropInfo("Main Highlight Strength", "_MainHighlightStrength", 0.25d, new ScalarPropertyMetadata() { Name = "Main Highlight Strength", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 2d, }, }));
            // The default 0.2000000029802322 is 0.2f widened to double; the secondary exponent
            // uses the same value.
            flts.Add(new ScalarMatPropInfo("Main Highlight Exponent", "_MainHighlightExponent", 0.2000000029802322d, new ScalarPropertyMetadata() { Name = "Main Highlight Exponent", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 1000d, }, }));
            flts.Add(new ScalarMatPropInfo("Secondary Highlight Position", "_SecondaryHighlightPosition", 0d, new ScalarPropertyMetadata() { Name = "Secondary Highlight Position", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = -1d, UiRangeMax = 3d, }, }));
            flts.Add(new ScalarMatPropInfo("Secondary Highlight Strength", "_SecondaryHighlightStrength", 0.25d, new ScalarPropertyMetadata() { Name = "Secondary Highlight Strength", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 2d, }, }));
            flts.Add(new ScalarMatPropInfo("Secondary Highlight Exponent", "_SecondaryHighlightExponent", 0.2000000029802322d, new ScalarPropertyMetadata() { Name = "Secondary Highlight Exponent", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 1000d, }, }));
            flts.Add(new ScalarMatPropInfo("Spread", "_Spread", 0d, new ScalarPropertyMetadata() { Name = "Spread", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 3d, }, }));
            // NoisePowerX and NoisePowerY have the widest UI ranges in the list (0..2000) and both
            // default to 0.
            flts.Add(new ScalarMatPropInfo("NoisePowerX", "_NoisePowerX", 0d, new ScalarPropertyMetadata() { Name = "NoisePowerX", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 2000d, }, }));
            flts.Add(new ScalarMatPropInfo("NoisePowerY", "_NoisePowerY", 0d, new ScalarPropertyMetadata() { Name = "NoisePowerY", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 2000d, }, }));
            // The default and both bounds are float values widened to double. The range runs from
            // 0.01 to 1.01, so the slider never reaches exactly 0.
            flts.Add(new ScalarMatPropInfo("Stretch", "_Stretch", 0.4961395859718323d, new ScalarPropertyMetadata() { Name = "Stretch", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0.009999999776482582d, UiRangeMax = 1.009999990463257d, }, }));
            flts.Add(new ScalarMatPropInfo("XTiling", "_XTiling", 0d, new ScalarPropertyMetadata() { Name = "XTiling", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 1d, UiRangeMax = 8d, }, }));
            // The PushHairs pair both default to 0, with ranges 0..1 and 0..10 respectively.
            flts.Add(new ScalarMatPropInfo("PushHairs", "_PushHairs", 0d, new ScalarPropertyMetadata() { Name = "PushHairs", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 1d, }, }));
            flts.Add(new ScalarMatPropInfo("PushHairs_Bias", "_PushHairs_Bias", 0d, new ScalarPropertyMetadata() { Name = "PushHairs_Bias", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 10d, }, }));
            // Alpha_Level defaults to 1 within 0..2. AlphaClipThreshold defaults to 0.5 within
            // 0..1, and DitherAmount to 0.5 within 0..5.
            flts.Add(new ScalarMatPropInfo("Alpha_Level", "_Alpha_Level", 1d, new ScalarPropertyMetadata() { Name = "Alpha_Level", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 2d, }, }));
            flts.Add(new ScalarMatPropInfo("AlphaClipThreshold", "_AlphaClipThreshold", 0.5d, new ScalarPropertyMetadata() { Name = "AlphaClipThreshold", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 1d, }, }));
            flts.Add(new ScalarMatPropInfo("DitherAmount", "_DitherAmount", 0.5d, new ScalarPropertyMetadata() { Name = "DitherAmount", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 5d, }, }));
            // The FakeOcc pair both default to 0, with ranges 0..1 and 0..3.
            flts.Add(new ScalarMatPropInfo("FakeOccAdj", "_FakeOccAdj", 0d, new ScalarPropertyMetadata() { Name = "FakeOccAdj", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 1d, }, }));
            flts.Add(new ScalarMatPropInfo("FakeOccPower", "_FakeOccPower", 0d, new ScalarPropertyMetadata() { Name = "FakeOccPower", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.F0, UiRangeMin = 0d, UiRangeMax = 3d, }, }));

            ScalarPropAndShaderKeys = flts;
        }
        //Boolean Props
        {
            // Stays empty but non-null, so enumeration by callers yields nothing rather than
            // failing.
            var bools = new List<BooleanMatPropInfo>();
            BooleanPropAndShaderKeys = bools;
        }
        //Keyword Props
        {
            // The keyword list is empty, which fits the render order and keyword upgrade above
            // never reading keywords.
            var keywds = new List<KeywordMatPropInfo>();
            KeywordPropAndShaderKeys = keywds;
        }
        //Custom Props
        {
            // The custom list is likewise empty, completing the eight groups so every property is
            // set before the constructor returns.
            var cstms = new List<CustomMatPropInfo>();
            CustomPropAndShaderKeys = cstms;
        }
    }


}
