/*
 * Describes the "Unlit/StencilBlackShadow" shader to the material property system. It gives a
 * fixed render order, leaves keywords alone and exposes two editable values: a shadow gradient
 * vector and a shadow intensity scalar. The other property lists start empty.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;

public class StencilBlackShadowShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keywords are ignored, so every keyword combination gets the same render order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3002;
    }
 
    /// <summary>
    /// Does nothing, so the component is left unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
 
    public static string ShaderGraph_Name => "Unlit/StencilBlackShadow";
    /// <summary>
    /// The key is the shader name, so lookups by key and by ShaderGraph_Name agree.
    /// </summary>
    public string Key => ShaderGraph_Name;

    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new();
    
    /// <summary>
    /// The gradient defaults to (0, 1, 0, 1) and has no particular vector interpretation.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
    {
       new VectorMatPropInfo(
           "Shadow Gradient",
           "_ShadowGradient",
           new Float4(0, 1, 0, 1), 
           new VectorPropertyMetadata()
           {
               Name = "Shadow Gradient",
               Category = WellKnownPropertyCategories.Material,
               Edit = new VectorEditingMetadata()
               {
                   Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Unknown
               }
           })
    };
    
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new();
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new();
    
    /// <summary>
    /// Intensity defaults to 0.5, and its editing range is 0 to 1 with no fixed increment.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new ScalarMatPropInfo(
            "Shadow Intensity",
            "_ShadowIntensity",
            0.5, 
            new ScalarPropertyMetadata()
            {
                Name = "Shadow Intensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null
                }
            })
    };
    
    /// <summary>
    /// These lists stay empty, so the shader exposes no boolean, keyword or custom properties.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new();
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new();
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new();
}
