/*
 * Manages one session object, keyed by a property id, from its first creation command until
 * shutdown. It builds a Unity root GameObject with a set of components and registers a
 * SessionObject with the tracker. It then picks a type-specific manager from the object type in
 * the creation command. UpdateCreationCommand is the entry point: the first call builds the root,
 * and any change of object type starts a process task that runs DoConstructAndInitTypeManager. For
 * content ids, that method fetches metadata through the notify controller and picks a manager by
 * content category. Shutdown undoes these steps in reverse dependency order.
 */
using Velletra;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.StringProp;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Objects;
using Velletra.PropertyImplementations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using static LiveRoomConnector;

namespace Assets.Scripts.ObjectsSystem
{
    /// <summary>
    /// One instance exists per object id. RootObject and SessionObject stay null until the first
    /// UpdateCreationCommand, so Activate and Deactivate, which both dereference RootObject, need
    /// that call to have happened first.
    /// </summary>
    public class ObjectManager
    {
        /// <summary>
        /// The key used for tracker registration, the visible-objects list, room load tracking and
        /// the metadata fetch log lines.
        /// </summary>
        public PropertyId ObjectId { get; private set; }
        public GameObject RootObject { get; private set; }
        /// <summary>
        /// Created once in InitializeRootObject. Its creationId is replaced on later creation
        /// commands and is the id handed to each type manager built afterwards.
        /// </summary>
        public SessionObject SessionObject { get; private set; }
        /// <summary>
        /// The latest command. DoConstructAndInitTypeManager reads Op.ObjectType from this property
        /// when the process actually runs, not from the value current when the process was
        /// scheduled.
        /// </summary>
        public OpInfo<OpCreateObjectLive> CreationCommand { get; private set; }
        /// <summary>
        /// One property set is shared by the root components, every type manager and the content-id
        /// and name properties set during loading; Shutdown clears the contexts of it and all its
        /// children.
        /// </summary>
        public PropertySetManager ObjectPropertiesSet { get; private set; }

        // Reflects whether the object is visible to the user or not.
        public Velletra.Base.Settings.IReadonlySetting<bool> Active => active;

        /// <summary>
        /// Starts true, so Activate on a fresh manager returns at once and the first Deactivate
        /// really hides the root.
        /// </summary>
        private Velletra.Base.Settings.Setting<bool> active = new(true);

        // Reflects whether the manager is loading the object or not.
        public Velletra.Base.Settings.IReadonlySetting<bool> IsLoading => isLoading;

        /// <summary>
        /// Starts true and stays so until the first construction run ends; the finally block in
        /// DoConstructAndInitTypeManager sets it false whether that run succeeded, failed or was
        /// cancelled.
        /// </summary>
        private Velletra.Base.Settings.Setting<bool> isLoading = new (true);

        /// <summary>
        /// Holds at most one type manager. Each branch that builds a manager of a different class
        /// shuts the previous one down first; a manager of the same class is reused and set up
        /// again with the new data.
        /// </summary>
        private IObjectTypeManager currentTypeManager;

        /// <summary>
        /// Handle of the most recent construction process. It is released when a newer one is
        /// started and on Shutdown.
        /// </summary>
        private IProcessTaskHandle liveUpdateProcess;
        /// <summary>
        /// Returned by DefineStringProperty for the "contentId" property; it is disposed before
        /// each redefinition and on Shutdown.
        /// </summary>
        private IDisposable contentIdDeclHook;
        /// <summary>
        /// Filled through a ref argument by SetupDeferredSetups in InitializeRootObject and
        /// disposed in Shutdown.
        /// </summary>
        private IDisposable roomLoadCompleteHook;

        /// <summary>
        /// Only stores the id and property set; no Unity object exists until UpdateCreationCommand
        /// runs.
        /// </summary>
        public ObjectManager(PropertyId oid, PropertySetManager objectPropertiesContainer)
        {
            ObjectId = oid;
            ObjectPropertiesSet = objectPropertiesContainer;
        }

        /// <summary>
        /// Example: a first call with a whiteboard command finds no root, so it builds one with the
        /// root-property components. Whiteboard differs from the null previous type, so a
        /// construction process starts, and the id is added to the visible list. A second
        /// whiteboard command only refreshes the creation id and adds the id to the visible list
        /// again. A switch to another type starts a new process that replaces the manager.
        /// </summary>
        public void UpdateCreationCommand(OpInfo<OpCreateObjectLive> creationCommand)
        {
            var prevCommand = CreationCommand;
            CreationCommand = creationCommand;

            // These three flags decide below which objects get root-property components and which
            // are kept off the visible-objects list.
            var isAssetType = (creationCommand?.Op != null) && (creationCommand.Op.ObjectType is ContentTypeAsset);
            var isBlankMaterial = (creationCommand?.Op != null) && (creationCommand.Op.ObjectType is ContentTypeBlankMaterial);
            var isChatEntryType = (creationCommand?.Op != null) && (creationCommand.Op.ObjectType is ContentTypeChatEntry);

            var isHolodeckObject = (creationCommand?.Op != null) && (creationCommand.Op.ObjectType is ContentTypeBlankMaterial);

            // if (ContentTypeBlankMaterial), this is a projection surface type creation. As such, it carries no root hierarchy metadata
            // and should be treated as if it does not have the root hierarchy to begin with
            if (RootObject == null)
            {
                // Asset and blank-material creations get a root with only the four base
                // components, since hasRootProps is false for them.
                InitializeRootObject(creationCommand, !isAssetType && !isHolodeckObject);
            }
            else
            {
                // A later command keeps the existing root and components and only swaps the
                // session object's creation id; this branch requires creationCommand to be
                // non-null.
                SessionObject.creationId = new OperationIdLive(creationCommand.Id);
            }

            // If the object type is different, we must create a different object manager for this content
            if (!Equals(creationCommand?.Op?.ObjectType, prevCommand?.Op?.ObjectType))
            {
                // Compared with the static object.Equals, so two null types count as equal and
                // start nothing; otherwise the previous process is released and a new one is
                // scheduled.
                ConstructAndInitTypeManager();
            }

            // Asset, blank-material and chat-entry objects are never added to the visible-objects
            // list; all others are added on every call.
            if (!isAssetType && !isBlankMaterial && !isChatEntryType)
            {
                var visibleObjectsData = Singletons.GlobalDataContainer().Get<VisibleObjectsData>();
                visibleObjectsData.AddObject(ObjectId);
            }
        }

        /// <summary>
        /// Disposes the hooks and releases the process before touching the root, then hides and
        /// unregisters the object. It then shuts down the components, destroys the root, clears
        /// property contexts, and stops the type manager last.
        /// </summary>
        public void Shutdown()
        {
            contentIdDeclHook?.Dispose();
            contentIdDeclHook = null;

            roomLoadCompleteHook?.Dispose();
            roomLoadCompleteHook = null;

            // start with the liveUpdateProcess
            liveUpdateProcess?.Release();
            liveUpdateProcess = null;

            // Hides the root and removes the id from the visible-objects list; when the object is
            // already inactive this does nothing.
            Deactivate();

            Singletons.SessionObjectTracker().UnsetRootSessionObject(ObjectId);

            if (RootObject != null)
            {
                // The true argument includes inactive objects; Deactivate has just disabled the
                // root, so without it these searches would find nothing.
                var controllers = RootObject.GetComponentsInChildren<Velletra.Comm.LiveJournal.ILiveJournalObjectVisualizer>(true);
                foreach (var c in controllers)
                {
                    c.Shutdown();
                }

                var CustomPostControllers = RootObject.GetComponentsInChildren<Assets.ObjectControllers.IContentPostLoadSetup>(true);
                foreach (var c in CustomPostControllers)
                {
                    c.Shutdown();
                }
                var postLoadControllers = RootObject.GetComponentsInChildren<Assets.ObjectControllers.IHoloPostCompleteRoomLoadSetup>(true);
                foreach (var c in postLoadControllers)
                {
                    c.Shutdown();
                }
                // Property-bound components are looked up on the root only, matching where
                // InitializeRootObject added and set them up.
                var components = RootObject.GetComponents<IPropertyBoundComponent>();
                foreach (var c in components)
                {
                    c.Shutdown();
                }
                var typeIdentifiers = RootObject.GetComponentsInChildren<ObjectTypeIdentifier>(true);
                foreach (var ti in typeIdentifiers)
                {
                    ti.AlertObjectDestroyed();
                }

                // Unity destroys the object at the end of the frame; nulling RootObject now makes
                // a repeated Shutdown skip this whole block.
                UnityEngine.Object.Destroy(RootObject);

                RootObject = null;
            }

            // remove the contexts from all nested property sets
            RecursivelyClearAllContexts(ObjectPropertiesSet);

            currentTypeManager?.Shutdown();
            currentTypeManager = null;
        }

        /// <summary>
        /// Depth-first: each set's contexts are cleared before its children's. Recursion depth
        /// equals the nesting depth of the property sets.
        /// </summary>
        private void RecursivelyClearAllContexts(PropertySetManager psm)
        {
            psm.ClearAllContexts();

            foreach (var entry in psm.AllChildren)
            {
                RecursivelyClearAllContexts(entry.Value);
            }
        }

        /// <summary>
        /// Idempotent: a second call returns early, so the id is not re-added to the visible list
        /// twice in a row.
        /// </summary>
        public void Activate()
        {
            if (active.Value)
            {
                return;
            }

            RootObject.SetActive(true);
            active.Value = true;

            // Re-add this object to the visible list
            Singletons.GlobalDataContainer().Get<VisibleObjectsData>().AddObject(ObjectId);
        }

        /// <summary>
        /// Idempotent counterpart of Activate, also called by Shutdown.
        /// </summary>
        public void Deactivate()
        {
            if (!active.Value)
            {
                return;
            }

            RootObject.SetActive(false);
            active.Value = false;

            // Remove this object from the visible list
            Singletons.GlobalDataContainer().Get<VisibleObjectsData>().RemoteObject(ObjectId);
        }

        /// <summary>
        /// Builds the root under the boards centre on the SessionObjects layer, marks it as
        /// uploading, adds the base components and, if hasRootProps, the root-property set. It then
        /// creates and registers the SessionObject and runs component setups. Example: an object
        /// type printing "Whiteboard" names the root "Whiteboard"; a null type or op names it
        /// "Unknown".
        /// </summary>
        private void InitializeRootObject(OpInfo<OpCreateObjectLive> creationCommand, bool hasRootProps)
        {
            RootObject = new GameObject() { name = $"{creationCommand?.Op?.ObjectType?.ToString() ?? "Unknown"}" };
            RootObject.transform.SetParent(Singletons.BoardsCenter());
            RootObject.layer = Layers.SessionObjects;

            RootObject.AddComponent<ObjectTypeIdentifier>();
            // AddComponent above returns the new component; GetComponent fetches that same
            // instance to set its menu type.
            RootObject.GetComponent<ObjectTypeIdentifier>().ObjectType.Value = ObjectTypeIdentifier.MenuType.uploading;
            RootObject.AddComponent<RootObjectIdentifier>();
            RootObject.AddComponent<PartDataContainer>();
            RootObject.AddComponent<PropertiesAccessor>();
            if (hasRootProps)
            {
                RootObject.AddComponent<ObjectCenterPointHandler>();
                RootObject.AddComponent<HierarchyHighlightController>().SetupAsRoot();
                RootObject.AddComponent<ObjectFocusColliderBuilder>();
                RootObject.AddComponent<SnapPointsTracker>();
                RootObject.AddComponent<RootObjectProperties>();
                RootObject.AddComponent<Line3DVisualizer>();
                RootObject.AddComponent<Text3DVisualizer>();

                // default of the enum is its zero value, so grab behaviour starts at whatever
                // member has value 0.
                RootObject.AddComponent<GrabbableObject>().GrabBehavior = default(Velletra.Holo.GrabbableData.MovementTypeEnum);
                RootObject.AddComponent<CommonObjectProperties>();
            }

            // Because we need to gain access to our objects so early... we initialize the session as soon as possible
            SessionObject = new SessionObject(ObjectId, creationCommand?.GetOpId() ?? new OperationIdLive($"unknownoperationid-{Guid.NewGuid().ToString()}"), RootObject, true);

            // Registration happens before the setup loops below, so those setups can already reach
            // this object through the tracker.
            Singletons.SessionObjectTracker().SetSessionObject(SessionObject);

            // Each visualizer on the root receives this client's journal object for the same id.
            var visualizationComponents = RootObject.GetComponents<ILiveJournalObjectVisualizer>();
            foreach (var c in visualizationComponents)
            {
                c.Setup(Singletons.SessionController().LiveJournal.GetMyJournalObject(ObjectId));
            }

            var propBoundComponents = RootObject.GetComponents<IPropertyBoundComponent>();
            foreach(var c in propBoundComponents)
            {
                c.Setup(ObjectPropertiesSet);
            }

            // Post-load setups run immediately; those waiting for the whole room to load are
            // deferred through the helper below.
            var postLoadSetups = RootObject.GetComponents<Assets.ObjectControllers.IContentPostLoadSetup>();
            foreach (var c in postLoadSetups)
            {
                c.ContentPostLoadSetup();
            }
            Assets.ObjectControllers.HoloPostCompleteRoomSetupHelper.SetupDeferredSetups(
                RootObject.GetComponents<Assets.ObjectControllers.IHoloPostCompleteRoomLoadSetup>(), ref roomLoadCompleteHook);
        }

        /// <summary>
        /// Order matters here. The previous handle is released, and the new task is chained after
        /// it. The handle is stored and registered with room load tracking under the id string, and
        /// only then executed, so tracking sees the progress from the start.
        /// </summary>
        private void ConstructAndInitTypeManager()
        {
            liveUpdateProcess?.Release();

            var process = new ProcessTask<bool>(nameof(ConstructAndInitTypeManager));

            // The lambda reads CreationCommand when it runs, so a command replaced in the meantime
            // is the one acted on.
            process.SetupAfter(liveUpdateProcess, pf => DoConstructAndInitTypeManager(pf),
                new ProgressStep($"Initialize Object", $"Object is: {CreationCommand.Op.ObjectType}"));

            liveUpdateProcess = process.GenerateHandle();

            Singletons.GlobalDataContainer().Get<RoomLoadingData>().TrackLoad(ObjectId.ToString(), liveUpdateProcess.Progress);

            process.Execute();
        }

        /// <summary>
        /// Dispatches on the object type. Each branch reuses the current manager if it already has
        /// the right class, otherwise shuts it down and builds a new one. The chosen manager is
        /// activated at the end. The result is true whenever the method completes; failures are
        /// reported through pf.Messages, not through the return value.
        /// </summary>
        private async Task<bool> DoConstructAndInitTypeManager(IProcessFeedback pf)
        {
            LogForMobileDebugging($"DoConstructAndInitTypeManager started");

            try
            {
                isLoading.Value = true;

                // Cases are tested top to bottom; ContentTypeId also matches its subtypes such as
                // ContentTypeAsset and ContentTypeArTracker, which are told apart later in
                // DoConstructAndInitContent_Delayed.
                switch (CreationCommand.Op.ObjectType)
                {
                    // Here and for streamboards, currentTypeManager is assigned only after Setup
                    // completes; the userboard and textboard branches assign it before awaiting
                    // Setup.
                    case ContentTypeWhiteboard wb:
                        {
                            var wom = currentTypeManager as WhiteboardObjectManager;
                            if (wom == null)
                            {
                                currentTypeManager?.Shutdown();
                                wom = new WhiteboardObjectManager(ObjectId, SessionObject.creationId,RootObject, ObjectPropertiesSet);
                            }
                            await wom.Setup(wb, pf);
                            currentTypeManager = wom;
                        }
                        break;
                    case ContentTypeStreamboard stb:
                        {
                            var som = currentTypeManager as StreamboardObjectManager;
                            if (som == null)
                            {
                                currentTypeManager?.Shutdown();
                                som = new StreamboardObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                            }
                            await som.Setup(stb, pf);
                            currentTypeManager = som;
                        }
                        break;
                    case ContentTypeUsersboard ucb:
                        {
                            if (currentTypeManager is not UserboardObjectManager ucom)
                            {
                                currentTypeManager?.Shutdown();
                                ucom = new UserboardObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                            }
                            currentTypeManager = ucom;
                            await ucom.Setup(ucb, pf);
                        }
                        break;
                    case ContentTypeTextboard txb:
                        {
                            if (currentTypeManager is not TextboardObjectManager txtcom)
                            {
                                currentTypeManager?.Shutdown();
                                txtcom = new TextboardObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                            }
                            currentTypeManager = txtcom;
                            await txtcom.Setup(txb, pf);
                        }
                        break;
                    // Progress, blank-material and chat-entry managers set up synchronously,
                    // without the process feedback.
                    case ContentTypeProgress pgr:
                        {
                            var pom = currentTypeManager as ProgressObjectManager;
                            if (pom == null)
                            {
                                LogForMobileDebugging($"DoConstructAndInitTypeManager shuttingDown");
                                currentTypeManager?.Shutdown();
                                pom = new ProgressObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                            }
                            currentTypeManager = pom;
                            pom.Setup(pgr);
                        }
                        break;
                    case ContentTypeBlankMaterial bmt:
                        {
                            var bom = currentTypeManager as BlankMaterialObjectManager;
                            if (bom == null)
                            {
                                currentTypeManager?.Shutdown();
                                bom = new BlankMaterialObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                            }
                            currentTypeManager = bom;
                            bom.Setup(bmt);
                        }
                        break;
                    case ContentTypeChatEntry chatType:
                        {
                            if (currentTypeManager is not MessageEntryObjectManager checat)
                            {
                                currentTypeManager?.Shutdown();
                                // Typed messages get a chat entry manager and voice-to-text
                                // messages a transcription manager; any other value throws, and
                                // the general catch below reports it.
                                checat = chatType.ChatType switch
                                {
                                    ChatMessageSourceTypeEnum.Typed => new ChatEntryObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet),
                                    ChatMessageSourceTypeEnum.VoiceToText => new TranscriptionEntryObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet),
                                    _ => throw new ArgumentOutOfRangeException($"Implementation does not exist for {chatType.ChatType}!")
                                };
                            }
                            currentTypeManager = checat;
                            checat.Setup(chatType);
                        }
                        break;
                    case ContentTypeId ctype:
                        {
                            // The content path chooses and assigns currentTypeManager itself;
                            // nothing is assigned in this case.
                            await DoConstructAndInitContent(ctype, pf);
                        }
                        break;
                    // These types and a null type build no manager, so whatever manager was
                    // current stays current and is activated below.
                    case ContentTypeCustomContentId:
                    case ContentTypeCustomWithVelletraContentId:
                    case ContentTypeUrl:
                    case null:
                        break;
                    default:
                        // Unknown types only produce an info message; no exception is raised.
                        pf?.Messages?.Info($"Unknown ContentType in creation Op: {CreationCommand.Op}");
                        break;
                }

                // Activates the manager chosen above, including a reused one that was only set up
                // again.
                currentTypeManager?.Activate();
            }
            catch (OperationCanceledException)
            {
                isLoading.Value = false;
            }
            catch (Exception ex)
            {
                // Any other failure, including rethrown metadata errors and unexpected categories,
                // is reported here instead of failing the process.
                pf.Messages.Error($"Error while loading object {ObjectId}", ex);
            }
            finally
            {
                isLoading.Value = false;
            }

            return true;
        }

        /// <summary>
        /// Runs in two progress phases: fetching metadata covers 0 to 0.02 of the step, and
        /// building the object covers 0.02 to 1. A 404 leaves the metadata null, which later yields
        /// an empty manager; other fetch errors are logged and rethrown.
        /// </summary>
        async private Task DoConstructAndInitContent(ContentTypeId tid, IProcessFeedback pf)
        {
            // Set up the content id prop right away
            contentIdDeclHook?.Dispose();
            // Disposing the earlier hook first keeps a single contentId definition on the property
            // set.
            contentIdDeclHook = ObjectPropertiesSet.DefineStringProperty("contentId", tid.ContentId, PropertyDefs.Objects_ContentId_Meta);

            // Create a progress object manager early on, so that we can track overall progress of this object
            var initializationProgress = new ProgressObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);

            try
            {
                // pf is dereferenced directly here, so callers must supply a non-null feedback
                // object.
                initializationProgress.Setup(pf.Progress);

                INotifyDataObject ndo = null;

                // Retrieve metadata about the content
                using (pf?.Progress?.Push(new ProgressStep("Fetch Metadata", "Fetching Uploaded Object Metadata", new Velletra.Base.Math.Span(0f, 0.02f))))
                {
                    pf?.CancelToken.ThrowIfCancellationRequested();

                    try
                    {
                        // Starts listening for this content id's metadata; the returned object is
                        // read below and by the chosen manager.
                        ndo = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(tid.ContentId);
                    }
                    catch (ErrorInfo e)
                    {
                        // A 404 means no metadata exists; ndo stays null, which later yields an
                        // EmptyObjectManager.
                        if (e.status == 404)
                        {
                            // No metadata exists for this content
                            ndo = null;
                        }
                        else
                        {
                            DebugOutput.Error($"ErrorInfo ({e.status}) while fetching specific object '{tid.ContentId}' metadata: {e}");
                            throw;
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugOutput.Error($"Error while fetching specific object '{tid.ContentId}' metadata: {ex}");
                        throw;
                    }

                    // Bounds are only set when the content has at least one asset. Holo metadata
                    // wins over the category check.
                    if (ndo?.Assets != null && ndo.Assets.Count > 0)
                    {
                        if (ndo.HoloMetadata.Value != null)
                        {
                            float yScaleFactor = 1f;
                            // Example: bounds min (0,0,0) and max (2,4,2), yScaleFactor 0.5 and
                            // offset 0.1 give min (0,0.1,0) and max (1,2.1,1). The whole vector is
                            // scaled, and the offset is added on Y only.
                            SplatObjectMode.CalculateConstraints(ndo.HoloMetadata.Value, out yScaleFactor, out float splatObjectDefaultHeightOffset);
                            initializationProgress.UpdateBounds(new Velletra.Base.Math.AxisAlignedBoundingBox(
                                min: ndo.HoloMetadata.Value.Bounds.min * yScaleFactor + Velletra.Base.Math.Float3.YAxis * splatObjectDefaultHeightOffset,
                                max: ndo.HoloMetadata.Value.Bounds.max * yScaleFactor + Velletra.Base.Math.Float3.YAxis * splatObjectDefaultHeightOffset));
                        }
                        else if (ndo.Category.Value == ObjectCategoryEnum.Image ||
                                    ndo.Category.Value == ObjectCategoryEnum.PdfBoard ||
                                    ndo.Category.Value == ObjectCategoryEnum.Video)
                        {
                            initializationProgress.UpdateBounds(SplatConstants.BoardSizeBoundingBox);
                        }

                        // The reported size is the length of the first asset whose category is
                        // Original, or 0 when there is none.
                        pf?.Messages?.Info($"Object Data: Category {ndo.Category.Value}, {PrettyString.ToPrettySize(ndo.Assets?.FirstOrDefault(a => a.Value.assetCategory == ObjectAssetCategoryEnum.Original).Value?.length ?? 0)}B, {ndo.GetDisplayName().Value}");
                    }
                }

                // Checked between phases so a cancelled load does not start building.
                pf?.CancelToken.ThrowIfCancellationRequested();

                using (pf?.Progress?.Push(new ProgressStep($"Initialize Object", "Build Object", new Velletra.Base.Math.Span(0.02f, 1f))))
                {
                    await DoConstructAndInitContent(tid, pf, ndo, initializationProgress);
                }
            }
            finally
            {
                // On phones and tablets this check is skipped, since there the build may still run
                // later from the callback set up in the next overload. Elsewhere, a missing
                // manager, a null status or FailedLoad all count as failure and stop the progress
                // object.
                if (DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Phone && DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Tablet)
                {
                    var hasFailed = (currentTypeManager?.Status?.Value ?? ObjectLoadStatusEnum.FailedLoad) == ObjectLoadStatusEnum.FailedLoad;
                    if (hasFailed)
                    {
                        initializationProgress?.Shutdown();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the object name from the content's display name at content-assigned priority, then
        /// either builds at once or, on phones and tablets, asks the store whether the content can
        /// be loaded first.
        /// </summary>
        private async Task DoConstructAndInitContent(ContentTypeId tid, IProcessFeedback pf, INotifyDataObject ndo, ProgressObjectManager initializationProgress)
        {
            // Use the content's display name as object name
            ObjectPropertiesSet.GetStringProperty("name").UpdateValue(
                WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority,
                new StringGeneratorConst(ndo.GetDisplayNameValue()));

            // Mobile devices first check whether the content can be loaded at all
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Tablet)
            {
                // Only the first asset key triggers the load check, using that asset's length; the
                // remaining keys are only logged. Example: three assets give one check, and count
                // ends at 3. An exception while reading the assets is logged, and the method
                // returns without loading.
                try
                {
                    IDictionary<ObjectAssetIdentifier, ObjectAssetDataInfo> assets = ndo.Assets;
                    LogForMobileDebugging("Looking for: " + ndo.GetDisplayName().Value + " :: " + ndo.Filename);
                    int count = 0;
                    foreach (var key in assets.Keys)
                    {
                        if (count == 0)
                        {
                            // The callback builds the manager and activates it itself, because by
                            // the time it runs the Activate call in DoConstructAndInitTypeManager
                            // may already have happened.
                            StoreMobileReference.CheckIfCanBeLoaded(assets[key].length, ndo.Name.Value, async () =>
                            {
                                await DoConstructAndInitContent_Delayed(tid, pf, ndo, initializationProgress);
                                currentTypeManager?.Activate();
                            });
                        }
                        count++;
                        LogForMobileDebugging("Key_1: " + key?.ToString() + " value: " + assets[key].length);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception in ndo.Assets: " + e.Data?.ToString());
                }
                // The mobile path never falls through to the direct build below.
                return;
            }

            await DoConstructAndInitContent_Delayed(tid, pf, ndo, initializationProgress);
        }

        /// <summary>
        /// Decides in a fixed order: missing metadata or Asset category gives an empty manager,
        /// then AR trackers, then asset-type content by category, then placed content by category.
        /// Except for the empty and point-cloud managers, each branch nulls the old manager before
        /// building. It assigns the new one only after Setup succeeds; on cancellation, the new one
        /// is shut down and currentTypeManager stays null.
        /// </summary>
        private async Task DoConstructAndInitContent_Delayed(ContentTypeId tid, IProcessFeedback pf, INotifyDataObject ndo, ProgressObjectManager initializationProgress)
        {
            // If ndo is null, we didn't find any metadata (404); if its category is Asset, this is not unity-visible content.
            //  Neither produces any content visualization
            if (ndo == null || ndo.Category.Value == ObjectCategoryEnum.Asset)
            {
                // Reused if already current; otherwise the previous manager is shut down first.
                var eom = currentTypeManager as EmptyObjectManager;
                if (eom == null)
                {
                    currentTypeManager?.Shutdown();
                    eom = new EmptyObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                }

                eom.Setup();
                currentTypeManager = eom;
                return;
            }

            // Checked before the asset branch, so an AR tracker never reaches the category tests
            // below.
            if(tid is ContentTypeArTracker)
            {
                // This is an ArTracker, so we need to setup the ArTrackerObjectManager (because it interacts with non-visible streams)
                if (currentTypeManager is not ArTrackerObjectManager artm)
                {
                    currentTypeManager?.Shutdown();
                    currentTypeManager = null;
                    artm = new ArTrackerObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                }

                try
                {
                    await artm.Setup(tid, ndo, pf);
                    currentTypeManager = artm;
                }
                catch (OperationCanceledException)
                {
                    artm?.Shutdown();
                }
                catch (Exception ex)
                {
                    pf.Messages.Error($"Failure while setting up object manager", ex);
                }

                return;
            }

            // Only Assets
            if (tid is ContentTypeAsset cta)
            {
                // For asset-type content only image, PNG, holo, material and splat-board categories
                // create a manager; any other category returns with none.
                if(ndo.Category.Value == ObjectCategoryEnum.Image ||
                   ndo.Category.Value == ObjectCategoryEnum.Png)
                {
                    // Texture managers set up synchronously from the metadata alone.
                    var tom = currentTypeManager as TextureAssetObjectManager;
                    if (tom == null)
                    {
                        currentTypeManager?.Shutdown();
                        currentTypeManager = null;
                        tom = new TextureAssetObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                    }

                    try
                    {
                        tom.Setup(ndo);
                        currentTypeManager = tom;
                    }
                    catch (OperationCanceledException)
                    {
                        tom?.Shutdown();
                    }
                    catch (Exception ex)
                    {
                        pf.Messages.Error($"Failure while setting up object manager", ex);
                    }
                }
                else if (ndo.Category.Value == ObjectCategoryEnum.Holo ||
                         ndo.Category.Value == ObjectCategoryEnum.Material ||
                         ndo.Category.Value == ObjectCategoryEnum.SplatBoard)
                {
                    // Asset-type holo, material and splat-board content gets a
                    // MaterialAssetObjectManager, while the same categories as placed content get
                    // a HoloObjectManager below.
                    if (currentTypeManager is not MaterialAssetObjectManager tom)
                    {
                        currentTypeManager?.Shutdown();
                        currentTypeManager = null;
                        tom = new MaterialAssetObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                    }

                    try
                    {
                        await tom.Setup(ndo, pf);
                        currentTypeManager = tom;
                    }
                    catch (OperationCanceledException)
                    {
                        tom?.Shutdown();
                    }
                    catch (Exception ex)
                    {
                        pf.Messages.Error($"Failure while setting up object manager", ex);
                    }
                }
                // Asset-type content with any other category returns here without building a
                // manager.
                return;
            }

            // Placed content
            switch (ndo.Category.Value)
            {
                // This branch and the image, video and holo branches pass initializationProgress
                // so the manager can report its building progress.
                case ObjectCategoryEnum.PdfBoard:
                    {
                        if (currentTypeManager is not PdfObjectManager pom)
                        {
                            currentTypeManager?.Shutdown();
                            currentTypeManager = null;
                            pom = new PdfObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                        }

                        try
                        {
                            await pom.Setup(tid, ndo, pf, initializationProgress);
                            currentTypeManager = pom;
                        }
                        catch (OperationCanceledException)
                        {
                            pom?.Shutdown();
                        }
                        catch (Exception ex)
                        {
                            pf.Messages.Error($"Failure while setting up object manager", ex);
                        }
                    }
                    break;
                case ObjectCategoryEnum.Image:
                    {
                        if (currentTypeManager is not ImageObjectManager iom)
                        {
                            currentTypeManager?.Shutdown();
                            currentTypeManager = null;
                            iom = new ImageObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                        }

                        try
                        {
                            await iom.Setup(tid, ndo, pf, initializationProgress);
                            currentTypeManager = iom;
                        }
                        catch (OperationCanceledException)
                        {
                            iom?.Shutdown();
                        }
                        catch (Exception ex)
                        {
                            pf.Messages.Error($"Failure while setting up object manager", ex);
                        }
                    }
                    break;
                case ObjectCategoryEnum.Video:
                    {
                        if (currentTypeManager is not VideoObjectManager vom)
                        {
                            currentTypeManager?.Shutdown();
                            currentTypeManager = null;
                            vom = new VideoObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                        }

                        try
                        {
                            await vom.Setup(tid, ndo, pf, initializationProgress);
                            currentTypeManager = vom;
                        }
                        catch (OperationCanceledException)
                        {
                            vom?.Shutdown();
                        }
                        catch (Exception ex)
                        {
                            pf.Messages.Error($"Failure while setting up object manager", ex);
                        }
                    }
                    break;
                // Script managers get no initializationProgress.
                case ObjectCategoryEnum.Script:
                    {
                        if (currentTypeManager is not ScriptObjectManager som)
                        {
                            currentTypeManager?.Shutdown();
                            currentTypeManager = null;
                            som = new ScriptObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                        }

                        try
                        {
                            await som.Setup(tid, ndo, pf);
                            currentTypeManager = som;
                        }
                        catch (OperationCanceledException)
                        {
                            som?.Shutdown();
                        }
                        catch (Exception ex)
                        {
                            pf.Messages.Error($"Failure while setting up object manager", ex);
                        }
                    }
                    break;
                // The import manager becomes current before its setup, and the setup is scheduled
                // on the main thread without being awaited. This method returns at once, and the
                // outer Activate applies to this waiting manager. Exceptions and cancellation
                // inside the scheduled work do not reach DoConstructAndInitTypeManager's handlers.
                case ObjectCategoryEnum.PointCloudImport:
                    {
                        var ripm = currentTypeManager as RemoteImportProgressObjectManager;
                        if (ripm == null)
                        {
                            currentTypeManager?.Shutdown();
                            currentTypeManager = null;
                            ripm = new RemoteImportProgressObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                        }
                        currentTypeManager = ripm;

                        // Cancellation is checked once before scheduling; a cancelled load
                        // schedules nothing.
                        pf?.CancelToken.ThrowIfCancellationRequested();
                        Singletons.Scheduler().ExecInMainThreadTask(async () =>
                        {
                            using (pf?.Progress?.Push(new ProgressStep("Awaiting Cloud Import", "Waiting for content conversion", new Velletra.Base.Math.Span(0f, 0.5f))))
                            {
                                // The import counts as placed locally when the creation command's
                                // connection id equals the local user's.
                                await ripm.Setup(tid, ndo, pf, initializationProgress, isPlacedByLocalUser: CreationCommand.ConnId == Singletons.SessionController().LocalUserConnId);
                            }

                            // Rechecked after the wait, so a cancelled load does not go on to
                            // build the result.
                            pf?.CancelToken.ThrowIfCancellationRequested();

                            // Only load result if not cancelled -- if we've simply replaced this object w/ a new data result, we don't
                            //  want to keep this async operation
                            if (ndo.Category.Value != ObjectCategoryEnum.PointCloudImport)
                            {
                                // The category is read again from the same metadata object after
                                // the wait. Example: if it now reads Holo, the dispatch below
                                // reaches the Holo case and a HoloObjectManager replaces the
                                // import manager, using progress 0.5 to 1.
                                using (pf?.Progress?.Push(new ProgressStep("Load Cloud Import Results", "", new Velletra.Base.Math.Span(0.5f, 1f))))
                                {
                                    await DoConstructAndInitContent(tid, pf, ndo, initializationProgress);
                                    // The outer process activated the manager that waited; the one
                                    // built for the results is activated here, as the deferred
                                    // mobile load does.
                                    currentTypeManager?.Activate();
                                }
                            }
                        }, "DoConstructAndInitContent_Delayed");
                    }
                    break;
                // Placed holo, material and splat-board content share one manager class.
                case ObjectCategoryEnum.Holo:
                case ObjectCategoryEnum.Material:
                case ObjectCategoryEnum.SplatBoard:
                    {
                        if (currentTypeManager is not HoloObjectManager hom)
                        {
                            currentTypeManager?.Shutdown();
                            currentTypeManager = null;
                            hom = new HoloObjectManager(ObjectId, SessionObject.creationId, RootObject, ObjectPropertiesSet);
                        }

                        try
                        {
                            await hom.Setup(tid, ndo, pf, initializationProgress);
                            currentTypeManager = hom;
                        }
                        catch (OperationCanceledException)
                        {
                            hom?.Shutdown();
                        }
                        catch (Exception ex)
                        {
                            pf.Messages.Error($"Failure while setting up object manager", ex);
                        }
                    }
                    break;

                // Reported and thrown. On the awaited path, the exception passes the finally block
                // in DoConstructAndInitContent and lands in the general catch of
                // DoConstructAndInitTypeManager.
                default:
                    pf?.Messages?.Error($"Unexpected object type: {ndo.Category.Value}");
                    throw new ApplicationException($"Unexpected object type: {ndo.Category.Value}");
            }
        }
        private void LogForMobileDebugging(string msg)
        {
        }
    }
}
