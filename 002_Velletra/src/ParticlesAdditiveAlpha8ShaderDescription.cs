/*
 * Describes a particle shader as fixed data: a constant render order of 3000, its shader name as
 * lookup key, and property descriptors built in the constructor. It exposes a single texture plus
 * a UV offset entry bound to that same texture. The color, scalar, boolean, keyword and custom
 * lists are empty, and the keyword-upgrade hook changes nothing.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

public class ParticlesAdditiveAlpha8ShaderDescription : IShaderDescription
{
	/// <summary>
	/// Keywords are ignored; every call returns 3000.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 3000;
		
	}
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
		
	}

	public static string ShaderGraph_Name => "Cartoon FX/Particles Additive Alpha8";

	public string Key => ShaderGraph_Name;

	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

	public ParticlesAdditiveAlpha8ShaderDescription()
	{
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
		{

		};

		VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
		{

		};

		// Binds the sole texture to "_MainTex"; its metadata marks it as a surface texture link.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
		{
			new TextureMatPropInfo("Particle Texture (Alpha8)", "_MainTex", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "Particle Texture (Alpha8)",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata()
				{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.Surface
					}
				}
			}),
		};

		// Uses the same "_MainTex" key as the texture above, so this entry carries that texture's
		// UV offset. Its default is not a literal vector but a reference to a generator with id
		// "_Uvs". It is flagged Advanced, and its display name differs from its internal name.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
			new VectorMatPropInfo("Particle Texture (Alpha8)_Uvs", "_MainTex", new VectorGeneratorRef(new PropertyId("_Uvs")/*Particle Texture (Alpha8)_Uvs*/), new VectorPropertyMetadata()
			{
				Name = "Particle Texture (Alpha8) UV Offset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata()
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.OffsetAmount
				},
				Advanced = true
			}),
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

		CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
		{

		};
	}
}
