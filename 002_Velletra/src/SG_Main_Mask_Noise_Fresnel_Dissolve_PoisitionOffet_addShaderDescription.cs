/*
 * Describes one shader graph's material properties as typed lists, giving each property a display
 * name, an identifier, a default value and editing metadata that sits in the Material category.
 * The constructor fills eight lists in a set order: colors, vectors, textures, UV vectors,
 * scalars, booleans, keywords and custom entries. Each list is assigned to its get-only property
 * once, after all of its entries are added, and nothing else reassigns it. The graph name is a
 * constant that also serves as the instance key. Render order is a fixed number, and keyword
 * upgrading does nothing because the keyword list is built empty.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using Newtonsoft.Json;

/// <summary>
/// Implements IShaderDescription with fixed data only: no member reads outside state, and each
/// constructor call builds fresh lists and metadata objects. Two instances therefore hold lists
/// with the same contents but do not share them, so changing one instance's list does not affect
/// another's.
/// </summary>
public class SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffet_addShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns its result without reading currKeywords at all, so a null array, an empty array and
    /// any set of keywords all give the same value. The keyword list built in the constructor is
    /// empty, so this description has no keyword of its own that could vary the result.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // A plain constant: every material that resolves to this description gets 3000, because no
        // per-material value or keyword is consulted. Changing the number changes the order for
        // all of them at once.
        return 3000;
    }

    /// <summary>
    /// Leaves gma untouched and does not check it for null. The constructor registers no keyword
    /// properties, so there is nothing to rename or migrate from older keyword sets.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
        // Nothing necessary, no keywords
    }

    /// <summary>
    /// Static, so the name can be read without building an instance and running the long
    /// constructor. The text after the slash equals this class's name without its trailing
    /// ShaderDescription, and Key returns this same string, so editing it changes the instance key
    /// too.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffet_add";

    /// <summary>
    /// Forwards to ShaderGraph_Name on each read, so the instance key and the static name cannot
    /// drift apart; there is no separate field to keep in sync.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Get-only auto-property, so only the constructor can assign it. Callers receive the same List
    /// object on every read, so an Add or Remove made through this property is seen by every later
    /// reader of the same instance.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }

    /// <summary>
    /// Holds five four-component entries: Refine first, then four entries whose display names pair
    /// a prefix (MainTex, Mask, Noise, Dissolve) with Tiling&amp;Offset.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }

    /// <summary>
    /// Seven link entries, each defaulting to PropertyId.Empty. The first four have names matching
    /// the four Tiling&amp;Offset vectors. The last three carry unity_-prefixed names.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }

    /// <summary>
    /// Uses the same VectorMatPropInfo element type as VectorPropAndShaderKeys but is a separate
    /// list. The constructor leaves it empty, so no entry is listed under UV, and vectors meant for
    /// that list would not appear here just by being added to the other one.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }

    /// <summary>
    /// Twenty entries in constructor order. Every default is zero except Opacity, which is 1. Only
    /// the rotation entries and DissolveInt set UI bounds.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }

    /// <summary>
    /// Fifteen toggles. Three of them default to true: MainTexAlpha, Mask U Clamp and Mask V Clamp.
    /// The other twelve default to false.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }

    /// <summary>
    /// Assigned an empty list rather than left null, so iterating it yields nothing instead of
    /// throwing. Being empty is also why UpgradeOldShaderKeywords has no work to do.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }

    /// <summary>
    /// Likewise assigned an empty list, so after construction it is not null even though this
    /// description defines no custom entries.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Each list is built in a local variable and only then handed to its property, so no property
    /// ever holds a partly filled list. Every entry has the same shape: display name, identifier,
    /// default, then metadata whose Name repeats the display name. In every entry here, the
    /// identifier is the display name with each run of spaces or punctuation turned into one
    /// underscore and a trailing run dropped. For example, 'Custom Noise Int - X' becomes
    /// 'Custom_Noise_Int_X' and 'MainColor (1)' becomes 'MainColor_1'. Region labels put a leading
    /// underscore before the identifier, except for the three unity_ entries.
    /// </summary>
    public SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffet_addShaderDescription()
    {

        // Entry order in each list follows the Add calls, so reordering those calls reorders what
        // callers see.
        List<ColorMatPropInfo> colorProps = new List<ColorMatPropInfo>();

        #region _MainColor
        // The default is opaque white (1,1,1,1). AllowHdr and UsesAlpha are both set, as they are
        // for each of the three colors in this list.
        colorProps.Add(new ColorMatPropInfo("MainColor", "MainColor",
                                        new Color4F(1.000000f, 1.000000f, 1.000000f, 1.000000f),
                                        new ColorPropertyMetadata()
                                        {
                                            Name = "MainColor",
                                            Category = WellKnownPropertyCategories.Material,
                                            Edit = new ColorEditingMetadata()
                                            {
                                                AllowHdr = true,
                                                UsesAlpha = true,
                                            }
                                        }));
        #endregion

        #region _MainColor_1
        // The display name 'MainColor (1)' maps to the identifier 'MainColor_1': the space and the
        // opening parenthesis collapse into one underscore, and the closing parenthesis is dropped
        // because it ends the name. Its default and flags match MainColor exactly, so the two
        // entries differ only by name and identifier.
        colorProps.Add(new ColorMatPropInfo("MainColor (1)", "MainColor_1",
                                        new Color4F(1.000000f, 1.000000f, 1.000000f, 1.000000f),
                                        new ColorPropertyMetadata()
                                        {
                                            Name = "MainColor (1)",
                                            Category = WellKnownPropertyCategories.Material,
                                            Edit = new ColorEditingMetadata()
                                            {
                                                AllowHdr = true,
                                                UsesAlpha = true,
                                            }
                                        }));
        #endregion

        #region _FresnelColor
        // The third and last color, with the same white default and the same AllowHdr and
        // UsesAlpha flags as the two entries above.
        colorProps.Add(new ColorMatPropInfo("FresnelColor", "FresnelColor",
                                        new Color4F(1.000000f, 1.000000f, 1.000000f, 1.000000f),
                                        new ColorPropertyMetadata()
                                        {
                                            Name = "FresnelColor",
                                            Category = WellKnownPropertyCategories.Material,
                                            Edit = new ColorEditingMetadata()
                                            {
                                                AllowHdr = true,
                                                UsesAlpha = true,
                                            }
                                        }));
        #endregion

        // Assigned only after all three Adds have run. Moving this line above them would still
        // work, since the same List object is held, but the property would briefly expose fewer
        // entries.
        ColorPropAndShaderKeys = colorProps;

        // Vector entries take a Float4 default and VectorPropertyMetadata, and every one here sets
        // Usage to XyzwDimensions.
        List<VectorMatPropInfo> vectorProps = new List<VectorMatPropInfo>();

        #region _Refine
        // Refine defaults to (1,1,1,0). It is the only vector here with a nonzero third component;
        // the four Tiling&Offset entries below use (1,1,0,0) instead.
        vectorProps.Add(new VectorMatPropInfo("Refine", "Refine",
                                        new Float4(1.000000f, 1.000000f, 1.000000f, 0.000000f),
                                        new VectorPropertyMetadata()
                                        {
                                            Name = "Refine",
                                            Category = WellKnownPropertyCategories.Material,
                                            Edit = new VectorEditingMetadata()
                                            {
                                                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.XyzwDimensions
                                            }
                                        }));
        #endregion

        #region _MainTexTiling_Offset
        // 'MainTexTiling&Offset' becomes 'MainTexTiling_Offset' because the ampersand turns into
        // an underscore. Its default puts 1 in X and Y and 0 in Z and W.
        vectorProps.Add(new VectorMatPropInfo("MainTexTiling&Offset", "MainTexTiling_Offset",
                                        new Float4(1.000000f, 1.000000f, 0.000000f, 0.000000f),
                                        new VectorPropertyMetadata()
                                        {
                                            Name = "MainTexTiling&Offset",
                                            Category = WellKnownPropertyCategories.Material,
                                            Edit = new VectorEditingMetadata()
                                            {
                                                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.XyzwDimensions
                                            }
                                        }));
        #endregion

        #region _Mask_Tiling_Offset
        // Here the space and the ampersand each become one underscore: 'Mask Tiling&Offset' gives
        // 'Mask_Tiling_Offset'. The default is the same (1,1,0,0) as the MainTex entry.
        vectorProps.Add(new VectorMatPropInfo("Mask Tiling&Offset", "Mask_Tiling_Offset",
                                        new Float4(1.000000f, 1.000000f, 0.000000f, 0.000000f),
                                        new VectorPropertyMetadata()
                                        {
                                            Name = "Mask Tiling&Offset",
                                            Category = WellKnownPropertyCategories.Material,
                                            Edit = new VectorEditingMetadata()
                                            {
                                                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.XyzwDimensions
                                            }
                                        }));
        #endregion

        #region _Noise_Tiling_Offset
        // Same shape and default as the mask entry, keyed as Noise_Tiling_Offset.
        vectorProps.Add(new VectorMatPropInfo("Noise Tiling&Offset", "Noise_Tiling_Offset",
                                        new Float4(1.000000f, 1.000000f, 0.000000f, 0.000000f),
                                        new VectorPropertyMetadata()
                                        {
                                            Name = "Noise Tiling&Offset",
                                            Category = WellKnownPropertyCategories.Material,
                                            Edit = new VectorEditingMetadata()
                                            {
                                                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.XyzwDimensions
                                            }
                                        }));
        #endregion

        #region _Dissolve_Tiling_Offset
        // Last vector entry, keyed as Dissolve_Tiling_Offset, again defaulting to (1,1,0,0).
        vectorProps.Add(new VectorMatPropInfo("Dissolve Tiling&Offset", "Dissolve_Tiling_Offset",
                                        new Float4(1.000000f, 1.000000f, 0.000000f, 0.000000f),
                                        new VectorPropertyMetadata()
                                        {
                                            Name = "Dissolve Tiling&Offset",
                                            Category = WellKnownPropertyCategories.Material,
                                            Edit = new VectorEditingMetadata()
                                            {
                                                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.XyzwDimensions
                                            }
                                        }));
        #endregion

        // Five vector entries are now fixed; the UV list further down is set separately and stays
        // empty.
        VectorPropAndShaderKeys = vectorProps;

        // Texture entries take a PropertyId default and LinkPropertyMetadata whose content type is
        // a TextureContentType.
        List<TextureMatPropInfo> textureProps = new List<TextureMatPropInfo>();

        #region _MainTex
        // PropertyId.Empty is the default for every texture here, so a fresh material starts with
        // no linked texture in any of the seven slots. Usage is TextureType.Any for each of them.
        textureProps.Add(new TextureMatPropInfo("MainTex", "MainTex",
                                            PropertyId.Empty,
                                            new LinkPropertyMetadata()
                                            {
                                                Name = "MainTex",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new LinkEditingMetadata()
                                                {
                                                    ContentType = new TextureContentType()
                                                    {
                                                        Usage = TextureContentType.TextureType.Any
                                                    }
                                                }
                                            }));
        #endregion

        #region _MaskTex
        // Same empty default and Any usage as MainTex, keyed MaskTex; its name matches the Mask
        // Tiling&Offset vector's prefix.
        textureProps.Add(new TextureMatPropInfo("MaskTex", "MaskTex",
                                            PropertyId.Empty,
                                            new LinkPropertyMetadata()
                                            {
                                                Name = "MaskTex",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new LinkEditingMetadata()
                                                {
                                                    ContentType = new TextureContentType()
                                                    {
                                                        Usage = TextureContentType.TextureType.Any
                                                    }
                                                }
                                            }));
        #endregion

        #region _NoiseTex
        // Keyed NoiseTex, with its name matching the Noise Tiling&Offset vector's prefix, and set
        // up like the two textures before it.
        textureProps.Add(new TextureMatPropInfo("NoiseTex", "NoiseTex",
                                            PropertyId.Empty,
                                            new LinkPropertyMetadata()
                                            {
                                                Name = "NoiseTex",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new LinkEditingMetadata()
                                                {
                                                    ContentType = new TextureContentType()
                                                    {
                                                        Usage = TextureContentType.TextureType.Any
                                                    }
                                                }
                                            }));
        #endregion

        #region _DissolveTex
        // Keyed DissolveTex, the last of the four textures whose names match a Tiling&Offset
        // vector.
        textureProps.Add(new TextureMatPropInfo("DissolveTex", "DissolveTex",
                                            PropertyId.Empty,
                                            new LinkPropertyMetadata()
                                            {
                                                Name = "DissolveTex",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new LinkEditingMetadata()
                                                {
                                                    ContentType = new TextureContentType()
                                                    {
                                                        Usage = TextureContentType.TextureType.Any
                                                    }
                                                }
                                            }));
        #endregion

        #region unity_Lightmaps
        // The three unity_-prefixed textures are registered with the same Material category, empty
        // default and Any usage as the four material textures. No field in this description sets
        // them apart from those four.
        textureProps.Add(new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps",
                                            PropertyId.Empty,
                                            new LinkPropertyMetadata()
                                            {
                                                Name = "unity_Lightmaps",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new LinkEditingMetadata()
                                                {
                                                    ContentType = new TextureContentType()
                                                    {
                                                        Usage = TextureContentType.TextureType.Any
                                                    }
                                                }
                                            }));
        #endregion

        #region unity_LightmapsInd
        // Same setup as unity_Lightmaps; only the name and identifier differ.
        textureProps.Add(new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd",
                                            PropertyId.Empty,
                                            new LinkPropertyMetadata()
                                            {
                                                Name = "unity_LightmapsInd",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new LinkEditingMetadata()
                                                {
                                                    ContentType = new TextureContentType()
                                                    {
                                                        Usage = TextureContentType.TextureType.Any
                                                    }
                                                }
                                            }));
        #endregion

        #region unity_ShadowMasks
        // The last texture entry, giving seven in total, with the same empty default and Any usage
        // as the rest.
        textureProps.Add(new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks",
                                            PropertyId.Empty,
                                            new LinkPropertyMetadata()
                                            {
                                                Name = "unity_ShadowMasks",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new LinkEditingMetadata()
                                                {
                                                    ContentType = new TextureContentType()
                                                    {
                                                        Usage = TextureContentType.TextureType.Any
                                                    }
                                                }
                                            }));
        #endregion

        // Textures are assigned before the UV list; the two assignments do not depend on each
        // other.
        TexturePropAndShaderKeys = textureProps;
        // A new empty list is assigned, so UvPropAndShaderKeys is not null but holds no entries.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();

        // Scalar entries take a numeric default and ScalarEditingMetadata. In every scalar here,
        // ScalarType is Any and UiIncrement is null, so no step size is given.
        List<ScalarMatPropInfo> scalarProps = new List<ScalarMatPropInfo>();

        #region _MainTexRotate
        // Rotation scalars have a UI range of 0 to 360 and default to 0, the low end of that
        // range. The same bounds appear on MaskTexRotate, Noise TexRotate and Dissolve TexRotate.
        scalarProps.Add(new ScalarMatPropInfo("MainTexRotate", "MainTexRotate",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "MainTexRotate",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = 0.000000,
                                                         UiRangeMax = 360.000000,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _U_Speed
        // Speed scalars set both UiRangeMin and UiRangeMax to null, so this metadata gives no
        // bounds and does not rule out negative values. The default is 0.
        scalarProps.Add(new ScalarMatPropInfo("U Speed", "U_Speed",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "U Speed",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _V_Speed
        // The default is written as the integer literal 0 rather than 0.000000, but it is still
        // zero, like U Speed's default.
        scalarProps.Add(new ScalarMatPropInfo("V Speed", "V_Speed",
                                              0,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "V Speed",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _MaskTexRotate
        // Same 0 to 360 range and zero default as MainTexRotate, keyed MaskTexRotate without any
        // added underscores, since its display name has no spaces.
        scalarProps.Add(new ScalarMatPropInfo("MaskTexRotate", "MaskTexRotate",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "MaskTexRotate",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = 0.000000,
                                                         UiRangeMax = 360.000000,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Mask_U_Speed
        // 'Mask U Speed' becomes 'Mask_U_Speed', with both spaces turned into underscores. It is
        // unbounded and defaults to 0, like the main speed pair.
        scalarProps.Add(new ScalarMatPropInfo("Mask U Speed", "Mask_U_Speed",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Mask U Speed",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Mask_V_Speed
        // The V counterpart of Mask U Speed, with identical metadata.
        scalarProps.Add(new ScalarMatPropInfo("Mask V Speed", "Mask_V_Speed",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Mask V Speed",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Noise_Int
        // Defaults to 0 with no UI bounds. Its display name 'Noise Int' becomes 'Noise_Int'.
        scalarProps.Add(new ScalarMatPropInfo("Noise Int", "Noise_Int",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Noise Int",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Noise_TexRotate
        // 'Noise TexRotate' becomes 'Noise_TexRotate'. It has the same 0 to 360 range and zero
        // default as the other rotation entries.
        scalarProps.Add(new ScalarMatPropInfo("Noise TexRotate", "Noise_TexRotate",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Noise TexRotate",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = 0.000000,
                                                         UiRangeMax = 360.000000,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Noise_U_Speed
        // Unbounded, zero-default speed entry for the noise group.
        scalarProps.Add(new ScalarMatPropInfo("Noise U Speed", "Noise_U_Speed",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Noise U Speed",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Noise_V_Speed
        // Another default written as the integer literal 0, still a zero default like Noise U
        // Speed.
        scalarProps.Add(new ScalarMatPropInfo("Noise V Speed", "Noise_V_Speed",
                                              0,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Noise V Speed",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Dissolve_TexRotate
        // The fourth and last rotation entry, with a 0 to 360 range and a default of 0.
        scalarProps.Add(new ScalarMatPropInfo("Dissolve TexRotate", "Dissolve_TexRotate",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Dissolve TexRotate",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = 0.000000,
                                                         UiRangeMax = 360.000000,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Dissolve_U_Speed
        // Unbounded, zero-default speed entry for the dissolve group.
        scalarProps.Add(new ScalarMatPropInfo("Dissolve U Speed", "Dissolve_U_Speed",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Dissolve U Speed",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Dissolve_V_Speed
        // The V counterpart of Dissolve U Speed, with identical metadata.
        scalarProps.Add(new ScalarMatPropInfo("Dissolve V Speed", "Dissolve_V_Speed",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Dissolve V Speed",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _DissolveInt
        // The only scalar with a 0 to 1 UI range; its default of 0 sits on the lower bound. Apart
        // from the four rotation entries, it is the only scalar that sets bounds at all.
        scalarProps.Add(new ScalarMatPropInfo("DissolveInt", "DissolveInt",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "DissolveInt",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = 0.000000,
                                                         UiRangeMax = 1.000000,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _FresnelPower
        // Defaults to 0 with no UI bounds, so this metadata does not stop negative values from
        // being entered.
        scalarProps.Add(new ScalarMatPropInfo("FresnelPower", "FresnelPower",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "FresnelPower",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _FresnelInt
        // Same unbounded zero default as FresnelPower.
        scalarProps.Add(new ScalarMatPropInfo("FresnelInt", "FresnelInt",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "FresnelInt",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _OffsetSpeed
        // The third default written as the integer literal 0; the value is still zero.
        scalarProps.Add(new ScalarMatPropInfo("OffsetSpeed", "OffsetSpeed",
                                              0,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "OffsetSpeed",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _OffsetInt
        // Unbounded, with a default of 0.
        scalarProps.Add(new ScalarMatPropInfo("OffsetInt", "OffsetInt",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "OffsetInt",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _OffsetTiling
        // Unbounded, with a default of 0; it is the last of the three entries whose names start
        // with Offset.
        scalarProps.Add(new ScalarMatPropInfo("OffsetTiling", "OffsetTiling",
                                              0.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "OffsetTiling",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        #region _Opacity
        // The only scalar whose default is not zero: it starts at 1. UiRangeMin and UiRangeMax are
        // null, so this metadata alone does not hold it within 0 to 1.
        scalarProps.Add(new ScalarMatPropInfo("Opacity", "Opacity",
                                              1.000000,
                                              new ScalarPropertyMetadata()
                                              {
                                                  Name = "Opacity",
                                                  Category = WellKnownPropertyCategories.Material,
                                                  Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any,
                                                         UiRangeMin = null,
                                                         UiRangeMax = null,
                                                         UiIncrement = null
                                                  }
                                              }));
        #endregion

        // All twenty scalars are in place before the property is set.
        ScalarPropAndShaderKeys = scalarProps;

        // Boolean entries take a bool default. Each one gives Edit an empty BooleanEditingMetadata
        // object rather than null, so every boolean carries a non-null Edit value.
        List<BooleanMatPropInfo> booleanProps = new List<BooleanMatPropInfo>();

        #region _MainTexAlpha
        // Defaults to true, one of only three booleans that do.
        booleanProps.Add(new BooleanMatPropInfo("MainTexAlpha", "MainTexAlpha",
                                            true,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "MainTexAlpha",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Use_R_Channel
        // 'Use R Channel' becomes 'Use_R_Channel' and defaults to false. Mask Use R Channel below
        // has the same default.
        booleanProps.Add(new BooleanMatPropInfo("Use R Channel", "Use_R_Channel",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Use R Channel",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _U_Clamp
        // Defaults to false, unlike Mask U Clamp further down, which starts true.
        booleanProps.Add(new BooleanMatPropInfo("U Clamp", "U_Clamp",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "U Clamp",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _V_Clamp
        // Defaults to false, matching U Clamp; the mask pair below differs from this pair only in
        // name and default.
        booleanProps.Add(new BooleanMatPropInfo("V Clamp", "V_Clamp",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "V Clamp",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Custom_UV_XY
        // The hyphen in 'Custom UV-XY' turns into an underscore, giving 'Custom_UV_XY'. The
        // default is false.
        booleanProps.Add(new BooleanMatPropInfo("Custom UV-XY", "Custom_UV_XY",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Custom UV-XY",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Mask_Use_R_Channel
        // Same false default as Use R Channel, with its own identifier, Mask_Use_R_Channel.
        booleanProps.Add(new BooleanMatPropInfo("Mask Use R Channel", "Mask_Use_R_Channel",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Mask Use R Channel",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Mask_U_Clamp
        // Defaults to true, where the main U Clamp defaults to false. Changing either default
        // changes what new materials start with.
        booleanProps.Add(new BooleanMatPropInfo("Mask U Clamp", "Mask_U_Clamp",
                                            true,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Mask U Clamp",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Mask_V_Clamp
        // Also defaults to true, matching Mask U Clamp.
        booleanProps.Add(new BooleanMatPropInfo("Mask V Clamp", "Mask_V_Clamp",
                                            true,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Mask V Clamp",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Custom_Mask_UV_ZW
        // 'Custom Mask UV-ZW' becomes 'Custom_Mask_UV_ZW'; each space and the hyphen become one
        // underscore each. The default is false.
        booleanProps.Add(new BooleanMatPropInfo("Custom Mask UV-ZW", "Custom_Mask_UV_ZW",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Custom Mask UV-ZW",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Custom_Noise_Int_X
        // The spaced hyphen in 'Custom Noise Int - X' is a run of three characters, and it
        // collapses into a single underscore, giving 'Custom_Noise_Int_X'. The default is false.
        booleanProps.Add(new BooleanMatPropInfo("Custom Noise Int - X", "Custom_Noise_Int_X",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Custom Noise Int - X",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Noise_affect_MainTex
        // First of three Noise affect toggles, all of which default to false.
        booleanProps.Add(new BooleanMatPropInfo("Noise affect MainTex", "Noise_affect_MainTex",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Noise affect MainTex",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Noise_affect_Mask
        // Same false default as Noise affect MainTex, keyed Noise_affect_Mask.
        booleanProps.Add(new BooleanMatPropInfo("Noise affect Mask", "Noise_affect_Mask",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Noise affect Mask",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _Noise_affect_Dis
        // The third Noise affect toggle, using the short form 'Dis' in both its name and its
        // identifier.
        booleanProps.Add(new BooleanMatPropInfo("Noise affect Dis", "Noise_affect_Dis",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "Noise affect Dis",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _SoftDissolve
        // Defaults to false; its name has no spaces, so the identifier matches it unchanged.
        booleanProps.Add(new BooleanMatPropInfo("SoftDissolve", "SoftDissolve",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "SoftDissolve",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion
        #region _CustomDissolve_Int_Y
        // 'CustomDissolve Int - Y' becomes 'CustomDissolve_Int_Y', collapsing the spaced hyphen
        // the same way as the noise X entry. It is the fifteenth and last boolean.
        booleanProps.Add(new BooleanMatPropInfo("CustomDissolve Int - Y", "CustomDissolve_Int_Y",
                                            false,
                                            new BooleanPropertyMetadata()
                                            {
                                                Name = "CustomDissolve Int - Y",
                                                Category = WellKnownPropertyCategories.Material,
                                                Edit = new BooleanEditingMetadata()
                                                {
                                                }
                                            }));
        #endregion

        // All fifteen booleans are in place before the property is set.
        BooleanPropAndShaderKeys = booleanProps;
        // An empty list, so no keyword entries exist and CalculateRenderOrder and
        // UpgradeOldShaderKeywords have none to act on.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        // The last assignment; once it runs, none of the eight properties is null.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();

    }

}
