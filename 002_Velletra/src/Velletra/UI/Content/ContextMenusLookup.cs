/*
 * Builds context menus from UI prefabs that are looked up by name. Most factories instantiate the
 * prefab and pass the caller's data through Setup to a bindings component on the root or in its
 * children. Callers therefore get back a menu already tied to its user, tag, message, library
 * selection or room tile. Instantiate is called without a parent, so the returned objects are not
 * placed in any hierarchy here.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using UnityEngine;

namespace Velletra.UI.Content
{
    public static class ContextMenusLookup
    {
        public static GameObject ContextMenuMain() => Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Context Main"));
        /// <summary>
        /// Returns the bindings component rather than the object, and looks it up only on the root,
        /// unlike the child searches below.
        /// </summary>
        public static ContextMenuObjectBindings ContextMenuObject() => Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Context Object")).GetComponent<ContextMenuObjectBindings>();

        public static GameObject ContextMenuLocalUser(IContextAccessor context)
        {
            var go = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Context Local User"));
            go.GetComponent<LocalUserVoiceVideoControlsBindings>().Setup(context);
            return go;
        }

        public static GameObject ContextMenuRemoteUser(IContextAccessor context, SessionUserWrapper user)
        {
            var go = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Context Remote User"));
            // GetComponentInChildren also checks the root, so the bindings may sit anywhere in the
            // prefab's hierarchy.
            go.GetComponentInChildren<Contexts.ContextMenuRemoteUserBindings>().Setup(context, user);
            return go;
        }

        public static GameObject ContextMenuTag(PropertyId objectIdLive)
        {
            var go = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Context Tag"));
            go.GetComponentInChildren<ContextMenuTag>().Setup(objectIdLive);
            return go;
        }

        /// <summary>
        /// Returns the looked-up prefab itself; it is not instantiated.
        /// </summary>
        public static GameObject ContextMenuLocalUpload() => Singletons.UiPrefabLookup().GetUiPrefabByName("Context Local Upload");

        public static GameObject ContextMenuFixImport(PropertyId id)
        {
            return null;
        }

        public static GameObject ChatMenuEntry(MessageEntryObject message)
        {
            var go = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Context Menu Chat Entry"));
            go.GetComponentInChildren<Contexts.ContextMenuChatEntryBindings>().Setup(message);
            return go;
        }

        public static GameObject LibraryMenuEntry(NotifyList<ILibraryEntry> selectedLibraryEntries, NotifyList<ILibraryEntry> recentUploads)
        {
            var go =Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Context Library Entry"));
            // The caller's selection and recent-upload lists are passed straight to the entry's
            // Setup.
            go.GetComponentInChildren<Contexts.ContextMenuLibraryEntryNew>().Setup(selectedLibraryEntries, recentUploads);
            return go;
        }

        public static GameObject ContextMenuMainVr()
        {
            return null;
        }

        public static GameObject ContextMenuSpaceTile(ListableRoomData lrd, System.Action<VelletraPointerEvent> onRename)
        {
            var go = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Context Menu Space Tile"));
            // The rename callback is only passed through to the tile's bindings; this factory
            // never calls it.
            go.GetComponentInChildren<Contexts.ContextMenuSpaceTileBindings>().Setup(lrd, onRename);
            return go;
        }
    }
}
