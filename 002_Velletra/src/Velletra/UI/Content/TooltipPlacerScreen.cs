/*
 * Routes ITooltipPlacer calls to the screen tooltip singleton; tooltips placed here use the
 * default timer of zero, so none remove themselves.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class TooltipPlacerScreen : MonoBehaviour, ITooltipPlacer
    {
        public void PlaceTooltip(IReadonlySetting<string> tooltip)
        {
            ScreenUi_Tooltips.Tooltips.AddTooltip(tooltip);
        }

        public void TryRemoveTooltip(IReadonlySetting<string> tooltip)
        {
            ScreenUi_Tooltips.Tooltips.TryRemoveTooltip(tooltip);
        }
    }
}
