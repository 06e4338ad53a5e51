/// <summary>
/// Base of the shader-property descriptors: links a Velletra material property (by name) to the
/// shader property or keyword it drives.
/// </summary>
public abstract class MatPropInfo
{
    /// <summary>
    /// Name of the Velletra material property.
    /// </summary>
    public string PropName { get; }

    /// <summary>
    /// Shader property name (or keyword) on the Unity material.
    /// </summary>
    public string ShaderKey { get; }

    protected MatPropInfo(string propName, string shaderKey)
    {
        PropName = propName;
        ShaderKey = shaderKey;
    }

    /// <summary>
    /// The first name given; the generated descriptions name the same parameter several ways.
    /// </summary>
    protected static string FirstGiven(params string[] names)
    {
        foreach (var n in names)
        {
            if (n != null)
                return n;
        }
        return null;
    }

    public override string ToString() => $"{GetType().Name}({PropName} -> {ShaderKey})";
}
