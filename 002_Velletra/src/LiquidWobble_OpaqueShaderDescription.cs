/*
 * Declares the material properties and draw order for the "Shader Graphs/LiquidWobble_Opaque"
 * shader graph, with the same property set and defaults as LiquidWobbleShaderDescription. The
 * constructor builds the eight lists once, and the getter-only properties expose them. Key mirrors
 * ShaderGraph_Name, the render order is a fixed 2450 instead of 3000, and the upgrade hook does
 * nothing.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

public class LiquidWobble_OpaqueShaderDescription : IShaderDescription
{
/// <summary>
/// The keyword array is ignored; 2450 is returned every time, below the 3000 used by
/// LiquidWobbleShaderDescription, so in any ascending sort by this value these materials come
/// first.
/// </summary>
public int CalculateRenderOrder(string[] currKeywords)
{
    return 2450;
}

/// <summary>
/// No-op: nothing on gma is read or changed.
/// </summary>
public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
{
}

    /// <summary>
    /// Key returns this value, so renaming the graph means changing only this string.
    /// </summary>
    public static string ShaderGraph_Name { get { return "Shader Graphs/LiquidWobble_Opaque"; } }

    public string Key => ShaderGraph_Name;

/// <summary>
/// Each list is set only in the constructor, so the references stay fixed for the object's
/// lifetime.
/// </summary>
public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

public LiquidWobble_OpaqueShaderDescription()
{
// The name doubles as the shader key for all three colors. Metadata disables HDR and enables
// alpha. FresnelColor starts at all-zero RGBA, the others at opaque white.
ColorPropAndShaderKeys = new List<ColorMatPropInfo>
{
new("LiquidColor", "LiquidColor", new Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata
{
Name = "LiquidColor",
Category = WellKnownPropertyCategories.Material,
Edit = new ColorEditingMetadata
{
AllowHdr = false,
UsesAlpha = true
}
}),
new("SurfaceColor", "SurfaceColor", new Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata
{
Name = "SurfaceColor",
Category = WellKnownPropertyCategories.Material,
Edit = new ColorEditingMetadata
{
AllowHdr = false,
UsesAlpha = true
}
}),
new("FresnelColor", "FresnelColor", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata
{
Name = "FresnelColor",
Category = WellKnownPropertyCategories.Material,
Edit = new ColorEditingMetadata
{
AllowHdr = false,
UsesAlpha = true
}
})};
// Left empty but non-null, so code iterating every category needs no null checks.
VectorPropAndShaderKeys = new List<VectorMatPropInfo>
{
};
TexturePropAndShaderKeys = new List<TextureMatPropInfo>
{
};
UvPropAndShaderKeys = new List<VectorMatPropInfo>
{
};
// Fill alone is bounded in the UI, 0 to 1. WobbleX and WobbleZ map to the keys _WobbleX and
// _WobbleZ, unlike the other scalars, whose key equals their name. Wobbles default to 1, the rest
// to 0.
ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
{
new("Fill", "Fill", 0.0, new ScalarPropertyMetadata
{
Name = "Fill",
Category = WellKnownPropertyCategories.Material,
Edit = new ScalarEditingMetadata { 
ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarGeneric, 
UiRangeMin = 0.0,
UiRangeMax = 1.0, 
UiIncrement = null 
}
}),
new("FresnelPower", "FresnelPower", 0.0, new ScalarPropertyMetadata
{
Name = "FresnelPower",
Category = WellKnownPropertyCategories.Material,
Edit = new ScalarEditingMetadata { 
ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarGeneric, 
UiRangeMin = null,
UiRangeMax = null, 
UiIncrement = null 
}
}),
new("WobbleX", "_WobbleX", 1.0, new ScalarPropertyMetadata
{
Name = "WobbleX",
Category = WellKnownPropertyCategories.Material,
Edit = new ScalarEditingMetadata { 
ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarGeneric, 
UiRangeMin = null,
UiRangeMax = null, 
UiIncrement = null 
}
}),
new("WobbleZ", "_WobbleZ", 1.0, new ScalarPropertyMetadata
{
Name = "WobbleZ",
Category = WellKnownPropertyCategories.Material,
Edit = new ScalarEditingMetadata { 
ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarGeneric, 
UiRangeMin = null,
UiRangeMax = null, 
UiIncrement = null 
}
})};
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
