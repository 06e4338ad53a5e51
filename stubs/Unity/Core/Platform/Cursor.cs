// Stand-in for UnityEngine.Cursor and CursorMode (Unity engine): cursor state, not shown.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1,
    }

    public static class Cursor
    {
        internal static Texture2D current { get; private set; }

        internal static Vector2 hotspot { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            current = texture;
            Cursor.hotspot = hotspot;
        }
    }
}
