// Stand-in for UnityEngine.DynamicGI: realtime global illumination control (nothing is lit here).
namespace UnityEngine
{
    /// <summary>Realtime GI control.</summary>
    public static class DynamicGI
    {
        /// <summary>Recomputes the environment lighting in Unity; without a renderer there is nothing to recompute.</summary>
        public static void UpdateEnvironment()
        {
        }
    }
}
