/*
 * Gives popup headers two flags, whether the menu is world-space and whether a back button is
 * needed, and closes popups or dialogs through the context of the pointer that clicked.
 */
using Velletra.EngineConnector;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class PopupHeaderBindings : MenuBindingsAttachment
    {
        private void Awake()
        {
            var rootCanvas = base.gameObject.GetComponentInAllParents<Canvas>();
            // Spatial only when the nearest parent canvas renders in world space; with no canvas
            // it counts as not spatial.
            bool spatialMenu = rootCanvas?.renderMode == RenderMode.WorldSpace;

            var context = spatialMenu ? Singletons.GetOneSpatialContext() : Singletons.DesktopUIPointerContext();
            bools["SpatialMenu"] = new Setting<bool>(spatialMenu);
            // The back button follows the placer's stacked-popups setting and falls back to false
            // when there is no context or placer.
            bools["HasBackButton"] = context?.Get<IPopupPlacer>()?.StackedPopupsOpen ?? new Setting<bool>(false);
        }

        /// <summary>
        /// The handlers act through the clicking pointer's context, not the context picked in
        /// Awake.
        /// </summary>
        public void TryClosingPopup(VelletraPointerEvent ev)
        {
            ev.Context.Get<IPopupPlacer>().TryClosingTopPopup();
        }

        public void BackOnePopup(VelletraPointerEvent ev)
        {
            ev.Context.Get<IPopupPlacer>().CloseTopPopup();
        }

        public void CloseAllPopups(VelletraPointerEvent ev)
        {
            ev.Context.Get<IPopupPlacer>().CloseAllPopups();
        }

        public void CloseAllDialogs(VelletraPointerEvent ev)
        {
            ev.Context.Get<IDialogPlacer>().CloseAllDialogs();
        }
    }
}
