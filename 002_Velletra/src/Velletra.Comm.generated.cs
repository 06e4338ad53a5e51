/*
 * Describes two shader graphs for materials. For each one, it gives a fixed render order and the
 * shader name used as its lookup key. It also gives lists, one per property kind, that pair an
 * editor-facing name with the property name inside the shader, a default value and editing
 * metadata. Both classes implement IShaderDescription the same way and differ only in their name,
 * render order and the properties they expose. Nothing is computed beyond fixed values: every list
 * is filled by an initializer when an instance is built.
 */
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using Velletra.LiveRoomSystem;
using System.Collections.Generic;




/// <summary>
/// Description of the blinking emissive shader graph. It has four textures and seven scalars, and
/// no color, vector, UV, boolean, keyword or custom properties.
/// </summary>
public class StandardNFT_emissive_blinkShaderDescription : IShaderDescription
    {
        /// <summary>
        /// The keywords are ignored, so the order stays the same whatever keywords a material
        /// carries. This value is lower than the 3000 returned by the transparent variant below.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            return 2000;
        }
        
        /// <summary>
        /// Leaves the component untouched, so materials on this shader keep whatever keywords they
        /// already carry.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {
        }

        /// <summary>
        /// Static, so the name can be read without an instance. Key returns the same string, which
        /// makes the shader name and the description key identical.
        /// </summary>
        public static string ShaderGraph_Name { get { return "Shader Graphs/StandardNFT_emissive_blink"; } }
        
        public string Key { get { return ShaderGraph_Name; } }

        /// <summary>
        /// Empty lists, here and for the other kinds below, mean this shader exposes no property of
        /// that kind. They are still non-null, so they can be enumerated without null checks.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>();

        public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();

        /// <summary>
        /// In each entry, the first string is the name shown in the editor and the second is the
        /// property name in the shader. PropertyId.Empty as the default means no texture is linked
        /// until one is set. Emissive Map is tagged with the Albedo texture usage, the same as the
        /// first entry.
        /// </summary>
        public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("Albedo", "Texture2D_4D03C2A7", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Albedo",
                Category = WellKnownPropertyCategories.Material,

                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo },
                },
            }),

            new TextureMatPropInfo("Combination", "Texture2D_E31C9C44", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Combination",
                Category = WellKnownPropertyCategories.Material,

                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.CompactRawMaterialShapeMap },
                },
            }),

            new TextureMatPropInfo("Normal", "Texture2D_7C404AC7", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Normal",
                Category = WellKnownPropertyCategories.Material,

                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal },
                },
            }),

            new TextureMatPropInfo("Emissive Map", "Emissive_Map", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Emissive Map",
                Category = WellKnownPropertyCategories.Material,

                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo },
                },
            }),
        };

        public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();

        /// <summary>
        /// Defaults are float literals widened to double. So Albedo Multiplier's 0.8 arrives as
        /// 0.800000011920929, the nearest float to 0.8, rather than exactly 0.8. Only Blink reverse
        /// sets a UI range, from -1 to 1; the others leave min, max and increment null.
        /// </summary>
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo("Albedo Multiplier", "Vector1_A4FE606A", (double)0.800000011920929F, new ScalarPropertyMetadata
            {
                Name = "Albedo Multiplier",
                Category = WellKnownPropertyCategories.Material,

                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),

            new ScalarMatPropInfo("Light speed", "Vector1_AA6DE798", (double)3F, new ScalarPropertyMetadata
            {
                Name = "Light speed",
                Category = WellKnownPropertyCategories.Material,

                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),

            new ScalarMatPropInfo("Smoothness Multiplier", "Vector1_971CE768", (double)1F, new ScalarPropertyMetadata
            {
                Name = "Smoothness Multiplier",
                Category = WellKnownPropertyCategories.Material,

                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),

            new ScalarMatPropInfo("Metallic Multiplier", "Vector1_980FE249", (double)1F, new ScalarPropertyMetadata
            {
                Name = "Metallic Multiplier",
                Category = WellKnownPropertyCategories.Material,

                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),

            new ScalarMatPropInfo("AO Blend", "Vector1_FEDEF69B", (double)1F, new ScalarPropertyMetadata
            {
                Name = "AO Blend",
                Category = WellKnownPropertyCategories.Material,

                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),

            new ScalarMatPropInfo("Light Frequency", "Light_Frequency", (double)4F, new ScalarPropertyMetadata
            {
                Name = "Light Frequency",
                Category = WellKnownPropertyCategories.Material,

                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),

            new ScalarMatPropInfo("Blink reverse", "Blink_reverse", (double)1F, new ScalarPropertyMetadata
            {
                Name = "Blink reverse",
                Category = WellKnownPropertyCategories.Material,

                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = -1.0,
                    UiRangeMax = 1.0,
                    UiIncrement = null,
                }
            }),
        };

        /// <summary>
        /// Each list is created once per instance by its initializer, and the property has no
        /// setter. The list itself is still mutable, though, so adding to it changes what this
        /// instance reports.
        /// </summary>
        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();

        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();

        public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
    }

/// <summary>
/// Description of the transparent emissive shader graph, with one color, one texture and one
/// scalar. Its Albedo texture and Albedo Multiplier use the same shader property names and defaults
/// as the blink variant.
/// </summary>
public class StandardNFT_emissive_transShaderDescription : IShaderDescription
    {
        /// <summary>
        /// A fixed value that ignores keywords, as in the blink variant, but 3000 instead of 2000.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            return 3000;
        }
        
        /// <summary>
        /// As in the blink variant, the component is left exactly as it is.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {
        }

        /// <summary>
        /// This name differs from the blink shader's name, so the two descriptions have different
        /// keys.
        /// </summary>
        public static string ShaderGraph_Name { get { return "Shader Graphs/StandardNFT_emissive_trans"; } }
        
        public string Key { get { return ShaderGraph_Name; } }

        /// <summary>
        /// The default is white with alpha 0. UsesAlpha exposes that alpha channel in the editor,
        /// and AllowHdr permits HDR color values.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
        {
            new ColorMatPropInfo("Color", "_Color", new Color4F(1f, 1f, 1f, 0f), new ColorPropertyMetadata
            {
                Name = "Color",
                Category = WellKnownPropertyCategories.Material,

                Edit = new ColorEditingMetadata()
                {
                    AllowHdr = true,
                    UsesAlpha = true,
                }
            }),
        };

        public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();

        /// <summary>
        /// Only Albedo is exposed here, with the same shader property name and texture usage as the
        /// first texture in the blink variant.
        /// </summary>
        public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("Albedo", "Texture2D_4D03C2A7", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Albedo",
                Category = WellKnownPropertyCategories.Material,

                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo },
                },
            }),
        };

        public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();

        /// <summary>
        /// Same entry as the blink variant's Albedo Multiplier, including the widened float default
        /// of 0.800000011920929.
        /// </summary>
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo("Albedo Multiplier", "Vector1_A4FE606A", (double)0.800000011920929F, new ScalarPropertyMetadata
            {
                Name = "Albedo Multiplier",
                Category = WellKnownPropertyCategories.Material,

                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),
        };

        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();

        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();

        /// <summary>
        /// Like the other empty lists, the boolean, keyword and custom lists leave this shader with
        /// no properties of those kinds exposed.
        /// </summary>
        public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
    }
