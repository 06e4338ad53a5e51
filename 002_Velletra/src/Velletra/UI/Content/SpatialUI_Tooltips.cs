/*
 * Places one spatial tooltip at a time, either on the user's hand or on the surface the pointer
 * beam hits, replacing any earlier tooltip. Far hits go to the context's TooltipHandler; near hits
 * parent the tooltip to a shared world-space canvas moved onto the hit point. Removal only happens
 * for the same text setting that is shown.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class SpatialUi_Tooltips
    {
        public static SpatialUi_Tooltips Tooltips;
        
        private readonly Canvas canvas;

        private readonly GameObject tooltipPrefab;

        private GameObject currTooltip;
        private IReadonlySetting<string> tooltipText;

        public SpatialUi_Tooltips()
        {
            Tooltips = this;
            
            //This one does not get added to the menumanager! This is unique in terms of UI canvases, all other spatial UIs get added to the MenuManager
            canvas = VelletraCanvasHelper.CreateSpatialCanvas("Spatial Tooltips Canvas", VelletraCanvasHelper.MenuLevel.Tooltip, 0.001f);
            
            tooltipPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Tooltip");
        }

        public void PlaceTooltip(IContextAccessor context, IReadonlySetting<string> tooltip, PointingState ps)
        {
            if (currTooltip != null) Object.Destroy(currTooltip);

            tooltipText = tooltip;
            currTooltip = Object.Instantiate(tooltipPrefab);
            var bindings = currTooltip.GetComponent<TooltipBindings>();
            bindings.Setup(tooltip);

            Velletra.EngineConnector.Helpers.SetLayerRecursive(currTooltip, Layers.NotInSpectator);

            // Hits more than 1.2 units away put the tooltip on the hand; nearer ones place it on
            // the beam's hit point.
            if (ps.HitDistance > 1.2f)
            {
                PlaceTooltipOnHand(context);
                return;
            }

            PlaceTooltipOnBeam(ps);
        }


        private void PlaceTooltipOnHand(IContextAccessor context)
        {
            var th = context.Get<TooltipHandler>();
            th.PlaceTooltip(currTooltip);
        }
        
        private void PlaceTooltipOnBeam(PointingState ps)
        {
            HelperFunctions.SetParentAndDefaults(currTooltip.transform, canvas.transform);
            canvas.transform.position = ps.HitPos;
            // Facing the point behind the surface aims the canvas forward into it, and backing off
            // along forward lifts it 0.01 off the surface. Example: hit (0, 1, 2) with normal (0,
            // 0, -1) faces toward (0, 1, 3) and ends at (0, 1, 1.99).
            canvas.transform.LookAt(ps.HitPos - ps.HitNormal);
            canvas.transform.position -= canvas.transform.forward * 0.01f;
        }
        
        public void TryRemoveTooltip(IReadonlySetting<string> tooltip)
        {
            if (currTooltip != null && tooltipText == tooltip)
            {
                Object.Destroy(currTooltip);
                currTooltip = null;
            }
        }
    }
}
