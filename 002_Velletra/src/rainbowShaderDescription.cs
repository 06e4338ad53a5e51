/*
 * Describes the rainbow shader graph to a material-property system. It gives the shader a fixed
 * render order, registers three texture slots with the shader property names they bind to and
 * their editor metadata, and leaves every other property category empty. The constructor fills all
 * eight lists once. The properties have no setters, so each instance keeps the same list objects.
 * Key is taken from the static ShaderGraph_Name, so code can look up the shader by that name
 * without making an instance.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;


public class rainbowShaderDescription : IShaderDescription
{
	/// <summary>
	/// Ignores the keywords and always returns 3000, which is the value Unity uses for its
	/// Transparent render queue.
	/// </summary>
	public int CalculateRenderOrder(
		string[] currKeywords)
	{
		
		return 3000;
	}
	
	/// <summary>
	/// Leaves the component unchanged, so no old keyword is renamed or migrated for this shader.
	/// </summary>
	public void UpgradeOldShaderKeywords(
		GenericMaterialAssetHoloStreamComponent gma)
	{
		
	}
	
	public static string ShaderGraph_Name => "Shader Graphs/rainbow";
	
	/// <summary>
	/// Returns the same string as the static name, so the instance key and the static lookup always
	/// match.
	/// </summary>
	public string Key => ShaderGraph_Name;
	
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
	
	
	/// <summary>
	/// Every list is assigned here, so none is null after construction. An empty list means the
	/// shader exposes nothing of that kind.
	/// </summary>
	public rainbowShaderDescription()
	{
		
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
		{
			
		};
		
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
			
		};
		
		// Each entry pairs an editor label with the underscore-prefixed shader property it binds
		// to, with PropertyId.Empty and default texture usage. The first entry is labelled
		// "Texture2D"; the other two use their generated names without the leading underscore.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
		{
			new TextureMatPropInfo("Texture2D",
			                       "_SampleTexture2D_ef9032ccc6e64e8484ce8bbb3fe2438c_Texture_1",
			                       PropertyId.Empty,
			                       new LinkPropertyMetadata()
			                       {
				                       Name = "Texture2D",
				                       Category = WellKnownPropertyCategories.Material,
				                       Edit = new LinkEditingMetadata()
				                       {
					                       ContentType = new TextureContentType()
					                       {
						                       Usage = TextureContentType.TextureType.Default, 
					                       },
				                       },
			                       }),

			new TextureMatPropInfo("SampleTexture2D_9baac7683c16af868d9adecf9f4ca908_Texture_1",
			                       "_SampleTexture2D_9baac7683c16af868d9adecf9f4ca908_Texture_1",
			                       PropertyId.Empty,
			                       new LinkPropertyMetadata()
			                       {
				                       Name = "SampleTexture2D_9baac7683c16af868d9adecf9f4ca908_Texture_1",
				                       Category = WellKnownPropertyCategories.Material,
				                       Edit = new LinkEditingMetadata()
				                       {
					                       ContentType = new TextureContentType()
					                       {
						                       Usage = TextureContentType.TextureType.Default, 
					                       },
				                       },
			                       }),

			new TextureMatPropInfo("SampleTexture2D_85545ececc993f809ecefd27636f20c0_Texture_1",
			                       "_SampleTexture2D_85545ececc993f809ecefd27636f20c0_Texture_1",
			                       PropertyId.Empty,
			                       new LinkPropertyMetadata()
			                       {
				                       Name = "SampleTexture2D_85545ececc993f809ecefd27636f20c0_Texture_1",
				                       Category = WellKnownPropertyCategories.Material,
				                       Edit = new LinkEditingMetadata()
				                       {
					                       ContentType = new TextureContentType()
					                       {
						                       Usage = TextureContentType.TextureType.Default, 
					                       },
				                       },
			                       }),
		};
		
		// Holds UV values with the same type as the vector list, but kept apart from it.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
			
		};
		
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
		{
			
		};
		
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
		{
			
		};
		
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
		{
			
		};
		
		// No custom properties are mapped for this shader.
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
		{
			
		};
		
	}
}
