/*
 * Describes the "Unlit/LanternGlow" shader with a fixed render order of 3001 and eight property
 * lists, each filled once in the constructor. It exposes three colors, one texture, a UV entry
 * that shares the texture's "_MainTex" key, and four scalars. The vector, boolean, keyword and
 * custom lists stay empty.
 */
using System.Collections.Generic;

using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;

public class LanternGlowShaderDescription : IShaderDescription
{
	/// <summary>
	/// Ignores the keywords and always returns 3001, one above the 2000 returned by
	/// IronMan_ShaderGraphShaderDescription.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
			return 3001;
	}

	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}


		/// <summary>
		/// Key forwards to this static name, so the two always agree. Unlike the IronMan
		/// description, this path has no "Shader Graphs/" prefix.
		/// </summary>
		public static string ShaderGraph_Name => "Unlit/LanternGlow";

		public string Key => ShaderGraph_Name;


		/// <summary>
		/// As in the IronMan description, these are get-only properties, so each list is assigned
		/// only in the constructor below.
		/// </summary>
		public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
		public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
		public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
		public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
		public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
		public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
		public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
		public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }


		public LanternGlowShaderDescription()
		{
			// All three colors start as opaque white (1, 1, 1, 1). Their editing metadata is
			// flagged to allow HDR values and alpha edits.
			ColorPropAndShaderKeys = new List<ColorMatPropInfo>
			{
				 new ColorMatPropInfo("Color1", "_Color1", new Color4F(1, 1, 1, 1), metadata: new ColorPropertyMetadata
					{
						Name = "Color1",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ColorEditingMetadata
						{
							AllowHdr = true,
							UsesAlpha = true
						}
					}),
				 new ColorMatPropInfo("Color2", "_Color2", new Color4F(1, 1, 1, 1), metadata: new ColorPropertyMetadata
					{
						Name = "Color2",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ColorEditingMetadata
						{
							AllowHdr = true,
							UsesAlpha = true
						}
					}),
				 new ColorMatPropInfo("Color3", "_Color3", new Color4F(1, 1, 1, 1), metadata: new ColorPropertyMetadata
					{
						Name = "Color3",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ColorEditingMetadata
						{
							AllowHdr = true,
							UsesAlpha = true
						}
					}),

			};

			VectorPropAndShaderKeys = new List<VectorMatPropInfo>
			{
			};

			// A single texture slot, shown as "Texture" under the key "_MainTex", starting at
			// PropertyId.Empty.
			TexturePropAndShaderKeys = new List<TextureMatPropInfo>
			{
				 new TextureMatPropInfo("Texture", "_MainTex", PropertyId.Empty, metadata: new LinkPropertyMetadata
					{
						Name = "Texture",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata
						{
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color}
						}
					})

			};

			// The UV entry uses "_MainTex" as its second argument, the same key as the texture
			// above. Its default is a VectorGeneratorRef to the id "_Uvs", and it is marked
			// Advanced. The VectorEditingMetadata type and the enum path are written out in full
			// because both Velletra.Comm.Prop.VectorProp and Velletra.Comm.Comm.LiveTypes are
			// imported and each holds a type of that name. The short name would therefore be
			// ambiguous and fail to compile.
			UvPropAndShaderKeys = new List<VectorMatPropInfo>
			{
				 new VectorMatPropInfo("Texture_Uvs", "_MainTex",
					new VectorGeneratorRef(new PropertyId("_Uvs")),
					metadata: new VectorPropertyMetadata
					{
						Name = "Texture UV Offset",
						Category = WellKnownPropertyCategories.Material,
						Edit = new Velletra.Comm.Prop.VectorProp.VectorEditingMetadata{ Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv},
						Advanced = true
					})

			};

			// Defaults are 0.1 for Light Grad 1, 0.5 for Light Grad 2, and 1 for Brightness and
			// Alpha. Only Alpha sets a UI range, 0 to 1, so the other three carry no range in
			// their editing metadata.
			ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
			{
				 new ScalarMatPropInfo("Light Grad 1", "_LightGrad1", 0.1f, metadata: new ScalarPropertyMetadata
					{
						Name = "Light Grad 1",
						Category = WellKnownPropertyCategories.Material,
						Edit =  new ScalarEditingMetadata
						{
							ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Floating
						}
					}), 
				 new ScalarMatPropInfo("Light Grad 2", "_LightGrad2", 0.5f, metadata: new ScalarPropertyMetadata
					{
						Name = "Light Grad 2",
						Category = WellKnownPropertyCategories.Material,
						Edit =  new ScalarEditingMetadata
						{
							ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Floating
						}
					}), 
				 new ScalarMatPropInfo("Brightness", "_Brightness", 1, metadata: new ScalarPropertyMetadata
					{
						Name = "Brightness",
						Category = WellKnownPropertyCategories.Material,
						Edit =  new ScalarEditingMetadata
						{
							ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Floating
						}
					}), 
				 new ScalarMatPropInfo("Alpha", "_Alpha", 1, metadata: new ScalarPropertyMetadata
					{
						Name = "Alpha",
						Category = WellKnownPropertyCategories.Material,
						Edit =  new ScalarEditingMetadata
						{
							ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Floating,
							UiRangeMin = 0,
							UiRangeMax = 1
						}
					}),

			};

			// Empty, as are the keyword and custom lists, so this shader offers none of these
			// property kinds.
			BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
			{
			};

			KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
			{
			};

			CustomPropAndShaderKeys = new List<CustomMatPropInfo>
			{
			};

		}
}
