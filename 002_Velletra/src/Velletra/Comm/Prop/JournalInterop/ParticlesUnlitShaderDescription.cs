/*
 * Describes the editable material properties of a particle shader for the property system. The
 * constructor fills one list per property kind with entries that pair a display id with a shader
 * property name, a default value and editor metadata. Private factory helpers build that metadata,
 * and each one passes through Material to get its name and category. Some scalar entries carry
 * attached data keyed by value spans. CalculateRenderOrder derives the render queue from whichever
 * keywords are currently active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;

namespace Velletra.Comm.Prop.JournalInterop
{
	public class ParticlesUnlitShaderDescription : IShaderDescription
	{
		/// <summary>
		/// The same string is exposed as Key, so the description is looked up by the shader's full
		/// path name.
		/// </summary>
		public static string ShaderGraph_Name => "Universal Render Pipeline/Particles/Unlit";

		public string Key => ShaderGraph_Name;

		public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
		public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
		public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
		/// <summary>
		/// UV entries reuse the texture shader names (_BaseMap, _BumpMap, _EmissionMap) but have
		/// their own ids with a _Uvs suffix, so each texture's rect is a separate property.
		/// </summary>
		public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
		public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
		public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
		public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
		public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

		public ParticlesUnlitShaderDescription()
		{
			// Base color defaults to opaque white with HDR off. Emission defaults to black with
			// alpha 1 and allows HDR values. Both edit alpha, because ColorMeta always sets
			// UsesAlpha.
			ColorPropAndShaderKeys = new List<ColorMatPropInfo>
			{
				new ColorMatPropInfo("Base Color", "_BaseColor", new Color4F(1f, 1f, 1f, 1f), ColorMeta("Base Color", false)),
				new ColorMatPropInfo("Color", "_EmissionColor", new Color4F(0f, 0f, 0f, 1f), ColorMeta("Color", true)),
			};

			// Empty lists, not null, so callers can enumerate every kind without null checks.
			VectorPropAndShaderKeys = new List<VectorMatPropInfo>();

			TexturePropAndShaderKeys = new List<TextureMatPropInfo>
			{
				new TextureMatPropInfo("Base Map", "_BaseMap", PropertyId.Empty, TextureMeta("Base Map", TextureContentType.TextureType.Color)),
				new TextureMatPropInfo("Normal Map", "_BumpMap", PropertyId.Empty, TextureMeta("Normal Map", TextureContentType.TextureType.Normal)),
				new TextureMatPropInfo("Emission", "_EmissionMap", PropertyId.Empty, TextureMeta("Emission", TextureContentType.TextureType.Color)),
			};

			// Only the base map rect has a literal default. The normal and emission rects default
			// to a reference to "Base Map_Uvs" and are flagged advanced.
			UvPropAndShaderKeys = new List<VectorMatPropInfo>
			{
				new VectorMatPropInfo("Base Map_Uvs", "_BaseMap", Float4.BasicRect, UvMeta("Base Map UV Offset", false)),
				new VectorMatPropInfo("Normal Map_Uvs", "_BumpMap", UvsOf("Base Map_Uvs"), UvMeta("Normal Map UV Offset", true)),
				new VectorMatPropInfo("Emission_Uvs", "_EmissionMap", UvsOf("Base Map_Uvs"), UvMeta("Emission UV Offset", true)),
			};

			// Only Alpha Cutoff and Distortion Blend get a 0 to 1 UI range; the others have no
			// bounds. Each WithAttachedData call pairs a span, centred on an integer, with keyword
			// lists and color or float tuples. For example, a _Blend value of 1 falls in the 0.5
			// to 1.5 span, which lists _ALPHAPREMULTIPLY_ON first, _ALPHAMODULATE_ON second, and
			// _SrcBlend 1 with _DstBlend 10. For _Surface, value 0 puts _SURFACE_TYPE_TRANSPARENT
			// in the second keyword list with _ZWrite 1, while 1 or 2 put it in the first list
			// with _ZWrite 0.
			ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
			{
				new ScalarMatPropInfo("Alpha Cutoff", "_Cutoff", 0.5, ScalarMeta("Alpha Cutoff", 0d, 1d)),
				new ScalarMatPropInfo("Soft Particles Near Fade", "_SoftParticlesNearFadeDistance", 0d, ScalarMeta("Soft Particles Near Fade")),
				new ScalarMatPropInfo("Soft Particles Far Fade", "_SoftParticlesFarFadeDistance", 1d, ScalarMeta("Soft Particles Far Fade")),
				new ScalarMatPropInfo("Camera Near Fade", "_CameraNearFadeDistance", 1d, ScalarMeta("Camera Near Fade")),
				new ScalarMatPropInfo("Camera Far Fade", "_CameraFarFadeDistance", 2d, ScalarMeta("Camera Far Fade")),
				new ScalarMatPropInfo("Distortion Blend", "_DistortionBlend", 0.5, ScalarMeta("Distortion Blend", 0d, 1d)),
				new ScalarMatPropInfo("Distortion Strength", "_DistortionStrength", 1d, ScalarMeta("Distortion Strength")),
				new ScalarMatPropInfo("__surface", "_Surface", 0d, ScalarMeta("__surface"))
					.WithAttachedData(new Span(-0.5f, 0.5f), null, new[] { "_SURFACE_TYPE_TRANSPARENT" }, null, new[] { Tuple.Create("_ZWrite", 1f) }, null)
					.WithAttachedData(new Span(0.5f, 2.5f), new[] { "_SURFACE_TYPE_TRANSPARENT" }, null, null, new[] { Tuple.Create("_ZWrite", 0f) }, null),
				new ScalarMatPropInfo("__mode", "_Blend", 0d, ScalarMeta("__mode"))
					.WithAttachedData(new Span(-0.5f, 0.5f), null, new[] { "_ALPHAPREMULTIPLY_ON", "_ALPHAMODULATE_ON" }, null, new[] { Tuple.Create("_SrcBlend", 5f), Tuple.Create("_DstBlend", 10f) }, null)
					.WithAttachedData(new Span(0.5f, 1.5f), new[] { "_ALPHAPREMULTIPLY_ON" }, new[] { "_ALPHAMODULATE_ON" }, null, new[] { Tuple.Create("_SrcBlend", 1f), Tuple.Create("_DstBlend", 10f) }, null)
					.WithAttachedData(new Span(1.5f, 2.5f), null, new[] { "_ALPHAPREMULTIPLY_ON", "_ALPHAMODULATE_ON" }, null, new[] { Tuple.Create("_SrcBlend", 5f), Tuple.Create("_DstBlend", 1f) }, null)
					.WithAttachedData(new Span(2.5f, 3.5f), new[] { "_ALPHAMODULATE_ON" }, new[] { "_ALPHAPREMULTIPLY_ON" }, null, new[] { Tuple.Create("_SrcBlend", 2f), Tuple.Create("_DstBlend", 0f) }, null),
				new ScalarMatPropInfo("__cull", "_Cull", 2d, ScalarMeta("__cull")),
				new ScalarMatPropInfo("_ColorMode", "_ColorMode", 0d, ScalarMeta("_ColorMode"))
					.WithAttachedData(new Span(-0.5f, 0.5f), null, new[] { "_COLORADDSUBDIFF_ON", "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, null, null, null)
					.WithAttachedData(new Span(0.5f, 1.5f), new[] { "_COLORADDSUBDIFF_ON" }, new[] { "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, new[] { Tuple.Create("_BaseColorAddSubDiff", new Color4F(1f, 0f, 0f, 0f)) }, null, null)
					.WithAttachedData(new Span(1.5f, 2.5f), new[] { "_COLORADDSUBDIFF_ON" }, new[] { "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, new[] { Tuple.Create("_BaseColorAddSubDiff", new Color4F(-1f, 0f, 0f, 0f)) }, null, null)
					.WithAttachedData(new Span(2.5f, 3.5f), new[] { "_COLOROVERLAY_ON" }, new[] { "_COLORADDSUBDIFF_ON", "_COLORCOLOR_ON" }, null, null, null)
					.WithAttachedData(new Span(3.5f, 4.5f), new[] { "_COLORCOLOR_ON" }, new[] { "_COLORADDSUBDIFF_ON", "_COLOROVERLAY_ON" }, null, null, null)
					.WithAttachedData(new Span(4.5f, 5.5f), new[] { "_COLORADDSUBDIFF_ON" }, new[] { "_COLOROVERLAY_ON", "_COLORCOLOR_ON" }, new[] { Tuple.Create("_BaseColorAddSubDiff", new Color4F(-1f, 1f, 0f, 0f)) }, null, null),
				new ScalarMatPropInfo("__flipbookblending", "_FlipbookBlending", 0d, ScalarMeta("__flipbookblending")),
				new ScalarMatPropInfo("Queue offset", "_QueueOffset", 0d, ScalarMeta("Queue offset")),
			};

			// All four toggles default to false. Their ids use the double-underscore names while
			// the shader names use the _Enabled or _AlphaClip form.
			BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
			{
				new BooleanMatPropInfo("__clip", "_AlphaClip", false, BoolMeta("__clip")),
				new BooleanMatPropInfo("__softparticlesenabled", "_SoftParticlesEnabled", false, BoolMeta("__softparticlesenabled")),
				new BooleanMatPropInfo("__camerafadingenabled", "_CameraFadingEnabled", false, BoolMeta("__camerafadingenabled")),
				new BooleanMatPropInfo("__distortionenabled", "_DistortionEnabled", false, BoolMeta("__distortionenabled")),
			};

			KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
			CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
		}

		/// <summary>
		/// Only the transparent surface keyword is checked. For example, {
		/// "_SURFACE_TYPE_TRANSPARENT", "_ALPHAPREMULTIPLY_ON" } gives 3001, and an empty array
		/// gives 2000. Matching is exact string equality, and a null array throws from
		/// Enumerable.Contains. The _QueueOffset scalar is not applied here.
		/// </summary>
		public int CalculateRenderOrder(string[] currKeywords)
		{
			// We need to handle the different surface types
			if (currKeywords.Contains("_SURFACE_TYPE_TRANSPARENT"))
				return 3001;

			// Opaque or unknown -- defaults to 2000
			return 2000;
		}

		/// <summary>
		/// Leaves the component unchanged.
		/// </summary>
		public void UpgradeOldShaderKeywords(Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma)
		{
			// Nothing yet
		}

		/// <summary>
		/// Returns the same instance it was given, so the other helpers can wrap construction in
		/// one expression and then set Edit.
		/// </summary>
		private static T Material<T>(T meta, string name) where T : PropertyMetadata
		{
			meta.Name = name;
			meta.Category = WellKnownPropertyCategories.Material;
			return meta;
		}

		private static ColorPropertyMetadata ColorMeta(string name, bool allowHdr)
		{
			var meta = Material(new ColorPropertyMetadata(), name);
			// AllowHdr comes from the caller, but UsesAlpha is fixed to true for every color
			// entry.
			meta.Edit = new ColorEditingMetadata { AllowHdr = allowHdr, UsesAlpha = true };
			return meta;
		}

		private static LinkPropertyMetadata TextureMeta(string name, TextureContentType.TextureType usage)
		{
			var meta = Material(new LinkPropertyMetadata(), name);
			// The texture usage (Color or Normal) travels in the link's content type, which is how
			// the base map and the normal map are told apart.
			meta.Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = usage } };
			return meta;
		}

		private static VectorPropertyMetadata UvMeta(string name, bool advanced)
		{
			var meta = Material(new VectorPropertyMetadata(), name);
			meta.Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.UvRect };
			// Advanced is set through the base PropertyMetadata reference. Base Map UV Offset
			// passes false, and the normal and emission offsets pass true.
			PropertyMetadata common = meta;
			common.Advanced = advanced;
			return meta;
		}

		private static IGenerator<Float4> UvsOf(string propertyId)
		{
			// The id must equal an existing UV entry id, such as "Base Map_Uvs", for the reference
			// to name that entry.
			return new VectorGeneratorRef(new PropertyId(propertyId));
		}

		/// <summary>
		/// A null bound means no UI limit on that side. Every scalar is unitless, and UiIncrement
		/// is always left null.
		/// </summary>
		private static ScalarPropertyMetadata ScalarMeta(string name, double? uiRangeMin = null, double? uiRangeMax = null)
		{
			var meta = Material(new ScalarPropertyMetadata(), name);
			meta.Edit = new ScalarEditingMetadata
			{
				ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unitless,
				UiRangeMin = uiRangeMin,
				UiRangeMax = uiRangeMax,
				UiIncrement = null,
			};
			return meta;
		}

		private static BooleanPropertyMetadata BoolMeta(string name)
		{
			var meta = Material(new BooleanPropertyMetadata(), name);
			// Booleans get editing metadata with no settings beyond its defaults, so only the name
			// and category from Material distinguish them.
			meta.Edit = new BooleanEditingMetadata();
			return meta;
		}
	}
}
