using System.Collections.Generic;

/// <summary>
/// The registry of shader descriptions, by shader name. A synchronised material is matched to a
/// local shader, and rebuilt with the right properties, through the description registered under
/// its shader's name.
/// </summary>
public class ShaderDescriptions
{
    public static ShaderDescriptions Instance { get; } = new ShaderDescriptions();

    private readonly Dictionary<string, IShaderDescription> descriptions = new Dictionary<string, IShaderDescription>();
    private readonly object sync = new object();

    /// <summary>
    /// Registers description under name; a later registration under the same name replaces the
    /// earlier one.
    /// </summary>
    public void AddShaderDescription(string name, IShaderDescription description)
    {
        if (string.IsNullOrEmpty(name) || description == null)
            return;
        lock (sync)
        {
            descriptions[name] = description;
        }
    }

    public bool TryGetShaderDescription(string name, out IShaderDescription description)
    {
        description = null;
        if (string.IsNullOrEmpty(name))
            return false;
        lock (sync)
        {
            return descriptions.TryGetValue(name, out description);
        }
    }

    /// <summary>
    /// The description registered under name, or null.
    /// </summary>
    public IShaderDescription GetShaderDescription(string name)
    {
        return TryGetShaderDescription(name, out var description) ? description : null;
    }

    public IReadOnlyCollection<string> RegisteredNames
    {
        get
        {
            lock (sync)
            {
                return new List<string>(descriptions.Keys);
            }
        }
    }
}
