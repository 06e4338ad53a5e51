/*
 * Widens a target RectTransform to fit the widest dropdown item reported so far. Each reported
 * width gets the root layout's horizontal padding added and is kept as a running maximum. The
 * target's width is then set to the larger of that maximum and its current rect width, so a
 * narrower item never sets it below its current rect width.
 */
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    public class CollectionManagerDropdownWidth : MonoBehaviour
    {
        [SerializeField] private RectTransform target;
        [SerializeField] private HorizontalOrVerticalLayoutGroup rootPadding;
        private float finalTotalWidth;
        private const float ItemPadding = 5f;
        /// <summary>
        /// Running maximum of padded item widths. It starts at 0 and is never reset.
        /// </summary>
        private float longestText;

        public void TrySetNewWidth(float width)
        {
            // The width is applied one frame later on the main thread, not during this call.
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                if (rootPadding != null)
                {
                    width += (rootPadding.padding.left + rootPadding.padding.right);
                }
              
                // Example: with 10+10 root padding, reports of 120 and then 90 become 140 and 110,
                // so longestText stays at 140.
                longestText = Mathf.Max(width, longestText);
                
                finalTotalWidth = Mathf.Max(longestText, target.rect.width);
                target.sizeDelta = new Vector2(finalTotalWidth, target.sizeDelta.y);
            }, nameof(TrySetNewWidth));
        }
    }
}
