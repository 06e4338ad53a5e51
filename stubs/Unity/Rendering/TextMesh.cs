// Stand-in for UnityEngine.TextMesh (legacy 3D text): the text and its font settings, as data (nothing is drawn).
namespace UnityEngine
{
    /// <summary>Text shown in the world through the object's MeshRenderer.</summary>
    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;

        public Font font { get; set; }

        /// <summary>Font size; 0 uses the font's own size.</summary>
        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; } = FontStyle.Normal;

        /// <summary>World size of one character unit.</summary>
        public float characterSize { get; set; } = 1f;
    }
}
