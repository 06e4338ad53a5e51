using Velletra.Comm.Prop.BoolProp;

/// <summary>
/// A boolean material property that switches a shader keyword on or off.
/// </summary>
public class KeywordMatPropInfo : MatPropInfo
{
    public bool DefaultValue { get; }
    public BooleanPropertyMetadata Metadata { get; }

    /// <summary>
    /// Called as (name, keyword, default, metadata).
    /// </summary>
    public KeywordMatPropInfo(string propName = null, string shaderKey = null, bool defaultVal = false, BooleanPropertyMetadata metadata = null,
        string keyword = null, bool? defaultValue = null, BooleanPropertyMetadata meta = null)
        : base(propName, FirstGiven(shaderKey, keyword))
    {
        DefaultValue = defaultValue ?? defaultVal;
        Metadata = metadata ?? meta;
    }
}
