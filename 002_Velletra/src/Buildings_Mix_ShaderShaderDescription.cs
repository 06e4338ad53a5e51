/*
 * Describes one shader graph's editable material inputs as fixed data: a name that doubles as the
 * description's key, a constant render order, and typed lists of entries that pair two strings
 * with a default value and editor metadata. Nothing is computed from input, and neither method
 * reads its argument. Each list is filled by a property initializer when an instance is
 * constructed, then exposed through a get-only property. Color, texture and scalar lists carry
 * entries, while the vector, UV, boolean, keyword and custom lists stay empty.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Prop;


/// <summary>
/// Implements IShaderDescription with constant data only. Its only state is the auto-property
/// backing stores, so two instances differ only in owning separate list objects with equal
/// contents.
/// </summary>
public class Buildings_Mix_ShaderShaderDescription : IShaderDescription
{
        /// <summary>
        /// Returns the verbatim literal on every call. Because it is static it can be read without
        /// an instance, and Key below returns the same string, so a lookup by type and a lookup by
        /// instance agree. Changing this string changes Key as well.
        /// </summary>
        public static string ShaderGraph_Name { get => @"Shader Graphs/Buildings_Mix_Shader";}

        /// <summary>
        /// Forwards to ShaderGraph_Name instead of repeating the literal, so the two values cannot
        /// drift apart.
        /// </summary>
        public string Key => ShaderGraph_Name;

        /// <summary>
        /// Returns 2000 for any keyword set. The parameter is never read, so null, an empty array
        /// or duplicate keywords all give the same order.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords) => 2000;

        /// <summary>
        /// The body has no statements, so the component passed in is left as it is, and a null
        /// argument raises nothing here.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

        /// <summary>
        /// A get-only auto-property with an initializer: the list is built once per instance at
        /// construction, and the reference cannot be reassigned. List&lt;T&gt; still lets callers
        /// add or remove entries, and those changes would show up in later reads from the same
        /// instance.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys
        {
            // There are two entries, and each passes the same string twice and reuses it as the
            // metadata Name. Dirt_Color starts at all zeros, alpha included. Dirt2_Color starts
            // grey, with red, green and blue each at 0.1037736 and alpha at 0. Both entries forbid
            // HDR values but mark alpha as used, so alpha is flagged even though both defaults set
            // it to zero.
            get;
        } = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo( "Dirt_Color" , "Dirt_Color", new Color4F( 0f, 0f, 0f , 0f ),
                new ColorPropertyMetadata()
                {
                    Name = "Dirt_Color" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata
                    {
                        AllowHdr = false, 
                        UsesAlpha = true,
                    },
                }
            ),
            new ColorMatPropInfo( "Dirt2_Color" , "Dirt2_Color", new Color4F( 0.1037736f, 0.1037736f, 0.1037736f , 0f ),
                new ColorPropertyMetadata()
                {
                    Name = "Dirt2_Color" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata
                    {
                        AllowHdr = false, 
                        UsesAlpha = true,
                    },
                }
            ),
        };

        /// <summary>
        /// Empty but not null, so a loop over it runs zero times instead of throwing.
        /// </summary>
        public List<VectorMatPropInfo> VectorPropAndShaderKeys
        {
            get;
        } = new List<VectorMatPropInfo>
        {
        };

        /// <summary>
        /// Holds thirteen texture links, and each starts from PropertyId.Empty, so no texture is
        /// linked by default. Usage is Normal for NormalMap1 to NormalMap3 and Diffuse for the
        /// other ten, which include Mask, the three MS_Map entries, Dirt2, Color_Tint, Emission and
        /// the three unity_ entries.
        /// </summary>
        public List<TextureMatPropInfo> TexturePropAndShaderKeys
        {
            // Every entry passes the same string twice except Emission. Its second string is
            // "_Emission" with a leading underscore, while its first string and metadata Name stay
            // "Emission". When entries are edited or generated in bulk, this one pair must not be
            // made equal by copying one string over the other.
            get;
        } = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo( "Mask" , "Mask", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Mask" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "NormalMap1" , "NormalMap1", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "NormalMap1" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Normal,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "NormalMap2" , "NormalMap2", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "NormalMap2" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Normal,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "NormalMap3" , "NormalMap3", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "NormalMap3" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Normal,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "MS_Map1" , "MS_Map1", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "MS_Map1" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "MS_Map2" , "MS_Map2", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "MS_Map2" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "MS_Map3" , "MS_Map3", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "MS_Map3" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "Dirt2" , "Dirt2", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Dirt2" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "Color_Tint" , "Color_Tint", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Color_Tint" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "Emission" , "_Emission", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Emission" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "unity_Lightmaps" , "unity_Lightmaps", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "unity_Lightmaps" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "unity_LightmapsInd" , "unity_LightmapsInd", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "unity_LightmapsInd" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
            new TextureMatPropInfo( "unity_ShadowMasks" , "unity_ShadowMasks", Velletra.Comm.Prop.PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "unity_ShadowMasks" ,
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                         ContentType = new TextureContentType
                         {
                             Usage = TextureContentType.TextureType.Diffuse,
                         },
                    },
                }
            ),
        };

        /// <summary>
        /// Holds no entries. It shares the VectorMatPropInfo type with VectorPropAndShaderKeys but
        /// is a separate list object, so filling one does not fill the other.
        /// </summary>
        public List<VectorMatPropInfo> UvPropAndShaderKeys
        {
            get;
        } = new List<VectorMatPropInfo>
        {
        };

        /// <summary>
        /// Holds eight numeric inputs, each interpreted as a plain number with no UI increment set.
        /// Tiling alone has null range bounds, which leaves it unbounded in the metadata, while the
        /// other seven declare a 0.0 to 1.0 range. Defaults are 1 for Tiling, Dirt1_Amount,
        /// Dirt_Smoothness, Dirt2_Amount, Emission_Strength and Smoothness, and 0 for
        /// Dirt_Metalness and Color_Tint_Mix.
        /// </summary>
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys
        {
            // The default is the third constructor argument and is kept apart from the range in
            // the metadata. Nothing here checks that a default lies between UiRangeMin and
            // UiRangeMax, so changing one without the other can leave a default outside its
            // declared range. Today every ranged default is 0 or 1, which sits inside 0.0 to 1.0.
            get;
        } = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo( "Tiling" , "Tiling", 1,
                    new ScalarPropertyMetadata()
                    {
                         Name = "Tiling" ,
                         Category = WellKnownPropertyCategories.Material,
                         Edit = new ScalarEditingMetadata
                         {
                             ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                             UiRangeMin = null,
                             UiRangeMax = null,
                             UiIncrement = null,
                         },
                    }
               ),
            new ScalarMatPropInfo( "Dirt1_Amount" , "Dirt1_Amount", 1,
                    new ScalarPropertyMetadata()
                    {
                         Name = "Dirt1_Amount" ,
                         Category = WellKnownPropertyCategories.Material,
                         Edit = new ScalarEditingMetadata
                         {
                             ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                             UiRangeMin = 0.0,
                             UiRangeMax = 1.0,
                             UiIncrement = null,
                         },
                    }
               ),
            new ScalarMatPropInfo( "Dirt_Smoothness" , "Dirt_Smoothness", 1,
                    new ScalarPropertyMetadata()
                    {
                         Name = "Dirt_Smoothness" ,
                         Category = WellKnownPropertyCategories.Material,
                         Edit = new ScalarEditingMetadata
                         {
                             ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                             UiRangeMin = 0.0,
                             UiRangeMax = 1.0,
                             UiIncrement = null,
                         },
                    }
               ),
            new ScalarMatPropInfo( "Dirt_Metalness" , "Dirt_Metalness", 0,
                    new ScalarPropertyMetadata()
                    {
                         Name = "Dirt_Metalness" ,
                         Category = WellKnownPropertyCategories.Material,
                         Edit = new ScalarEditingMetadata
                         {
                             ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                             UiRangeMin = 0.0,
                             UiRangeMax = 1.0,
                             UiIncrement = null,
                         },
                    }
               ),
            new ScalarMatPropInfo( "Dirt2_Amount" , "Dirt2_Amount", 1,
                    new ScalarPropertyMetadata()
                    {
                         Name = "Dirt2_Amount" ,
                         Category = WellKnownPropertyCategories.Material,
                         Edit = new ScalarEditingMetadata
                         {
                             ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                             UiRangeMin = 0.0,
                             UiRangeMax = 1.0,
                             UiIncrement = null,
                         },
                    }
               ),
            new ScalarMatPropInfo( "Color_Tint_Mix" , "Color_Tint_Mix", 0,
                    new ScalarPropertyMetadata()
                    {
                         Name = "Color_Tint_Mix" ,
                         Category = WellKnownPropertyCategories.Material,
                         Edit = new ScalarEditingMetadata
                         {
                             ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                             UiRangeMin = 0.0,
                             UiRangeMax = 1.0,
                             UiIncrement = null,
                         },
                    }
               ),
            new ScalarMatPropInfo( "Emission_Strength" , "Emission_Strength", 1,
                    new ScalarPropertyMetadata()
                    {
                         Name = "Emission_Strength" ,
                         Category = WellKnownPropertyCategories.Material,
                         Edit = new ScalarEditingMetadata
                         {
                             ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                             UiRangeMin = 0.0,
                             UiRangeMax = 1.0,
                             UiIncrement = null,
                         },
                    }
               ),
            new ScalarMatPropInfo( "Smoothness" , "Smoothness", 1,
                    new ScalarPropertyMetadata()
                    {
                         Name = "Smoothness" ,
                         Category = WellKnownPropertyCategories.Material,
                         Edit = new ScalarEditingMetadata
                         {
                             ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                             UiRangeMin = 0.0,
                             UiRangeMax = 1.0,
                             UiIncrement = null,
                         },
                    }
               ),
        };

        /// <summary>
        /// No boolean inputs are declared. The list is present but empty, so callers get zero items
        /// rather than null.
        /// </summary>
        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys
        {
            get;
        } = new List<BooleanMatPropInfo>
        {
        };

        /// <summary>
        /// No keyword entries. This matches the rest of the class: CalculateRenderOrder ignores
        /// keywords and UpgradeOldShaderKeywords does nothing, so nothing here reacts to keywords
        /// at all.
        /// </summary>
        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys
        {
            get;
        } = new List<KeywordMatPropInfo>
        {
        };

        /// <summary>
        /// Empty as well. Of the eight lists, five hold no entries, and only the color, texture and
        /// scalar lists carry data.
        /// </summary>
        public List<CustomMatPropInfo> CustomPropAndShaderKeys
        {
            get;
        } = new List<CustomMatPropInfo>
        {
        };
}
