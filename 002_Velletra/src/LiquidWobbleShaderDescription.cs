/*
 * Declares the material properties and draw order for the "Shader Graphs/LiquidWobble" shader
 * graph. The constructor fills eight property lists once: three colors, four scalars and six empty
 * categories. Key returns the static ShaderGraph_Name, the render order is a fixed 3000, and
 * keyword upgrading does nothing, so the lists are the only state.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

public class LiquidWobbleShaderDescription : IShaderDescription
{
/// <summary>
/// currKeywords is never read, so the result is 3000 for any keyword set, empty or not.
/// </summary>
public int CalculateRenderOrder(string[] currKeywords)
{
    return 3000;
}

/// <summary>
/// Empty body: gma is left untouched, so materials on this shader get no keyword migration.
/// </summary>
public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
{
}

    /// <summary>
    /// Static so it can be read without an instance; Key forwards to it, so both always yield the
    /// same string.
    /// </summary>
    public static string ShaderGraph_Name { get { return "Shader Graphs/LiquidWobble"; } }

    public string Key => ShaderGraph_Name;

public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

public LiquidWobbleShaderDescription()
{
// Each color passes its name as both the first and second argument, then a default and metadata
// with HDR off and alpha on. FresnelColor defaults to (0,0,0,0), while the other two default to
// opaque white (1,1,1,1).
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
// Categories with no properties get empty lists rather than null, so callers can enumerate all
// eight alike.
VectorPropAndShaderKeys = new List<VectorMatPropInfo>
{
};
TexturePropAndShaderKeys = new List<TextureMatPropInfo>
{
};
UvPropAndShaderKeys = new List<VectorMatPropInfo>
{
};
// WobbleX and WobbleZ pass an underscore-prefixed second argument (_WobbleX, _WobbleZ), while
// their first argument and metadata Name stay unprefixed. Only Fill sets a UI range, 0 to 1.
// Defaults: Fill and FresnelPower 0, both wobbles 1.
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
