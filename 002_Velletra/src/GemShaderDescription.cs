/*
 * Describes the material properties one shader graph exposes. Each entry pairs a display name with
 * a shader property key, a default value and editing metadata that puts it in the Material
 * category. The lists are built once per instance and read through get-only properties. Beyond
 * that, the class only returns a fixed transparent render queue and leaves the keyword upgrade
 * empty. The vector, UV, boolean, keyword and custom lists are empty, so only the color, texture
 * and scalar entries describe anything.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Key and ShaderGraph_Name return the same string, so looking this description up by key or by the
/// static name gives the same result.
/// </summary>
public class GemShaderDescription : IShaderDescription
{
	/// <summary>
	/// Static, so callers can get the shader graph name without an instance; the literal is
	/// returned fresh on each read.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/Gem";

	public string Key => ShaderGraph_Name;
	
    /// <summary>
    /// The single color entry defaults to components 1, 1, 1, 0, which is white RGB with alpha
    /// zero. UsesAlpha is true, so that alpha can be edited, while HDR editing is turned off.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
	    new ColorMatPropInfo("Color", "_Color", new Color4F(1f, 1f, 1f, 0f), new ColorPropertyMetadata()
		    {
			    Name = "Color",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new ColorEditingMetadata()
			    {
				    AllowHdr = false,    
				    UsesAlpha = true
			    }
		    }),
    };

    /// <summary>
    /// Get-only stops the list reference being replaced, but the returned List can still be added
    /// to by any caller that holds it.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };

    /// <summary>
    /// All four texture entries default to PropertyId.Empty. Their link metadata narrows which
    /// texture content can be linked through the Usage value set on each. Base Map and Occlusion
    /// Map share the Color usage, while the other two use the usage values given as they stand.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
	    new TextureMatPropInfo("Base Map", "_Base_Map", PropertyId.Empty,
		    new LinkPropertyMetadata
		    {
			    Name = "Base Map",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new LinkEditingMetadata
			    {
				    ContentType = new TextureContentType
				    {
					    Usage = TextureContentType.TextureType.Color
				    }
			    }
		    }),
	    new TextureMatPropInfo("Metallic Map", "_Metallic_Map", PropertyId.Empty,
		    new LinkPropertyMetadata
		    {
			    Name = "Metallic Map",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new LinkEditingMetadata
			    {
				    ContentType = new TextureContentType
				    {
					    Usage = TextureContentType.TextureType.Material_DirectX_Height
				    }
			    }
		    }),
	    new TextureMatPropInfo("Normal Map", "_Normal_Map", PropertyId.Empty,
		    new LinkPropertyMetadata
		    {
			    Name = "Normal Map",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new LinkEditingMetadata
			    {
				    ContentType = new TextureContentType
				    {
					    Usage = TextureContentType.TextureType.Material_SourceEngine_Normal_Roughness
				    }
			    }
		    }),
	    new TextureMatPropInfo("Occlusion Map", "_Occlusion_Map", PropertyId.Empty,
		    new LinkPropertyMetadata
		    {
			    Name = "Occlusion Map",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new LinkEditingMetadata
			    {
				    ContentType = new TextureContentType
				    {
					    Usage = TextureContentType.TextureType.Color
				    }
			    }
		    })
    };

    /// <summary>
    /// UV entries use the same VectorMatPropInfo type as the vector list, and both are empty here.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };

    /// <summary>
    /// There are ten scalar entries. Every default is 0 except Normal, which starts at 1. Each
    /// entry sets ScalarType to Unknown and leaves the UI minimum, maximum and increment null, so
    /// the editor gets no range or step for any of them. Each display name and key is used exactly
    /// as spelled, including Fresnel Intensty.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
    {
	    new ScalarMatPropInfo("Smoothness", "_Smoothness", 0,
		    new ScalarPropertyMetadata
		    {
				Name = "Smoothness",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
		    }),
	    new ScalarMatPropInfo("Normal", "_Normal", 1,
		    new ScalarPropertyMetadata
		    {
			    Name = "Normal",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new ScalarEditingMetadata
			    {
				    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
				    UiRangeMin = null,
				    UiRangeMax = null,
				    UiIncrement = null
			    }
		    }),
	    new ScalarMatPropInfo("Occlusion", "_Occlusion", 0,
		    new ScalarPropertyMetadata
		    {
			    Name = "Occlusion",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new ScalarEditingMetadata
			    {
				    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
				    UiRangeMin = null,
				    UiRangeMax = null,
				    UiIncrement = null
			    }
		    }),
	    new ScalarMatPropInfo("EmissionPower", "_EmissionPower", 0,
		    new ScalarPropertyMetadata
		    {
			    Name = "EmissionPower",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new ScalarEditingMetadata
			    {
				    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
				    UiRangeMin = null,
				    UiRangeMax = null,
				    UiIncrement = null
			    }
		    }),
	    new ScalarMatPropInfo("Emission Amplitude", "_Emission_Amplitude", 0,
		    new ScalarPropertyMetadata
		    {
			    Name = "Emission Amplitude",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new ScalarEditingMetadata
			    {
				    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
				    UiRangeMin = null,
				    UiRangeMax = null,
				    UiIncrement = null
			    }
		    }),
	    new ScalarMatPropInfo("Emission Frequency", "_Emission_Frequency", 0,
		    new ScalarPropertyMetadata
		    {
			    Name = "Emission Frequency",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new ScalarEditingMetadata
			    {
				    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
				    UiRangeMin = null,
				    UiRangeMax = null,
				    UiIncrement = null
			    }
		    }),
	    new ScalarMatPropInfo("OffsetPower", "_OffsetPower", 0,
		    new ScalarPropertyMetadata
		    {
			    Name = "OffsetPower",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new ScalarEditingMetadata
			    {
				    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
				    UiRangeMin = null,
				    UiRangeMax = null,
				    UiIncrement = null
			    }
		    }),
	    new ScalarMatPropInfo("Alpha", "_Alpha", 0,
		    new ScalarPropertyMetadata
		    {
			    Name = "Alpha",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new ScalarEditingMetadata
			    {
				    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
				    UiRangeMin = null,
				    UiRangeMax = null,
				    UiIncrement = null
			    }
		    }),
	    new ScalarMatPropInfo("Fresnel Power", "_Fresnel_Power", 0,
		    new ScalarPropertyMetadata
		    {
			    Name = "Fresnel Power",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
		    }),
	    new ScalarMatPropInfo("Fresnel Intensty", "_Fresnel_Intensty", 0,
		    new ScalarPropertyMetadata
		    {
			    Name = "Fresnel Intensty",
			    Category = WellKnownPropertyCategories.Material,
			    Edit = new ScalarEditingMetadata
			    {
				    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
				    UiRangeMin = null,
				    UiRangeMax = null,
				    UiIncrement = null
			    }
		    }),
    };

    /// <summary>
    /// No boolean toggles are described, so this list stays empty.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
	    
    };

    /// <summary>
    /// No shader keywords are exposed for editing.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };

    /// <summary>
    /// No custom properties are described.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };

    /// <summary>
    /// The currKeywords argument is ignored, so every keyword set gives the same result. Unity's
    /// RenderQueue.Transparent value is 3000, so this always returns 3000 and places the material
    /// in the transparent queue.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
	    return (int)UnityEngine.Rendering.RenderQueue.Transparent;
    }
    
    /// <summary>
    /// The body is empty, so the passed component is left unchanged and nothing is rewritten for
    /// this shader.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
       
    }

}
