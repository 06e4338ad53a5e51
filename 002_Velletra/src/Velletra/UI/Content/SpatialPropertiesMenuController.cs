/*
 * Opens the spatial properties popup for a selection and keeps a stack of menu entries. Every
 * overload ends in the four-argument one, which returns at once when openState is false. The
 * ISelection overload passes whether a menu already exists, so it only refreshes an open menu.
 * Replace clears the stack before pushing, Ignore leaves it untouched, and any other action
 * pushes. While a popup lives, a change of the selected object reloads it.
 */
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using UnityEngine;
using System.Collections.Generic;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class SpatialPropertiesMenuController
    {
        /// <summary>
        /// Looked up by name once, in the constructor.
        /// </summary>
        readonly GameObject menuPrefab;

        IContextAccessor context;
        /// <summary>
        /// Set only in the popup callback. Unity's overloaded equality makes a destroyed GameObject
        /// compare equal to null, so the null checks fail once the popup is gone.
        /// </summary>
        GameObject currentMenu;

        public NotifyList<PropertyMenuStackEntry> PropsMenuStack = new NotifyList<PropertyMenuStackEntry>();

        public SpatialPropertiesMenuController()
        {
            menuPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Properties Menu");
        }

        public void SetPropertiesMenuState(IContextAccessor context, PropertyId id, StackAction clearStack = StackAction.Replace, List<string> filter = null)
        {
            SetPropertiesMenuState(context, new NodeSelection(id), clearStack, filter);
        }

        public void SetPropertiesMenuState(IContextAccessor context, bool openState, PropertyId id, StackAction clearStack = StackAction.Replace, List<string> filter = null)
        {
            SetPropertiesMenuState(context, openState, new NodeSelection(id), clearStack, filter);
        }

        public void SetPropertiesMenuState(IContextAccessor context, ISelection sel, StackAction clearStack = StackAction.Replace, List<string> filter = null)
        {
            SetPropertiesMenuState(context, currentMenu != null, sel, clearStack, filter);
        }

        public void SetPropertiesMenuState(IContextAccessor context, bool openState, ISelection sel, StackAction clearStack = StackAction.Replace, List<string> filter = null)
        {
            if (!openState)
                return;

            this.context = context;

            // Closes any existing popups before opening a new one.
            if (currentMenu != null)
                context.Get<IPopupPlacer>().CloseAllPopups();

            if (clearStack == StackAction.Replace)
                PropsMenuStack.Clear();

            if (clearStack != StackAction.Ignore)
                PropsMenuStack.Add(new PropertyMenuStackEntry() { Selection = sel, PropFilter = filter });

            // Removed again when the popup's MenuBindingsAttachment is disposed.
            context.ControllerDataContainer().GetIfExists<SelectionData>().SelectedObject.ChangedEvent += SelectedObjectSettingOnChangedEvent;
            
            context.Get<PopupPlacerSpatial>().CreatePopup(menuPrefab, false, false, go =>
            {
                currentMenu = go;

                var menu = go.GetComponent<PropertiesMenu>();

                // A space selection loads its container, with the root flag taken from the node
                // id. Any other selection gets an empty menu.
                if (sel is ISpaceSelection sps)
                {
                    var containerManager = Singletons.SessionController().PropertiesSystem.SearchForContainer(sps.PropertyNodeId);

                    menu.Setup(containerManager, true, sps.PropertyNodeId.IsRootId(), filter);
                }
                else
                    menu.SetupEmpty(true);

                go.GetComponent<MenuBindingsAttachment>().Disposed += () =>
                {
                    context.ControllerDataContainer().GetIfExists<SelectionData>().SelectedObject.ChangedEvent -= SelectedObjectSettingOnChangedEvent;
                };
            });

        }


        /// <summary>
        /// Goes through the ISelection overload with the default Replace, so the stack is reset to
        /// the new selection.
        /// </summary>
        private void SelectedObjectSettingOnChangedEvent(ISelection newSel, ISelection oldSel)
        {
            if (currentMenu != null)
            {
                SetPropertiesMenuState(context, newSel);
            }
        }
    }
}
