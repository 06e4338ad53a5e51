/*
 * Describes the "Shader Graphs/FluxCapacitor" shader to the material system. It declares one
 * vector property, Speed, with default (2, 0, 0, 0), and one Albedo texture, each mapped to the
 * shader's own property key. Render order is a constant 2000. Every other property list is created
 * empty, and the keyword upgrade hook does nothing.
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

public class FluxCapacitorShaderDescription : IShaderDescription
{
    /// <summary>
    /// Never reads currKeywords, so the result is 2000 for any input. That is below the 3000
    /// returned by the fire and forcefield descriptions.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 2000; }
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma) { }

    public static string ShaderGraph_Name => "Shader Graphs/FluxCapacitor";
    
    /// <summary>
    /// Returns the same string as ShaderGraph_Name, so the static lookup and the instance lookup
    /// cannot disagree.
    /// </summary>
    public string Key => ShaderGraph_Name;

    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public FluxCapacitorShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
        // Speed's default is a four-component Float4 in which only the first component is
        // non-zero. Its editing interpretation is left as ValueUnknown.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
            new VectorMatPropInfo(
                "Speed",
                "Vector2_60A61A48",
                new Float4(2f, 0f, 0f, 0f),
                new VectorPropertyMetadata()
                {
                    Name = "Speed",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.ValueUnknown }
                })
        };
        // The albedo slot starts unlinked through PropertyId.Empty. Unlike the fire shader, no UV
        // offset entry comes with it, so UvPropAndShaderKeys stays empty.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
            {
                new TextureMatPropInfo(
                    "Albedo",
                    "Texture2D_89157914",
                    PropertyId.Empty,
                    new LinkPropertyMetadata()
                    {
                        Name = "Albedo",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo }
                        }
                    })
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
        // The list is assigned even though it is empty, so the property is never null.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {
        };
    }
}
