using UnityEngine;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Scene helpers called as <c>Helpers.X</c>.
    /// </summary>
    public static class Helpers
    {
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
