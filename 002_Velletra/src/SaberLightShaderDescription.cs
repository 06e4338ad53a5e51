/*
 * Describes one shader graph, keyed by its graph path, as one color and eight scalar material
 * properties, with every other property list empty. The shader-side names are opaque identifiers,
 * so the first argument and the metadata Name carry the readable label, while the second argument
 * must stay exactly as written to address the property. Render order is fixed whatever the
 * keywords, and keyword upgrading does nothing. Every list is built once per instance and exposed
 * through a get-only property, so callers all see the same list objects.
 */
using System.Collections.Generic;
using System.Text.Json;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using UnityEngine.Rendering;
public class SaberLightShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 for every keyword array, so enabling or disabling keywords never changes the
    /// result for this shader.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 3000; }
    /// <summary>
    /// No keywords are migrated; gma is left as passed.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) {}
    public static string ShaderGraph_Name { get; } = "Shader Graphs/SaberLight";
    public string Key => ShaderGraph_Name;
    
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
		new ColorMatPropInfo( "Color A", "Color_CE47BE47", new Color4F(1.00f, 0f, 0f, 0f), new ColorPropertyMetadata { Name = "Color A", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = true, UsesAlpha =  true }
				}
			),
    };
    
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
    };
    
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
		new ScalarMatPropInfo( "Alpha Fresnel", "Vector1_F6D168FE", 1.00, new ScalarPropertyMetadata { Name = "Alpha Fresnel", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 5, UiIncrement = null }
				}
			),
		new ScalarMatPropInfo( "Alpha Divide", "Vector1_DB43E9D4", 1.00, new ScalarPropertyMetadata { Name = "Alpha Divide", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 5, UiIncrement = null }
				}
			),
		new ScalarMatPropInfo( "Pulse Speed", "Vector1_209A9AF0", 10.00, new ScalarPropertyMetadata { Name = "Pulse Speed", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
				}
			),
		new ScalarMatPropInfo( "Pulse Multiplier", "Vector1_A16BB0CF", 0.00, new ScalarPropertyMetadata { Name = "Pulse Multiplier", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
				}
			),
		new ScalarMatPropInfo( "Noise Multiplier", "Vector1_46A2ADBF", 0.00, new ScalarPropertyMetadata { Name = "Noise Multiplier", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null }
				}
			),
		new ScalarMatPropInfo( "Noise Scale", "Vector1_8075ABAE", 500.00, new ScalarPropertyMetadata { Name = "Noise Scale", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
				}
			),
		new ScalarMatPropInfo( "Noise Fresnel", "Vector1_89B4FB7A", 1.00, new ScalarPropertyMetadata { Name = "Noise Fresnel", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 5, UiIncrement = null }
				}
			),
		new ScalarMatPropInfo( "Noise Stretch", "Vector1_B17AE99A", 1.00, new ScalarPropertyMetadata { Name = "Noise Stretch", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
				}
			),
    };
    
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };
    
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };
    
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
}
