/*
 * Describes the mesh lightning shader as fixed data. It exposes a single HDR color and no texture,
 * a constant render order of 3000, and a keyword upgrade that does nothing. The static shader path
 * is also the Key that callers use to find it. All property lists except the color list are empty.
 */
using System.Collections.Generic;
using Velletra.Base;
using Velletra.Comm.Content;
using Velletra.Comm;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Base.Math;
using Velletra.Holo.HoloComponents;

using Velletra.Comm.Prop;

using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.TransformProp;

public class FX_Lightning_MeshShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores the keywords and always gives 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// Does nothing, because no keyword properties are declared.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/FX_Lightning_Mesh";
    
    public string Key => ShaderGraph_Name;
    
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new("Color", "Color_58196754", new Color4F(184.7216f, 164.6431f, 766.9961f, 0f), new ColorPropertyMetadata
        {
            Name = "Color",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = true,
                UsesAlpha = true,
            },
        }),
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();

    /// <summary>
    /// Unlike the other lightning descriptions, this one declares no texture slot.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>();

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>();

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();
    
    /// <summary>
    /// Each list is created once per instance and exposed through a getter only, but its contents
    /// can still be changed.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
}
