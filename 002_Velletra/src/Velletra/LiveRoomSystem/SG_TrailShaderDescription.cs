/*
 * Describes one shader graph, "BaseSG/SG_Trail", to the live room system through the
 * IShaderDescription members. The constructor builds one list per property kind, and each entry
 * pairs a display name with a shader-side key, a default value and editor metadata. The Key string
 * identifies the description, CalculateRenderOrder supplies a fixed render order, and
 * UpgradeOldShaderKeywords is the hook for migrating stored materials. The object holds no other
 * state, so the lists built in the constructor are the whole description.
 */
namespace Velletra.LiveRoomSystem
{
    using Velletra.Base.Math;
    using LiveTypes = Velletra.Comm.Comm.LiveTypes;
    using Velletra.Comm.Content;
    using Velletra.Comm.Prop;
    using Velletra.Comm.Prop.BoolProp;
    using Velletra.Comm.Prop.ColorProp;
    using Velletra.Comm.Prop.JournalInterop;
    using Velletra.Comm.Prop.LinkProp;
    using Velletra.Comm.Prop.ScalarProp;
    using Velletra.Comm.Prop.VectorProp;
    using Velletra.Holo.HoloComponents;
    using System.Collections.Generic;

    /// <summary>
    /// Every list property is get-only and assigned exactly once in the constructor, so each
    /// instance owns its own set of lists. The lists are still mutable List&lt;T&gt; objects, so a
    /// caller holding one can add or remove entries, and that change is seen by anyone else sharing
    /// the same instance.
    /// </summary>
    public class SG_TrailShaderDescription : IShaderDescription
    {
         /// <summary>
         /// Returns 2450 whatever keywords are passed, because the array is never read. A null or
         /// empty array gives the same result, and no keyword combination moves this shader to a
         /// different order.
         /// </summary>
         public int CalculateRenderOrder(string[] currKeywords) => 2450;

        /// <summary>
        /// Has no body, so calling it leaves gma exactly as it was. Because gma is never
        /// dereferenced, a null argument passes without error.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {
            // No upgrade steps currently exist
        }

        /// <summary>
        /// Static, so the name can be read without building an instance and running the
        /// constructor's list allocations.
        /// </summary>
        public static string ShaderGraph_Name => "BaseSG/SG_Trail";
        /// <summary>
        /// Forwards to ShaderGraph_Name, so the instance key and the static name always return the
        /// same string and cannot drift apart when one is edited.
        /// </summary>
        public string Key => ShaderGraph_Name;

        /// <summary>
        /// Each list's element type fixes which constructor overload and default value type apply:
        /// Color4F for colors, Float4 for vectors and UVs, PropertyId for textures, double for
        /// scalars and bool for booleans.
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
        /// The constructor fills all eight lists, including those that stay empty, so none of the
        /// properties is ever null after construction. In every entry the first string equals the
        /// metadata Name, but the second string, the shader key, sometimes differs. Changing one
        /// string without the other therefore splits the displayed name from the property the
        /// shader receives.
        /// </summary>
        public SG_TrailShaderDescription()
        {
            // The single color default has components above 1 (red is 3.4165), which only makes
            // sense because AllowHdr is true. If HDR editing were turned off, the editor could not
            // represent the default it starts with. UsesAlpha exposes the fourth component, which
            // defaults to 1.0.
            ColorPropAndShaderKeys = new List<ColorMatPropInfo>
            {
                new ColorMatPropInfo("InnerColor",
                                     "_InnerColor",
                                     new Color4F(3.4165f, 1.01585f, 0.3384269f, 1.0f),
                                     new ColorPropertyMetadata()
                                     {
                                         Name = "InnerColor", Category = WellKnownPropertyCategories.Material,
                                         Edit = new ColorEditingMetadata() {AllowHdr = true, UsesAlpha = true}
                                     })
            };

            // Three vector entries share the default (1, 1, 0, 0) and the GenericVector usage.
            // Their shader keys carry underscore prefixes and numeric suffixes that do not follow
            // list order: "Mask1TexTilingOffset (1)" maps to "_TilingOffset_2", while
            // "NoiseTilingOffset (1)" maps to "_TilingOffset_1". When editing, match entries by
            // their strings, not by their position in the list.
            VectorPropAndShaderKeys = new List<VectorMatPropInfo>
            {
                new VectorMatPropInfo("MainTexTilingOffset",
                                      "_TilingOffset",
                                      new Float4(1.0f, 1.0f, 0f, 0f),
                                      new VectorPropertyMetadata()
                                      {
                                          Name = "MainTexTilingOffset", Category = WellKnownPropertyCategories.Material,
                                          Edit = new VectorEditingMetadata()
                                          {
                                              Usage = LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.GenericVector
                                          }
                                      }),
                new VectorMatPropInfo("Mask1TexTilingOffset (1)",
                                      "_TilingOffset_2",
                                      new Float4(1.0f, 1.0f, 0f, 0f),
                                      new VectorPropertyMetadata()
                                      {
                                          Name = "Mask1TexTilingOffset (1)",
                                          Category = WellKnownPropertyCategories.Material,
                                          Edit = new VectorEditingMetadata()
                                          {
                                              Usage = LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.GenericVector
                                          }
                                      }),
                new VectorMatPropInfo("NoiseTilingOffset (1)",
                                      "_TilingOffset_1",
                                      new Float4(1.0f, 1.0f, 0f, 0f),
                                      new VectorPropertyMetadata()
                                      {
                                          Name = "NoiseTilingOffset (1)", Category = WellKnownPropertyCategories.Material,
                                          Edit = new VectorEditingMetadata()
                                          {
                                              Usage = LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.GenericVector
                                          }
                                      })
            };

            // Seven texture slots, all defaulting to PropertyId.Empty, so no texture is linked
            // until one is assigned. Each one declares TextureType.Color usage, including the
            // unity_Lightmaps, unity_LightmapsInd and unity_ShadowMasks entries. Only "MainTex"
            // has a shader key that differs from its display name, through an underscore prefix.
            // The other six pass the same string twice, so renaming either string in those entries
            // changes the key the shader receives.
            TexturePropAndShaderKeys = new List<TextureMatPropInfo>
            {
                new TextureMatPropInfo("MainTex",
                                       "_MainTex",
                                       PropertyId.Empty,
                                       new LinkPropertyMetadata()
                                       {
                                           Name = "MainTex", Category = WellKnownPropertyCategories.Material,
                                           Edit = new LinkEditingMetadata()
                                           {
                                               ContentType = new TextureContentType()
                                               {
                                                   Usage = TextureContentType.TextureType.Color
                                               }
                                           }
                                       }),
                new TextureMatPropInfo("Mask1",
                                       "Mask1",
                                       PropertyId.Empty,
                                       new LinkPropertyMetadata()
                                       {
                                           Name = "Mask1", Category = WellKnownPropertyCategories.Material,
                                           Edit = new LinkEditingMetadata()
                                           {
                                               ContentType = new TextureContentType()
                                               {
                                                   Usage = TextureContentType.TextureType.Color
                                               }
                                           }
                                       }),
                new TextureMatPropInfo("Mask",
                                       "Mask",
                                       PropertyId.Empty,
                                       new LinkPropertyMetadata()
                                       {
                                           Name = "Mask", Category = WellKnownPropertyCategories.Material,
                                           Edit = new LinkEditingMetadata()
                                           {
                                               ContentType = new TextureContentType()
                                               {
                                                   Usage = TextureContentType.TextureType.Color
                                               }
                                           }
                                       }),
                new TextureMatPropInfo("Noise",
                                       "Noise",
                                       PropertyId.Empty,
                                       new LinkPropertyMetadata()
                                       {
                                           Name = "Noise", Category = WellKnownPropertyCategories.Material,
                                           Edit = new LinkEditingMetadata()
                                           {
                                               ContentType = new TextureContentType()
                                               {
                                                   Usage = TextureContentType.TextureType.Color
                                               }
                                           }
                                       }),
                new TextureMatPropInfo("unity_Lightmaps",
                                       "unity_Lightmaps",
                                       PropertyId.Empty,
                                       new LinkPropertyMetadata()
                                       {
                                           Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material,
                                           Edit = new LinkEditingMetadata()
                                           {
                                               ContentType = new TextureContentType()
                                               {
                                                   Usage = TextureContentType.TextureType.Color
                                               }
                                           }
                                       }),
                new TextureMatPropInfo("unity_LightmapsInd",
                                       "unity_LightmapsInd",
                                       PropertyId.Empty,
                                       new LinkPropertyMetadata()
                                       {
                                           Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material,
                                           Edit = new LinkEditingMetadata()
                                           {
                                               ContentType = new TextureContentType()
                                               {
                                                   Usage = TextureContentType.TextureType.Color
                                               }
                                           }
                                       }),
                new TextureMatPropInfo("unity_ShadowMasks",
                                       "unity_ShadowMasks",
                                       PropertyId.Empty,
                                       new LinkPropertyMetadata()
                                       {
                                           Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material,
                                           Edit = new LinkEditingMetadata()
                                           {
                                               ContentType = new TextureContentType()
                                               {
                                                   Usage = TextureContentType.TextureType.Color
                                               }
                                           }
                                       })
            };

            // Empty rather than null, so code that enumerates UV properties for this shader finds
            // nothing and needs no null check. The same holds for the keyword and custom lists
            // below.
            UvPropAndShaderKeys = new List<VectorMatPropInfo>();

            // Nine scalar entries, stored as doubles. The default 0.100000001490116 is the float
            // 0.1f widened to double, and 0.0500000007450581 is 0.05f widened the same way, so the
            // value matches what a single-precision shader holds exactly. Only CutThreshold sets
            // UiRangeMin and UiRangeMax (0 to 1). The other eight leave the editor range unset and
            // use the Generic interpretation. Apart from CutThreshold, whose key gains an
            // underscore, the keys match their display names except that " (1)" becomes "_1".
            ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
            {
                new ScalarMatPropInfo("CutThreshold",
                                      "_CutThreshold",
                                      0.100000001490116d,
                                      new ScalarPropertyMetadata()
                                      {
                                          Name = "CutThreshold", Category = WellKnownPropertyCategories.Material,
                                          Edit = new ScalarEditingMetadata()
                                          {
                                              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                                              UiRangeMin = 0d, UiRangeMax = 1d
                                          }
                                      }),
                new ScalarMatPropInfo("MainTexU",
                                      "MainTexU",
                                      0d,
                                      new ScalarPropertyMetadata()
                                      {
                                          Name = "MainTexU", Category = WellKnownPropertyCategories.Material,
                                          Edit = new ScalarEditingMetadata()
                                          {
                                              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic
                                          }
                                      }),
                new ScalarMatPropInfo("MainTexV",
                                      "MainTexV",
                                      0d,
                                      new ScalarPropertyMetadata()
                                      {
                                          Name = "MainTexV", Category = WellKnownPropertyCategories.Material,
                                          Edit = new ScalarEditingMetadata()
                                          {
                                              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic
                                          }
                                      }),
                new ScalarMatPropInfo("NoiseTexU (1)",
                                      "NoiseTexU_1",
                                      0d,
                                      new ScalarPropertyMetadata()
                                      {
                                          Name = "NoiseTexU (1)", Category = WellKnownPropertyCategories.Material,
                                          Edit = new ScalarEditingMetadata()
                                          {
                                              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic
                                          }
                                      }),
                new ScalarMatPropInfo("NoiseTexV (1)",
                                      "NoiseTexV_1",
                                      0d,
                                      new ScalarPropertyMetadata()
                                      {
                                          Name = "NoiseTexV (1)", Category = WellKnownPropertyCategories.Material,
                                          Edit = new ScalarEditingMetadata()
                                          {
                                              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic
                                          }
                                      }),
                new ScalarMatPropInfo("NoiseInt",
                                      "NoiseInt",
                                      0d,
                                      new ScalarPropertyMetadata()
                                      {
                                          Name = "NoiseInt", Category = WellKnownPropertyCategories.Material,
                                          Edit = new ScalarEditingMetadata()
                                          {
                                              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic
                                          }
                                      }),
                new ScalarMatPropInfo("OffsetSpeed",
                                      "OffsetSpeed",
                                      1d,
                                      new ScalarPropertyMetadata()
                                      {
                                          Name = "OffsetSpeed", Category = WellKnownPropertyCategories.Material,
                                          Edit = new ScalarEditingMetadata()
                                          {
                                              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic
                                          }
                                      }),
                new ScalarMatPropInfo("OffsetInt",
                                      "OffsetInt",
                                      0.0500000007450581d,
                                      new ScalarPropertyMetadata()
                                      {
                                          Name = "OffsetInt", Category = WellKnownPropertyCategories.Material,
                                          Edit = new ScalarEditingMetadata()
                                          {
                                              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic
                                          }
                                      }),
                new ScalarMatPropInfo("OffsetTiling",
                                      "OffsetTiling",
                                      5d,
                                      new ScalarPropertyMetadata()
                                      {
                                          Name = "OffsetTiling", Category = WellKnownPropertyCategories.Material,
                                          Edit = new ScalarEditingMetadata()
                                          {
                                              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic
                                          }
                                      })
            };

            // Two boolean entries, both defaulting to true. Both pass an empty
            // BooleanEditingMetadata, so they carry no editing options beyond the type itself.
            // Both use the same string as display name and shader key.
            BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
            {
                new BooleanMatPropInfo("UseNoise", "UseNoise", true,
                                       new BooleanPropertyMetadata()
                                       {
                                           Name = "UseNoise", Category = WellKnownPropertyCategories.Material,
                                           Edit = new BooleanEditingMetadata()
                                       }),
                new BooleanMatPropInfo("CustomNoiseInt", "CustomNoiseInt", true,
                                       new BooleanPropertyMetadata()
                                       {
                                           Name = "CustomNoiseInt", Category = WellKnownPropertyCategories.Material,
                                           Edit = new BooleanEditingMetadata()
                                       })
            };

            // No keyword properties are declared. Anything that maps material keywords through
            // this list gets no entries for this shader.
            KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();

            // No custom properties are declared either. With this list the constructor has
            // assigned all eight list properties, which is what keeps every list non-null for
            // callers.
            CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
        }
    }
}
