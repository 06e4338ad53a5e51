/*
 * Context menu handlers that open the shared "Library Menu" popup prefab in three configurations:
 * all objects, AR trackers and image tags. Each handler takes the pointer event's context and asks
 * its IPopupPlacer for the popup. In the creation callback it finds the LibraryMenuBindings and
 * sets the library type, the titles and an insert callback. The callbacks differ only in the
 * asTracker and asTag flags passed to HelperFunctions.InsertFromLibrary. Awake publishes the
 * constant true setting under "CanOpenLibrary", so that flag never changes.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Base.Core;
using Velletra.RtcCommon;
using Newtonsoft.Json;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class ContextMenuContent : MenuBindingsAttachment
    {
        void Awake()
        {
            bools["CanOpenLibrary"] = ConstantSettings.True;
        }
        
        public void OpenLibraryMenu(VelletraPointerEvent pointerEvent)
        {
            IContextAccessor context = pointerEvent.Context;
            context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Library Menu"), false, true, go =>
            {
                go.GetComponentInChildren<LibraryMenuBindings>()
                    .Setup(LibraryMenuBindings.LibraryType.AllObjects, context, "Library", "Insert", true, false,
                        (a, entries, orig) => HelperFunctions.InsertFromLibrary(a, entries, orig, asTracker: false, asTag: false));
            });
        }
        public void SpawnArTracker(VelletraPointerEvent pointerEvent)
        {
            IContextAccessor context = pointerEvent.Context;
            
            // The AR state is read before the next statement clears it; swapping these two steps
            // would mean the return-to-AR dialog never shows.
            if (Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value)
                DialogHelper.CreateFor.Screen.ReturnToAr("ReturnToAr", CanvasContainers.ContainerEnum.TopCenter);

            // AR mode is set to false whether or not it was on, so the tracker library is always
            // opened outside AR mode.
            Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value = false;
            
            context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Library Menu"), false, true, go =>
            {
                // Compared with OpenLibraryMenu, only the ArTrackers library type, the titles, the
                // third flag set to false and asTracker: true in the insert callback differ.
                go.GetComponentInChildren<LibraryMenuBindings>()
                    .Setup(LibraryMenuBindings.LibraryType.ArTrackers, context, "AR Trackers Library", "Select Tracker", false, false,
                        (a, entries, orig) => HelperFunctions.InsertFromLibrary(a, entries, orig, asTracker: true, asTag: false));
            });
        }
        
        public void OpenTagLibraryMenu(VelletraPointerEvent pointerEvent)
        {
            IContextAccessor context = pointerEvent.Context;
            context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Library Menu"), false, true, go =>
            {
                // Same setup as OpenLibraryMenu except for the ImageTags library type, the title
                // and asTag: true.
                go.GetComponentInChildren<LibraryMenuBindings>()
                    .Setup(LibraryMenuBindings.LibraryType.ImageTags, context, "Images Library", "Insert", true, false,
                        (a, entries, orig) => HelperFunctions.InsertFromLibrary(a, entries, orig, asTracker: false, asTag: true));
            });
        }
    }
}
