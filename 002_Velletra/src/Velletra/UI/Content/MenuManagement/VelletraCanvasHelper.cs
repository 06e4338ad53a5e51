/*
 * Builds Canvas GameObjects in three variants: screen-space overlay, parented world space and
 * scaled spatial world space. Each variant gets a PanelInteractionsBlocker and a
 * VelletraCanvasRegistration. Each then gets a sorting order from its MenuLevel through
 * HandleMenuSorting. Screen canvases also get a MobileCanvasScaler and join the
 * ScreenSpaceCanvases group. Spatial canvases join the SpatialCanvases group. World-space canvases
 * join no group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content.MenuManagement
{
    public static class VelletraCanvasHelper
    {
        /// <summary>
        /// With ScreenMatchMode.Expand the scale factor is the smaller of width/1024 and
        /// height/768: at 1920x1080 that is min(1.875, 1.406) = 1.406.
        /// </summary>
        private static readonly Vector2 ReferenceResolution = new(1024, 768);

        /// <summary>
        /// Declaration order is not draw order; HandleMenuSorting assigns the actual numbers, and
        /// some levels get none.
        /// </summary>
        public enum MenuLevel
        {
            Background,
            Base,
            Popup,
            ContextMenu,
            Dialog,
            Tooltip,
            Keyboard,
            Alerts,
            Overlay,
            Autocomplete
        }

        public static Canvas CreateScreenSpaceOverlayCanvas(string canvasName, MenuLevel menuLevel)
        {
            var canvas = new GameObject(canvasName).AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.gameObject.layer = Layers.UI;
            canvas.gameObject.AddComponent<PanelInteractionsBlocker>();
            canvas.gameObject.AddComponent<VelletraCanvasRegistration>();

            // On phones MobileCanvasScaler puts back its own match-width-or-height settings
            // whenever the rect dimensions change.
            var mobileCanvasScaler = canvas.gameObject.AddComponent<MobileCanvasScaler>();
            mobileCanvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            mobileCanvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            mobileCanvasScaler.referenceResolution = ReferenceResolution;
            GameObjectGrouper.AddCanvasToGroup(canvas.gameObject, GameObjectGrouper.CanvasGroupEnum.ScreenSpaceCanvases);
            
            HandleMenuSorting(canvas, true, menuLevel);
            return canvas;
        }

        public static Canvas CreateWorldSpaceCanvas(string canvasName, MenuLevel menuLevel, Transform parent = null, float scaleFactor = 1)
        {
            var canvas = new GameObject(canvasName).AddComponent<Canvas>();
            // Scale and rotation are set after parenting, so both are local to the parent.
            if (parent != null)
                canvas.transform.SetParent(parent);
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.gameObject.layer = Layers.Default;
            // With the default scaleFactor of 1, one canvas unit is one world unit, so the 300x250
            // canvas spans 300 by 250 units.
            canvas.transform.localScale = Vector3.one * scaleFactor;
            canvas.transform.localRotation = Quaternion.identity;
            canvas.gameObject.AddComponent<PanelInteractionsBlocker>();
            canvas.gameObject.AddComponent<VelletraCanvasRegistration>();
            canvas.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 250);
            
            HandleMenuSorting(canvas, false, menuLevel);
            return canvas;
        }

        /// <summary>
        /// The default scale of 0.001 turns the 300x250 canvas into 0.3 by 0.25 world units.
        /// </summary>
        public static Canvas CreateSpatialCanvas(string canvasName, MenuLevel menuLevel, float scaleFactor = .001f)
        {
            var canvas = new GameObject(canvasName).AddComponent<Canvas>();
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.gameObject.layer = Layers.NotInSpectator;
            canvas.transform.localScale = Vector3.one * scaleFactor;
            canvas.gameObject.AddComponent<PanelInteractionsBlocker>();
            canvas.gameObject.AddComponent<VelletraCanvasRegistration>();
            canvas.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 250);
            GameObjectGrouper.AddCanvasToGroup(canvas.gameObject, GameObjectGrouper.CanvasGroupEnum.SpatialCanvases);

            HandleMenuSorting(canvas, false, menuLevel);
            return canvas;
        }

        /// <summary>
        /// Levels without a case keep the Canvas default sortingOrder of 0. For screen canvases
        /// those are Keyboard and Overlay. For world canvases they are Background, Base,
        /// Autocomplete, Alerts and Overlay. On screen, Dialog (4) draws below ContextMenu (5)
        /// despite the enum order. In world space, Popup, Dialog and ContextMenu all share 20.
        /// </summary>
        private static void HandleMenuSorting(Canvas canvas, bool isScreen, MenuLevel sortingLevel)
        {
            if (isScreen)
                switch (sortingLevel)
                {
                    case MenuLevel.Background:
                        canvas.sortingOrder = 0;
                        break;
                    case MenuLevel.Base:
                        canvas.sortingOrder = 1;
                        break;
                    case MenuLevel.Popup:
                        canvas.sortingOrder = 3;
                        break;
                    case MenuLevel.Dialog:
                        canvas.sortingOrder = 4;
                        break;
                    case MenuLevel.ContextMenu:
                        canvas.sortingOrder = 5;
                        break;
                    case MenuLevel.Autocomplete:
                        canvas.sortingOrder = 6;
                        break;
                    case MenuLevel.Tooltip:
                        canvas.sortingOrder = 7;
                        break;
                    case MenuLevel.Alerts:
                        canvas.sortingOrder = 8;
                        break;
                }
            else
                switch (sortingLevel)
                {
                    case MenuLevel.Popup:
                        canvas.sortingOrder = 20;
                        break;
                    case MenuLevel.Dialog:
                        canvas.sortingOrder = 20;
                        break;
                    case MenuLevel.ContextMenu:
                        canvas.sortingOrder = 20;
                        break;
                    case MenuLevel.Tooltip:
                        canvas.sortingOrder = 31000; //above max sorting order of accepted menu rendering
                        break;
                    case MenuLevel.Keyboard:
                        canvas.sortingOrder = 1000; //above max sorting order of accepted menu rendering
                        break;
                }
        }
    }
}
