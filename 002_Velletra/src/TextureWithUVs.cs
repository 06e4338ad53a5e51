using UnityEngine;

/// <summary>
/// A texture together with the part of it to show (UV rectangle, the whole texture by default).
/// </summary>
public class TextureWithUVs
{
    public Texture Texture;
    public Rect UVRect;

    public TextureWithUVs(Texture texture) : this(texture, new Rect(0, 0, 1, 1))
    {
    }

    public TextureWithUVs(Texture texture, Rect uvRect)
    {
        Texture = texture;
        UVRect = uvRect;
    }
}
