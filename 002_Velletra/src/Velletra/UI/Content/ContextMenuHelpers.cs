/*
 * Chooses which context menu prefab to open for a clicked avatar, space tile, selection or scene
 * object. A clicked object is first narrowed to the object that should own the menu. Its tracked
 * id then picks a tag menu or an object menu, subject to permission and lock checks. If no
 * specific menu applies, the VR or non-VR main menu is returned. Opening an object menu also
 * selects that object.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Misc;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.Holo;
using UnityEngine;

namespace Velletra.UI.Content
{
    public static class ContextMenuHelpers
    {
        public static GameObject GetAvatarContextMenu(IContextAccessor context, string connId)
        {
            // The user found here decides between the local-user menu and the remote menu for that
            // user.
            var user = Singletons.SessionController().UsersController.FindUserByConnectionId(connId);

            if (user.IsLocalUser)
            {
                return ContextMenusLookup.ContextMenuLocalUser(context);
            }

            return ContextMenusLookup.ContextMenuRemoteUser(context, user);
        }

        public static GameObject GetSpaceTileContextMenu(IContextAccessor context, ListableRoomData lrd,
            Action<VelletraPointerEvent> onRename)
        {
            // The context parameter is not used here. The menu depends only on the room data and
            // the rename callback.
            return ContextMenusLookup.ContextMenuSpaceTile(lrd, onRename);
        }

        public static GameObject GetObjectContextMenu(IContextAccessor context, ISelection sel, bool openedThroughUi = false)
        {
            // A space selection is reduced to its single object and resolved through the
            // GameObject overload. Any other selection falls straight to the main menu.
            if (sel is ISpaceSelection sp)
            {
                return GetObjectContextMenu(context, SelectionHelpers.GetSelectionSingularObject(sp), openedThroughUi);
            }
            
            if (context.IsVr())
            {
                return ContextMenusLookup.ContextMenuMainVr();
            }

            return ContextMenusLookup.ContextMenuMain();
        }

        public static GameObject GetObjectContextMenu(IContextAccessor context, GameObject intersectedObject, bool openedThroughUi = false)
        {
            var origObj = intersectedObject;
            // All later lookups use the narrowed object, while the original clicked object is kept
            // for the object menu's setup.
            intersectedObject = TryGetSpecificIntersectedObject(context, intersectedObject);

            var id = Singletons.SessionObjectTracker().FindIdWithGameObject(intersectedObject);

            if (HelperFunctions.GetComponentInAllParents<GizmoHandler>(intersectedObject) != null)
            {
                //Gizmo mode trick, we're clicking on the gizmo itself, but we want to open a menu to change the object we have selected
                return GetObjectContextMenu(context, context.ControllerDataContainer().Get<SelectionData>().SelectedObject.Value, openedThroughUi);
            }
                
            if (id != null)
            {
                // An id whose main segment is "content" is replaced by its Pop() result before the
                // menu lookup.
                if (id.MainId() == "content")
                {
                    id = id.Pop();
                }
                
                // A null result, from a missing permission or a locked menu, falls through to the
                // main menus below.
                var tryit = TryGetObjectContextMenu(context, id, origObj, openedThroughUi);

                if (tryit != null)
                {
                    return tryit;
                }
            }
            else
            {
                // Objects without a tracked id may belong to an avatar. The avatar's connection id
                // then picks the user menu.
                if (HelperFunctions.GetComponentInAllParents<AvatarDisplay>(intersectedObject) != null)
                {
                    var connId = HelperFunctions.GetComponentInAllParents<AvatarDisplay>(intersectedObject).User.User.ConnectionId;
                    return GetAvatarContextMenu(context, connId);
                }
            }

            if (context.IsVr())
            {
                return ContextMenusLookup.ContextMenuMainVr();
            }
            
            return ContextMenusLookup.ContextMenuMain();
        }

        private static GameObject TryGetSpecificIntersectedObject(IContextAccessor context, GameObject intersectedObject)
        {
            var rootPolicy = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:objectHierarchy", Singletons.SessionObjectTracker().FindIdWithGameObject(intersectedObject));
            
            // When root selection is on, or the space:objectHierarchy policy evaluates to false,
            // the click moves up to the nearest RootObjectIdentifier ancestor. If there is none,
            // the clicked object stays.
            if ((context.ControllerDataContainer().Get<SelectionModeState>().SelectingRootObjects.Value || !rootPolicy))
            {
                intersectedObject = intersectedObject?.GetComponentInAllParents<RootObjectIdentifier>()?.gameObject ?? intersectedObject;
            }

            var objTypeFound = intersectedObject?.GetComponentInAllParents<ObjectTypeIdentifier>()?.ObjectType?.Value;
            
            if (objTypeFound != null)
            {
                // Lines, 3D text and tags move up to the ancestor that carries the type
                // identifier, so the menu targets that whole object.
                if (objTypeFound == ObjectTypeIdentifier.MenuType.line3d ||
                    objTypeFound == ObjectTypeIdentifier.MenuType.text3d ||
                    objTypeFound == ObjectTypeIdentifier.MenuType.objectTag)
                {
                    intersectedObject = intersectedObject?.GetComponentInAllParents<ObjectTypeIdentifier>()?.gameObject;
                }
            }

            return intersectedObject;
        }

        private static GameObject TryGetObjectContextMenu(IContextAccessor context, PropertyId id, GameObject intersectedObject, bool openedThroughUi)
        {
            var identifier = Singletons.SessionObjectTracker().FindGameObjectWithId(id).GetComponent<ObjectTypeIdentifier>();
            var objTypeSetting = identifier.ObjectType;
            
            if (objTypeSetting.Value == ObjectTypeIdentifier.MenuType.objectTag ||
                objTypeSetting.Value == ObjectTypeIdentifier.MenuType.text3d)
            {
                // Tags and 3D text need the object:removeComment permission. Without it, null
                // makes the caller fall back to the main menu.
                if (!RoleAndPermissionHelpers.QuickEvaluateObjectPolicy("object:removeComment", id)) 
                    return null;
            }

            if (objTypeSetting.Value == ObjectTypeIdentifier.MenuType.objectTag ||
                objTypeSetting.Value == ObjectTypeIdentifier.MenuType.text3d ||
                objTypeSetting.Value == ObjectTypeIdentifier.MenuType.line3d)
            {
                // Lines skip the permission check above but share the tag menu.
                return ContextMenusLookup.ContextMenuTag(id);
            }

            // The lock state comes from the nearest root ancestor of the clicked object. No root,
            // or no lock value, counts as unlocked.
            var isLocked = HelperFunctions.GetComponentInAllParents<RootObjectIdentifier>(intersectedObject)?.IsLocked?.Value ?? false;
            
            // The menu is built before the lock check because that check reads
            // HasViewLevelBindingsAvailable, which Setup fills in. A rejected menu is destroyed so
            // no stray instance remains.
            var UI = ContextMenusLookup.ContextMenuObject();
            UI.Setup(context, id, context.IsVr(), intersectedObject, openedThroughUi);
            
            if (isLocked && !UI.HasViewLevelBindingsAvailable.Value && !openedThroughUi) //This menu is locked, we don't have public access to anything, we won't allow the menu to show!
            {
                GameObject.Destroy(UI.gameObject);
                
                return null;
            }
            
            // The object is only selected once a menu is actually going to be returned.
            context.Get<ControllerDataContainer>().Get<SelectionData>().SelectObject(id);

            return UI.gameObject;
        }
    }
}
