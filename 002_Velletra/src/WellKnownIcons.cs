using UnityEngine;

/// <summary>
/// Default icons of the content kinds, shown where an object has no thumbnail; textures under
/// Resources/Icons/.
/// </summary>
public class WellKnownIcons
{
    private static WellKnownIcons instance;
    public static WellKnownIcons Instance => instance ??= new WellKnownIcons();

    public readonly Texture Holo = Resources.Load<Texture>("Icons/Holo");
    public readonly Texture Image = Resources.Load<Texture>("Icons/Image");
    public readonly Texture Video = Resources.Load<Texture>("Icons/Video");
    public readonly Texture Pdf = Resources.Load<Texture>("Icons/Pdf");
    public readonly Texture Script = Resources.Load<Texture>("Icons/Script");
}
