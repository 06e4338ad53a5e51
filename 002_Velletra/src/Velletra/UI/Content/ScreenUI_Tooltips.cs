/*
 * Shows a single screen-space tooltip near the mouse on an overlay canvas, replacing any earlier
 * one. The tooltip's corner is chosen by the screen quadrant the mouse is in, so it opens toward
 * the screen centre. Removal is keyed by the text setting object: TryRemoveTooltip and the
 * optional timer only destroy the tooltip if it still shows that same setting.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ScreenUi_Tooltips
    {
        public static ScreenUi_Tooltips Tooltips;
        
        private readonly Canvas canvas;
        private readonly Transform uiContainer;

        private GameObject currTooltip;
        private IReadonlySetting<string> tooltipText;

        public ScreenUi_Tooltips(IReadonlySetting<bool> screenspaceMenusVisible)
        {
            Tooltips = this;
            
            canvas = VelletraCanvasHelper.CreateScreenSpaceOverlayCanvas("Tooltips Canvas",
                VelletraCanvasHelper.MenuLevel.Tooltip);

            uiContainer = UnityEngine.Device.Application.isMobilePlatform ? canvas.gameObject.AddComponent<MobileCanvasSafeAreaResizer>().TargetSafeAreaParent : canvas.transform;
            
            screenspaceMenusVisible.ChangedEvent += MenusHiddenEvent;
        }

        private void MenusHiddenEvent(bool newValue, bool oldValue)
        {
            canvas.gameObject.SetActive(newValue);
        }

        public void AddTooltip(IReadonlySetting<string> tooltip, float timer = 0f)
        {
            // The implicit bool test is false for a destroyed object as well as for null.
            if (currTooltip) Object.Destroy(currTooltip);
            currTooltip = null;

            tooltipText = tooltip;
            var t = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Tooltip"), uiContainer);
            t.GetComponent<TooltipBindings>().Setup(tooltipText);

            t.transform.localPosition = Vector3.zero;
            t.transform.localScale = Vector3.one;

            var rect = (RectTransform)t.gameObject.transform;

            var normalizedScreenPos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);

            var placeRight = normalizedScreenPos.x > .5f; //if right side, place at mouse moved 1 unit left
            var placeTop = normalizedScreenPos.y > .5f;  //if top, place at mouse moved 1 unit up

            // Subtracting 1 turns the fraction into an offset from the right or top edge. Example:
            // mouse at (1440, 270) on a 1920×1080 screen gives (0.75, 0.25), so it places right
            // and bottom, the offset becomes (-0.25, 0.25), and on a canvas of the same size the
            // anchored position is (-480, 270).
            var offsetNormalizedMousePos =
                new Vector2(placeRight ? normalizedScreenPos.x - 1 : normalizedScreenPos.x,
                    placeTop ? normalizedScreenPos.y - 1 : normalizedScreenPos.y);

            var canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;
            var alignmentData = new AlignmentData(placeRight ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                placeTop ? VerticalAlignment.Top : VerticalAlignment.Bottom, false, false);
            alignmentData.SetAnchorAndPivot(rect);

            rect.anchoredPosition = new Vector3(offsetNormalizedMousePos.x * canvasSize.x,
                offsetNormalizedMousePos.y * canvasSize.y - (placeTop ? 15 : 0));

            currTooltip = t.gameObject;

            if (timer > 0)
                Singletons.Scheduler().ExecInMainThreadAfterDelay(timer, () => { TryRemoveTooltip(tooltip); },
                    "AddTooltip");
        }


        public void TryRemoveTooltip(IReadonlySetting<string> tooltip)
        {
            // Compares setting references, so a tooltip that replaced this one is left alone when
            // an earlier timer fires.
            if (currTooltip != null && tooltipText == tooltip)
            {
                Object.Destroy(currTooltip);
                currTooltip = null;
            }
        }
    }
}
