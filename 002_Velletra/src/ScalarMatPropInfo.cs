using System;
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop.ScalarProp;

/// <summary>
/// A scalar material property and the float shader property it drives. Value ranges can carry
/// attached data: while the value lies in a range, keywords are switched and other shader
/// properties set (for example the blend mode of a "surface type" scalar).
/// </summary>
public class ScalarMatPropInfo : MatPropInfo
{
    /// <summary>
    /// Keywords and property values applied while the scalar's value lies in Range.
    /// </summary>
    public class AttachedData
    {
        public Span Range;
        public string[] KeywordsOn;
        public string[] KeywordsOff;
        public Tuple<string, Color4F>[] ColorModifications;
        public Tuple<string, float>[] FloatModifications;
        public Tuple<string, Float4>[] VectorModifications;
    }

    public double DefaultValue { get; }
    public ScalarPropertyMetadata Metadata { get; }

    /// <summary>
    /// Extra, unused leading argument some generated descriptions pass.
    /// </summary>
    public object Tag { get; }

    public List<AttachedData> Attached { get; } = new List<AttachedData>();

    /// <summary>
    /// Called positionally as (name, shaderKey, default, metadata); the named forms of the
    /// generated descriptions use the other parameter names.
    /// </summary>
    public ScalarMatPropInfo(string propName = null, string shaderKey = null, double defaultVal = 0, ScalarPropertyMetadata metadata = null,
        string matPropName = null, string propKey = null, string displayName = null, string lsPropName = null, string velletraPropKey = null, string sdkKeyname = null,
        string shaderName = null, string materialKey = null, string shaderPropName = null, string shaderMatKey = null,
        double? defaultValue = null, double? defVal = null, double? defValue = null, double? value = null,
        ScalarPropertyMetadata matMetadata = null, ScalarPropertyMetadata meta = null, ScalarPropertyMetadata propMetadata = null)
        : base(FirstGiven(propName, matPropName, propKey, displayName, lsPropName, velletraPropKey, sdkKeyname),
            FirstGiven(shaderKey, shaderName, materialKey, shaderPropName, shaderMatKey))
    {
        DefaultValue = defaultValue ?? defVal ?? defValue ?? value ?? defaultVal;
        Metadata = metadata ?? matMetadata ?? meta ?? propMetadata;
    }

    public ScalarMatPropInfo(object tag, string propName, string shaderKey, double defaultVal, ScalarPropertyMetadata metadata)
        : this(propName, shaderKey, defaultVal, metadata)
    {
        Tag = tag;
    }

    /// <summary>
    /// Adds data applied while the value lies in range; returns this for chaining.
    /// </summary>
    public ScalarMatPropInfo WithAttachedData(Span range, string[] keywordsOn, string[] keywordsOff,
        Tuple<string, Color4F>[] colorModifications = null, Tuple<string, float>[] floatModifications = null,
        Tuple<string, Float4>[] vectorModifications = null)
    {
        Attached.Add(new AttachedData
        {
            Range = range,
            KeywordsOn = keywordsOn,
            KeywordsOff = keywordsOff,
            ColorModifications = colorModifications,
            FloatModifications = floatModifications,
            VectorModifications = vectorModifications,
        });
        return this;
    }
}
