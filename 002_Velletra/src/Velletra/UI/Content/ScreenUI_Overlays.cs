/*
 * Builds a screen-space overlay canvas holding the Watermark prefab and shows or hides it with the
 * menus-visible setting. On mobile platforms a safe-area resizer is added and the watermark is
 * placed under its TargetSafeAreaParent; elsewhere it goes straight under the canvas. The
 * constructor stores itself in the static Overlays field.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ScreenUi_Overlays
    {
        public static ScreenUi_Overlays Overlays;
        
        private readonly Canvas canvas;
        private GameObject current;
        
        private readonly Transform uiContainer;

        public ScreenUi_Overlays(IReadonlySetting<bool> screenspaceMenusVisible)
        {
            Overlays = this;
            
            canvas = VelletraCanvasHelper.CreateScreenSpaceOverlayCanvas("Overlay Canvas", VelletraCanvasHelper.MenuLevel.Overlay);
            
            uiContainer = UnityEngine.Device.Application.isMobilePlatform ? canvas.gameObject.AddComponent<MobileCanvasSafeAreaResizer>().TargetSafeAreaParent : canvas.transform;
            
            UnityEngine.Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Watermark"), uiContainer);
            screenspaceMenusVisible.ChangedEvent += MenusHiddenEvent;
        }

        private void MenusHiddenEvent(bool newValue, bool oldValue)
        {
            canvas.gameObject.SetActive(newValue);
        }
    }
}
