using Velletra.Base.Math;
using Velletra.Comm.Prop.ColorProp;

/// <summary>
/// A colour material property and the colour shader property it drives.
/// </summary>
public class ColorMatPropInfo : MatPropInfo
{
    public Color4F DefaultValue { get; }
    public ColorPropertyMetadata Metadata { get; }

    /// <summary>
    /// Called positionally as (name, shaderKey, default, metadata).
    /// </summary>
    public ColorMatPropInfo(string propName, string shaderName, Color4F defVal, ColorPropertyMetadata metadata)
        : base(propName, shaderName)
    {
        DefaultValue = defVal;
        Metadata = metadata;
    }

    /// <summary>
    /// The named forms of the generated descriptions, which name the same four values in several
    /// ways.
    /// </summary>
    public ColorMatPropInfo(string propName = null, string shaderKey = null, Color4F defaultVal = default, ColorPropertyMetadata metadata = null,
        string matPropName = null, string propKey = null, string displayName = null, string lsPropName = null, string velletraPropKey = null,
        string materialKey = null, string shaderPropName = null, string shaderMatKey = null,
        Color4F? defaultValue = null, Color4F? defValue = null,
        ColorPropertyMetadata matMetadata = null, ColorPropertyMetadata meta = null, ColorPropertyMetadata propMetadata = null)
        : base(FirstGiven(propName, matPropName, propKey, displayName, lsPropName, velletraPropKey),
            FirstGiven(shaderKey, materialKey, shaderPropName, shaderMatKey))
    {
        DefaultValue = defaultValue ?? defValue ?? defaultVal;
        Metadata = metadata ?? matMetadata ?? meta ?? propMetadata;
    }
}
