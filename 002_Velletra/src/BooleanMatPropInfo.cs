using Velletra.Comm.Prop.BoolProp;

/// <summary>
/// A boolean material property and the float shader property (0 or 1) it drives.
/// </summary>
public class BooleanMatPropInfo : MatPropInfo
{
    public bool DefaultValue { get; }
    public BooleanPropertyMetadata Metadata { get; }

    /// <summary>
    /// Called positionally as (name, shaderKey, default, metadata); the named forms of the
    /// generated descriptions use the other parameter names.
    /// </summary>
    public BooleanMatPropInfo(string propName = null, string shaderKey = null, bool defaultVal = false, BooleanPropertyMetadata metadata = null,
        string matPropName = null, string propKey = null, string displayName = null, string lsPropName = null, string velletraPropKey = null,
        string shaderName = null, string materialKey = null, string shaderPropName = null, string shaderMatKey = null,
        bool? defaultValue = null, bool? defVal = null, bool? defValue = null,
        BooleanPropertyMetadata matMetadata = null, BooleanPropertyMetadata meta = null, BooleanPropertyMetadata propMetadata = null)
        : base(FirstGiven(propName, matPropName, propKey, displayName, lsPropName, velletraPropKey),
            FirstGiven(shaderKey, shaderName, materialKey, shaderPropName, shaderMatKey))
    {
        DefaultValue = defaultValue ?? defVal ?? defValue ?? defaultVal;
        Metadata = metadata ?? matMetadata ?? meta ?? propMetadata;
    }
}
