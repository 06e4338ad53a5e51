// Stand-in for UnityEngine.Light: a light's settings, as data (nothing is lit).
namespace UnityEngine
{
    /// <summary>A light source.</summary>
    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public float intensity { get; set; } = 1f;

        public float range { get; set; } = 10f;

        public float spotAngle { get; set; } = 30f;

        public int cullingMask { get; set; } = -1;
    }
}
