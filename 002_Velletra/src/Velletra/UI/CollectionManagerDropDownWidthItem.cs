/*
 * Measures a dropdown item one frame after Start and reports the width to the nearest
 * CollectionManagerDropdownWidth among its parents. The width is the preferred text width plus the
 * layout's horizontal padding plus the check mark's width.
 */
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    public class CollectionManagerDropdownWidthItem : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI textMeshPro;
        [SerializeField] private RectTransform checkMark;
        [SerializeField] private HorizontalOrVerticalLayoutGroup layout;
        
        
        private void Start()
        {
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                // The item can be destroyed during the one-frame wait, so nothing is measured
                // then.
                if (!gameObject.NullOrDestroyed())
                {
                    float width = textMeshPro.preferredWidth;
                    if (layout != null)
                    {
                        width += (layout.padding.left + layout.padding.right);
                    }

                    if (checkMark)
                    {
                        width += checkMark.rect.width;
                    }
                    
                    // Example: text 100, padding 8+8 and a check mark 20 wide give 136, which the
                    // parent pads again with its own padding.
                    HelperFunctions.GetComponentInAllParents<CollectionManagerDropdownWidth>(gameObject).TrySetNewWidth(width);
                }
            }, nameof(Start));
            
            
        }
    }
}
