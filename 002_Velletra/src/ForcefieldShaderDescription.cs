/*
 * Describes the "Shader Graphs/Forcefield" shader with a single color property, Invisibility Edge
 * Color. Its default is (0, 1, 1, 1), and it is mapped to the shader's own property key. All other
 * property lists start empty. Render order is a constant 3000, and the keyword upgrade hook leaves
 * the component unchanged.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Base.Math;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;

public class ForcefieldShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 whatever keywords are passed, the same constant as the fire description.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 3000; }
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma) { }

    public static string ShaderGraph_Name => "Shader Graphs/Forcefield";
    
    public string Key => ShaderGraph_Name;

    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public ForcefieldShaderDescription()
    {
        // AllowHdr lets the edge color go above 1, and UsesAlpha exposes its fourth component, so
        // the default alpha of 1 can be edited.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo(
                "Invisibility Edge Color",
                "Color_4F387EE7",
                new Color4F(0f, 1f, 1f, 1f),
                new ColorPropertyMetadata()
                {
                    Name = "Invisibility Edge Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata { AllowHdr = true, UsesAlpha = true }
                })
        };
        // These lists are assigned even though they are empty, so no property returns null.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
            {
            };
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
            {
            };
        UvPropAndShaderKeys = new List<VectorMatPropInfo>
            {
            };
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
            {
            };
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
            {
            };
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
            {
            };
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {
        };
    }
}
