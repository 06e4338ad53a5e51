/*
 * Describes one particle shader, as data, to code that works through IShaderDescription. It gives
 * the render order a material takes from its active keywords. For each kind of material property
 * (colors, vectors, textures, UV transforms, scalars, booleans, keywords, custom) it keeps a list
 * pairing a property id with a shader property or keyword name, a default value and editor
 * metadata. The constructor fills every list once, and get-only properties hand them out. Some
 * scalar entries attach value spans that tie a numeric setting to shader keyword names and extra
 * float or color values; the _Surface spans name the same keyword that CalculateRenderOrder tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;
namespace Velletra.ClientHolo.HoloStarters.Input
{
    /// <summary>
    /// Its only state is the eight lists. Each constructor call creates new lists, so two instances
    /// hold equal but separate lists, and no method here changes them after construction.
    /// </summary>
    public class ParticlesSimpleLitShaderDescription : IShaderDescription
    {
        /// <summary>
        /// Picks the render order from the keyword names alone and reads no property value. The
        /// check uses LINQ Enumerable.Contains with default string equality, so the match is exact
        /// and case-sensitive. A null array throws ArgumentNullException instead of falling through
        /// to the default.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            // The _Surface spans in the constructor name this keyword: a _Surface value of 0 lists
            // it in WithAttachedData's third argument, and values 1 and 2 list it in the second.
            // Example: { "_EMISSION", "_SURFACE_TYPE_TRANSPARENT" } gives 3001, and a duplicate of
            // the keyword changes nothing.
            if (currKeywords.Contains("_SURFACE_TYPE_TRANSPARENT"))
                return 3001;
            
            // Every other input ends here, including an empty array or one holding the keyword in
            // another case, such as "_surface_type_transparent".
            return 2000;
        }

        /// <summary>
        /// The body is empty, so a call changes nothing on the passed component and cannot throw,
        /// even for null, because gma is never dereferenced.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

        /// <summary>
        /// Static, so the shader path can be read without an instance. This same string is what Key
        /// returns, so changing it changes Key as well.
        /// </summary>
        public static string ShaderGraph_Name => "Universal Render Pipeline/Particles/Simple Lit";
        /// <summary>
        /// Reads the static name on each access, so Key and ShaderGraph_Name always agree.
        /// </summary>
        public string Key => ShaderGraph_Name;

        /// <summary>
        /// Three entries. Base and specular colors default to opaque white and the emission color
        /// to opaque black. All three use alpha, and only the emission color allows HDR values.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }

        /// <summary>
        /// Stays empty. The UV transforms are also VectorMatPropInfo but live in
        /// UvPropAndShaderKeys instead.
        /// </summary>
        public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }

        /// <summary>
        /// One entry per texture slot: base, specular, normal and emission maps. Each shader name
        /// here also appears in UvPropAndShaderKeys, so each texture has a UV entry with the same
        /// shader property name.
        /// </summary>
        public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }

        /// <summary>
        /// UV transform entries, typed as vectors with the Uvst interpretation. Only the base map's
        /// entry has a fixed default, and it is the only one with Advanced set to false. The other
        /// three default to a VectorGeneratorRef naming "Base Map_Uvs".
        /// </summary>
        public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }

        /// <summary>
        /// _Blend spans: 0 lists both alpha keywords in the third argument with _SrcBlend 5 and
        /// _DstBlend 10; 1 lists _ALPHAPREMULTIPLY_ON second with 1 and 10; 2 lists both third with
        /// 5 and 1; 3 lists _ALPHAMODULATE_ON second with 2 and 0. _ColorMode spans 0 to 5: 0 lists
        /// all three color keywords third. Values 3 and 4 list _COLOROVERLAY_ON and _COLORCOLOR_ON
        /// second. Values 1, 2 and 5 all list _COLORADDSUBDIFF_ON second and differ only in the
        /// _BaseColorAddSubDiff color: (1,0,0,0), (-1,0,0,0) and (-1,1,0,0).
        /// </summary>
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
        
        /// <summary>
        /// Five flags paired with shader property names; shader keyword names are kept separately
        /// in KeywordPropAndShaderKeys.
        /// </summary>
        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }

        /// <summary>
        /// A single entry: a boolean that defaults to false and stands for the _EMISSION keyword.
        /// Its property id, _EmissionEnabled, differs from its display name, Emission Enabled.
        /// </summary>
        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
        /// <summary>
        /// Stays empty for this shader.
        /// </summary>
        public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
        /// <summary>
        /// Builds every list as a literal, so each list's order is the order its entries are
        /// written. WithAttachedData is chained on an entry, and the chain's result is what goes
        /// into the list, with each call attaching one span. The spans are one unit wide and
        /// centred on whole numbers, for example -0.5 to 0.5 for 0 and 0.5 to 1.5 for 1. Each
        /// integer setting therefore falls into exactly one span, except for _Surface, whose second
        /// span, 0.5 to 2.5, covers both 1 and 2. A value outside every span, such as _Blend = 4,
        /// matches none of the spans listed here.
        /// </summary>
        public ParticlesSimpleLitShaderDescription()
        {
            // Each color's property id equals its display name, but the shader names differ. The
            // id "Color" maps to _EmissionColor, so a lookup by id must use "Color" for the
            // emission color.
            ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
            {
                new ColorMatPropInfo(
                    "Base Color",
                    "_BaseColor",
                    new Color4F(1.0f, 1.0f, 1.0f, 1.00f),
                    new ColorPropertyMetadata()
                    {
                        Name = "Base Color",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
                    }),
                new ColorMatPropInfo(
                    "SpecColor",
                    "_SpecColor",
                    new Color4F(1.0f, 1.0f, 1.0f, 1.00f),
                    new ColorPropertyMetadata()
                    {
                        Name = "SpecColor",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
                    }),
                new ColorMatPropInfo(
                    "Color",
                    "_EmissionColor",
                    new Color4F(0.0f, 0.0f, 0.0f, 1.00f),
                    new ColorPropertyMetadata()
                    {
                        Name = "Color",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ColorEditingMetadata() { AllowHdr = true, UsesAlpha = true },
                    })
            };

            // An empty list rather than null, so callers can iterate it without a null check.
            VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
            {
            };

            // The content type in each entry's link metadata tags the base, specular and emission
            // maps as SrgbLut and the normal map as NormalMap. Every entry's default argument is
            // PropertyId.Empty.
            TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
            {
                new TextureMatPropInfo(
                    "Base Map",
                    "_BaseMap",
                    PropertyId.Empty,
                    new LinkPropertyMetadata()
                    {
                        Name = "Base Map",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType { Usage = TextureContentType.TextureType.SrgbLut }
                        }
                    }),
                new TextureMatPropInfo(
                    "Specular",
                    "_SpecGlossMap",
                    PropertyId.Empty,
                    new LinkPropertyMetadata()
                    {
                        Name = "Specular",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType { Usage = TextureContentType.TextureType.SrgbLut }
                        }
                    }),
                new TextureMatPropInfo(
                    "Normal Map",
                    "_BumpMap",
                    PropertyId.Empty,
                    new LinkPropertyMetadata()
                    {
                        Name = "Normal Map",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap }
                        }
                    }),
                new TextureMatPropInfo(
                    "Emission",
                    "_EmissionMap",
                    PropertyId.Empty,
                    new LinkPropertyMetadata()
                    {
                        Name = "Emission",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType { Usage = TextureContentType.TextureType.SrgbLut }
                        }
                    })
            };

            // The first entry's id, "Base Map_Uvs", is repeated as a string literal in the three
            // VectorGeneratorRef defaults below. Renaming it means changing all four places
            // together, or the references will name an id that no entry has. The base entry's
            // default is Float4.BasicRect, while the other three take the reference as their
            // default in place of a fixed vector. All four share the Uvst interpretation.
            UvPropAndShaderKeys = new List<VectorMatPropInfo>()
            {
                new VectorMatPropInfo(
                    "Base Map_Uvs",
                    "_BaseMap",
                    Float4.BasicRect,
                    new VectorPropertyMetadata()
                    {
                        Name = "Base Map UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uvst },
                        Advanced = false
                    }),
                new VectorMatPropInfo(
                    "Specular_Uvs",
                    "_SpecGlossMap",
                    new VectorGeneratorRef(new PropertyId("Base Map_Uvs")),
                    new VectorPropertyMetadata()
                    {
                        Name = "Specular UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uvst },
                        Advanced = true
                    }),
                new VectorMatPropInfo(
                    "Normal Map_Uvs",
                    "_BumpMap",
                    new VectorGeneratorRef(new PropertyId("Base Map_Uvs")),
                    new VectorPropertyMetadata()
                    {
                        Name = "Normal Map UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uvst },
                        Advanced = true
                    }),
                new VectorMatPropInfo(
                    "Emission_Uvs",
                    "_EmissionMap",
                    new VectorGeneratorRef(new PropertyId("Base Map_Uvs")),
                    new VectorPropertyMetadata()
                    {
                        Name = "Emission UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uvst },
                        Advanced = true
                    })
            };

            // Seventeen scalar entries. Alpha Cutoff, Smoothness and Distortion Blend limit the
            // editor range to 0 through 1; every other entry leaves min, max and increment null.
            // _Surface carries two spans. For value 0, _SURFACE_TYPE_TRANSPARENT sits in the third
            // keyword argument with the float pair _ZWrite 1. For values 1 and 2, it sits in the
            // second argument with _ZWrite 0. Example: _Surface = 2.0 lies in 0.5 to 2.5, so it
            // takes the same data as 1. The _Blend and _ColorMode spans are traced at
            // ScalarPropAndShaderKeys.
            ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
            {
                new ScalarMatPropInfo(
                    "Alpha Cutoff",
                    "_Cutoff",
                    0.5,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Alpha Cutoff",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = 0,
                            UiRangeMax = 1,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Smoothness",
                    "_Smoothness",
                    0.5,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Smoothness",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = 0,
                            UiRangeMax = 1,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Scale",
                    "_BumpScale",
                    1.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Scale",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Smoothness Source",
                    "_SmoothnessSource",
                    0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Smoothness Source",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Specular Highlights",
                    "_SpecularHighlights",
                    1.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Specular Highlights",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Soft Particles Near Fade",
                    "_SoftParticlesNearFadeDistance",
                    0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Soft Particles Near Fade",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Soft Particles Far Fade",
                    "_SoftParticlesFarFadeDistance",
                    1.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Soft Particles Far Fade",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Camera Near Fade",
                    "_CameraNearFadeDistance",
                    1.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Camera Near Fade",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Camera Far Fade",
                    "_CameraFarFadeDistance",
                    2.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Camera Far Fade",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Distortion Blend",
                    "_DistortionBlend",
                    0.5,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Distortion Blend",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = 0,
                            UiRangeMax = 1,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Distortion Strength",
                    "_DistortionStrength",
                    1.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Distortion Strength",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "__surface",
                    "_Surface",
                    0.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "__surface",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    })
                    .WithAttachedData(new Span(-0.5f, 0.5f), null, new string[] { "_SURFACE_TYPE_TRANSPARENT" }, null, new Tuple<string, float>[] { new Tuple<string, float>("_ZWrite", 1.0f) }, null)
                    .WithAttachedData(new Span( 0.5f, 2.5f), new string[] { "_SURFACE_TYPE_TRANSPARENT" }, null, null, new Tuple<string, float>[] { new Tuple<string, float>("_ZWrite", 0.0f) }, null),
                new ScalarMatPropInfo(
                    "__mode",
                    "_Blend",
                    0.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "__mode",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    })
                    .WithAttachedData(new Span(-0.5f, 0.5f), null, new string[] { "_ALPHAPREMULTIPLY_ON", "_ALPHAMODULATE_ON" }, null, new Tuple<string, float>[] { new Tuple<string, float>("_SrcBlend", 5.0f), new Tuple<string, float>("_DstBlend", 10.0f) }, null)
                    .WithAttachedData(new Span( 0.5f, 1.5f), new string[] { "_ALPHAPREMULTIPLY_ON" }, new string[] { "_ALPHAMODULATE_ON" }, null, new Tuple<string, float>[] { new Tuple<string, float>("_SrcBlend", 1.0f), new Tuple<string, float>("_DstBlend", 10.0f) }, null)
                    .WithAttachedData(new Span( 1.5f, 2.5f), null, new string[] { "_ALPHAPREMULTIPLY_ON", "_ALPHAMODULATE_ON" }, null, new Tuple<string, float>[] { new Tuple<string, float>("_SrcBlend", 5.0f), new Tuple<string, float>("_DstBlend", 1.0f) }, null)
                    .WithAttachedData(new Span( 2.5f, 3.5f), new string[] { "_ALPHAMODULATE_ON" }, new string[] { "_ALPHAPREMULTIPLY_ON" }, null, new Tuple<string, float>[] { new Tuple<string, float>("_SrcBlend", 2.0f), new Tuple<string, float>("_DstBlend", 0.0f) }, null),
                new ScalarMatPropInfo(
                    "__cull",
                    "_Cull",
                    2.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "__cull",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "_ColorMode",
                    "_ColorMode",
                    0.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "_ColorMode",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    })
                    .WithAttachedData(new Span(-0.5f, 0.5f), null, new string[] { "_COLORADDSUBDIFF_ON", "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, null, null, null)
                    .WithAttachedData(new Span( 0.5f, 1.5f), new string[] { "_COLORADDSUBDIFF_ON" }, new string[] { "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, new Tuple<string, Color4F>[] { new Tuple<string, Color4F>("_BaseColorAddSubDiff", new Color4F(1.0f, 0.0f, 0.0f, 0.0f)) }, null, null)
                    .WithAttachedData(new Span( 1.5f, 2.5f), new string[] { "_COLORADDSUBDIFF_ON" }, new string[] { "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, new Tuple<string, Color4F>[] { new Tuple<string, Color4F>("_BaseColorAddSubDiff", new Color4F(-1.0f, 0.0f, 0.0f, 0.0f)) }, null, null)
                    .WithAttachedData(new Span( 2.5f, 3.5f), new string[] { "_COLOROVERLAY_ON" }, new string[] { "_COLORADDSUBDIFF_ON", "_COLORCOLOR_ON" }, null, null, null)
                    .WithAttachedData(new Span( 3.5f, 4.5f), new string[] { "_COLORCOLOR_ON" }, new string[] { "_COLORADDSUBDIFF_ON", "_COLOROVERLAY_ON" }, null, null, null)
                    .WithAttachedData(new Span( 4.5f, 5.5f), new string[] { "_COLORADDSUBDIFF_ON" }, new string[] { "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, new Tuple<string, Color4F>[] { new Tuple<string, Color4F>("_BaseColorAddSubDiff", new Color4F(-1.0f, 1.0f, 0.0f, 0.0f)) }, null, null),
                new ScalarMatPropInfo(
                    "__flipbookblending",
                    "_FlipbookBlending",
                    0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "__flipbookblending",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    }),
                new ScalarMatPropInfo(
                    "Queue offset",
                    "_QueueOffset",
                    0.0,
                    new ScalarPropertyMetadata()
                    {
                        Name = "Queue offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
                    })
            };

            // Defaults are true for _ReceiveShadows and false for _AlphaClip,
            // _SoftParticlesEnabled, _CameraFadingEnabled and _DistortionEnabled. Each edit
            // metadata object carries no settings. The fade distances and distortion values are
            // separate scalar entries, and nothing in this class links them to these flags.
            BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
            {
                new BooleanMatPropInfo(
                    "Receive Shadows",
                    "_ReceiveShadows",
                    true,
                    new BooleanPropertyMetadata()
                    {
                        Name = "Receive Shadows",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new BooleanEditingMetadata
                        {
                        },
                    }),
                new BooleanMatPropInfo(
                    "__clip",
                    "_AlphaClip",
                    false,
                    new BooleanPropertyMetadata()
                    {
                        Name = "__clip",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new BooleanEditingMetadata
                        {
                        },
                    }),
                new BooleanMatPropInfo(
                    "__softparticlesenabled",
                    "_SoftParticlesEnabled",
                    false,
                    new BooleanPropertyMetadata()
                    {
                        Name = "__softparticlesenabled",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new BooleanEditingMetadata
                        {
                        },
                    }),
                new BooleanMatPropInfo(
                    "__camerafadingenabled",
                    "_CameraFadingEnabled",
                    false,
                    new BooleanPropertyMetadata()
                    {
                        Name = "__camerafadingenabled",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new BooleanEditingMetadata
                        {
                        },
                    }),
                new BooleanMatPropInfo(
                    "__distortionenabled",
                    "_DistortionEnabled",
                    false,
                    new BooleanPropertyMetadata()
                    {
                        Name = "__distortionenabled",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new BooleanEditingMetadata
                        {
                        },
                    })
            };

            // _EmissionEnabled is the property id and _EMISSION the keyword name. The emission
            // color and emission map entries are separate, and nothing in this class ties them to
            // this flag.
            KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
            {
                new KeywordMatPropInfo(
                    "_EmissionEnabled",
                    "_EMISSION",
                    false,
                    new BooleanPropertyMetadata()
                    {
                        Name = "Emission Enabled",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new BooleanEditingMetadata()
                    })
            };

            // An empty list rather than null, like VectorPropAndShaderKeys, so iteration needs no
            // null check.
            CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
            {
            };
        }
    }
}
