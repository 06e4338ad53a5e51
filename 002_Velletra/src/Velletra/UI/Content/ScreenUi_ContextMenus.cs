/*
 * Tracks at most one open context menu and one top-ribbon dropdown on a screen-space overlay
 * canvas, exposing the constructed instance through a static field. PlaceContextMenu closes
 * whatever is open, parents the new menu under the container, positions it at the mouse and
 * registers it for tabbing. Pointer-down and pointer-up handlers close menus when the press lands
 * outside them or the release lands on a tracked button that allows closing. CloseContextMenus is
 * the one path that destroys the menu and clears all open-state flags.
 */
using System;
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;
using Object = UnityEngine.Object;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class ScreenUi_ContextMenus
    {
        /// <summary>
        /// Assigned in the constructor, so it points at the most recently constructed instance.
        /// </summary>
        public static ScreenUi_ContextMenus ContextMenus;
        
        public readonly Canvas Canvas;

        public TrackedDropdownRoot CurrentOpenRoot { get; private set; }
        public TopRibbonDropdownRoot CurrentOpenTopRibbonDropdown { get; set; }

        public bool DropdownOpen { get; set; }
        public bool ContextMenuOpen => CurrentOpenRoot != null;

        readonly Transform uiContainer;

        public ScreenUi_ContextMenus(IReadonlySetting<bool> screenspaceMenusVisible)
        {
            ContextMenus = this;

            Canvas = VelletraCanvasHelper.CreateScreenSpaceOverlayCanvas("Context Menu Canvas", VelletraCanvasHelper.MenuLevel.ContextMenu);
            uiContainer = Canvas.transform;
            
            // On mobile, menus are parented under the safe-area resizer's target instead of the
            // canvas root.
            uiContainer = Application.isMobilePlatform ? Canvas.gameObject.AddComponent<MobileCanvasSafeAreaResizer>().TargetSafeAreaParent : Canvas.transform;

            // Visibility follows the setting by toggling the whole canvas, which hides any open
            // menu without destroying it.
            screenspaceMenusVisible.ChangedEvent += (value, oldValue) => 
            {
                Canvas.gameObject.SetActive(value);
            };
        }

        public void PlaceContextMenu(GameObject menu)
        {
            // Closing first keeps only one context menu open at a time.
            CloseContextMenus();

            var root = menu.GetComponent<TrackedDropdownRoot>();
            // Without a TrackedDropdownRoot on the prefab's root the menu is not parented or
            // tracked, and the method returns after logging.
            if (root == null)
            {
                Debug.Log($"{menu} is missing {nameof(TrackedDropdownRoot)} - add to root of prefab!");
                return;
            }

            HelperFunctions.SetParentAndDefaults(root.transform, uiContainer, Vector3.one * 5000);
            
            // Set before PlaceAtPosition and tab tracking, which both read CurrentOpenRoot.
            CurrentOpenRoot = root;

            // Set to mouse position, then let it get adjusted to be screen-constrained 
            root.PlaceAtPosition(Input.mousePosition);
            
            // Registering the root lets tab navigation move within the open menu.
            Singletons.GlobalDataContainer().Get<TabbablesDataContainer>().TrackTabContainer(CurrentOpenRoot.gameObject);
        }
        
        /// <summary>
        /// Only records the dropdown; nothing already open is closed here.
        /// </summary>
        public void OpenTopRibbonDropdownRoot(TopRibbonDropdownRoot root)
        {
            CurrentOpenTopRibbonDropdown = root;
        }
        

        public void CloseContextMenus()
        {
            if (CurrentOpenRoot != null)
            {
                // Object.Destroy takes effect later in the frame, so the field is cleared at once
                // to stop later calls from treating the menu as open.
                Object.Destroy(CurrentOpenRoot.gameObject);
                CurrentOpenRoot = null;
            }

            CurrentOpenTopRibbonDropdown?.CloseSubMenus();

            CurrentOpenTopRibbonDropdown = null;
            DropdownOpen = false;
        }

        /// <summary>
        /// A press outside an open menu closes everything; if the first check closes menus,
        /// CurrentOpenTopRibbonDropdown is already null and the second check is skipped.
        /// </summary>
        public void HandleUiInteractionBegin(GameObject selectedObject)
        {
            if (CurrentOpenRoot != null)
            {
                if (!CurrentOpenRoot.SelectedObjectBelongsToMenu(selectedObject))
                {
                    CloseContextMenus();
                }
            }
            
            if (CurrentOpenTopRibbonDropdown != null)
            {
                if (!CurrentOpenTopRibbonDropdown.SelectedObjectBelongsToMenu(selectedObject))
                {
                    CloseContextMenus();
                }
            }
        }
        /// <summary>
        /// Menus close on release only when both checks pass: the object is a tracked button and
        /// that button allows closing, so releasing on a submenu opener leaves the menu up.
        /// </summary>
        public void HandleUiInteractionEnd(GameObject selectedObject)
        {
            if (CurrentOpenRoot != null)
            {
                var selCtrlEnd = CurrentOpenRoot.SelectedObjectIsTrackedButton(selectedObject);
                var closeBtn = CurrentOpenRoot.CanCloseTrackedButton(selectedObject);
                
                if (selCtrlEnd && closeBtn)
                {
                    CloseContextMenus();
                }
            }
            
            if (CurrentOpenTopRibbonDropdown != null)
            {
                var selCtrlEnd = CurrentOpenTopRibbonDropdown.SelectedObjectIsTrackedButton(selectedObject);
                var closeBtn = CurrentOpenTopRibbonDropdown.CanCloseTrackedButton(selectedObject);
            
                if (selCtrlEnd && closeBtn)
                {
                    CloseContextMenus();
                }
            }
        }
    }
}
