// Stand-in for UnityEngine.TrailRenderer: the trail's lifetime, widths and colours, as data.
namespace UnityEngine
{
    /// <summary>A trail left behind a moving object; nothing is drawn here.</summary>
    public sealed class TrailRenderer : Renderer
    {
        /// <summary>Seconds a trail point lives.</summary>
        public float time { get; set; } = 5f;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);

        /// <summary>Removes the trail's points; with nothing drawn there are none to keep, so this only marks the restart.</summary>
        public void Clear()
        {
        }
    }
}
