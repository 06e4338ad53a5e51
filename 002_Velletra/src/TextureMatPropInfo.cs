using Velletra.Comm.Prop;
using Velletra.Comm.Prop.LinkProp;

/// <summary>
/// A texture material property (a link to texture content) and the texture shader property it
/// drives.
/// </summary>
public class TextureMatPropInfo : MatPropInfo
{
    /// <summary>
    /// The texture content linked by default; PropertyId.Empty or null for none.
    /// </summary>
    public PropertyId DefaultValue { get; }
    public LinkPropertyMetadata Metadata { get; }

    /// <summary>
    /// Extra, unused leading argument some generated descriptions pass.
    /// </summary>
    public object Tag { get; }

    /// <summary>
    /// Called positionally as (name, shaderKey, default, metadata).
    /// </summary>
    public TextureMatPropInfo(string propName, string shaderName, PropertyId defVal, LinkPropertyMetadata metadata)
        : base(propName, shaderName)
    {
        DefaultValue = defVal;
        Metadata = metadata;
    }

    public TextureMatPropInfo(object tag, string propName, string shaderKey, PropertyId defaultVal, LinkPropertyMetadata metadata)
        : this(propName, shaderKey, defaultVal, metadata)
    {
        Tag = tag;
    }

    /// <summary>
    /// The named forms of the generated descriptions, which name the same four values in several
    /// ways.
    /// </summary>
    public TextureMatPropInfo(string propName = null, string shaderKey = null, PropertyId defaultVal = null, LinkPropertyMetadata metadata = null,
        string matPropName = null, string propKey = null, string displayName = null, string lsPropName = null, string velletraPropKey = null, string sdkKeyname = null,
        string materialKey = null, string shaderPropName = null, string shaderMatKey = null,
        PropertyId defaultValue = null, PropertyId defValue = null, PropertyId defaultTextureId = null, PropertyId value = null,
        LinkPropertyMetadata matMetadata = null, LinkPropertyMetadata meta = null, LinkPropertyMetadata propMetadata = null)
        : base(FirstGiven(propName, matPropName, propKey, displayName, lsPropName, velletraPropKey, sdkKeyname),
            FirstGiven(shaderKey, materialKey, shaderPropName, shaderMatKey))
    {
        DefaultValue = defaultValue ?? defValue ?? defaultTextureId ?? value ?? defaultVal;
        Metadata = metadata ?? matMetadata ?? meta ?? propMetadata;
    }
}
