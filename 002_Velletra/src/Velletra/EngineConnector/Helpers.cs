using UnityEngine;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Scene helpers called as <c>Helpers.X</c>.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Time budget, in milliseconds per frame, of the coroutines that spread work over frames;
        /// raised while a room loads on devices without a spatial display.
        /// </summary>
        public static int MaxTimeCoroutineMaxMilliseconds { get; set; } = 4;

        /// <summary>Puts the object and everything below it on <paramref name="layer"/>.</summary>
        public static void SetLayerRecursive(GameObject go, int layer)
        {
            if (go == null)
                return;
            go.layer = layer;
            var t = go.transform;
            for (int i = 0; i < t.childCount; i++)
                SetLayerRecursive(t.GetChild(i).gameObject, layer);
        }
    }
}
