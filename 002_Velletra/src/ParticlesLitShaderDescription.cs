/*
 * Describes the Universal Render Pipeline particle lit shader as a set of editable material
 * properties. The constructor builds one list per property kind. Each entry pairs a property id
 * with the shader property or keyword it drives, a default value, and editor metadata such as
 * display name, category and UI range. Several scalar entries also attach per-value-range data
 * through WithAttachedData. That data lists shader keywords to set and to clear, plus extra float
 * or color properties to write while the scalar sits in that range. CalculateRenderOrder then
 * reads the resulting keyword set, so the transparency keyword attached to the __surface scalar is
 * what raises the sort priority.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;
using BoolProp = Velletra.Comm.Prop.BoolProp;

/// <summary>
/// Implements IShaderDescription with state fixed at construction. Every list is exposed through a
/// getter-only property, so callers cannot swap a list out, though List&lt;T&gt; still lets them
/// add or remove entries inside it.
/// </summary>
public class ParticlesLitShaderDescription : IShaderDescription
{
    /// <summary>
    /// Path of the URP particle lit shader this description targets. As a static expression-bodied
    /// property, it returns the same string on every read and needs no instance.
    /// </summary>
    public static string ShaderGraph_Name => "Universal Render Pipeline/Particles/Lit";

    /// <summary>
    /// Key returns that same static path through the interface, so any two instances of this class
    /// report equal keys.
    /// </summary>
    public string Key => ShaderGraph_Name;


    /// <summary>
    /// Holds two colors. Base Color defaults to opaque white (1,1,1,1) with HDR off. The entry
    /// keyed to _EmissionColor but shown simply as Color defaults to black with alpha 1 and allows
    /// HDR values. Both keep alpha editable.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    /// <summary>
    /// Assigned an empty list rather than left null, so code that iterates it sees zero entries
    /// instead of hitting a null reference.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    /// <summary>
    /// Holds four texture slots, each defaulting to PropertyId.Empty, so no texture is linked until
    /// one is assigned. The usage hint differs per slot: RgbBlock for the base and emission maps,
    /// Mask for the metallic map, and Normals for the bump map.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    /// <summary>
    /// UV offset entries reuse the texture shader names (_BaseMap, _MetallicGlossMap, _BumpMap,
    /// _EmissionMap), which ties each offset to its texture. Only Base Map_Uvs has a concrete
    /// default, Float4.BasicRect, and it is not marked Advanced. The other three default to a
    /// VectorGeneratorRef pointing at the id Base Map_Uvs, so by default they follow the base map
    /// offset, and they are flagged Advanced. Renaming Base Map_Uvs means updating those three
    /// plain string references as well.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }

    /// <summary>
    /// Holds plain scalars and scalars with attached data. Alpha Cutoff, Metallic, Smoothness and
    /// Distortion Blend carry a 0 to 1 UI range, while the rest leave the range null. _ColorMode
    /// uses six unit-wide spans. At 0 it clears all three color keywords. At 1, 2 and 5 it sets
    /// _COLORADDSUBDIFF_ON and writes _BaseColorAddSubDiff as (1,0,0,0), (-1,0,0,0) and (-1,1,0,0)
    /// respectively. At 3 it sets _COLOROVERLAY_ON and at 4 it sets _COLORCOLOR_ON, each time
    /// clearing the other two.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }

    /// <summary>
    /// Receive Shadows is the only boolean that defaults to true; the alpha clip, soft particle,
    /// camera fading and distortion flags start false. Here the second argument names a shader
    /// property such as _AlphaClip, whereas the keyword list below names a keyword directly.
    /// Display names like __clip are kept exactly as the entries give them.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }

    /// <summary>
    /// Holds a single standalone keyword. The entry with id _EmissionEnabled controls _EMISSION, is
    /// off by default and is shown as Emission Enabled. Unlike the attached data on scalars, it is
    /// not driven by any other property's value.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Builds every list once. In each WithAttachedData call, the second argument lists keywords to
    /// set for that span and the third lists keywords to clear, as the paired entries show. For
    /// __surface, 0 clears _SURFACE_TYPE_TRANSPARENT and writes _ZWrite 1, while 0.5 to 2.5 sets it
    /// and writes _ZWrite 0. For __mode, 0 clears both alpha keywords with
    /// SrcAlpha/OneMinusSrcAlpha; 1 sets _ALPHAPREMULTIPLY_ON with One/OneMinusSrcAlpha; 2 clears
    /// both with SrcAlpha/One; 3 sets _ALPHAMODULATE_ON with DstColor/Zero. BlendMode values are
    /// cast to float for these pairs.
    /// </summary>
    public ParticlesLitShaderDescription()
    {
        //Set colors
        ColorPropAndShaderKeys = new()
        {
            new ColorMatPropInfo("Base Color", "_BaseColor", new Color4F(1, 1, 1, 1), new ColorPropertyMetadata()
            {
                Name = "Base Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            })
            ,
            new ColorMatPropInfo("Color", "_EmissionColor", new Color4F(0, 0, 0, 1), new ColorPropertyMetadata()
            {
                Name = "Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata()
                {
                    AllowHdr = true,
                    UsesAlpha = true
                }
            })
            ,
        };


        //Set vectors/ IDs
        VectorPropAndShaderKeys = new()
        {

        };


        //Texture maps
        TexturePropAndShaderKeys = new()
        {
            new TextureMatPropInfo("Base Map", "_BaseMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                Name = "Base Map",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureContentType.TextureType.RgbBlock,
                    }
                }
            })
            ,
            new TextureMatPropInfo("Metallic Map", "_MetallicGlossMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                Name = "Metallic Map",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureContentType.TextureType.Mask,
                    }
                }
            })
            ,
            new TextureMatPropInfo("Normal Map", "_BumpMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                Name = "Normal Map",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureContentType.TextureType.Normals,
                    }
                }
            })
            ,
            new TextureMatPropInfo("Emission", "_EmissionMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                Name = "Emission",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureContentType.TextureType.RgbBlock,
                    }
                }
            })
            ,
        };


        //UVs
        UvPropAndShaderKeys = new()
        {
            new VectorMatPropInfo("Base Map_Uvs", "_BaseMap", Float4.BasicRect, new VectorPropertyMetadata()
            {
                Name = "Base Map UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata()
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                },
                Advanced = false
            })
            ,
            new VectorMatPropInfo("Metallic Map_Uvs", "_MetallicGlossMap", new VectorGeneratorRef(new PropertyId("Base Map_Uvs")), new VectorPropertyMetadata()
            {
                Name = "Metallic Map UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata()
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                },
                Advanced = true
            })
            ,
            new VectorMatPropInfo("Normal Map_Uvs", "_BumpMap", new VectorGeneratorRef(new PropertyId("Base Map_Uvs")), new VectorPropertyMetadata()
            {
                Name = "Normal Map UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata()
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                },
                Advanced = true
            })
            ,
            new VectorMatPropInfo("Emission_Uvs", "_EmissionMap", new VectorGeneratorRef(new PropertyId("Base Map_Uvs")), new VectorPropertyMetadata()
            {
                Name = "Emission UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata()
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                },
                Advanced = true
            })
            ,
        };


        //Basic Scalars
        ScalarPropAndShaderKeys = new()
        {
            new ScalarMatPropInfo("Alpha Cutoff", "_Cutoff", 0.5, new ScalarPropertyMetadata()
            {
                Name = "Alpha Cutoff",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0.0, UiRangeMax = 1.0,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Metallic", "_Metallic", 0, new ScalarPropertyMetadata()
            {
                Name = "Metallic",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0.0, UiRangeMax = 1.0,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Smoothness", "_Smoothness", 0.5, new ScalarPropertyMetadata()
            {
                Name = "Smoothness",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0.0, UiRangeMax = 1.0,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Scale", "_BumpScale", 1, new ScalarPropertyMetadata()
            {
                Name = "Scale",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Soft Particles Near Fade", "_SoftParticlesNearFadeDistance", 0, new ScalarPropertyMetadata()
            {
                Name = "Soft Particles Near Fade",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Soft Particles Far Fade", "_SoftParticlesFarFadeDistance", 1, new ScalarPropertyMetadata()
            {
                Name = "Soft Particles Far Fade",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Camera Near Fade", "_CameraNearFadeDistance", 1, new ScalarPropertyMetadata()
            {
                Name = "Camera Near Fade",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Camera Far Fade", "_CameraFarFadeDistance", 2, new ScalarPropertyMetadata()
            {
                Name = "Camera Far Fade",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Distortion Blend", "_DistortionBlend", 0.5, new ScalarPropertyMetadata()
            {
                Name = "Distortion Blend",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0.0, UiRangeMax = 1.0,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Distortion Strength", "_DistortionStrength", 1, new ScalarPropertyMetadata()
            {
                Name = "Distortion Strength",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            ,

            //Complex Scalars with keywords
            new ScalarMatPropInfo("__surface", "_Surface", 0, new ScalarPropertyMetadata()
            {
                Name = "__surface",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            .WithAttachedData(new Span(-0.5f, 0.5f), null, new[] { "_SURFACE_TYPE_TRANSPARENT" }, colorModifications: null, floatModifications: new [] { System.Tuple.Create("_ZWrite", 1f) }, vectorModifications: null)
            .WithAttachedData(new Span(0.5f, 2.5f), new[] { "_SURFACE_TYPE_TRANSPARENT" }, null, colorModifications: null, floatModifications: new [] { System.Tuple.Create("_ZWrite", 0f) }, vectorModifications: null)
            ,
            new ScalarMatPropInfo("__mode", "_Blend", 0, new ScalarPropertyMetadata()
            {
                Name = "__mode",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            .WithAttachedData(new Span(-0.5f, 0.5f), null, new[] { "_ALPHAPREMULTIPLY_ON", "_ALPHAMODULATE_ON" }, colorModifications: null, floatModifications: new [] { System.Tuple.Create("_SrcBlend", (float)BlendMode.SrcAlpha), System.Tuple.Create("_DstBlend", (float)BlendMode.OneMinusSrcAlpha) }, vectorModifications: null)
            .WithAttachedData(new Span(0.5f, 1.5f), new[] { "_ALPHAPREMULTIPLY_ON" }, new[] { "_ALPHAMODULATE_ON" }, colorModifications: null, floatModifications: new [] { System.Tuple.Create("_SrcBlend", (float)BlendMode.One), System.Tuple.Create("_DstBlend", (float)BlendMode.OneMinusSrcAlpha) }, vectorModifications: null)
            .WithAttachedData(new Span(1.5f, 2.5f), null, new[] { "_ALPHAPREMULTIPLY_ON", "_ALPHAMODULATE_ON" }, colorModifications: null, floatModifications: new [] { System.Tuple.Create("_SrcBlend", (float)BlendMode.SrcAlpha), System.Tuple.Create("_DstBlend", (float)BlendMode.One) }, vectorModifications: null)
            .WithAttachedData(new Span(2.5f, 3.5f), new[] { "_ALPHAMODULATE_ON" }, new[] { "_ALPHAPREMULTIPLY_ON" }, colorModifications: null, floatModifications: new [] { System.Tuple.Create("_SrcBlend", (float)BlendMode.DstColor), System.Tuple.Create("_DstBlend", (float)BlendMode.Zero) }, vectorModifications: null)
            ,
            new ScalarMatPropInfo("__cull", "_Cull", 2, new ScalarPropertyMetadata()
            {
                Name = "__cull",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("_ColorMode", "_ColorMode", 0, new ScalarPropertyMetadata()
            {
                Name = "_ColorMode",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            .WithAttachedData(new Span(-0.5f, 0.5f), null, new[] { "_COLORADDSUBDIFF_ON", "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, colorModifications: null, floatModifications: null, vectorModifications: null)
            .WithAttachedData(new Span(0.5f, 1.5f), new[] { "_COLORADDSUBDIFF_ON" }, new[] { "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, colorModifications: new[] { Tuple.Create("_BaseColorAddSubDiff", new Color4F(1, 0f, 0f, 0)) }, floatModifications: null, vectorModifications: null)
            .WithAttachedData(new Span(1.5f, 2.5f), new[] { "_COLORADDSUBDIFF_ON" }, new[] { "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, colorModifications: new[] { Tuple.Create("_BaseColorAddSubDiff", new Color4F(-1, 0f, 0f, 0)) }, floatModifications: null, vectorModifications: null)
            .WithAttachedData(new Span(2.5f, 3.5f), new[] { "_COLOROVERLAY_ON" }, new[] { "_COLORADDSUBDIFF_ON", "_COLORCOLOR_ON" }, colorModifications: null, floatModifications: null, vectorModifications: null)
            .WithAttachedData(new Span(3.5f, 4.5f), new[] { "_COLORCOLOR_ON" }, new[] { "_COLORADDSUBDIFF_ON", "_COLOROVERLAY_ON" }, colorModifications: null, floatModifications: null, vectorModifications: null)
            .WithAttachedData(new Span(4.5f, 5.5f), new[] { "_COLORADDSUBDIFF_ON" }, new[] { "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, colorModifications: new[] { Tuple.Create("_BaseColorAddSubDiff", new Color4F(-1, 1, 0f, 0)) }, floatModifications: null, vectorModifications: null)
            ,
            new ScalarMatPropInfo("__flipbookblending", "_FlipbookBlending", 0, new ScalarPropertyMetadata()
            {
                Name = "__flipbookblending",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            ,
            new ScalarMatPropInfo("Queue offset", "_QueueOffset", 0, new ScalarPropertyMetadata()
            {
                Name = "Queue offset",
                Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null,
					UiIncrement = null
				}
            })
            ,

        };


        //Booleans
        BooleanPropAndShaderKeys = new()
        {
            new BooleanMatPropInfo("Receive Shadows", "_ReceiveShadows", defaultVal: true, new BoolProp.BooleanPropertyMetadata()
            {
                Name = "Receive Shadows",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BoolProp.BooleanEditingMetadata()
            })
            ,
            new BooleanMatPropInfo("__clip", "_AlphaClip", defaultVal: false, new BoolProp.BooleanPropertyMetadata()
            {
                Name = "__clip",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BoolProp.BooleanEditingMetadata()
            })
            ,
            new BooleanMatPropInfo("__softparticlesenabled", "_SoftParticlesEnabled", defaultVal: false, new BoolProp.BooleanPropertyMetadata()
            {
                Name = "__softparticlesenabled",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BoolProp.BooleanEditingMetadata()
            })
            ,
            new BooleanMatPropInfo("__camerafadingenabled", "_CameraFadingEnabled", defaultVal: false, new BoolProp.BooleanPropertyMetadata()
            {
                Name = "__camerafadingenabled",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BoolProp.BooleanEditingMetadata()
            })
            ,
            new BooleanMatPropInfo("__distortionenabled", "_DistortionEnabled", defaultVal: false, new BoolProp.BooleanPropertyMetadata()
            {
                Name = "__distortionenabled",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BoolProp.BooleanEditingMetadata()
            })
            ,
        };

        //Keywords (standalone ones)
        KeywordPropAndShaderKeys = new()
        {
            new KeywordMatPropInfo("_EmissionEnabled", "_EMISSION", defaultVal: false, new BoolProp.BooleanPropertyMetadata()
            {
                Name = "Emission Enabled",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BoolProp.BooleanEditingMetadata()
            })
        };

        // Created empty rather than null, so consumers can enumerate it without a null check. No
        // custom entries are defined for this shader.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }

    /// <summary>
    /// Returns a sort priority from the active keyword array: 2000 by default, or 3001 when the
    /// transparency keyword is present. For example, { "_EMISSION" } yields 2000, and {
    /// "_EMISSION", "_SURFACE_TYPE_TRANSPARENT" } yields 3001. No other keyword, including the
    /// alpha blend and color mode ones, changes the result. An empty array yields 2000, and a null
    /// array makes the LINQ Contains call throw ArgumentNullException.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        //Sorting Priority
        var priority = 2000;
        // Enumerable.Contains uses default string equality, so the match is exact and
        // case-sensitive. The keyword must be spelled exactly as the __surface attached data sets
        // it, or transparent materials keep priority 2000.
        if (currKeywords.Contains("_SURFACE_TYPE_TRANSPARENT"))
            priority = 3001;

        return priority;
    }

    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }
}
