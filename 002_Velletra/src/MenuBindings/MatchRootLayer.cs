using UnityEngine;
using UnityEngine.UI;

namespace MenuBindings
{
    /// <summary>
    /// Extension helpers for assigning a layer to a whole transform hierarchy.
    /// </summary>
    public static class LayerHelper
    {
        /// <summary>
        /// Sets the layer across the transform hierarchy recursively
        /// </summary>
        /// <param name="parent">The starting object and transform for recursion</param>
        /// <param name="layer">The layer to set recursively</param>
        public static void SetLayerRecursively(this Transform parent, int layer)
        {
            // The parent is set before its children, so the whole subtree ends up on the given
            // layer. Recursion depth equals the hierarchy depth.
            parent.gameObject.layer = layer;
            for (int i = 0, count = parent.childCount; i < count; i++)
            {
                SetLayerRecursively(parent.GetChild(i), layer);
            }
        }
    }
    /// <summary>
    /// Copies the root object's layer onto this object and all its descendants, then reports the
    /// layer through onLayerChanged.
    /// </summary>
    public class MatchRootLayer : MonoBehaviour
    {
        public UnityIntEvent onLayerChanged;
      
        private void Awake()
        {
            if (!transform.root && transform.root.gameObject.layer != gameObject.layer)
                return;

            var layer = transform.root.gameObject.layer;
            transform.SetLayerRecursively(layer);
            onLayerChanged.Invoke(layer);
        }
    }
}
