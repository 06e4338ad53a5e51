/*
 * Describes one shader graph material as fixed data: a lookup key, a constant render order, a
 * keyword upgrade step that changes nothing, and lists of editable properties grouped by kind. The
 * constructor fills every list once per instance, and get-only properties expose them afterwards.
 * Each entry pairs a display name with a second key string, a default value and editor metadata
 * whose Name repeats the display name.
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

namespace Velletra.Holo.ShaderDescriptions
{
	// ReSharper disable once InconsistentNaming
	public class MissMinute_HolographicShaderDescription : IShaderDescription
	{
		/// <summary>
		/// The keyword array is never read, so the result is 3000 for any input, including null or
		/// an empty array.
		/// </summary>
		public int CalculateRenderOrder(string[] currKeywords)
		{
			return 3000;
		}

		/// <summary>
		/// The body is empty, so gma is left exactly as passed in and no property or keyword is
		/// rewritten.
		/// </summary>
		public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
		{
		}
		
		/// <summary>
		/// Static so the name can be read without an instance; Key below returns this same string,
		/// so the two always agree.
		/// </summary>
		public static string ShaderGraph_Name => "Shader Graphs/MissMinute_Holographic";
		public string Key => ShaderGraph_Name;

		/// <summary>
		/// Builds all eight lists on every construction, so two instances never share a list object
		/// and edits to one instance's lists stay local to it.
		/// </summary>
		public MissMinute_HolographicShaderDescription()
		{
			// Both colour defaults are white with zero alpha, and the editor allows HDR values and
			// alpha editing for each.
			ColorPropAndShaderKeys = new List<ColorMatPropInfo> 
			{ 
				new("FresnelColor", "FresnelColor", new Color4F(1, 1, 1, 0), new ColorPropertyMetadata 
				{ 
					Name = "FresnelColor", 
					Category = WellKnownPropertyCategories.Material, 
					Edit = new ColorEditingMetadata {AllowHdr = true, UsesAlpha = true}
				}),
				new("ColorTint", "ColorTint", new Color4F(1, 1, 1, 0), new ColorPropertyMetadata 
				{ 
					Name = "ColorTint", 
					Category = WellKnownPropertyCategories.Material, 
					Edit = new ColorEditingMetadata {AllowHdr = true, UsesAlpha = true}
				}),
			};
			
			// A single four-component entry, edited as a full 4D vector and defaulting to all
			// zeros.
			VectorPropAndShaderKeys = new List<VectorMatPropInfo>
			{
				new("ScanLineTiling", "ScanLineTiling", new Float4(0, 0, 0, 0), new VectorPropertyMetadata 
				{
					Name = "ScanLineTiling", 
					Category = WellKnownPropertyCategories.Material, 
					Edit = new VectorEditingMetadata {Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.FourD}
				}),
			};
			
			// Every texture slot defaults to PropertyId.Empty. The second string differs from the
			// first only where the name has a space, e.g. "Base Color" becomes "Base_Color"; the
			// other names carry over unchanged.
			TexturePropAndShaderKeys = new List<TextureMatPropInfo>
			{
				new("Base Color", "Base_Color", PropertyId.Empty, new LinkPropertyMetadata 
				{ 
					Name = "Base Color",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new LinkEditingMetadata 
					{
						ContentType = new TextureContentType 
						{
							Usage = TextureContentType.TextureType.Diffuse
						}
					}
				}),
				new("NormalMap", "NormalMap", PropertyId.Empty, new LinkPropertyMetadata 
				{ 
					Name = "NormalMap",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new LinkEditingMetadata 
					{
						ContentType = new TextureContentType 
						{
							Usage = TextureContentType.TextureType.Normal
						}
					}
				}),
				new("MetallicSmoothness", "MetallicSmoothness", PropertyId.Empty, new LinkPropertyMetadata 
				{ 
					Name = "MetallicSmoothness",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new LinkEditingMetadata 
					{
						ContentType = new TextureContentType 
						{
							Usage = TextureContentType.TextureType.MetaSmooth
						}
					}
				}),
				new("AO", "AO", PropertyId.Empty, new LinkPropertyMetadata 
				{ 
					Name = "AO",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new LinkEditingMetadata {ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Diffuse}}
				}),
				new("ScanLines", "ScanLines", PropertyId.Empty, new LinkPropertyMetadata 
				{ 
					Name = "ScanLines",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new LinkEditingMetadata 
					{
						ContentType = new TextureContentType 
						{
							Usage = TextureContentType.TextureType.Diffuse
						}
					}
				}),
				new("Emiss", "Emiss", PropertyId.Empty, new LinkPropertyMetadata 
				{ 
					Name = "Emiss",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new LinkEditingMetadata 
					{
						ContentType = new TextureContentType 
						{
							Usage = TextureContentType.TextureType.Diffuse
						}
					}
				})
			};
			
			// Empty list rather than null, so callers enumerating UV entries get zero items
			// instead of a null reference.
			UvPropAndShaderKeys = new List<VectorMatPropInfo> {};
			
			// FresnelPOW defaults to 4.0 and every other scalar to 0.0. Only EmissPower carries a
			// UI range, 0 to 1, and its default of 0 lies inside it. "Global Opacity" becomes
			// "Global_Opacity" by the same space-to-underscore rule as the textures.
			ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
			{
				new("FresnelPOW", "FresnelPOW", 4.0, new ScalarPropertyMetadata 
				{ 
					Name = "FresnelPOW",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new ScalarEditingMetadata {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any}
				}),
				new("ScanLinesSpeed", "ScanLinesSpeed", 0.0, new ScalarPropertyMetadata 
				{ 
					Name = "ScanLinesSpeed",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new ScalarEditingMetadata {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any}
				}),
				new("Global Opacity", "Global_Opacity", 0.0, new ScalarPropertyMetadata 
				{ 
					Name = "Global Opacity",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new ScalarEditingMetadata {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any}
				}),
				new("ScanLinesAmount", "ScanLinesAmount", 0.0, new ScalarPropertyMetadata 
				{ 
					Name = "ScanLinesAmount",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new ScalarEditingMetadata {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any}
				}),
				new("GlobalEmissive", "GlobalEmissive", 0.0, new ScalarPropertyMetadata 
				{ 
					Name = "GlobalEmissive",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new ScalarEditingMetadata {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any}
				}),
				new("ScanlinesContrast", "ScanlinesContrast", 0.0, new ScalarPropertyMetadata 
				{ 
					Name = "ScanlinesContrast",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new ScalarEditingMetadata {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any}
				}),
				new("EmissPower", "EmissPower", 0.0, new ScalarPropertyMetadata 
				{ 
					Name = "EmissPower",
					Category = WellKnownPropertyCategories.Material, 
					Edit = new ScalarEditingMetadata {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Any, UiRangeMin = 0, UiRangeMax = 1}
				})
			};
			
			// The boolean, keyword and custom lists stay empty but non-null, like the UV list.
			BooleanPropAndShaderKeys = new List<BooleanMatPropInfo> {};
			KeywordPropAndShaderKeys = new List<KeywordMatPropInfo> {};
			CustomPropAndShaderKeys = new List<CustomMatPropInfo> {};
		
		}
		
		/// <summary>
		/// Get-only auto-properties, so each list reference is set only in the constructor, though
		/// the lists themselves can still be changed through Add or Remove.
		/// </summary>
		public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
		public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
		public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
		public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
		public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
		public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
		public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
		public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
	}
	// ReSharper restore InconsistentNaming
}
