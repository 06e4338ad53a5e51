using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.VectorProp;

/// <summary>
/// A vector material property and the vector shader property it drives. The default is either a
/// constant or a generator (typically a reference to another vector property, as UV offsets
/// share the main texture's).
/// </summary>
public class VectorMatPropInfo : MatPropInfo
{
    public Float4 DefaultValue { get; }

    /// <summary>
    /// The default generator when the default is not a constant; null otherwise.
    /// </summary>
    public IGenerator<Float4> DefaultGenerator { get; }

    public VectorPropertyMetadata Metadata { get; }

    /// <summary>
    /// Extra, unused leading argument some generated descriptions pass.
    /// </summary>
    public object Tag { get; }

    /// <summary>
    /// A constant default; called positionally as (name, shaderKey, default, metadata) or with
    /// the named forms of the generated descriptions.
    /// </summary>
    public VectorMatPropInfo(string propName = null, string shaderKey = null, Float4 defaultVal = default, VectorPropertyMetadata metadata = null,
        string matPropName = null, string propKey = null, string displayName = null, string lsPropName = null, string velletraPropKey = null, string sdkKeyname = null,
        string materialKey = null, string shaderPropName = null, string shaderMatKey = null,
        Float4? defaultValue = null, Float4? defValue = null, Float4? defaultVector = null, Float4? value = null,
        VectorPropertyMetadata matMetadata = null, VectorPropertyMetadata meta = null, VectorPropertyMetadata propMetadata = null)
        : base(FirstGiven(propName, matPropName, propKey, displayName, lsPropName, velletraPropKey, sdkKeyname),
            FirstGiven(shaderKey, materialKey, shaderPropName, shaderMatKey))
    {
        DefaultValue = defaultValue ?? defValue ?? defaultVector ?? value ?? defaultVal;
        Metadata = metadata ?? matMetadata ?? meta ?? propMetadata;
    }

    /// <summary>
    /// A generated default; same forms as the constant one. The positional default is an
    /// IGenerator&lt;Float4&gt; typed as object, so that a target-typed new(x, y, z, w) picks the
    /// constant form.
    /// </summary>
    public VectorMatPropInfo(string propName = null, string shaderKey = null, object defaultVal = null, VectorPropertyMetadata metadata = null,
        string matPropName = null, string propKey = null, string displayName = null, string lsPropName = null, string velletraPropKey = null, string sdkKeyname = null,
        string materialKey = null, string shaderPropName = null, string shaderMatKey = null,
        IGenerator<Float4> defaultValue = null, IGenerator<Float4> defValue = null, IGenerator<Float4> defaultVector = null, IGenerator<Float4> value = null,
        VectorPropertyMetadata matMetadata = null, VectorPropertyMetadata meta = null, VectorPropertyMetadata propMetadata = null)
        : base(FirstGiven(propName, matPropName, propKey, displayName, lsPropName, velletraPropKey, sdkKeyname),
            FirstGiven(shaderKey, materialKey, shaderPropName, shaderMatKey))
    {
        DefaultGenerator = defaultValue ?? defValue ?? defaultVector ?? value ?? (IGenerator<Float4>)defaultVal;
        Metadata = metadata ?? matMetadata ?? meta ?? propMetadata;
    }

    public VectorMatPropInfo(object tag, string propName, string shaderKey, Float4 defaultVal, VectorPropertyMetadata metadata)
        : this(propName, shaderKey, defaultVal, metadata)
    {
        Tag = tag;
    }

    public VectorMatPropInfo(object tag, string propName, string shaderKey, IGenerator<Float4> defaultVal, VectorPropertyMetadata metadata)
        : this(propName, shaderKey, defaultVal, metadata)
    {
        Tag = tag;
    }
}
