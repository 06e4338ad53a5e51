/*
 * Builds the live string and boolean bindings for one session object's context menu, and carries
 * out the menu's actions. Setup must run first. It finds the object's game objects and type
 * identifier, its lock state, and any stream or material links. It combines these with role and
 * permission policy results into reactive settings stored in the inherited strings and bools maps.
 * The action methods then use the ids Setup stored (obId, surfaceId, streamId,
 * intersectedContainer). Setup subscribes to the identifier's destruction event to close the menu,
 * and Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    /// <summary>
    /// Each bool and string key set in Setup is a live setting, so menu entries update when lock
    /// state, visibility, stream ownership or policies change, without rerunning Setup.
    /// </summary>
    public class ContextMenuObjectBindings : MenuBindingsAttachment, IDisposable
    {
        /// <summary>
        /// Both sub-menus are set up with the same obId during Setup, before HierarchyVis reads
        /// hierarchyMenu.
        /// </summary>
        [SerializeField] private ContextMenuHierarchyBindings hierarchyMenu;
        [SerializeField] private ContextMenuFixImportBindings importMenu;

        /// <summary>
        /// Stored by Setup for the export dialogs and for closing the menu when the object is
        /// destroyed.
        /// </summary>
        private IContextAccessor context;
        private PropertyId obId;
        private bool isVr;
        private bool overrideLockStateToShowOptions;
        /// <summary>
        /// Id of the first AnnotationSurfaceController found under the root game object, including
        /// inactive children; PdfNext and PdfPrev page through it.
        /// </summary>
        private PropertyId surfaceId;
        /// <summary>
        /// Stays null unless the intersected object has a StreamDisplayComponent or the object is a
        /// stream board; in the second case it is overwritten with the board's "content" child id.
        /// </summary>
        private PropertyId streamId;
        /// <summary>
        /// Found with GetComponentInChildren on the obId game object, while obTypeIdent uses
        /// GetComponent on the same object; its ObjectDestroyed event closes the menu.
        /// </summary>
        private ObjectTypeIdentifier menuIdent;
        private ObjectTypeIdentifier obTypeIdent;
        private PropertySetManager container;
        /// <summary>
        /// Container of the object that was actually hit, which can be a child of obId; it is null
        /// when that game object has no tracked id.
        /// </summary>
        private PropertySetManager intersectedContainer;

        /// <summary>
        /// Replaced in Setup by streamSurfaceExists OR modifiableBoard, so it is only meaningful
        /// once Setup has run.
        /// </summary>
        public IReadonlySetting<bool> HasViewLevelBindingsAvailable = new Setting<bool>();
        private IReadonlySetting<bool> hidden = new Setting<bool>();
        private IReadonlySetting<bool> isLocked = new Setting<bool>();
        private IReadonlySetting<bool> isLockedHolo = new Setting<bool>();
        private IReadonlySetting<bool> canEditName = new Setting<bool>();
        private IReadonlySetting<string> objectNameSetting = new Setting<string>();
        private IReadonlySetting<bool> hasPlayback = new Setting<bool>();
        private IReadonlySetting<bool> isObject = new Setting<bool>();
        private IReadonlySetting<bool> isRootObject = new Setting<bool>(false);
        private IReadonlySetting<bool> isSystemObject = new Setting<bool>();
        private ISetting<ObjectTypeIdentifier.MenuType> objectType = new Setting<ObjectTypeIdentifier.MenuType>();
        private IReadonlySetting<bool> isOwner = new Setting<bool>();
        private IReadonlySetting<bool> claimed = new Setting<bool>();
        private IReadonlySetting<bool> allExportsAllowed = new Setting<bool>();
        private IReadonlySetting<bool> modifiableBoard = new Setting<bool>();
        private IReadonlySetting<bool> streamSurfaceExists = new Setting<bool>();
        /// <summary>
        /// Holds a value copied once in Setup rather than a translation, so it does not follow
        /// later objectType changes.
        /// </summary>
        private Setting<bool> canHaveStream = new Setting<bool>();

        public void Setup(IContextAccessor c, PropertyId obId, bool isVr, GameObject intersectedObject, bool overrideLockStateToShowOptions)
        {
            context = c;
            this.obId = obId;
            this.isVr = isVr;
            this.overrideLockStateToShowOptions = overrideLockStateToShowOptions;

            // Looked up by root id, so for a part this is the whole object's game object.
            var idObject = Singletons.SessionObjectTracker().FindGameObjectWithId(HelperFunctions.ToRootId(obId));

            // With no hit object given, the root game object serves as the intersected object.
            if (intersectedObject == null)
            {
                intersectedObject = idObject;
            }

            // A null id leaves intersectedContainer null, which keeps hasMaterials false further
            // down.
            var containerId = Singletons.SessionObjectTracker().FindIdWithGameObject(intersectedObject);
            if (containerId != null)
            {
                intersectedContainer = Singletons.SessionController().PropertiesSystem.SearchForContainer(containerId);
            }

            // This local container for obId is the scope passed to every content and object policy
            // evaluation below.
            var container = Singletons.SessionController().PropertiesSystem.SearchForContainer(obId);
            var isGuest = MenuBindingHelpers.BindIsGuestUser();
            // Looked up by obId itself rather than the root id, so type, access level and access
            // entity describe the part when a part is selected.
            obTypeIdent = Singletons.SessionObjectTracker().FindGameObjectWithId(obId).GetComponent<ObjectTypeIdentifier>();
            objectType = obTypeIdent.ObjectType;
            isOwner = obTypeIdent.AccessLevel.Translating(a => a == ObjectMemberAccess.Owner);
            isSystemObject = obTypeIdent.AccessAs.Translating(t => t == ObjectMemberEntityType.System);

            menuIdent = Singletons.SessionObjectTracker().FindGameObjectWithId(obId).GetComponentInChildren<ObjectTypeIdentifier>();
            menuIdent.ObjectDestroyed += MenuIdentOnObjectDestroyed;

            // Names of non-root ids get a prefix, e.g. a part whose dynamic name is "Bolt" shows
            // "Part: Bolt".
            objectNameSetting = HelperFunctions.GetDynamicObjectName(obId).Translating(n => HelperFunctions.IsRootId(obId) ? n : "Part: " + n);
            // Lock state always comes from the root's RootObjectIdentifier, so every part shares
            // its root's lock.
            isLocked = PropertyShortcuts.ObjectLocked(Singletons.SessionObjectTracker().FindGameObjectWithId(HelperFunctions.ToRootId(obId)).GetComponent<RootObjectIdentifier>());
            // Only an unlocked root can be renamed; the same translation is assigned again after
            // the bools are filled.
            canEditName = isLocked.Translating(l => !l && HelperFunctions.IsRootId(obId));

            isLockedHolo = isLocked.Translating(l => l &&
                                                     (objectType.Value == ObjectTypeIdentifier.MenuType.childPart || objectType.Value == ObjectTypeIdentifier.MenuType.rootPart));

            // Checked once at setup; the true argument includes inactive children in the search.
            hasPlayback = new Setting<bool>(idObject.GetComponentInChildren<CommonPlaybackProperties>(true) != null);
            // With no annotation surface, the null-conditional passes a null game object to the
            // lookup.
            surfaceId = Singletons.SessionObjectTracker().FindIdWithGameObject(idObject.GetComponentInChildren<AnnotationSurfaceController>(true)?.gameObject);

            var intersectedObHasStreamSurface = intersectedObject?.GetComponent<StreamDisplayComponent>() != null;

            isRootObject = new Setting<bool>(HelperFunctions.IsRootId(obId));
            isObject = objectType.Translating(ot => ot == ObjectTypeIdentifier.MenuType.rootPart || ot == ObjectTypeIdentifier.MenuType.childPart);

            // Takes a one-off Value: true for stream boards, or for any type when the hit object
            // carries its own stream display.
            canHaveStream.Value = objectType.Translating(ot => ot == ObjectTypeIdentifier.MenuType.streamBoard || intersectedObHasStreamSurface).Value;

            // The order matters: a stream board's "content" id below replaces the id of the
            // intersected stream surface.
            if (intersectedObHasStreamSurface)
            {
                streamId = Singletons.SessionObjectTracker().FindIdWithGameObject(intersectedObject);
            }

            if (objectType.Value == ObjectTypeIdentifier.MenuType.streamBoard)
            {
                streamId = obId.Push("content");
            }

            // Both default to false so objects without a stream still get valid bindings.
            claimed = new Setting<bool>(false);
            streamSurfaceExists = new Setting<bool>(false);
            if (streamId != null)
            {
                var streamBoolProp = Singletons.SessionController().PropertiesSystem.SearchForBooleanProperty(streamId.Push("streamSurface"));
                var streamStateProp = Singletons.SessionController().PropertiesSystem.SearchForStringProperty(streamId.Push("streamState"));

                streamSurfaceExists = streamBoolProp.Current.Translating(s => s.Value);
                // Claimed only while the surface exists and streamState has no error and equals
                // the local user's connection id; StopStreamToBoard's empty owner therefore clears
                // it.
                claimed = streamSurfaceExists.AndSetting(streamStateProp.Current.Translating(ss => ss.Error == null && ss.Value == Singletons.SessionController().LocalUserConnId));
            }

            // Whiteboards and stream boards can be exported by anyone; exportVis adds owners and
            // system access.
            allExportsAllowed = objectType.Translating(ot => ot == ObjectTypeIdentifier.MenuType.whiteboard || ot == ObjectTypeIdentifier.MenuType.streamBoard);

            // The keys of the strings and bools maps are what the menu layout binds to, so
            // renaming one breaks that menu entry.
            strings["ObjectName"] = objectNameSetting;
            bools["IsRootObject"] = isRootObject;
            bools["IsObject"] = isObject.Translating(b => b);
            bools["IsVideo"] = objectType.Translating(ot => ot == ObjectTypeIdentifier.MenuType.video);
            bools["IsPdf"] = objectType.Translating(ot => ot == ObjectTypeIdentifier.MenuType.pdf);
            // Each policy evaluation is tied to this component's lifetime through
            // DisposeOnDestroy, the pattern repeated for every policy below.
            var canGrab = RoleAndPermissionHelpers.EvaluateContentPolicy("space:grab", container);
            canGrab.DisposeOnDestroy(this);

            bools["HasFrame"] = objectType.Translating(ot => ot == ObjectTypeIdentifier.MenuType.pdf ||
                                                             ot == ObjectTypeIdentifier.MenuType.video ||
                                                             ot == ObjectTypeIdentifier.MenuType.streamBoard ||
                                                             ot == ObjectTypeIdentifier.MenuType.whiteboard ||
                                                             ot == ObjectTypeIdentifier.MenuType.image ||
                                                             ot == ObjectTypeIdentifier.MenuType.userBoard);

            // Frame toggling needs both a framed type and the grab policy.
            bools["CanShowFrame"] = canGrab.LiveValue.AndSetting(bools["HasFrame"]);

            // Unlike HasFrame, this list includes root and child parts but leaves out user boards.
            IReadonlySetting<bool> hasExportOptions = objectType.Translating(ot => ot == ObjectTypeIdentifier.MenuType.pdf ||
                                                                                   ot == ObjectTypeIdentifier.MenuType.video ||
                                                                                   ot == ObjectTypeIdentifier.MenuType.streamBoard ||
                                                                                   ot == ObjectTypeIdentifier.MenuType.whiteboard ||
                                                                                   ot == ObjectTypeIdentifier.MenuType.image ||
                                                                                   ot == ObjectTypeIdentifier.MenuType.rootPart ||
                                                                                   ot == ObjectTypeIdentifier.MenuType.childPart);

            // These board types go through ExportImageExecutor in Export instead of the .holo
            // export.
            modifiableBoard = objectType.Translating(ot => ot == ObjectTypeIdentifier.MenuType.pdf ||
                                                           ot == ObjectTypeIdentifier.MenuType.video ||
                                                           ot == ObjectTypeIdentifier.MenuType.streamBoard ||
                                                           ot == ObjectTypeIdentifier.MenuType.whiteboard ||
                                                           ot == ObjectTypeIdentifier.MenuType.image);

            var isUserBoard = objectType.Translating(ot => ot == ObjectTypeIdentifier.MenuType.userBoard);
            // Inverted visibility, so true means the object is currently hidden.
            hidden = PropertyShortcuts.IsVisible(obId).Inverse();

            var overrideAllowance = false;

            HasViewLevelBindingsAvailable = streamSurfaceExists.OrSetting(modifiableBoard);
            
            importMenu.Setup(obId);
            hierarchyMenu.Setup(obId);

            bools["IsGuest"] = isGuest;
            bools["IsVr"] = new Setting<bool>(isVr);

            var canExport = RoleAndPermissionHelpers.EvaluateContentPolicy("content:contentExport", container);
            canExport.DisposeOnDestroy(this);
            
            // True for whiteboards or stream boards, for owners, or for objects accessed as
            // System; the OR with overrideAllowance adds nothing while it is false.
            var exportVis = allExportsAllowed.OrSetting(isOwner)
                                             .OrSetting(new Setting<bool>(overrideAllowance))
                                             .OrSetting(isSystemObject);
            
            bools["CanExport"] = exportVis;
            
            bools["CanHaveStream"] = canHaveStream;

            bools["StreamSurfaceExists"] = streamSurfaceExists;
            bools["StreamSurfaceClaimed"] = claimed;

            bools["HasExportOptions"] = hasExportOptions;

            var canEditRoot = RoleAndPermissionHelpers.EvaluateObjectPolicy("space:properties:name", container);
            canEditRoot.DisposeOnDestroy(this);
            // Renaming needs an unlocked root plus the name-property object policy.
            bools["CanEditName"] = canEditName.AndSetting(canEditRoot.LiveValue);

            bools["BoardBorderVis"] = isUserBoard.Inverse();
            bools["ObjectPartsBorderVis"] = isLocked.Inverse();
            // The delete border appears only on unlocked roots.
            bools["DeleteBorderVis"] = isLocked.Inverse().AndSetting(isRootObject);

            canEditName = isLocked.Translating(l => !l && HelperFunctions.IsRootId(obId));

            // A snapshot of hierarchyMenu after its Setup above, not a live value.
            bools["HierarchyVis"] = new Setting<bool>(hierarchyMenu.ShouldShowHierarchy);

            var canDupePolicy = RoleAndPermissionHelpers.EvaluateContentPolicy("content:multipleInstancesOfSingleObject", container);
            canDupePolicy.DisposeOnDestroy(this);

            var canDupeRoom = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:insertObjects");
            canDupeRoom.DisposeOnDestroy(this);
            
            // Duplication needs all five conditions, e.g. an unlocked root pdf with both policies
            // allowed is true, while any part is false because isRootObject is false.
            bools["DuplicateVis"] = isLocked.Inverse().AndSetting(isRootObject).AndSetting(hasExportOptions).AndSetting(canDupePolicy.LiveValue).AndSetting(canDupeRoom.LiveValue);

            var canExportLivePolicy = RoleAndPermissionHelpers.EvaluateContentPolicy("content:contentExport", container);
            canExportLivePolicy.DisposeOnDestroy(this);
            
            // Export also hides for guests and locked objects, and shows only on roots.
            bools["ExportVis"] = hasExportOptions.AndSetting(isGuest.Inverse())
                                                 .AndSetting(isLocked.Inverse())
                                                 .AndSetting(isRootObject)
                                                 .AndSetting(canExportLivePolicy.LiveValue);
            
            // null checks should be fine here. If ContainerId is null then the container was the intersected one which is
            // an empty container
            var hasNodeLinks = intersectedContainer != null &&
                               intersectedContainer.AllProperties.ContainsKey(PropertyDefs.Objects_Material(0));

            // Stays false when there is no material link at all.
            IReadonlySetting<bool> hasMaterials = new Setting<bool>(false);
            if (hasNodeLinks)
            {
                var matLinkProp = intersectedContainer.GetLinkProperty(PropertyDefs.Objects_Material());
                var materialContainer = matLinkProp.Current.Translating(m => intersectedContainer.SearchForContainer(m.Value));
                // Follows the linked material container's context count, using 0 when the
                // container is null, e.g. a link to a material with 2 contexts gives true, and a
                // link reset to PropertyId.Empty gives false.
                hasMaterials = materialContainer.SubSettingReadonly(mc => mc?.ContainerContexts?.CountSetting ?? new Setting<int>(0), 0)
                                                .Translating(bt => bt > 0)
                                                .AndSetting(matLinkProp.Current.Translating(m => m.Value != PropertyId.Empty));
            }

            var propertiesPolicy = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:propertyMenu");
            propertiesPolicy.DisposeOnDestroy(this);
            bools["EditPropertiesVis"] = propertiesPolicy.LiveValue;

            var canEditMaterials = RoleAndPermissionHelpers.EvaluateContentPolicy("space:properties:material", container);
            canEditMaterials.DisposeOnDestroy(this);
            
            bools["EditMaterialVis"] = hasMaterials.AndSetting(canEditMaterials.LiveValue);

            // Resetting materials applies only to unlocked root objects (root or child part
            // types).
            bools["ResetMaterialsVis"] = isLocked.Inverse().AndSetting(isObject).AndSetting(isRootObject).AndSetting(canEditMaterials.LiveValue);

            var canEditHierarchy = RoleAndPermissionHelpers.EvaluateContentPolicy("space:objectHierarchy", container);
            canEditHierarchy.DisposeOnDestroy(this);
            
            // Unlike ResetMaterialsVis, this does not require a root, so it also shows on a
            // selected part.
            bools["ResetPartsVis"] = isLocked.Inverse().AndSetting(isObject).AndSetting(canEditHierarchy.LiveValue);

            var canAnnotate = RoleAndPermissionHelpers.EvaluateContentPolicy("space:annotate", container);
            canAnnotate.DisposeOnDestroy(this);
            var canRemoveComments = RoleAndPermissionHelpers.EvaluateObjectPolicy("object:removeComment", container);
            canRemoveComments.DisposeOnDestroy(this);

            // Modifiable boards can be cleared even when locked, e.g. a locked pdf stays clearable
            // if both annotate and remove-comment policies allow it, but user boards never are.
            bools["ClearPartsVis"] = modifiableBoard.OrSetting(isLocked.Inverse()).AndSetting(isUserBoard.Inverse()).AndSetting(canAnnotate.LiveValue).AndSetting(canRemoveComments.LiveValue);

            var canPlayback = RoleAndPermissionHelpers.EvaluateContentPolicy("space:properties:playbackTime", container);
            canPlayback.DisposeOnDestroy(this);
            // Playback editing requires an unlocked root object type that had
            // CommonPlaybackProperties at setup.
            bools["PlaybackVis"] = isObject.AndSetting(isLocked.Inverse()).AndSetting(isRootObject).AndSetting(hasPlayback).AndSetting(canPlayback.LiveValue);
            
            var canTransform = RoleAndPermissionHelpers.EvaluateContentPolicy("space:properties:transform", container);
            canTransform.DisposeOnDestroy(this);
            // Transform editing ignores root status, so parts can be moved when unlocked.
            bools["EditTransformVis"] = canTransform.LiveValue.AndSetting(isLocked.Inverse());

            var canSetVis = RoleAndPermissionHelpers.EvaluateContentPolicy("space:properties:vis", container);
            canSetVis.DisposeOnDestroy(this);
            // The four hide entries split by hidden state and by root versus part, e.g. a hidden
            // unlocked part shows only UnHidePartVis.
            bools["HideObjectVis"] = hidden.Inverse().AndSetting(isLocked.Inverse()).AndSetting(isRootObject).AndSetting(canSetVis.LiveValue);
            bools["UnHideObjectVis"] = hidden.AndSetting(isLocked.Inverse()).AndSetting(isRootObject).AndSetting(canSetVis.LiveValue);
            bools["HidePartVis"] = hidden.Inverse().AndSetting(isLocked.Inverse().AndSetting(isRootObject.Inverse())).AndSetting(canSetVis.LiveValue);
            bools["UnHidePartVis"] = hidden.AndSetting(isLocked.Inverse().AndSetting(isRootObject.Inverse())).AndSetting(canSetVis.LiveValue);

            var canAdjustImport = RoleAndPermissionHelpers.EvaluateContentPolicy("object:adjustImportTransform", container);
            canAdjustImport.DisposeOnDestroy(this);
            bools["FixImportVis"] = isLocked.Inverse().AndSetting(isObject).AndSetting(isRootObject).AndSetting(canAdjustImport.LiveValue);
            // Unhide-all works from roots and parts alike, since it acts on the root id.
            bools["UnHideAllPartsVis"] = isObject.AndSetting(isLocked.Inverse()).AndSetting(canSetVis.LiveValue);
            
            // 3D text and object tags use the remove-comment policy scoped to obId and skip the
            // lock and root checks.
            if ((objectType.Value == ObjectTypeIdentifier.MenuType.text3d) || (objectType.Value == ObjectTypeIdentifier.MenuType.objectTag))
            {
                var canDeleteText = RoleAndPermissionHelpers.EvaluateObjectPolicy("object:removeComment", obId);
                canDeleteText.DisposeOnDestroy(this);
                bools["DeleteVis"] = canDeleteText.LiveValue;
            }
            else
            {
                var canDeleteObject = RoleAndPermissionHelpers.EvaluateObjectPolicy("object:removeObject", obId);
                canDeleteObject.DisposeOnDestroy(this);
                bools["DeleteVis"] = isLocked.Inverse().AndSetting(isRootObject).AndSetting(canDeleteObject.LiveValue);
            }

            // Hands this component to the same DisposeOnDestroy mechanism as the policies, which
            // ties the menuIdent unsubscribe to its lifetime.
            this.DisposeOnDestroy(this);
        }

        /// <summary>
        /// async void: boards export as an image with no dialogs; other objects show a start
        /// dialog, await the .holo export, then report the returned path.
        /// </summary>
        public async void Export(VelletraPointerEvent cpe)
        {
            if (modifiableBoard.Value)
            {
                ExportImageExecutor.Export(obId, cpe.Context);
            }
            else
            {
                // The start dialog reuses the "export" id with timeout 2, and the completion
                // dialog uses the same id.
                DialogHelper.Create.OkMessage(context, "export", "Export Started", $"Exporting {objectNameSetting.Value} to .holo...",
                    timeout: 2);

                var resultPath = await ExportObjectExecutor.Export(obId);

                DialogHelper.Create.OkMessage(context, "export", "Export Complete", $"Exported object to: {resultPath}");
            }
        }

        public void Duplicate(VelletraPointerEvent cpe)
        {
            DuplicateObjectExecutor.DuplicateObject(obId, cpe.Context);
        }

        public void GoToObject(VelletraPointerEvent cpe)
        {
            // Queues a focus strategy on the spectator camera rather than moving it directly.
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(CameraMovementHelpers.FocusOnObjectStrategy(obId));
        }

        public void EditName(VelletraPointerEvent cpe)
        {
            // The filter list limits the properties menu to the named properties; EditProperties
            // passes null to show them all.
            SetupPropsMenu(cpe.Context, new() { "name" });
        }

        public void EditTransform(VelletraPointerEvent cpe)
        {
            SetupPropsMenu(cpe.Context, new() { "transform" });
        }

        public void EditPlayback(VelletraPointerEvent cpe)
        {
            SetupPropsMenu(cpe.Context, new() { "animationEnabledState" });
        }

        public void EditProperties(VelletraPointerEvent cpe)
        {
            SetupPropsMenu(cpe.Context, null);
        }

        /// <summary>
        /// Reads the link from intersectedContainer, so this edits the material of the part that
        /// was hit rather than obId's.
        /// </summary>
        public void EditMaterial(VelletraPointerEvent cpe)
        {
            var matProp = intersectedContainer.GetLinkProperty(PropertyDefs.Objects_Material());
            var materialId = matProp.Current.Value.Value;
            if (materialId == null) return;
            
            // A relative link is resolved against the hit container's absolute id, and a failed
            // resolve also ends without opening a menu.
            if (!materialId.IsAbsolute)
            {
                materialId = PropertyId.Resolve(intersectedContainer.AbsoluteId, materialId);
            }
            
            if (materialId == null) return;

            SetupPropsMenuFor(cpe.Context, new NodeSelection(materialId), null);
        }

        public void DeleteRequest(VelletraPointerEvent cpe)
        {
            ObjectActions.RequestDelete(cpe.Context, obId);
        }

        public void CancelLocalUpload(VelletraPointerEvent cpe)
        {
            ObjectActions.CancelLocalUpload(obId);
        }

        public void PdfNext(VelletraPointerEvent cpe)
        {
            // Steps the annotation surface found at setup by +1; PdfPrev uses -1.
            ObjectActions.SetPdfState(surfaceId, 1);
        }

        public void PdfPrev(VelletraPointerEvent cpe)
        {
            ObjectActions.SetPdfState(surfaceId, -1);
        }

        public void ResetParts(VelletraPointerEvent cpe)
        {
            // Resets act on the root id, so choosing a part clears move ops for the whole object.
            ObjectActions.ClearAllMoveOps(HelperFunctions.ToRootId(obId));
        }

        public void ClearParts(VelletraPointerEvent cpe)
        {
            ObjectActions.ClearAllAnnotationOps(HelperFunctions.ToRootId(obId));
        }

        public void ResetMaterials(VelletraPointerEvent cpe)
        {
            ResetMaterialExecutor.ResetAllObjectMaterials(HelperFunctions.ToRootId(obId));
        }

        public void ClearPage(VelletraPointerEvent cpe)
        {
            // Unlike ClearParts, this calls ClearVisibleAnnotationOps, still on the root id.
            ObjectActions.ClearVisibleAnnotationOps(HelperFunctions.ToRootId(obId));
        }

        public void ClearVideoTimeStamp(VelletraPointerEvent cpe)
        {
            ObjectActions.CoverBoardAnnotations(HelperFunctions.ToRootId(obId));
        }

        public void HidePart(VelletraPointerEvent cpe)
        {
            // Part visibility uses obId itself, unlike UnHideAll, which works from the root.
            ObjectActions.SetObjectPartVis(obId, false);
        }

        public void UnHidePart(VelletraPointerEvent cpe)
        {
            ObjectActions.SetObjectPartVis(obId, true);
        }

        public void UnHideAll(VelletraPointerEvent cpe)
        {
            ObjectActions.UnhideAll(HelperFunctions.ToRootId(obId));
        }

        public void ToggleFrame(VelletraPointerEvent cpe)
        {
            ObjectActions.ToggleBoardFrame(obId);
        }

        public void StartSurfacePresenting(VelletraPointerEvent cpe)
        {
            // Claims the board before checking for a chosen stream, so the claim stands even when
            // the streams menu has to open.
            ObjectActions.SetStreamBoardOwner(streamId, Singletons.SessionController().LocalUserConnId);

            // With no desired board stream chosen, the user is sent to pick one and is not yet
            // marked as presenting.
            if (Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream.Value == null)
            {
                MenuOpeningHelpers.OpenStreamsMenu(cpe.Context);
                return;
            }
            
            // Skipped when there is no local comm user.
            Singletons.SessionController().LocalCommUser.Value?.UpdateLocalUserPresentationState(true);
        }

        public void StopStreamToBoard(VelletraPointerEvent cpe)
        {
            // An empty owner releases the board, which makes the claimed binding false for every
            // user.
            ObjectActions.SetStreamBoardOwner(streamId, "");
        }

        public void StartStreamToBoard(VelletraPointerEvent cpe)
        {
            ObjectActions.SetStreamBoardOwner(streamId, Singletons.SessionController().LocalUserConnId);
        }

        private void SetupPropsMenu(IContextAccessor c, List<string> filters)
        {
            SetupPropsMenuFor(c, new NodeSelection(obId), filters);
        }

        /// <summary>
        /// Desktop contexts use the desktop properties controller; all others use the spatial
        /// controller, which also takes the context.
        /// </summary>
        private void SetupPropsMenuFor(IContextAccessor c, ISelection sel, List<string> filters)
        {
            if (c.IsDesktop())
            {
                RoomMenuInitializer.DesktopPropertiesMenuController.SetPropertiesMenuState(true, sel, filter: filters);
            }
            else
            {
                RoomMenuInitializer.SpatialDesktopPropertiesMenuController.SetPropertiesMenuState(c, true, sel, filter: filters);
            }
        }

        public void Dispose()
        {
            // Must match the subscription made in Setup; menuIdent is only set there.
            menuIdent.ObjectDestroyed -= MenuIdentOnObjectDestroyed;
        }

        private void MenuIdentOnObjectDestroyed()
        {
            // Closes the menu through the placer in the context given to Setup once the object it
            // describes is gone.
            context.Get<IContextMenuPlacer>().CloseContextMenu();
        }
    }
}
