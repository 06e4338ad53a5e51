/*
 * Places one or more objects at a given transform without any pointer interaction. Each object
 * gets a create, name and transform operation that are batched together. Non-asset objects are
 * shown as a transient preview while the import runs, and all three operations are completed once
 * the content type is known. DoSplatAt prepares every item concurrently and then places them one
 * at a time in input order.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;
using JournalInterop = Velletra.Comm.Prop.JournalInterop;

public static class SplatterMethod
{
    /// <summary>
    /// Every item must be an object splattable, or an exception is thrown before any work starts.
    /// Every object gets the same position, rotation and scale. The returned ids follow the input
    /// order, and an item whose placement failed yields null.
    /// </summary>
    public static async System.Threading.Tasks.Task<List<string>> DoSplatAt(List<global::ISplattable> splats, Vector3? pos = null, Vector3? rot = null, Vector3? scl = null, bool asAsset = false)
    {
        if (splats.Any(s => !(s is ISplattableObject)))
            throw new System.ApplicationException($"Can only splat one or more Objects using SplatterMethod.DoSplatAt");

        try
        {
            // Preparation runs concurrently for all items. If one throws ErrorInfo, nothing is
            // placed and an empty list is returned.
            await System.Threading.Tasks.Task.WhenAll(splats.Select(s => s.PrepareForSplatting()));
        }
        catch (ErrorInfo e)
        {
            DebugOutput.Error("Cannot Place Object: " + e.Message);
            return new List<string>();
        }

        List<string> res = new List<string>();

        // Each placement is awaited before the next one starts, so imports run one at a time.
        foreach (var s in splats)
        {
            var sObj = s as ISplattableObject;
            if (sObj != null)
            {
                var id = await DoSplatObject(sObj, pos, rot, scl, asAsset);
                res.Add(id);
            }
        }
        
        return res;
    }


    /// <summary>
    /// Returns the new object id, or null after any exception. In that case all three live
    /// operations are cancelled, the splattable is cancelled, and the error is logged unless it was
    /// a cancellation.
    /// </summary>
    public static async System.Threading.Tasks.Task<string> DoSplatObject(ISplattableObject splattable, Vector3? pos = null, Vector3? rot = null, Vector3? scl = null, bool asAsset = false)
    {
        LiveOpHandler<OpCreateObjectLive> liveCreateOp = null;
        LiveOpHandler<OpPropertyUpdateLive> liveTransformOp = null;
        LiveOpHandler<OpPropertyUpdateLive> liveNameOp = null;

        try
        {
            var newId = Singletons.SessionController().GetConn().CreateNewUniqueObjectId();

            // Assets go under the assets container and all other objects under the objects
            // container. Both use the same newly generated id.
            var pid = asAsset
                ? JournalInterop.PropertyDefs.AssetsContainer.Push(newId)
                : JournalInterop.PropertyDefs.ObjectsContainer.Push(newId);

            var createOp = new OpCreateObjectLive
            (
                parentId: null,
                propertyPrefixToCreate: pid,
                userId: Singletons.NotifyController().Notify.LocalUserId.Value,
                contentType: new ContentTypeProgress(new ProgressObject()
                {
                    Mode = ProgressObject.ProgressMode.Indeterminate,
                    Progress = 0f,
                })
            );

            var nameOp = JournalInterop.PropertyOperationHelpers.BuildStringPropertyOp(
                        pid.Push("name"), 
                        new StringPropertyValue() {Constant = splattable.ProcessData.Name.Value ?? ""},
                        WellKnownAssignmentIds.UserInitialized,
                        WellKnownAssignmentIds.UserInitializedPriority);

            var transformOp = JournalInterop.PropertyOperationHelpers.BuildTransformPropertyOp(
                pid.Push("transform"), new TransformSet(),
                WellKnownAssignmentIds.UserInitialized,
                WellKnownAssignmentIds.UserInitializedPriority);
            
            // The create, name and transform operations are batched together so that they belong
            // to one group.
            OpLive.BatchOps(createOp, nameOp, transformOp);
            
            liveCreateOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(createOp);
            liveTransformOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(transformOp);
            liveNameOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(nameOp);

            SplatObjectMode.CalculateConstraints(splattable.ObjectProcessData.EstimatedBounds.Value,
                splattable.ObjectProcessData.EnableScaleToFit.Value, 
                splattable.ObjectProcessData.EnablePlaceOnFloor.Value, out _, out var heightOffset);

            // The height offset is the constraint value plus the object's own offset. With a
            // position of (1,0,2) and a total offset of 0.5, the object is placed at (1,0.5,2).
            heightOffset += splattable.ObjectProcessData.HeightOffset.Value;

            var tsf = transformOp.Assignment as TransformPropertyAssignmentLive;
            // Missing arguments default to the origin, no rotation and a scale of one.
            tsf.SetGeneratorPb = JournalInterop.PropertyOperationHelpers.BuildTransformSet(
                ((pos ?? Vector3.zero).ToFloat3() + Velletra.Base.Math.Float3.YAxis * heightOffset).ToPb(),
                (rot ?? Vector3.zero).ToFloat3().ToPb(),
                (scl ?? Vector3.one).ToFloat3().ToPb()
            );

            // Only non-assets get a transient preview during import. Assets are sent only when
            // they are completed.
            if (!asAsset)
            {
                liveCreateOp.PostAsTransient();
                liveTransformOp.PostAsTransient();
                liveNameOp.PostAsTransient();
            }

            //Await here, since it will edit things like scale operations while doing the import
            ContentTypeLive objectType = await splattable.DoSplatAsync();

            //Then re-calculate these values after
            SplatObjectMode.CalculateConstraints(splattable.ObjectProcessData.EstimatedBounds.Value,
                splattable.ObjectProcessData.EnableScaleToFit.Value, 
                splattable.ObjectProcessData.EnablePlaceOnFloor.Value, out _, out heightOffset);

            // This is computed the same way as before the import, because the import can change
            // the bounds, the fit flags and the name.
            heightOffset += splattable.ObjectProcessData.HeightOffset.Value;

            //And ensure we have the correct info
            (nameOp.Assignment as StringPropertyAssignmentLive).GeneratorPb.Constant = splattable.ProcessData.Name.Value ?? "";
            var tsf2 = transformOp.Assignment as TransformPropertyAssignmentLive;
            tsf2.SetGeneratorPb = JournalInterop.PropertyOperationHelpers.BuildTransformSet(
                ((pos ?? Vector3.zero).ToFloat3() + Velletra.Base.Math.Float3.YAxis * heightOffset).ToPb(),
                (rot ?? Vector3.zero).ToFloat3().ToPb(),
                (scl ?? Vector3.one).ToFloat3().ToPb()
            );

            // After we decide what the actual resulting type is, send it along in the op
            (liveCreateOp.OpData as OpCreateObjectLive).ObjectType = objectType;

            // If something else already finished or cancelled the create operation, none of the
            // three is completed. The new id is still returned.
            if (!liveCreateOp.IsFinishedOrCancelled())
            {
                liveCreateOp.PostAndComplete();
                liveNameOp.PostAndComplete();
                liveTransformOp.PostAndComplete();
                liveCreateOp = null;
            }

            return newId;
        }
        catch (System.Exception e)
        {
            liveCreateOp?.Cancel();
            liveNameOp?.Cancel();
            liveTransformOp?.Cancel();
            liveCreateOp = null;
            splattable.Cancel();
            if (!(e is System.OperationCanceledException))
            {
                DebugOutput.Error($"Failure while initializing new object:\n{e.ToString()}");
            }

            return null;
        }
    }
}
