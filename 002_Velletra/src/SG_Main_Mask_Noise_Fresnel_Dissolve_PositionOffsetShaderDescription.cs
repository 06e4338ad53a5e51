/*
 * Describes one shader graph's material properties as plain data, so callers can list them by kind
 * and read their defaults. An instance exposes the graph name through Key and eight lists, one for
 * each property kind. Each list is built once per instance by its initializer and then returned as
 * the same List object on every read. Every entry pairs a display name with a shader key, a
 * default value and editing metadata in the Material category. Neither method looks at material
 * state: render order is a fixed number and the keyword upgrade does nothing.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

// This is the code version of the shader with its properties. Very important that we create this
// so that we can get a list of shader properties without needing to instantiate any materials
public class SG_Main_Mask_Noise_Fresnel_Dissolve_PositionOffsetShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns the same render order for every material using this shader. The currKeywords
    /// argument is never read, so a null array, an empty array or any set of keywords gives the
    /// same result. Keywords can therefore never move these materials earlier or later in draw
    /// order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // Fixed value with no branch. It matches the empty KeywordPropAndShaderKeys list, since no
        // keyword is declared that could select a different order. Changing this number moves
        // every material of this shader at once.
        return 3000;
    }

    /// <summary>
    /// The body is empty, so calling it leaves gma exactly as passed in. Because gma is never
    /// dereferenced, a null argument is also accepted without error. Callers can call this
    /// unconditionally alongside other shader descriptions without any effect from this one.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
        
    }

    /// <summary>
    /// Static so that code can get the graph name without creating a description. The string must
    /// match the shader graph's full path exactly, including the "Shader Graphs/" prefix, because
    /// Key returns this same text and lookups by key compare against it.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/SG_Main_Mask_Noise_Fresnel_Dissolve_PositionOffset";

    /// <summary>
    /// Returns the static name, so an instance's Key and the class-level ShaderGraph_Name can never
    /// disagree. Renaming the graph only needs the literal above changed.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Three colour properties, all defaulting to opaque white (1, 1, 1, 1), with HDR and alpha
    /// editing enabled. In every entry the first argument equals the metadata Name, and the second
    /// is a shader-side key. For example, "MainColor (1)" maps to "MainColor_1": the space and
    /// opening parenthesis become one underscore and the closing parenthesis is dropped. The list
    /// is created per instance and is mutable, so anything a caller adds or removes persists for
    /// that instance only.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new ColorMatPropInfo("MainColor", "MainColor", new Velletra.Base.Math.Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata
        {
            Name = "MainColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = true,
                UsesAlpha = true
            }
        }),
        new ColorMatPropInfo("MainColor (1)", "MainColor_1", new Velletra.Base.Math.Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata
        {
            Name = "MainColor (1)",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = true,
                UsesAlpha = true
            }
        }),
        new ColorMatPropInfo("FresnelColor", "FresnelColor", new Velletra.Base.Math.Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata
        {
            Name = "FresnelColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = true,
                UsesAlpha = true
            }
        })
    };

    /// <summary>
    /// Five vector properties, each given a Float4 default. "Refine" starts at (1, 1, 1, 0), and
    /// each "Tiling&amp;Offset" entry starts at (1, 1, 0, 0). Every entry sets its editing usage to
    /// Hidden, so all five carry the same editing hint. Keys replace '&amp;' and spaces with
    /// underscores: "Mask Tiling&amp;Offset" becomes "Mask_Tiling_Offset". Because display names
    /// differ from keys here, callers must use the key when addressing the shader and the Name when
    /// showing the property.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
        new VectorMatPropInfo("Refine", "Refine", new Velletra.Base.Math.Float4 (1f, 1f, 1f, 0f),
            new VectorPropertyMetadata
            {
                Name = "Refine",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Hidden
                }
            }),
        new VectorMatPropInfo("MainTexTiling&Offset", "MainTexTiling_Offset",  new Velletra.Base.Math.Float4 (1f, 1f, 0f, 0f), 
            new VectorPropertyMetadata
            {
                Name = "MainTexTiling&Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Hidden
                }
            }),
        new VectorMatPropInfo("Mask Tiling&Offset", "Mask_Tiling_Offset",  new Velletra.Base.Math.Float4 (1f, 1f, 0f, 0f), 
            new VectorPropertyMetadata
            {
                Name = "Mask Tiling&Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Hidden
                }
            }),
        new VectorMatPropInfo("Noise Tiling&Offset", "Noise_Tiling_Offset",  new Velletra.Base.Math.Float4 (1f, 1f, 0f, 0f), 
            new VectorPropertyMetadata
            {
                Name = "Noise Tiling&Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Hidden
                }
            }),
        new VectorMatPropInfo("Dissolve Tiling&Offset", "Dissolve_Tiling_Offset",  new Velletra.Base.Math.Float4 (1f, 1f, 0f, 0f),
            new VectorPropertyMetadata
            {
                Name = "Dissolve Tiling&Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Hidden
                }
            })
    };

    /// <summary>
    /// Seven texture link properties, each starting with PropertyId.Empty as its default link and
    /// typed as an Image texture. Besides the four named inputs (MainTex, MaskTex, NoiseTex,
    /// DissolveTex), the list also carries the three unity_ lightmap and shadow-mask entries with
    /// identical metadata. That makes seven, and each entry uses the same text for its name and its
    /// key. The trailing comma after the last initializer is allowed in C# and adds no extra entry.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("MainTex", "MainTex", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "MainTex",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Image
                }
            }
        }),
        new TextureMatPropInfo("MaskTex", "MaskTex", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "MaskTex",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Image
                }
            }
        }),
        new TextureMatPropInfo("NoiseTex", "NoiseTex", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "NoiseTex",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Image
                }
            }
        }),
        new TextureMatPropInfo("DissolveTex", "DissolveTex", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "DissolveTex",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Image
                }
            }
        }),
        new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "unity_Lightmaps",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Image
                }
            }
        }),
        new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "unity_LightmapsInd",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Image
                }
            }
        }),
        new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "unity_ShadowMasks",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Image
                }
            }
        }),
    };

    // No UV props defined
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo> { };

    /// <summary>
    /// Twenty scalar properties. Every default is 0 except Opacity, which starts at 1. The four
    /// rotate entries give a UI range of 0 to 360 and DissolveInt gives 0 to 1; all others leave
    /// the range null, and no entry sets an increment. These ranges are only metadata handed out
    /// with each entry, and nothing in this class clamps values to them. Keys follow the same rule
    /// as above, with spaces replaced by underscores, e.g. "Noise U Speed" becomes "Noise_U_Speed".
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo("MainTexRotate", "MainTexRotate", 0d, new ScalarPropertyMetadata
        {
            Name = "MainTexRotate",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = 0.0,
                UiRangeMax = 360.0,
                UiIncrement = null
            }
        }),

        new ScalarMatPropInfo("U Speed", "U_Speed", 0d, new ScalarPropertyMetadata
        {
            Name = "U Speed",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),

        new ScalarMatPropInfo("V Speed", "V_Speed", 0d, new ScalarPropertyMetadata
        {
            Name = "V Speed",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),

        new ScalarMatPropInfo("MaskTexRotate", "MaskTexRotate", 0d, new ScalarPropertyMetadata
        {
            Name = "MaskTexRotate",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = 0.0,
                UiRangeMax = 360.0,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Mask U Speed", "Mask_U_Speed", 0d, new ScalarPropertyMetadata
        {
            Name = "Mask U Speed",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Mask V Speed", "Mask_V_Speed", 0d, new ScalarPropertyMetadata
        {
            Name = "Mask V Speed",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),

        new ScalarMatPropInfo("Noise Int", "Noise_Int", 0d, new ScalarPropertyMetadata
        {
            Name = "Noise Int",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Noise TexRotate", "Noise_TexRotate", 0d, new ScalarPropertyMetadata
        {
            Name = "Noise TexRotate",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = 0.0,
                UiRangeMax = 360.0,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Noise U Speed", "Noise_U_Speed", 0d, new ScalarPropertyMetadata
        {
            Name = "Noise U Speed",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Noise V Speed", "Noise_V_Speed", 0d, new ScalarPropertyMetadata
        {
            Name = "Noise V Speed",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),

        new ScalarMatPropInfo("Dissolve TexRotate", "Dissolve_TexRotate", 0d, new ScalarPropertyMetadata
        {
            Name = "Dissolve TexRotate",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = 0.0,
                UiRangeMax = 360.0,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Dissolve U Speed", "Dissolve_U_Speed", 0d, new ScalarPropertyMetadata
        {
            Name = "Dissolve U Speed",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Dissolve V Speed", "Dissolve_V_Speed", 0d, new ScalarPropertyMetadata
        {
            Name = "Dissolve V Speed",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("DissolveInt", "DissolveInt", 0d, new ScalarPropertyMetadata
        {
            Name = "DissolveInt",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = 0.0,
                UiRangeMax = 1.0,
                UiIncrement = null
            }
        }),

        new ScalarMatPropInfo("FresnelPower", "FresnelPower", 0d, new ScalarPropertyMetadata
        {
            Name = "FresnelPower",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("FresnelInt", "FresnelInt", 0d, new ScalarPropertyMetadata
        {
            Name = "FresnelInt",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),

        new ScalarMatPropInfo("OffsetSpeed", "OffsetSpeed", 0d, new ScalarPropertyMetadata
        {
            Name = "OffsetSpeed",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("OffsetInt", "OffsetInt", 0d, new ScalarPropertyMetadata
        {
            Name = "OffsetInt",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("OffsetTiling", "OffsetTiling", 0d, new ScalarPropertyMetadata
        {
            Name = "OffsetTiling",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),

        new ScalarMatPropInfo("Opacity", "Opacity", 1d, new ScalarPropertyMetadata
        {
            Name = "Opacity",
            Category = WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
    };

    /// <summary>
    /// Sixteen boolean properties, each with an empty editing-metadata object. Three default to
    /// true: MainTexAlpha, Mask U Clamp and Mask V Clamp. Every other entry, DoubleSided included,
    /// starts false. In keys, spaces and hyphens collapse to single underscores: "Custom Noise Int
    /// - X" becomes "Custom_Noise_Int_X" and "Custom UV-XY" becomes "Custom_UV_XY". Any new entry
    /// must follow the same pattern so that its key matches the shader graph's reference name.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
        new BooleanMatPropInfo("MainTexAlpha", "MainTexAlpha", true, new BooleanPropertyMetadata
        {
            Name = "MainTexAlpha",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),

        new BooleanMatPropInfo("Use R Channel", "Use_R_Channel", false, new BooleanPropertyMetadata
        {
            Name = "Use R Channel",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("U Clamp", "U_Clamp", false, new BooleanPropertyMetadata
        {
            Name = "U Clamp",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("V Clamp", "V_Clamp", false, new BooleanPropertyMetadata
        {
            Name = "V Clamp",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("Custom UV-XY", "Custom_UV_XY", false, new BooleanPropertyMetadata
        {
            Name = "Custom UV-XY",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),

        new BooleanMatPropInfo("Mask Use R Channel", "Mask_Use_R_Channel", false, new BooleanPropertyMetadata
        {
            Name = "Mask Use R Channel",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("Mask U Clamp", "Mask_U_Clamp", true, new BooleanPropertyMetadata
        {
            Name = "Mask U Clamp",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("Mask V Clamp", "Mask_V_Clamp", true, new BooleanPropertyMetadata
        {
            Name = "Mask V Clamp",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("Custom Mask UV-ZW", "Custom_Mask_UV_ZW", false, new BooleanPropertyMetadata
        {
            Name = "Custom Mask UV-ZW",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),

        new BooleanMatPropInfo("Custom Noise Int - X", "Custom_Noise_Int_X", false, new BooleanPropertyMetadata
        {
            Name = "Custom Noise Int - X",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("Noise affect MainTex", "Noise_affect_MainTex", false, new BooleanPropertyMetadata
        {
            Name = "Noise affect MainTex",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("Noise affect Mask", "Noise_affect_Mask", false, new BooleanPropertyMetadata
        {
            Name = "Noise affect Mask",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("Noise affect Dis", "Noise_affect_Dis", false, new BooleanPropertyMetadata
        {
            Name = "Noise affect Dis",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),

        new BooleanMatPropInfo("SoftDissolve", "SoftDissolve", false, new BooleanPropertyMetadata
        {
            Name = "SoftDissolve",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),
        new BooleanMatPropInfo("CustomDissolve Int - Y", "CustomDissolve_Int_Y", false, new BooleanPropertyMetadata
        {
            Name = "CustomDissolve Int - Y",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        }),

        new BooleanMatPropInfo("DoubleSided", "DoubleSided", false, new BooleanPropertyMetadata
        {
            Name = "DoubleSided",
            Category = WellKnownPropertyCategories.Material,Edit = new BooleanEditingMetadata
            {
            }
        })
    };
    /// <summary>
    /// Empty, so no shader keywords are described for this graph. This is consistent with
    /// CalculateRenderOrder ignoring its keyword argument. Callers iterating this list get no items
    /// rather than null, because the initializer always creates a List.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();
    /// <summary>
    /// Also created empty rather than left null, so callers can enumerate it without a null check.
    /// Each instance gets its own List, so additions made through one description do not appear in
    /// another.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
}
