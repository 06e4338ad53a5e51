/*
 * Routes ITooltipPlacer calls to the spatial tooltip singleton, passing the context's last
 * ModeInteractor pointing state so the tooltip lands on hand or beam. Setup must run before
 * PlaceTooltip, which dereferences the context.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class TooltipPlacerSpatial : MonoBehaviour, ITooltipPlacer
    {
        private IContextAccessor context;
        public void Setup(IContextAccessor c)
        {
            context = c;
        }
        
        public void PlaceTooltip(IReadonlySetting<string> tooltip)
        {
            var p = context.Get<ModeInteractor>().LastPointingState;
            SpatialUi_Tooltips.Tooltips.PlaceTooltip(context, tooltip, p);
        }

        public void TryRemoveTooltip(IReadonlySetting<string> tooltip)
        {
            SpatialUi_Tooltips.Tooltips.TryRemoveTooltip(tooltip);
        }
    }
}
