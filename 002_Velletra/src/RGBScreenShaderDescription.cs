/*
 * Describes one shader graph to the rest of the program as a fixed key, a constant render order
 * and typed lists of editable material properties. Each entry pairs a display name and a second
 * string with a default value and editing metadata under the Material category. Only the vector,
 * texture and scalar lists hold entries, and the keyword upgrade hook does nothing.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;

public class RGBScreenShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 2000 whatever keywords are passed. The array is never read, so null or empty input
    /// gives the same result.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

	/// <summary>
	/// Left empty, so a material using this shader passes through with its keywords unchanged.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

    public static string ShaderGraph_Name => "Shader Graphs/RGBScreen";

    /// <summary>
    /// Key returns ShaderGraph_Name, so a lookup by either sees the same string.
    /// </summary>
    public string Key { get { return ShaderGraph_Name; } }

	/// <summary>
	/// Empty lists are still non-null instances, so callers can iterate every list here without
	/// null checks.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
	{
	};

	/// <summary>
	/// Both vectors are marked Unnormalized. Offset defaults to all zeros, and PixelTiling defaults
	/// to 360 in its first two components and 0 in the last two. The second string is "_Offset" for
	/// one entry but "PixelTiling" for the other, so it need not follow a prefix rule.
	/// </summary>
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
	{
		new VectorMatPropInfo("Offset", "_Offset", new Float4(0,0,0,0), new VectorPropertyMetadata
			{
				Name = "Offset",
				Category = WellKnownPropertyCategories.Material,
				

				Edit = new VectorEditingMetadata
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Unnormalized,
				}
			}),
		new VectorMatPropInfo("PixelTiling", "PixelTiling", new Float4(360,360,0,0), new VectorPropertyMetadata
			{
				Name = "PixelTiling",
				Category = WellKnownPropertyCategories.Material,
				

				Edit = new VectorEditingMetadata
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Unnormalized,
				}
			}),
	};

	/// <summary>
	/// Both textures start with PropertyId.Empty as their default link and use the
	/// ScaledAndTransparent texture usage.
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
						Usage = TextureContentType.TextureType.ScaledAndTransparent
					}
				}
			}),
		new TextureMatPropInfo("PixelTex", "PixelTex", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "PixelTex",
				Category = WellKnownPropertyCategories.Material,
				

				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.ScaledAndTransparent
					}
				}
			}),
	};

	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
	{
	};

	/// <summary>
	/// Intensity defaults to 1, at the bottom of its 1 to 4 UI range. UiIncrement is null, so no
	/// step size is given.
	/// </summary>
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
	{
		new ScalarMatPropInfo("Intensity", "_Intensity", 1, new ScalarPropertyMetadata
			{
				Name = "Intensity",
				Category = WellKnownPropertyCategories.Material,
				

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnnormalizedValue,
					UiRangeMin = 1,
					UiRangeMax = 4,
					UiIncrement = null
				}
			}),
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
