/*
 * Turns object-creation entries from a live journal into ObjectManager instances keyed by context
 * path, and keeps them in step as entries are added, changed or removed. Setup subscribes to the
 * watcher's dictionary of active ops and queues a build task on a process pipeline for each entry
 * already present. It then starts a background wait that resumes level-of-detail loads once the
 * pipeline's incomplete-task count reaches zero. Later additions and changes also become pipeline
 * tasks, while removals run on the main thread through the scheduler. Shutdown unsubscribes, shuts
 * down every manager and clears the shared visible-object and room-loading data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using _Level_Of_Detail;
using Assets.Scripts.ObjectsSystem;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using UnityEngine;
using Velletra.EngineConnector;

public class CreateObjectController : ILiveJournalCreationVisualizer
{
    /// <summary>
    /// Live managers keyed by context path. BuildNewObject adds them, and they are removed by
    /// journal removal or Shutdown. Paths containing a dot are never added.
    /// </summary>
    public NotifyDictionary<PropertyId, ObjectManager> Objects = new NotifyDictionary<PropertyId, ObjectManager>();
    /// <summary>
    /// Active create ops from the journal, keyed by ObjectContextPath. It stays null until Setup
    /// runs, which the counting and lookup helpers check for.
    /// </summary>
    private NotifyDictionary<PropertyId, OpInfo<OpCreateObjectLive>> visibleObjectOps;
    private ProcessPipeline<bool> objectCreationPipeline;
    
    public void Setup(LiveJournalCreationHandler journalOb)
    {
        // Loads left from an earlier session are cleared before the initial loads for this one are
        // reported as started.
        Singletons.GlobalDataContainer().Get<RoomLoadingData>().ClearAllLoads();
        // The pipeline must exist before the event handlers are attached, because every add or
        // change handler enqueues onto it.
        objectCreationPipeline = new ProcessPipeline<bool>(4, false, "Object Creation Pipeline");
        objectCreationPipeline.BeginIssuing();
        
        visibleObjectOps = journalOb.GetMultiEntryWatcher<PropertyId, OpCreateObjectLive>(op => op.ObjectContextPath)
            .ActiveOps;
        visibleObjectOps.ItemAddedEvent += HandleObjectOpCreation;
        visibleObjectOps.ItemChangedEvent += HandleItemChanged;
        visibleObjectOps.ItemRemovedEvent += HandleObjectOpRemoving;
        
        // On phones and unknown devices, the number of initially active ops is handed to
        // StoreMobileReference before any build is queued.
        if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
            StoreMobileReference.GetTotalObjectsToCalculate(visibleObjectOps.Count);

        // Entries that are already active at Setup are queued here; entries added afterwards
        // arrive through ItemAddedEvent.
        foreach (var obPair in visibleObjectOps)
            BeginBuildNewObject(obPair.Value);
        
        Singletons.GlobalDataContainer().Get<RoomLoadingData>().HandleInitialLoadsStarted();

        // This is not awaited, so Setup returns at once. LOD loads resume only after the
        // pipeline's incomplete count falls to zero or below.
        _ = StartLoDProcessingAfterPipelineDone();
    }

    private async Task StartLoDProcessingAfterPipelineDone()
    {
        await objectCreationPipeline.IncompleteTasks.AwaitPredicate(ct => ct <= 0);
        Singletons.LODController().ResumeLoads();
    }

    /// <summary>
    /// The task waits until the manager's IsLoading turns false and then pauses 16 ms before
    /// reporting true. For a dotted path BuildNewObject returns null, so the task only waits out
    /// that pause.
    /// </summary>
    private void BeginBuildNewObject(OpInfo<OpCreateObjectLive> createCommand)
    {
        var singularInitTask = new ProcessTask<bool>($"Construct {createCommand.Op.ObjectContextPath}");
        singularInitTask.Setup(async () =>
            {
                var obSetup = BuildNewObject(createCommand);
                if (obSetup != null)
                    await obSetup.IsLoading.AwaitPredicate(loading => !loading);

                await Task.Delay(16);
                return true;
            },
            new ProgressStep($"Setup Object {createCommand.Op.ObjectContextPath}", "Initializing Journalled Object"));

        objectCreationPipeline.Enqueue(singularInitTask);
    }
    
    private void HandleObjectOpCreation(PropertyId key, OpInfo<OpCreateObjectLive> item)
    {
        BeginBuildNewObject(item);
    }

    private void HandleItemChanged(PropertyId key, OpInfo<OpCreateObjectLive> replacement, OpInfo<OpCreateObjectLive> prev)
    {
        BeginUpdateNewObject(replacement);
    }

    /// <summary>
    /// Unlike the build task, this has no trailing delay. If no manager exists for the path,
    /// UpdateObject returns null and the task completes immediately.
    /// </summary>
    private void BeginUpdateNewObject(OpInfo<OpCreateObjectLive> createCommand)
    {
        var singularInitTask = new ProcessTask<bool>($"Update Object Creation {createCommand.Op.ObjectContextPath}");
        singularInitTask.Setup(async () =>
            {
                var obSetup = UpdateObject(createCommand);
                if (obSetup != null)
                    await obSetup.IsLoading.AwaitPredicate(loading => !loading);
                return true;
            },
            new ProgressStep($"Setup Object {createCommand.Op.ObjectContextPath}", "Initializing Journalled Object"));

        objectCreationPipeline.Enqueue(singularInitTask);
    }

    /// <summary>
    /// A path containing a dot yields null. If a manager for the path already exists, it is
    /// reactivated and returned as it is, without applying the op passed in. Only a new manager
    /// receives the op through UpdateCreationCommand.
    /// </summary>
    private ObjectManager BuildNewObject(OpInfo<OpCreateObjectLive> item)
    {
        //no dotted contexts allowed
        if (item.Op.ObjectContextPath.ToString().Contains("."))
            return null;

        var id = item.Op.ObjectContextPath;

        if (Objects.TryGetValue(id, out ObjectManager found))
        {
            found.Activate();
            return found;
        }
        
        // The property container is found by the same path and given to the new manager.
        var contextContainer = Singletons.SessionController().PropertiesSystem.SearchForContainer(id);
        
        var newObject = new ObjectManager(id, contextContainer);
        Objects.Add(id, newObject);
        
        newObject.UpdateCreationCommand(item);

        return newObject;
    }
    
    /// <summary>
    /// This only updates an existing manager; an unknown path returns null and nothing is created.
    /// </summary>
    private ObjectManager UpdateObject(OpInfo<OpCreateObjectLive> item)
    {
        var id = item.Op.ObjectContextPath;

        if (Objects.TryGetValue(id, out var found))
        {
            found.UpdateCreationCommand(item);
            return found;
        }

        return null;
    }

    /// <summary>
    /// The manager's shutdown and its removal from Objects are run on the main thread through the
    /// scheduler. The path is read from the removed op, not from the key argument.
    /// </summary>
    private void HandleObjectOpRemoving(PropertyId key, OpInfo<OpCreateObjectLive> item)
    {
        Singletons.Scheduler().ExecInMainThreadAsync(() =>
        {
            var id = item.Op.ObjectContextPath;
            if (Objects.TryGetValue(id, out var found))
            {
                found.Shutdown();
                Objects.Remove(id);
            }
        }, "HandleObjectOpRemoving");
    }

    public void Shutdown()
    {
        // The LOD controller may already be destroyed during teardown, so loads are suspended only
        // if it still exists.
        if (!HelperFunctions.NullOrDestroyed(Singletons.LODController()))
            Singletons.LODController().SuspendLoads();
        
        // A null check covers Shutdown being called before Setup ever ran.
        if (visibleObjectOps != null)
        {
            visibleObjectOps.ItemAddedEvent -= HandleObjectOpCreation;
            visibleObjectOps.ItemChangedEvent -= HandleItemChanged;
            visibleObjectOps.ItemRemovedEvent -= HandleObjectOpRemoving;
        }

        foreach (var ob in Objects)
            ob.Value.Shutdown();

        // Clearing happens after the loop, because removing entries while enumerating Objects
        // would throw.
        Objects.Clear();
        Singletons.GlobalDataContainer().Get<VisibleObjectsData>().ClearObjects();
        Singletons.GlobalDataContainer().Get<RoomLoadingData>().ClearAllLoads();
    }

    /// <summary>
    /// The number comes from active create ops of the same kind. For example, with two whiteboards
    /// and the name "Board", curNum is 2 and the result is "Board 3". With none and includeOne
    /// false, the result is "Board"; with none and includeOne true, it is "Board 1".
    /// </summary>
    public string GetIncrementalNameFor(ContentTypeLive objectType, string name, bool includeOne)
    {
        var curNum = GetNumOfType(objectType);
        if (curNum == 0 && !includeOne)
            return name;
            
        return $"{name} {curNum + 1}";
    }

    /// <summary>
    /// The count is by name prefix over session objects. For example, with objects "Note" and "Note
    /// 2", curNum is 2 and the result is "Note 3".
    /// </summary>
    public string GetIncrementalNameFor(string name, bool includeOne)
    {
        var curNum = GetNumWithNameOrPrefixedWithName(name);
        if (curNum == 0 && !includeOne)
            return name;
            
        return $"{name} {curNum + 1}";
    }

    /// <summary>
    /// Null or destroyed objects are skipped. Because StartsWith is a prefix match, "Notebook" also
    /// counts toward "Note".
    /// </summary>
    public int GetNumWithNameOrPrefixedWithName(string name)
    {
        var count = 0;
        foreach (var kvp in Singletons.SessionObjectTracker().AllSessionObjects())
        {
            if (!HelperFunctions.NullOrDestroyed(kvp.Value.obj) && kvp.Value.obj.name.StartsWith(name))
                count++;
        }
        return count;
    }

    /// <summary>
    /// The five board types match on runtime class alone. ContentTypeId matches only when the
    /// ContentId values are equal, and a type in none of these branches counts zero. This walks ops
    /// rather than Objects, so dotted or not-yet-built entries are counted too.
    /// </summary>
    public int GetNumOfType(ContentTypeLive objectType)
    {
        if (visibleObjectOps == null)
            return 0;
        
        //null type useless
        if (objectType == null)
            return 0;
            
        var count = 0;
        foreach (var op in visibleObjectOps.Values)
        {
            if ((objectType is ContentTypeWhiteboard && op.Op.ObjectType is ContentTypeWhiteboard) ||
                (objectType is ContentTypeStreamboard && op.Op.ObjectType is ContentTypeStreamboard) ||
                (objectType is ContentTypeUsersboard && op.Op.ObjectType is ContentTypeUsersboard) ||
                (objectType is ContentTypeTextboard && op.Op.ObjectType is ContentTypeTextboard) ||
                (objectType is ContentTypeProgress && op.Op.ObjectType is ContentTypeProgress))
                count++;
            else if (objectType is ContentTypeId idType && op.Op.ObjectType is ContentTypeId opIdType &&
                     idType.ContentId.Equals(opIdType.ContentId))
                count++;
        }
        return count;
    }

    /// <summary>
    /// Only ops that already have a manager in Objects contribute their RootObject; dotted or
    /// not-yet-built entries are left out.
    /// </summary>
    public List<GameObject> GetAllOfTypeGameobjects(Predicate<ContentTypeLive> ofType)
    {
        if (visibleObjectOps == null)
            return new List<GameObject>();

        var ret = new List<GameObject>();
        foreach (var op in visibleObjectOps.Values)
        {
            if (ofType(op.Op.ObjectType))
            {
                var id = op.Op.ObjectContextPath;
                if (Objects.ContainsKey(id))
                {
                    var ob = Objects[id];
                    if (ob != null)
                        ret.Add(ob.RootObject);
                }
            }
        }
        
        return ret;
    }

    /// <summary>
    /// Only ContentTypeAsset is checked here. The first match in dictionary enumeration order is
    /// returned, and null means no match.
    /// </summary>
    public PropertyId SearchForAssetWithContentId(string contentId)
    {
        foreach (var ob in Objects)
        {
            if (ob.Value.CreationCommand.Op.ObjectType is ContentTypeAsset contentAsset 
                && contentAsset.ContentId.Equals(contentId))
                return ob.Key;
        }
        return null;
    }
    
    /// <summary>
    /// This collects every key whose type is an asset or a content-id type with an equal ContentId.
    /// An empty list means no match.
    /// </summary>
    public List<PropertyId> SearchForAssetsWithContentId(string contentId)
    {
        var retObjects = new List<PropertyId>();
        foreach (var ob in Objects)
        {
            var createCommand = ob.Value.CreationCommand.Op;
            if (createCommand.ObjectType is ContentTypeAsset contentAsset 
                && contentAsset.ContentId.Equals(contentId))
                retObjects.Add(ob.Key);
            
            if (createCommand.ObjectType is ContentTypeId contentId2 && contentId2.ContentId.Equals(contentId))
                retObjects.Add(ob.Key);
        }

        return retObjects;
    }

    /// <summary>
    /// The exact path is tried first and then the id given by Pop(), so an id one step below a
    /// built object resolves to that object's op. A null or empty id yields null.
    /// </summary>
    public OpInfo<OpCreateObjectLive> GetCreateOpInfoOfId(PropertyId id)
    {
        if (id == null || id.IsEmpty)
            return null;
        
        if (Objects.TryGetValue(id, out var foundState))
            return foundState.CreationCommand;

        if (Objects.TryGetValue(id.Pop(), out var parentState))
            return parentState.CreationCommand;
        
        return null;
    }

    /// <summary>
    /// This uses the same two-step lookup as GetCreateOpInfoOfId, but returns only the op.
    /// </summary>
    public OpCreateObjectLive GetCreateCommandOfId(PropertyId id)
    {
        if (id == null || id.IsEmpty)
            return null;

        if (Objects.TryGetValue(id, out var foundState))
            return foundState.CreationCommand.Op;

        if (Objects.TryGetValue(id.Pop(), out var parentState))
            return parentState.CreationCommand.Op;

        return null;
    }

    /// <summary>
    /// This uses the same two-step lookup, but returns the op's time.
    /// </summary>
    public LiveTime GetCreateTimeOfId(PropertyId id)
    {
        if (id == null || id.IsEmpty)
            return null;

        if (Objects.TryGetValue(id, out var foundState))
            return foundState.CreationCommand.Time;

        if (Objects.TryGetValue(id.Pop(), out var parentState))
            return parentState.CreationCommand.Time;

        return null;
    }
}
