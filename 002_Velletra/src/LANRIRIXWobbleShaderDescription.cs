/*
 * Describes the Wobble shader graph's editable inputs, a Tiling vector and one texture. The
 * constructor fills the vector and texture lists and leaves every other property list empty but
 * non-null. The render order is fixed at 3000 for any keywords, and Key returns the static graph
 * path.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

public class LANRIRIXWobbleShaderDescription : IShaderDescription
{
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 3000;
	}
	
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}

	public static string ShaderGraph_Name =>
		"Shader Graphs/LANRIRIX-Wobble";
		
    public string Key => ShaderGraph_Name;

    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public LANRIRIXWobbleShaderDescription()
	{
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>();

		// Tiling carries four components but only x and y are non-zero, 0.068 and 0.5, while z and
		// w are zero; Generic usage gives the editor no special meaning for the vector.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>(new[]
		{
			new VectorMatPropInfo("Tiling", "_Tiling", new Float4(0.068f, 0.5f, 0f, 0f), new VectorPropertyMetadata()
			{
				Name = "Tiling",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata()
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Generic
				},
			}),
		});

		TexturePropAndShaderKeys = new List<TextureMatPropInfo>(new[]
		{
			new TextureMatPropInfo("Texture2D", "_Texture2DAsset_5a456f3265839681bd00807bf73bfa5d_Out_0", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "Texture2D",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata()
				{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.ColorAlpha
					},
				},
			}),
		});

		// The remaining lists start empty, so this shader exposes no UV, scalar, boolean, keyword
		// or custom properties.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>();
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>();
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
	}
	
}
