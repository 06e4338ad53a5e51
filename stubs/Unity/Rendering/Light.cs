// Stand-in for UnityEngine.Light: a light's settings, as data (nothing is lit).
namespace UnityEngine
{
    /// <summary>A light source.</summary>
    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
    }
}
