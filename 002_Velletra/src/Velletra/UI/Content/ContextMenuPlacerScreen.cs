/*
 * Screen-space context menu placer that forwards opening, closing and the open-state query to the
 * ScreenUi_ContextMenus instance; the transientMenu and openedThroughUi flags are not passed on.
 */
using System;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Velletra.UI.Content
{
    public class ContextMenuPlacerScreen : MonoBehaviour, IContextMenuPlacer
    {
        public bool ContextMenuOpen => ScreenUi_ContextMenus.ContextMenus.ContextMenuOpen;

        public void PlaceContextMenu(GameObject contextMenu, bool transientMenu, bool openedThroughUi) => ScreenUi_ContextMenus.ContextMenus.PlaceContextMenu(contextMenu);

        public void CloseContextMenu() => ScreenUi_ContextMenus.ContextMenus.CloseContextMenus();
    }
}
