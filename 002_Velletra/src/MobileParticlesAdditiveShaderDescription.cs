/*
 * Declares the single editable texture for the shader named "Mobile/Particles/Additive", using the
 * same IShaderDescription shape as the sand description. It has a fixed render order of 2000 and a
 * keyword upgrade that does nothing. Its constructor-built lists stay empty apart from the texture
 * list.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Holo.HoloComponents;
 
 public class MobileParticlesAdditiveShaderDescription : IShaderDescription
 {
 	/// <summary>
 	/// Ignores the keyword array and returns the same order for any input.
 	/// </summary>
 	public int CalculateRenderOrder(string[] currKeywords)
 	{
 		return 2000;
 	}
 
 	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
 	{
 	}
 
 	public static string ShaderGraph_Name => "Mobile/Particles/Additive";
 
 	public string Key => ShaderGraph_Name;
 
 	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
 
 	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
 
 	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
 
 	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
 
 	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
 
 	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
 
 	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
 
 	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
 
 	public MobileParticlesAdditiveShaderDescription()
 	{
 		ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
 		VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
 		// Unlike the sand textures, this entry's two name strings differ: its metadata and first
 		// string say "Particle Texture", while its second string is "_MainTex".
 		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
 		{
 			new TextureMatPropInfo("Particle Texture", "_MainTex", PropertyId.Empty, new LinkPropertyMetadata
 			{
 				Category = WellKnownPropertyCategories.Material,
 				Name = "Particle Texture",
 				Edit = new LinkEditingMetadata
 				{
 					ContentType = new TextureContentType
 					{
 						Usage = TextureContentType.TextureType.Color8Bpc
 					}
 				}
 			})
 		};
 		UvPropAndShaderKeys = new List<VectorMatPropInfo>();
 		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>();
 		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
 		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
 		CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
 	}
 }
