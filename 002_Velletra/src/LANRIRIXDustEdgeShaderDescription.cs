/*
 * Describes the shader graph whose path ShaderGraph_Name returns, exposing it through
 * IShaderDescription with one texture input and one scalar input, both in the Material category.
 * Key returns the same path string, the render order is a constant, and the upgrade hook does
 * nothing, so the members can be called in any order.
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



public class LANRIRIXDustEdgeShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 for every keyword array, including an empty or null one, since currKeywords is
    /// never read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// Empty, so the component is left untouched.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/LANRIRIX-DustEdge";
    public string Key => ShaderGraph_Name;




    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// MainTex is keyed to _MainTex, with PropertyId.Empty and Linear texture usage.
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

    /// <summary>
    /// darkness is keyed to _darkness and defaults to 0.5. The UI range and increment are null, so
    /// the metadata leaves the value unbounded.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo("darkness", "_darkness", 0.5, new ScalarPropertyMetadata
        {
            Name = "darkness",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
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
