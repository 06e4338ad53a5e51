/*
 * Describes one shader graph, keyed by its name, as fixed lists of material properties: one color,
 * four texture links and one boolean, with every other list empty. Each entry is built once per
 * instance and takes a name that matches its metadata Name, then the shader property name, a
 * default value and editing metadata. Render order ignores keywords and keyword upgrading does
 * nothing, so these lists are the only per-shader data the description carries.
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
public class SG_AddShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores currKeywords, so every keyword array, empty or not, yields the same 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 3000; }
    /// <summary>
    /// Left empty: no keyword migration happens for this shader and gma is not touched.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) {}
    public static string ShaderGraph_Name { get; } = "BaseSG/SG_Add";
    /// <summary>
    /// Key reads the static name, so editing ShaderGraph_Name changes Key as well.
    /// </summary>
    public string Key => ShaderGraph_Name;
    
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
		new ColorMatPropInfo( "Color", "_Color", new Color4F(0.50f, 0.50f, 0.50f, 1.00f), new ColorPropertyMetadata { Name = "Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = true, UsesAlpha =  true }
				}
			),
    };
    
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
		new TextureMatPropInfo( "MainTex", "_MainTex", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata { Name = "MainTex", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.MainTexture } }
				}
			),
		new TextureMatPropInfo( "unity_Lightmaps", "unity_Lightmaps", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.MainTexture } }
				}
			),
		new TextureMatPropInfo( "unity_LightmapsInd", "unity_LightmapsInd", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.MainTexture } }
				}
			),
		new TextureMatPropInfo( "unity_ShadowMasks", "unity_ShadowMasks", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.MainTexture } }
				}
			),
    };
    
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
    };
    
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
		new BooleanMatPropInfo( "SoftParticle", "_SoftParticle", false, new BooleanPropertyMetadata { Name = "SoftParticle", Category = WellKnownPropertyCategories.Material, Edit = new BooleanEditingMetadata()
				}
			),
    };
    
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };
    
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
}
