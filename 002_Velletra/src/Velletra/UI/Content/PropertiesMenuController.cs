/*
 * Replaces a single properties menu instance on the room canvas and rebuilds it whenever its state
 * is set. Each request destroys the current menu, updates a navigation stack of selections and
 * filters by StackAction, and writes the open flag to the persistent menu data. When open, it then
 * instantiates the prefab for one node, several nodes or none. While the menu is open, selection
 * changes rebuild it; turning the flag off destroys it. The menu, prefab, menu data and open flag
 * are static and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using UnityEngine;
using Object = UnityEngine.Object;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class PropertyMenuStackEntry
    {
        public ISelection Selection;
        public List<string> PropFilter;
    }

    public class DesktopPropertiesMenuController : IDisposable
    {
        /// <summary>
        /// Navigation history of selections with their property filters: Replace clears it before
        /// adding, Ignore leaves it unchanged, and any other action appends.
        /// </summary>
        public NotifyList<PropertyMenuStackEntry> PropsMenuStack = new NotifyList<PropertyMenuStackEntry>();
        
        private static ISetting<bool> isOpen;
        private static PropertiesMenu currentMenu;
        private static GameObject menuPrefab;
        
        private readonly IContextAccessor context;
        private static DesktopPersistentMenusData menusData;

        public DesktopPropertiesMenuController(IContextAccessor context)
        {
            this.context = context;

            menuPrefab        = Singletons.UiPrefabLookup().GetUiPrefabByName("Properties Menu");

            // The result of GetIfExists is dereferenced straight away, so the desktop menu data
            // must already exist in the context's display space data.
            menusData = context.Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>();

            isOpen        = menusData.PropertiesMenuOpen;

            // The flag starts closed each time a controller is built, and the handler is attached
            // afterwards, so this reset does not trigger it.
            isOpen.Value = false;
            isOpen.ChangedEvent += PropertiesMenuOpenOnChangedEvent;

            ContextHelpers.ControllerDataContainer(context).Get<SelectionData>().SelectedObject.ChangedEvent +=
                SelectedObjectSettingOnChangedEvent;
        }

        public void SetPropertiesMenuState(PropertyId id, StackAction clearStack = StackAction.Replace, List<string> filter = null)
        {
            SetPropertiesMenuState(new NodeSelection(id), clearStack, filter);
        }

        public void SetPropertiesMenuState(bool openState, PropertyId id, StackAction clearStack = StackAction.Replace,
            List<string> filter = null)
        {
            SetPropertiesMenuState(openState, new NodeSelection(id), clearStack, filter);
        }

        public void SetPropertiesMenuState(ISelection sel, StackAction clearStack = StackAction.Replace, List<string> filter = null)
        {
            // Keeps the menu's current open state and changes only what it shows.
            SetPropertiesMenuState(menusData.PropertiesMenuOpen.Value, sel, clearStack, filter);
        }

        public void SetPropertiesMenuState(bool openState, ISelection sel, StackAction clearStack = StackAction.Replace,
            List<string> filter = null)
        {
            if (currentMenu != null)
            { 
                // Any existing menu is destroyed first, so every call rebuilds the menu rather
                // than updating it.
                Object.Destroy(currentMenu.gameObject);
            }

            if (clearStack == StackAction.Replace)
            {
                PropsMenuStack.Clear();
            }

            if (clearStack != StackAction.Ignore)
            {
                PropsMenuStack.Add(new PropertyMenuStackEntry()
                {
                    Selection = sel,
                    PropFilter = filter
                });
            }

            menusData.PropertiesMenuOpen.Value = openState;

            if (openState)
            {
                var go = Object.Instantiate(menuPrefab, RoomCanvasBindings.RoomCanvas.PropertiesContainer);
                currentMenu = go.GetComponent<PropertiesMenu>();

                // A single space selection gets its container by node id and is flagged as root
                // when that id is the root. A multi selection keeps only its space selections and
                // is never flagged root. Anything else gets an empty menu.
                if (sel is ISpaceSelection ssel)
                {
                    var c = Singletons.SessionController().PropertiesSystem.SearchForContainer(ssel.PropertyNodeId);
                
                    currentMenu.Setup(c, context.IsVr(), HelperFunctions.IsRootId(ssel.PropertyNodeId), filter);
                }
                else if (sel is MultiSelection msel)
                {
                    PropertySetManager[] container = msel.Multi.OfType<ISpaceSelection>()
                        .Select(ssel => Singletons.SessionController().PropertiesSystem
                            .SearchForContainer(ssel.PropertyNodeId)).ToArray();
                    
                    
                    currentMenu.SetupMulti(container, context.IsVr(), false, filter);
                }
                else
                {
                    currentMenu.SetupEmpty(context.IsVr());
                }
                
                Singletons.GlobalDataContainer().Get<TabbablesDataContainer>()
                    .TrackTabContainer(currentMenu.gameObject);
            }
        }

        private void PropertiesMenuOpenOnChangedEvent(bool newValue, bool oldvalue)
        {
            if (!newValue && currentMenu != null)
            {
                Object.Destroy(currentMenu.gameObject);
            }
        }

        private void SelectedObjectSettingOnChangedEvent(ISelection newSel, ISelection oldId)
        {
            // Selection changes rebuild only an open menu, and each new selection restarts the
            // stack through the default Replace; clearing the selection leaves the current menu in
            // place.
            if (isOpen.Value && newSel != null)
            {
                SetPropertiesMenuState(true, newSel);
            }
        }

        public static void ShowPropsNavEditor()
        {
            DialogHelper.CreateFor.Screen.PropertiesNavEditor("PropertiesSearch", SearchForProperty);
        }

        public static void SearchForProperty(string propPath)
        {
            // Null or empty paths return without opening the menu.
            if (string.IsNullOrEmpty(propPath))
                return;

            var id = new PropertyId(propPath);
            // Opening the menu before selecting makes the selection handler build it for the new
            // object.
            menusData.PropertiesMenuOpen.Value = true;
            ContextHelpers.ControllerDataContainer(Singletons.DesktopScenePointerContext()).Get<SelectionData>()
                .SelectObject(id);
        }

        public void Dispose()
        {
            // Unsubscribes from the shared static flag, which would otherwise keep calling into
            // this instance.
            isOpen.ChangedEvent -= PropertiesMenuOpenOnChangedEvent;
            ContextHelpers.ControllerDataContainer(context).Get<SelectionData>().SelectedObject.ChangedEvent -=
                SelectedObjectSettingOnChangedEvent;
        }
    }
}
