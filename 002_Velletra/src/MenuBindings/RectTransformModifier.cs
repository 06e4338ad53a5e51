/*
 * An asset-based helper that zeroes a RectTransform's offsetMin and offsetMax, so the rect fills
 * its anchor area exactly.
 */
using UnityEngine;

namespace MenuBindings
{
    [CreateAssetMenu(menuName = "Data/RectTransform Modifier")]
    public class RectTransformModifier : ScriptableObject
    {
        public void ResetOffset(RectTransform rectTransform)
        {
            rectTransform.offsetMax = rectTransform.offsetMin = Vector2.zero;
        }
    }
}
