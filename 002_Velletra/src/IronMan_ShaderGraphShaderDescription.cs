/*
 * Declares what the "Shader Graphs/IronMan_ShaderGraph" shader exposes for editing, as eight typed
 * property lists plus a fixed render order. The constructor fills each list once. Only the texture
 * and scalar lists get entries; the other six stay empty. Key forwards to the static shader name,
 * so the same string can be read with or without an instance.
 */
using System.Collections.Generic;

using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Describes one shader to Velletra: the shader name it is matched by, its draw order, and each
/// property users may edit live. A material's properties are editable only if they are listed here.
/// </summary>
public class IronMan_ShaderGraphShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keywords are never read. Every keyword combination yields 2000, so toggling keywords
    /// cannot move this shader's draw order. LanternGlowShaderDescription uses a different
    /// constant, 3001.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }


    /// <summary>
    /// Static, so the name can be read without constructing the description. Key forwards to it, so
    /// editing this string changes the key as well.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/IronMan_ShaderGraph";

    public string Key => ShaderGraph_Name;


    /// <summary>
    /// These are get-only auto-properties, so each can be assigned only inside the constructor. The
    /// constructor assigns all eight, so none is null after construction, even where a list has no
    /// entries.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }


    public IronMan_ShaderGraphShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();

        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();

        // Five texture slots, each starting at PropertyId.Empty. Shader key and display name are
        // the same string here, for example "Albedo" and "Albedo". The content usage differs:
        // Normal is tagged Normal, Metallic is tagged MetallicGloss, and Albedo, AO and Emissive
        // are tagged Color.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
             new TextureMatPropInfo("Albedo", "Albedo", PropertyId.Empty, metadata: new LinkPropertyMetadata
                {
                    Name = "Albedo",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color}
                    }
                }),
				 new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, metadata: new LinkPropertyMetadata
                {
                    Name = "Normal",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Normal}
                    }
                }),
				 new TextureMatPropInfo("Metallic", "Metallic", PropertyId.Empty, metadata: new LinkPropertyMetadata
                {
                    Name = "Metallic",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType {Usage = TextureContentType.TextureType.MetallicGloss}
                    }
                }),
				 new TextureMatPropInfo("AO", "AO", PropertyId.Empty, metadata: new LinkPropertyMetadata
                {
                    Name = "AO",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color}
                    }
                }),
				 new TextureMatPropInfo("Emissive", "Emissive", PropertyId.Empty, metadata: new LinkPropertyMetadata
                {
                    Name = "Emissive",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color}
                    }
                })
        };

        // Left empty, like the boolean, keyword and custom lists further down, so this shader
        // offers no UV entries.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // All four scalars default to 0 and are edited as floating-point values with no UI range.
        // Where the two name arguments differ, the second swaps spaces for underscores, as in "AO
        // Blend" and "AO_Blend". The "Disable Specular Highlights" entry takes
        // "_SPECULARHIGHLIGHTS_OFF" as its second argument.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
       {
			 new ScalarMatPropInfo("Smoothness", "Smoothness", 0, metadata: new ScalarPropertyMetadata
            {
                Name = "Smoothness",
                Category = WellKnownPropertyCategories.Material,
                Edit =  new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Floating
                }
            }), 
			 new ScalarMatPropInfo("AO Blend", "AO_Blend", 0, metadata: new ScalarPropertyMetadata
            {
                Name = "AO Blend",
                Category = WellKnownPropertyCategories.Material,
                Edit =  new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Floating
                }
            }), 
			 new ScalarMatPropInfo("Normal Blend", "Normal_Blend", 0, metadata: new ScalarPropertyMetadata
            {
                Name = "Normal Blend",
                Category = WellKnownPropertyCategories.Material,
                Edit =  new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Floating
                }
            }), 
			 new ScalarMatPropInfo("Disable Specular Highlights", "_SPECULARHIGHLIGHTS_OFF", 0, metadata: new ScalarPropertyMetadata
            {
                Name = "Disable Specular Highlights",
                Category = WellKnownPropertyCategories.Material,
                Edit =  new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Floating
                }
            }), 

        };

        // Empty, so no boolean properties are offered. The keyword and custom lists below are
        // empty for the same reason.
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
