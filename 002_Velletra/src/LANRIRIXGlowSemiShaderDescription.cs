/*
 * Names a shader graph through ShaderGraph_Name and Key and declares no editable material
 * properties, since all eight property lists start empty. One method returns a constant and the
 * other does nothing, so there is no state or call order to keep.
 */
using System.Collections.Generic;

using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

using UnityEngine;



/***************************************************************
* THIS FILE WAS AUTO-GENERATED. * YOUR MANUAL CHANGES WILL BE * OVERWRITTEN UPON REGENERATION.
***************************************************************/



public class LANRIRIXGlowSemiShaderDescription : IShaderDescription
{
    /// <summary>
    /// Constant 3000. The keyword array has no effect, so different keyword sets cannot change the
    /// order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// No-op for any component, including null.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/LANRIRIX-GlowSemi";
    public string Key => ShaderGraph_Name;




    /// <summary>
    /// Empty, like every other list in this class.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
    };

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
    };

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
}
