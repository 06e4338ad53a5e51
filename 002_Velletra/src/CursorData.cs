/*
 * Pairs a cursor texture with its hotspot and gives value equality over both, so two instances
 * with the same texture and hotspot compare equal.
 */
using UnityEngine;

public class CursorData
{
    public Texture2D Texture;
    public Vector2 Hotspot = Vector2.zero;

    public CursorData(Texture2D tex)
    {
        Texture = tex;
        Hotspot = Vector2.zero;
    }

    public CursorData(Texture2D tex, Vector2 hotspot)
    {
        Texture = tex;
        Hotspot = hotspot;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
            return false;

        CursorData other = (CursorData)obj;
        // Texture uses Unity's object equality, while the hotspot goes through object.Equals, so
        // the two Vector2 values are boxed and compared by value.
        return other.Texture == Texture && Equals(other.Hotspot, Hotspot);
    }

    public override int GetHashCode()
    {
        return 17 + Texture.GetHashCode() * (17 + Hotspot.GetHashCode());
    }

    public override string ToString()
    {
        return string.Format("Cursor Texture: {0}, Hotspot: {1}", Texture?.name ?? "null", Hotspot);
    }
}
