/*
 * Describes one shader graph to the material system so its materials can be edited and stored as
 * typed properties. The constructor builds, per instance, lists that pair each property's display
 * name with the shader property it drives, a default value and editor metadata, grouped by kind
 * (color, texture, scalar and so on). The render order is fixed and the keyword upgrade does
 * nothing, so the property lists are the only part that varies. Kinds this shader does not expose
 * get empty lists rather than null.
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

public class PBR_AlbedoA8ShaderDescription : IShaderDescription
{
    /// <summary>
    /// The argument is never read, so any keyword array, null or empty included, yields 2000. This
    /// is Unity's Geometry queue value, so enabling keywords never moves these materials into
    /// another queue.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 2000;

    /// <summary>
    /// The body is empty, so the component passed in is left exactly as it arrived. No stored
    /// keyword names are rewritten for this shader.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    { }

    /// <summary>
    /// The name is static so it can be read without building an instance. Key returns the same
    /// string, so renaming it changes the lookup key as well.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/PBR_AlbedoA8";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each list is assigned only in the constructor and the getter hands back that same object
    /// every time. Code that adds to or removes from a list changes what this instance reports to
    /// every later caller.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// All lists are filled here and nowhere else. A property added to the shader graph has to be
    /// added to the matching list before it becomes editable.
    /// </summary>
    public PBR_AlbedoA8ShaderDescription()
    {
        // The arguments are display name, shader property name, default and editor metadata.
        // BaseColor defaults to opaque 0.8 grey with HDR editing off. EmissionColor defaults to
        // opaque white with HDR editing on, and both colors use alpha.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo("BaseColor", "_BaseColor", new Color4F(0.8f, 0.8f, 0.8f, 1),
                new ColorPropertyMetadata
                {
                    Name = "BaseColor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr = false,
                        UsesAlpha = true
                    }
                }),
            new ColorMatPropInfo("EmissionColor", "_EmissionColor", new Color4F(1, 1, 1, 1),
                new ColorPropertyMetadata
                {
                    Name = "EmissionColor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr = true,
                        UsesAlpha = true
                    }
                })
        };

        // No vector properties are exposed. The empty list lets callers enumerate it without a
        // null check.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();

        // Only MainTex maps to an underscore-prefixed shader name ("_MainTex"). Every other
        // texture passes the same string twice, so its shader reference must match the display
        // name exactly. Each entry defaults to PropertyId.Empty as its link. MetallicMap is tagged
        // Metallic usage and NormalMap Normal usage, while every other texture, the unity_
        // lightmap and shadow-mask entries included, is tagged Albedo.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("MainTex", "_MainTex", PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "MainTex",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Albedo }
                    }
                }),
            new TextureMatPropInfo("MetallicMap", "MetallicMap", PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "MetallicMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Metallic }
                    }
                }),
            new TextureMatPropInfo("NormalMap", "NormalMap", PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "NormalMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal }
                    }
                }),
            new TextureMatPropInfo("AOMap", "AOMap", PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "AOMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Albedo }
                    }
                }),
            new TextureMatPropInfo("EmissionMap", "EmissionMap", PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "EmissionMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Albedo }
                    }
                }),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "unity_Lightmaps",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Albedo }
                    }
                }),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "unity_LightmapsInd",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Albedo }
                    }
                }), 
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "unity_ShadowMasks",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Albedo }
                    }
                }),
        };

        // This list shares the element type of the vector list but is kept separate, and it is
        // empty here.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();

        // Each scalar is a Float shown with a 0 to 1 slider and no fixed increment, and every
        // default lies inside that range. Metallic drives "_Metallic" with default 1. Smoothness
        // starts at 0 and NormalStrength at 1. AOStrength starts at 0.5, the midpoint of its
        // slider. The last three use their display names as shader names.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Metallic", "_Metallic", 1,
                new ScalarPropertyMetadata
                {
                    Name = "Metallic",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null
                    }
                }),
            new ScalarMatPropInfo("Smoothness", "Smoothness", 0,
                new ScalarPropertyMetadata
                {
                    Name = "Smoothness",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null
                    }
                }), 
            new ScalarMatPropInfo("NormalStrength", "NormalStrength", 1,
                new ScalarPropertyMetadata
                {
                    Name = "NormalStrength",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null
                    }
                }), 
            new ScalarMatPropInfo("AOStrength", "AOStrength", 0.5f,
                new ScalarPropertyMetadata
                {
                    Name = "AOStrength",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null
                    }
                })
        };

        // There are no boolean properties. The list is created empty so enumeration simply yields
        // nothing.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {
            
        };

        // No keyword properties are mapped. An empty list here is consistent with the render order
        // ignoring keywords.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
        {
            
        };

        // There are no custom properties, and the list is left empty rather than null so it is
        // safe to enumerate.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {
            
        };
    }
}
