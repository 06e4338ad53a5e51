/*
 * Describes one particle material shader as fixed data, so that material properties can be shown,
 * edited and matched to the shader's own property names. The constructor builds one list per
 * property kind, and each entry pairs an editor-facing label with a shader key, a default value
 * and editing metadata. The render order is a constant, and the keyword upgrade step does nothing.
 * There is no state beyond these lists, which are filled once at construction and are not replaced
 * afterwards.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Math;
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
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

public class Add_CenterGlowShaderDescription: IShaderDescription
{
    /// <summary>
    /// The keyword array is never read, so any keywords, an empty array or null all give 3000. That
    /// number matches the value Unity uses for its Transparent render queue.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// The body is empty, so calling this leaves gma unchanged, whatever its contents and even if
    /// it is null.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

    /// <summary>
    /// Because this is static, callers can get the shader name without an instance. Key returns the
    /// same string, so a lookup by either one finds this description.
    /// </summary>
    public static string ShaderGraph_Name => "Hovl/Particles/Add_CenterGlow";

    public string Key => ShaderGraph_Name;
    /// <summary>
    /// These getter-only lists are set only in the constructor. Callers still get the live List
    /// objects, so any change they make through a getter changes this instance's data.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    public Add_CenterGlowShaderDescription()
    {

		var colorProps = new List<ColorMatPropInfo>();
		// The colour defaults to mid grey with full alpha. Its metadata turns HDR off and keeps
		// the alpha channel editable.
		colorProps.Add(new ColorMatPropInfo("Color", "_Color", new Color4F(0.500000f, 0.500000f, 0.500000f, 1.000000f), new ColorPropertyMetadata() { Name = "Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true } }));
		ColorPropAndShaderKeys = colorProps;
		var vectorProps = new List<VectorMatPropInfo>();
		// Both vectors default to all zeros and are typed as plain vectors. The UV entries below
		// use ConstantOffset instead.
		vectorProps.Add(new VectorMatPropInfo("Speed MainTex U/V + Noise Z/W", "_SpeedMainTexUVNoiseZW", new Float4(0.000000f, 0.000000f, 0.000000f, 0.000000f), new VectorPropertyMetadata() { Name = "Speed MainTex U/V + Noise Z/W", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Vector } }));
		vectorProps.Add(new VectorMatPropInfo("Distortion Speed XY Power Z", "_DistortionSpeedXYPowerZ", new Float4(0.000000f, 0.000000f, 0.000000f, 0.000000f), new VectorPropertyMetadata() { Name = "Distortion Speed XY Power Z", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Vector } }));
		VectorPropAndShaderKeys = vectorProps;
		var textureProps = new List<TextureMatPropInfo>();
		// Every texture starts with PropertyId.Empty rather than a linked texture. All of them are
		// declared with the Color texture usage.
		textureProps.Add(new TextureMatPropInfo("MainTex", "_MainTex", PropertyId.Empty, new LinkPropertyMetadata() { Name = "MainTex", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color } } }));
		textureProps.Add(new TextureMatPropInfo("Noise", "_Noise", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Noise", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color } } }));
		textureProps.Add(new TextureMatPropInfo("Flow", "_Flow", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Flow", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color } } }));
		textureProps.Add(new TextureMatPropInfo("Mask", "_Mask", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Mask", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color } } }));
		// This entry has an empty display name. Its shader key, "_texcoord", is the same key that
		// the last UV entry below uses.
		textureProps.Add(new TextureMatPropInfo("", "_texcoord", PropertyId.Empty, new LinkPropertyMetadata() { Name = "", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color } } }));
		TexturePropAndShaderKeys = textureProps;
		var uvProps = new List<VectorMatPropInfo>();
		// In each UV entry the second argument repeats a texture key from above, which ties the
		// offset to that texture. Its default is not a literal value but a reference to the
		// PropertyId "_Uvs". That is the first argument of the final UV entry, so these four
		// offsets default to that shared entry. All four are marked Advanced.
		uvProps.Add(new VectorMatPropInfo("MainTex_Uvs", "_MainTex", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "MainTex UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.ConstantOffset }, Advanced = true }));
		uvProps.Add(new VectorMatPropInfo("Noise_Uvs", "_Noise", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Noise UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.ConstantOffset }, Advanced = true }));
		uvProps.Add(new VectorMatPropInfo("Flow_Uvs", "_Flow", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Flow UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.ConstantOffset }, Advanced = true }));
		uvProps.Add(new VectorMatPropInfo("Mask_Uvs", "_Mask", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Mask UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.ConstantOffset }, Advanced = true }));
		// This entry is the one the four references above point to, so renaming "_Uvs" here would
		// leave those references without a match. It is the only UV entry with a concrete default,
		// Float4.BasicRect, and the only one with Advanced set to false.
		uvProps.Add(new VectorMatPropInfo("_Uvs", "_texcoord", Float4.BasicRect, new VectorPropertyMetadata() { Name = " UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.ConstantOffset }, Advanced = false }));
		UvPropAndShaderKeys = uvProps;
		var scalarProps = new List<ScalarMatPropInfo>();
		// All the scalars use Linear interpretation, with no UI minimum, maximum or increment.
		// Emission defaults to 2.
		scalarProps.Add(new ScalarMatPropInfo("Emission", "_Emission", 2.000000, new ScalarPropertyMetadata() { Name = "Emission", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }));
		// The "Use …?" settings are stored here as scalars defaulting to 0, not as entries in the
		// boolean list, which stays empty.
		scalarProps.Add(new ScalarMatPropInfo("Use center glow?", "_Usecenterglow", 0.000000, new ScalarPropertyMetadata() { Name = "Use center glow?", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }));
		scalarProps.Add(new ScalarMatPropInfo("Use depth?", "_Usedepth", 0.000000, new ScalarPropertyMetadata() { Name = "Use depth?", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }));
		scalarProps.Add(new ScalarMatPropInfo("Use Custom Random?", "_Usecustomrandom", 0.000000, new ScalarPropertyMetadata() { Name = "Use Custom Random?", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }));
		scalarProps.Add(new ScalarMatPropInfo("Depth power", "_Depthpower", 1.000000, new ScalarPropertyMetadata() { Name = "Depth power", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }));
		// Culling and the blend-mode subset are also plain scalars: culling defaults to 0 and the
		// blend subset to 1. Their metadata gives no range, so any value is accepted as entered.
		scalarProps.Add(new ScalarMatPropInfo("Culling", "_CullMode", 0.000000, new ScalarPropertyMetadata() { Name = "Culling", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }));
		scalarProps.Add(new ScalarMatPropInfo("Blend mode subset", "_Blend2", 1.000000, new ScalarPropertyMetadata() { Name = "Blend mode subset", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Linear, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }));
		ScalarPropAndShaderKeys = scalarProps;
		// The boolean, keyword and custom lists are created empty rather than left null. Code that
		// iterates over them therefore sees zero entries instead of a null reference.
		var booleanProps = new List<BooleanMatPropInfo>();
		BooleanPropAndShaderKeys = booleanProps;
		var keywordProps = new List<KeywordMatPropInfo>();
		KeywordPropAndShaderKeys = keywordProps;
		var customProps = new List<CustomMatPropInfo>();
		CustomPropAndShaderKeys = customProps;
    }
}
