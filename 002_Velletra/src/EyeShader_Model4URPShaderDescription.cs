/*
 * Builds, once per instance, a fixed catalogue of the material inputs an eye shader exposes. The
 * inputs are grouped by kind into colour, vector, texture, UV, scalar, boolean, keyword and custom
 * lists, each handed out through a get-only property. The constructor fills each list in turn.
 * Each entry pairs a label, an underscore-prefixed shader property name, a default value and
 * metadata setting category, range and interpretation. The key, the render order and the keyword
 * upgrade hook ignore their inputs, so nothing here depends on arguments. Instances share no
 * state, and each construction allocates fresh lists.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

// ReSharper disable once CheckNamespace
public class EyeShader_Model4URPShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is never read, so any input yields 2000, including null or an empty array.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 2000;

    /// <summary>
    /// The body is empty, so the component passed in is left as it was, and a null argument is
    /// never dereferenced here.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }
    
    /// <summary>
    /// This is static, so the name can be read without building the catalogue. Key returns this
    /// same string, so editing the literal changes both at once.
    /// </summary>
    public static string ShaderGraph_Name => "RRF_HumanShaders/EyeShaders/EyeShader_Model4URP";
    
    /// <summary>
    /// Being expression-bodied, this re-reads ShaderGraph_Name on each access, so the two values
    /// cannot drift apart.
    /// </summary>
    public string Key => ShaderGraph_Name;
    
    //Here's where the actual data goes!
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    /// <summary>
    /// Holds the StandardLinear vector inputs only. Entries of the same VectorMatPropInfo type
    /// tagged with Uv usage live in UvPropAndShaderKeys instead.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    
    /// <summary>
    /// Every list property is get-only and assigned once here, so callers always see non-null lists
    /// after construction. The getters return the List objects themselves, so adding or removing
    /// entries through a property alters this instance's catalogue for every later reader.
    /// </summary>
    public EyeShader_Model4URPShaderDescription()
    { 
        // Each colour entry has the same shape: label, shader property name, a four-component
        // Color4F default, and metadata whose Name repeats the label. All eight colour entries
        // here disable HDR and enable alpha editing, so the fourth component stays editable even
        // where the label does not mention it.
        List<ColorMatPropInfo> ColorProps = new List<ColorMatPropInfo>();
        // Of the eight colour defaults, this one alone has all four components set to 1.
        ColorProps.Add(new ColorMatPropInfo("Emission Color", "_EmissionColor", new Color4F(1, 1, 1, 1), new ColorPropertyMetadata()
                                            {Name = "Emission Color", Category = WellKnownPropertyCategories.Material,
                                             Edit = new ColorEditingMetadata()
                                                    {AllowHdr = false,UsesAlpha = true}}));
        
        // The first three components stay at 1, while the fourth, the one the label tags with (A),
        // defaults to 0.853 instead.
        ColorProps.Add(new ColorMatPropInfo("EyeBallColor-Gloss(A)", "_EyeBallColorGlossA", new Color4F(1, 1, 1, 0.853f), new ColorPropertyMetadata()
                                            {Name = "EyeBallColor-Gloss(A)", Category = WellKnownPropertyCategories.Material,
                                             Edit = new ColorEditingMetadata()
                                                    {AllowHdr = false,UsesAlpha = true}}));
        
        // The first three components differ slightly, at roughly 0.50, 0.54 and 0.46, and the
        // fourth is 1. Among the colour defaults, this one and the emission entry are the only
        // ones with a fourth component of 1.
        ColorProps.Add(new ColorMatPropInfo("IrisBaseColor", "_IrisBaseColor", new Color4F(0.4999702f, 0.5441177f, 0.4641004f, 1), new ColorPropertyMetadata()
                                            {Name = "IrisBaseColor", Category = WellKnownPropertyCategories.Material,
                                             Edit = new ColorEditingMetadata()
                                                    {AllowHdr = false,UsesAlpha = true}}));
        
        // The three leading components are all small, below 0.09, and the (A)-tagged fourth
        // component starts at 0.591.
        ColorProps.Add(new ColorMatPropInfo("IrisExtraColor-Amount(A)", "_IrisExtraColorAmountA", new Color4F(0.08088237f, 0.07573904f, 0.04698314f, 0.591f), new ColorPropertyMetadata()
                                            {Name = "IrisExtraColor-Amount(A)", Category = WellKnownPropertyCategories.Material,
                                             Edit = new ColorEditingMetadata()
                                                    {AllowHdr = false,UsesAlpha = true}}));
        
        // Only the first component is non-zero, at 0.375. The (A)-tagged fourth component starts
        // at 0.
        ColorProps.Add(new ColorMatPropInfo("EyeVeinColor-Amount(A)", "_EyeVeinColorAmountA", new Color4F(0.375f, 0, 0, 0), new ColorPropertyMetadata()
                                            {Name = "EyeVeinColor-Amount(A)", Category = WellKnownPropertyCategories.Material,
                                             Edit = new ColorEditingMetadata()
                                                    {AllowHdr = false,UsesAlpha = true}}));
        
        // All four components default to 0. Unlike its neighbours, this label has no (A) suffix,
        // yet alpha editing is still enabled as for every colour entry.
        ColorProps.Add(new ColorMatPropInfo("RingColor-Amount", "_RingColorAmount", new Color4F(0, 0, 0, 0), new ColorPropertyMetadata()
                                            {Name = "RingColor-Amount", Category = WellKnownPropertyCategories.Material,
                                             Edit = new ColorEditingMetadata()
                                                    {AllowHdr = false,UsesAlpha = true}}));
        
        // This also defaults to all zeros, so both its colour and its (A)-tagged fourth component
        // begin at the bottom of their range.
        ColorProps.Add(new ColorMatPropInfo("PupilColor-Emissiveness(A)", "_PupilColorEmissivenessA", new Color4F(0, 0, 0, 0), new ColorPropertyMetadata()
                                            {Name = "PupilColor-Emissiveness(A)", Category = WellKnownPropertyCategories.Material,
                                             Edit = new ColorEditingMetadata()
                                                    {AllowHdr = false,UsesAlpha = true}}));
        
        // The default pattern is three ones and a zero fourth component: the same colour part as
        // the emission entry, but with the last component cleared.
        ColorProps.Add(new ColorMatPropInfo("SSSColour_Desat(A)", "_SSSColour_DesatA", new Color4F(1, 1, 1, 0), new ColorPropertyMetadata()
                                            {Name = "SSSColour_Desat(A)", Category = WellKnownPropertyCategories.Material,
                                             Edit = new ColorEditingMetadata()
                                                    {AllowHdr = false,UsesAlpha = true}}));
        // ColorProps is assigned by reference, so the property and the local are one object. The
        // property exposes exactly the eight entries added above, in the order they were added.
        ColorPropAndShaderKeys = ColorProps;
        
        // Vector entries take a Float4 default, and their metadata supplies only a Usage of
        // StandardLinear, with no range. This is the interpretation that separates them from the
        // UV entry further down.
        List<VectorMatPropInfo> VProps = new List<VectorMatPropInfo>();
        // Components may be negative, as the -2.9 here shows, and the fourth is 0. Nothing in this
        // entry limits them, since VectorEditingMetadata receives only a Usage.
        VProps.Add(new VectorMatPropInfo("BSP_IrisDirectLit", "_BSP_IrisDirectLit", new Float4(0.23f, -2.9f, 4f, 0), new VectorPropertyMetadata()
                                         {Name = "BSP_IrisDirectLit", Category = WellKnownPropertyCategories.Material,
                                          Edit = new VectorEditingMetadata() {Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.StandardLinear}}));
        
        // Like the entry above, this has three signed components (0.7, -0.3 and -0.15) and a
        // fourth component of 0.
        VProps.Add(new VectorMatPropInfo("FresLightEyeBall", "_FresLightEyeBall", new Float4(0.7f, -0.3f, -0.15f, 0), new VectorPropertyMetadata()
                                         {Name = "FresLightEyeBall", Category = WellKnownPropertyCategories.Material,
                                          Edit = new VectorEditingMetadata() {Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.StandardLinear}}));
        
        
        // This property ends up holding just these two entries, both with a zero fourth component.
        VectorPropAndShaderKeys = VProps;
        
        
        // Texture entries carry no image data. Each uses PropertyId.Empty as its default, and a
        // LinkEditingMetadata wrapping a TextureContentType records which kind of texture the slot
        // expects. Of the seven entries, two are tagged Normal and five are tagged Mask.
        List<TextureMatPropInfo> TProps = new List<TextureMatPropInfo>();
        
        // This is the first of the Mask-tagged slots; its structure is repeated for every texture
        // below, with only the strings and Usage changing.
        TProps.Add(new TextureMatPropInfo("RGBMask", "_RGBMask", PropertyId.Empty, new LinkPropertyMetadata()
                                    {Name = "RGBMask", Category = WellKnownPropertyCategories.Material,
                                     Edit = new LinkEditingMetadata()
                                            {ContentType = new TextureContentType()
                                                           {Usage = TextureContentType.TextureType.Mask}}}));
        
        // This uses the Mask usage like RGBMask, so the two are distinguished in this catalogue
        // only by their strings.
        TProps.Add(new TextureMatPropInfo("IrisExtraDetail", "_IrisExtraDetail", PropertyId.Empty, new LinkPropertyMetadata()
                                    {Name = "IrisExtraDetail", Category = WellKnownPropertyCategories.Material,
                                     Edit = new LinkEditingMetadata()
                                            {ContentType = new TextureContentType()
                                                           {Usage = TextureContentType.TextureType.Mask}}}));
        
        // This is one of the two Normal-tagged textures. Changing Usage here is the only thing
        // that marks this slot as a normal-map slot instead of a mask slot.
        TProps.Add(new TextureMatPropInfo("Sclera_Normal", "_Sclera_Normal", PropertyId.Empty, new LinkPropertyMetadata()
                                    {Name = "Sclera_Normal", Category = WellKnownPropertyCategories.Material,
                                     Edit = new LinkEditingMetadata()
                                            {ContentType = new TextureContentType()
                                                           {Usage = TextureContentType.TextureType.Normal}}}));

        
        // This is the second Normal-tagged entry, identical in shape to Sclera_Normal apart from
        // its strings.
        TProps.Add(new TextureMatPropInfo("Lens_Base_Normal", "_Lens_Base_Normal", PropertyId.Empty, new LinkPropertyMetadata()
                                    {Name = "Lens_Base_Normal", Category = WellKnownPropertyCategories.Material,
                                     Edit = new LinkEditingMetadata()
                                            {ContentType = new TextureContentType()
                                                           {Usage = TextureContentType.TextureType.Normal}}}));

        
        // This is another Mask-tagged slot with an empty default link, in the same form as
        // RGBMask.
        TProps.Add(new TextureMatPropInfo("CausticMask", "_CausticMask", PropertyId.Empty, new LinkPropertyMetadata()
                                    {Name = "CausticMask", Category = WellKnownPropertyCategories.Material,
                                     Edit = new LinkEditingMetadata()
                                            {ContentType = new TextureContentType()
                                                           {Usage = TextureContentType.TextureType.Mask}}}));

        
        // This is a Mask-tagged slot. The scalar list below includes ParallaxMaskInverter and
        // PushParallaxMask entries whose names refer to it.
        TProps.Add(new TextureMatPropInfo("ParallaxMask", "_ParallaxMask", PropertyId.Empty, new LinkPropertyMetadata()
                                    {Name = "ParallaxMask", Category = WellKnownPropertyCategories.Material,
                                     Edit = new LinkEditingMetadata()
                                            {ContentType = new TextureContentType()
                                                           {Usage = TextureContentType.TextureType.Mask}}}));

        
        // The shader property name here, _texcoord, is the same one the single UV entry uses, so
        // that name appears in both the texture and UV lists.
        TProps.Add(new TextureMatPropInfo("", "_texcoord", PropertyId.Empty, new LinkPropertyMetadata()
                                    {Name = "", Category = WellKnownPropertyCategories.Material,
                                     Edit = new LinkEditingMetadata()
                                            {ContentType = new TextureContentType()
                                                           {Usage = TextureContentType.TextureType.Mask}}}));

        
        // The property is assigned after all seven Adds, and it shares the list object with
        // TProps.
        TexturePropAndShaderKeys = TProps;
        
        
        
        // UVs are kept in their own list, apart from VectorPropAndShaderKeys, even though they
        // share the VectorMatPropInfo type. Consumers can tell them apart by the property they
        // come from and by the Uv usage in the metadata.
        List<VectorMatPropInfo> UvProps = new List<VectorMatPropInfo>();
        // The label is _Uvs, while the metadata Name is " UV Offset" with a leading space. Every
        // other entry in this class repeats its label as Name. Advanced is set explicitly to
        // false, and no other entry sets it.
        UvProps.Add(new VectorMatPropInfo("_Uvs", "_texcoord", Float4.BasicRect, new VectorPropertyMetadata()
                                          {Name = " UV Offset", Category = WellKnownPropertyCategories.Material,
                                           Edit = new VectorEditingMetadata(){Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv},
                                           Advanced = false}));
        // This list holds exactly one entry.
        UvPropAndShaderKeys = UvProps;
        
        // Each scalar entry gives a numeric default and a ScalarEditingMetadata with a minimum, a
        // maximum, a null increment and Generic interpretation. Every scalar here leaves
        // UiIncrement null and uses Generic. Several long literals equal a single-precision value
        // widened to double; for example, 0.1000000014901161193847656250 is exactly 0.1f.
        List<ScalarMatPropInfo> ScalarProps = new List<ScalarMatPropInfo>();
        
        
        // Both the label and Name end in a space, and the space is part of the string, so any
        // exact string match on this entry must include it. The default of 0.5 is the midpoint of
        // the 0 to 1 range.
        ScalarProps.Add(new ScalarMatPropInfo("Alpha Cutoff ", "_AlphaCutoff", 0.5, new ScalarPropertyMetadata()
                                              {Name = "Alpha Cutoff ", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is 0 to 4 and the default sits at the lower bound, a pattern several entries
        // below repeat.
        ScalarProps.Add(new ScalarMatPropInfo("LimbalEdge_Finesse", "_LimbalEdge_Finesse", 0.0, new ScalarPropertyMetadata()
                                              {Name = "LimbalEdge_Finesse", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 4.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is 0 to 1 and the default is 0, the minimum.
        ScalarProps.Add(new ScalarMatPropInfo("LimbalEdge_Adjustment", "_LimbalEdge_Adjustment", 0.0, new ScalarPropertyMetadata()
                                              {Name = "LimbalEdge_Adjustment", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // This follows the same 0 to 1 range with a default at the minimum.
        ScalarProps.Add(new ScalarMatPropInfo("LimbalRingGloss", "_LimbalRingGloss", 0.0, new ScalarPropertyMetadata()
                                              {Name = "LimbalRingGloss", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is 0 to 4 with a default of 0, matching LimbalEdge_Finesse.
        ScalarProps.Add(new ScalarMatPropInfo("LimbalRingEmissivePower", "_LimbalRingEmissivePower", 0.0, new ScalarPropertyMetadata()
                                              {Name = "LimbalRingEmissivePower", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 4.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // This is another 0 to 4 entry starting at 0.
        ScalarProps.Add(new ScalarMatPropInfo("ScleraBumpScale", "_ScleraBumpScale", 0.0, new ScalarPropertyMetadata()
                                              {Name = "ScleraBumpScale", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 4.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default of 1.0 is the midpoint of the 0 to 2 range, as it is for CausticSize further
        // down.
        ScalarProps.Add(new ScalarMatPropInfo("EyeSize", "_EyeSize", 1.0, new ScalarPropertyMetadata()
                                              {Name = "EyeSize", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 2.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range runs from 0 to 10, but the default is 1.0, so it sits near the bottom of the
        // range.
        ScalarProps.Add(new ScalarMatPropInfo("IrisSize", "_IrisSize", 1.0, new ScalarPropertyMetadata()
                                              {Name = "IrisSize", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 10.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default is a value just above 0.017, and the maximum of
        // 0.1000000014901161193847656250 is 0.1f widened. The entry therefore spans 0 to about
        // 0.1.
        ScalarProps.Add(new ScalarMatPropInfo("Iris-Pupil-Bond", "_IrisPupilBond", 0.01700000092387199987494951172819, new ScalarPropertyMetadata()
                                              {Name = "Iris-Pupil-Bond", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 0.1000000014901161193847656250, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // This is one of the few scalars with a negative minimum. Its range of -10 to 10 is
        // centred on its default of 0.
        ScalarProps.Add(new ScalarMatPropInfo("IrisRotationAnim", "_IrisRotationAnim", 0.0, new ScalarPropertyMetadata()
                                              {Name = "IrisRotationAnim", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = -10.0, UiRangeMax = 10.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default is 0.98f widened to double, so it lies just above 0.98, near the top of the
        // 0 to 1 range.
        ScalarProps.Add(new ScalarMatPropInfo("LensGloss", "_LensGloss", 0.9800000190734863281250000000, new ScalarPropertyMetadata()
                                              {Name = "LensGloss", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default is 0.64f widened to double, slightly below 0.64, inside the 0 to 1 range.
        ScalarProps.Add(new ScalarMatPropInfo("LensPush", "_LensPush", 0.6399999856948852539062500000, new ScalarPropertyMetadata()
                                              {Name = "LensPush", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // This is the first of three metalness entries that share a 0 to 1 range and a default of
        // 0.
        ScalarProps.Add(new ScalarMatPropInfo("LimbalRingMetalness", "_LimbalRingMetalness", 0.0, new ScalarPropertyMetadata()
                                              {Name = "LimbalRingMetalness", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // This has the same range and default as LimbalRingMetalness.
        ScalarProps.Add(new ScalarMatPropInfo("IrisPupilMetalness", "_IrisPupilMetalness", 0.0, new ScalarPropertyMetadata()
                                              {Name = "IrisPupilMetalness", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));

        
        // This is the third metalness entry, with the same range and default as the other two.
        ScalarProps.Add(new ScalarMatPropInfo("EyeBallMetalness", "_EyeBallMetalness", 0.0, new ScalarPropertyMetadata()
                                              {Name = "EyeBallMetalness", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default is 2.2f widened, just above 2.2, within the 0 to 4 range.
        ScalarProps.Add(new ScalarMatPropInfo("CausticTweak", "_CausticTweak", 2.2000000476837158203125000000, new ScalarPropertyMetadata()
                                              {Name = "CausticTweak", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 4.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        ScalarProps.Add(new ScalarMatPropInfo("CausticPower", "_CausticPower", 17, new ScalarPropertyMetadata()
                                              {Name = "CausticPower", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 10.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default of 1.0 is the midpoint of 0 to 2.
        ScalarProps.Add(new ScalarMatPropInfo("CausticSize", "_CausticSize", 1.0, new ScalarPropertyMetadata()
                                              {Name = "CausticSize", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 2.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        ScalarProps.Add(new ScalarMatPropInfo("CausticFX_inDarkness", "_CausticFX_inDarkness", 17, new ScalarPropertyMetadata()
                                              {Name = "CausticFX_inDarkness", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));

        
        // The range is -1 to 1, and the default of 0 sits at its centre.
        ScalarProps.Add(new ScalarMatPropInfo("CausticRotationAdjust", "_CausticRotationAdjust", 0.0, new ScalarPropertyMetadata()
                                              {Name = "CausticRotationAdjust", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = -1.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));

        
        // The default is the integer literal 0. The maximum of 200 is the largest UiRangeMax of
        // any scalar here.
        ScalarProps.Add(new ScalarMatPropInfo("IrisDirectHitPower", "_IrisDirectHitPower", 0, new ScalarPropertyMetadata()
                                              {Name = "IrisDirectHitPower", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 200.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default of 70 lies inside the range. The minimum is 0.001f widened, slightly above
        // 0.001, so the range stops just short of zero.
        ScalarProps.Add(new ScalarMatPropInfo("PupilSize", "_PupilSize", 70, new ScalarPropertyMetadata()
                                              {Name = "PupilSize", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.001000000047497451305389404296875, UiRangeMax = 99.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default is 1.0. The minimum, 0.01f widened and just under 0.01, keeps the range
        // strictly positive up to 10.
        ScalarProps.Add(new ScalarMatPropInfo("Pupil HeightWidthRatio", "_PupilHeightWidthRatio", 1.0, new ScalarPropertyMetadata()
                                              {Name = "Pupil HeightWidthRatio", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.009999999776482582092285156250, UiRangeMax = 10.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default of 5.0 equals UiRangeMax, so this entry starts at the top of its range. The
        // minimum, just above 0.1, keeps it positive.
        ScalarProps.Add(new ScalarMatPropInfo("PupilSharpness", "_PupilSharpness", 5.0, new ScalarPropertyMetadata()
                                              {Name = "PupilSharpness", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.1000000014901161193847656250, UiRangeMax = 5.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is 0 to 50 and the default is 0, the lower bound.
        ScalarProps.Add(new ScalarMatPropInfo("PupilAutoDilateFactor", "_PupilAutoDilateFactor", 0.0, new ScalarPropertyMetadata()
                                              {Name = "PupilAutoDilateFactor", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 50.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is 0 to 1 and the default is 0.
        ScalarProps.Add(new ScalarMatPropInfo("PupilAffectedByLight_Amount", "_PupilAffectedByLight_Amount", 0.0, new ScalarPropertyMetadata()
                                              {Name = "PupilAffectedByLight_Amount", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));

        
        // The default of 1.0 equals the 0 to 1 maximum, so the entry starts at its upper bound.
        ScalarProps.Add(new ScalarMatPropInfo("ParallaxMaskInverter", "_ParallaxMaskInverter", 1.0, new ScalarPropertyMetadata()
                                              {Name = "ParallaxMaskInverter", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));

        
        // The default is 1.0 within a 0 to 5 range.
        ScalarProps.Add(new ScalarMatPropInfo("PushParallaxMask", "_PushParallaxMask", 1.0, new ScalarPropertyMetadata()
                                              {Name = "PushParallaxMask", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 5.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default of 2.5 lies inside the 0 to 3 range, close to its top.
        ScalarProps.Add(new ScalarMatPropInfo("PupilParallaxHeight", "_PupilParallaxHeight", 2.5, new ScalarPropertyMetadata()
                                              {Name = "PupilParallaxHeight", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 3.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));

        
        // The default is 0.4f widened, slightly above 0.4, inside the 0 to 1 range.
        ScalarProps.Add(new ScalarMatPropInfo("IrisParallaxPower", "_IrisParallaxPower", 0.4000000059604644775390625000, new ScalarPropertyMetadata()
                                              {Name = "IrisParallaxPower", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));

        
        // This shares the just-under-0.01 minimum of Pupil HeightWidthRatio. The default of 1.0 is
        // roughly the middle of its range, which ends at 2.
        ScalarProps.Add(new ScalarMatPropInfo("EyeShadingPower", "_EyeShadingPower", 1.0, new ScalarPropertyMetadata()
                                              {Name = "EyeShadingPower", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.009999999776482582092285156250, UiRangeMax = 2.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default is 0.2f widened, slightly above 0.2, within 0 to 1.
        ScalarProps.Add(new ScalarMatPropInfo("MinimumGlow", "_MinimumGlow", 0.2000000029802322387695312500, new ScalarPropertyMetadata()
                                              {Name = "MinimumGlow", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is 0 to 1 and the default is 0.
        ScalarProps.Add(new ScalarMatPropInfo("SSS_Spread", "_SSS_Spread", 0.0, new ScalarPropertyMetadata()
                                              {Name = "SSS_Spread", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is -1 to 1 and the default is 1.0, so the entry starts at its upper bound.
        ScalarProps.Add(new ScalarMatPropInfo("SSS_Light_Contact", "_SSS_Light_Contact", 1.0, new ScalarPropertyMetadata()
                                              {Name = "SSS_Light_Contact", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = -1.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default of 0.5 is the midpoint of 0 to 1.
        ScalarProps.Add(new ScalarMatPropInfo("SSS_Adjuster", "_SSS_Adjuster", 0.5, new ScalarPropertyMetadata()
                                              {Name = "SSS_Adjuster", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is 0 to 1 and the default is 0.
        ScalarProps.Add(new ScalarMatPropInfo("FinalSSS_Mixer", "_FinalSSS_Mixer", 0.0, new ScalarPropertyMetadata()
                                              {Name = "FinalSSS_Mixer", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // This has the same 0 to 1 range and zero default as FinalSSS_Mixer above.
        ScalarProps.Add(new ScalarMatPropInfo("FinalSSS_Desaturate", "_FinalSSS_Desaturate", 0.0, new ScalarPropertyMetadata()
                                              {Name = "FinalSSS_Desaturate", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The default of 0.25 lies near the bottom of the 0 to 2 range.
        ScalarProps.Add(new ScalarMatPropInfo("Final_illumination", "_Final_illumination", 0.25, new ScalarPropertyMetadata()
                                              {Name = "Final_illumination", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 2.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is 0 to 5 and the default is 0.
        ScalarProps.Add(new ScalarMatPropInfo("Eyeball_microScatter", "_Eyeball_microScatter", 0.0, new ScalarPropertyMetadata()
                                              {Name = "Eyeball_microScatter", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 5.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // The range is 0 to 1 and the default is 0.
        ScalarProps.Add(new ScalarMatPropInfo("MicroScatterScale", "_MicroScatterScale", 0.0, new ScalarPropertyMetadata()
                                              {Name = "MicroScatterScale", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        
        // This is the only scalar with both UiRangeMin and UiRangeMax null, so its metadata gives
        // no range; the default is 0.0.
        ScalarProps.Add(new ScalarMatPropInfo("EyeWhiteFix(zero)", "_EyeWhiteFixzero", 0.0, new ScalarPropertyMetadata()
                                              {Name = "EyeWhiteFix(zero)", Category = WellKnownPropertyCategories.Material,
                                               Edit = new ScalarEditingMetadata()
                                                      {UiRangeMin = null, UiRangeMax = null, UiIncrement = null, ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic}}));
        // This property is set from ScalarProps, the list the Adds above filled.
        ScalarPropAndShaderKeys = ScalarProps;
        
        
        // The boolean, keyword and custom lists are created empty but non-null, so code reading
        // them can enumerate without a null check and simply finds nothing.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        
        // This is empty for the same reason as the boolean list.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        
        // This is the last property assigned; once the constructor returns, all eight list
        // properties hold a list.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
