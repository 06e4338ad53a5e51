// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot, as data.
namespace UnityEngine
{
    /// <summary>A region of a Texture2D used by UI images and sprite renderers.</summary>
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        /// <summary>The region of the texture, in pixels.</summary>
        public Rect rect { get; private set; }

        /// <summary>The pivot in pixels, relative to the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        /// <summary>Creates a sprite; <paramref name="pivot"/> is normalised (0..1) over <paramref name="rect"/>.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null)
            {
                return null;
            }
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit;
            sprite.name = texture.name;
            return sprite;
        }
    }
}
