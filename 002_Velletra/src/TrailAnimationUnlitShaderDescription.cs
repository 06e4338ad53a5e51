/*
 * Describes the material properties of the shader graph "Shader Graphs/TrailAnimationUnlit" so
 * that other code can read and edit them. The constructor fills eight property lists by kind. Each
 * entry pairs a display name with the graph's internal property key, a default value and editor
 * metadata whose Name repeats the display name. The render order is fixed and the keyword upgrade
 * hook does nothing.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.JournalInterop;
using System.Collections.Generic;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.VectorProp;


public class TrailAnimationUnlitShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 for any input, including null or an empty array, because the keyword array is
    /// never read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;
    /// <summary>
    /// Leaves the component unchanged, since this shader has no keywords to migrate.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }
    
    /// <summary>
    /// Key returns this same string, so a lookup by Key and a lookup by graph name find the same
    /// description.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/TrailAnimationUnlit";
    public string Key => ShaderGraph_Name;
    
    /// <summary>
    /// These lists are get-only and set once in the constructor. Each instance gets new lists, so
    /// editing one instance's list does not affect another instance.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    
    public TrailAnimationUnlitShaderDescription()
    {
        // Both colors default to all-zero RGBA and allow HDR values and alpha in the editor.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
        {
            new ColorMatPropInfo("Color","Color_F7987286", new Color4F(0f, 0f, 0f, 0f), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata() {Name ="Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata()
            {
                AllowHdr = true, UsesAlpha = true }
            }),
new ColorMatPropInfo("Color (1)","Color_60E158D3", new Color4F(0f, 0f, 0f, 0f), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata() {Name ="Color (1)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata()
            {
                AllowHdr = true, UsesAlpha = true }
            }),
        };
        // Each default is a Float4 in which only x can be nonzero. TrailSpeed starts at x = -0.1
        // and BreakUpOffsetX at x = -1, while TrailHorizontalTiling starts at all zeros.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
        {
            new VectorMatPropInfo("TrailHorizontalTiling","Vector2_A5291EA2", new Float4(0f, 0f, 0f, 0f), new Velletra.Comm.Prop.VectorProp.VectorPropertyMetadata() {Name ="TrailHorizontalTiling", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata()
            {
                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.CountOrQuantity }
            }),
new VectorMatPropInfo("TrailSpeed","Vector2_F91AB9F4", new Float4(-0.1f, 0, 0, 0), new Velletra.Comm.Prop.VectorProp.VectorPropertyMetadata() {Name ="TrailSpeed", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata()
            {
                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.CountOrQuantity }
            }),
new VectorMatPropInfo("BreakUpOffsetX","Vector2_F9A6A0BE", new Float4(-1, 0, 0, 0), new Velletra.Comm.Prop.VectorProp.VectorPropertyMetadata() {Name ="BreakUpOffsetX", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata()
            {
                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.CountOrQuantity }
            }),
        };
        // The one texture starts with PropertyId.Empty as its default, and its link metadata
        // limits the content to the FreshTexture usage.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("TrailTex","Texture2D_716D9CA8", PropertyId.Empty, new Velletra.Comm.Prop.LinkProp.LinkPropertyMetadata() {Name ="TrailTex", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata()
            {
                ContentType= new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.FreshTexture
                }
            }
            }),
        };
        // No UV properties are declared, but the list is still created so callers get an empty
        // list instead of null.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>()
        {
        };
        // AlphaMultiply defaults to 0.0. Its UI range and increment are null, so the editor gets
        // no bounds or step.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo("AlphaMultiply","Vector1_F1C2A79A", 0.0, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata() {Name ="AlphaMultiply", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
            }),
        };
        // The boolean, keyword and custom lists below stay empty for the same reason as the UV
        // list.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
        {
        };
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
        {
        };
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
        {
        };
    }
}
