/*
 * Describes the shader graph named by ShaderGraph_Name for IShaderDescription consumers, with a
 * single texture input and no color, vector, UV, scalar, boolean, keyword or custom entries. Key
 * echoes the path string, and neither method holds logic, so nothing depends on call order.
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



public class LANRIRIXElectricShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 2000 for every keyword array, unlike the other five descriptions here, which return
    /// 3000. 2000 is the value Unity uses for its Geometry render queue.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// The body is empty, so the component is neither read nor modified.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/LANRIRIX-Electric";
    public string Key => ShaderGraph_Name;




    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// MainTex maps to _MainTex with PropertyId.Empty and Linear usage, the same entry the DustEdge
    /// description declares.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("MainTex", "_MainTex", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "MainTex",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Linear,
                },
            },
        }),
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
