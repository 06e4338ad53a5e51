/*
 * Static methods that turn user commands on session objects into live operations posted through
 * the session controller. Most of them resolve a PropertyId to its game object with the session
 * object tracker and read the current state: visibility, transform, PDF page or annotation board
 * state. From that state they build a property update, move, line or removal op. Removals are
 * posted as an OpRemoveOpsLive of the Undo type, listing op ids collected from the live journal.
 * GetNextScale and its helpers compute the 1-2-3-5 scale ladder that ScaleObjectModel steps along.
 */
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using static Velletra.Comm.Comm.LiveTypes.Operation.Types;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.PropertyImplementations;
using Velletra.UI.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Color = UnityEngine.Color;
using Int2 = Velletra.Base.Math.Int2;

using Object = UnityEngine.Object;

public  class ObjectActions
{
    /// <summary>
    /// Selects how GetNextScale moves a scale: one step up or down the ladder, or back to 1.
    /// </summary>
    public enum ScaleDirection { up, down, normalize }

    public static void ToggleBoardFrame(PropertyId affectedObject)
    {
        if (affectedObject == null) { return; }
        
        // Whatever part id is passed in, the target is always the root object's "frame" child.
        affectedObject = affectedObject.ToRootId().Push("frame");

        var vis = affectedObject.IsVisible();

        // The toggle reads the current visibility and posts its inverse, so two calls restore the
        // original state.
        var newBoolean = !vis.Value;
        SetObjectPartVis(affectedObject, newBoolean);
    }

    public static void UnhideAll(PropertyId affectedObject)
    {
        // The search starts at the root, so every part of the object is covered, not just the part
        // that was passed in.
        var go = Singletons.SessionObjectTracker().FindGameObjectWithId(affectedObject.ToRootId());

        var opBatch = new List<OpPropertyUpdateLive>();

        // Passing true includes inactive children, which hidden parts may be.
        var comps = go.GetComponentsInChildren<CommonObjectProperties>(true);

        foreach (var props in comps)
        {
            // Only parts that are currently hidden get an op; if nothing is hidden, an empty batch
            // is formed and nothing is posted.
            if (!props.Vis.Value.Value)
            {
                var updateOp = PropertyOperationHelpers.BuildBoolPropertyOp(Singletons.SessionObjectTracker().FindIdWithGameObject(props.gameObject).Push("vis"), new BooleanPropertyValue() { Constant = true });
                opBatch.Add(updateOp);
            }
        }

        var opArr = opBatch.ToArray();
        // The batch is formed over every collected op before any of them is posted.
        OpLive.BatchOps(opArr);
        foreach (var op in opBatch)
            Singletons.SessionController().PostOperation(op);
    }

    public static void SetObjectPartVis(PropertyId affectedObject, bool newState)
    {
        var updateOp = PropertyOperationHelpers.BuildBoolPropertyOp(affectedObject.Push("vis"), new BooleanPropertyValue() { Constant = newState });
        Singletons.SessionController().PostOperation(updateOp);
    }

    public static OpLive GetAudioClipOp(PropertyId id, string clip)
    {
        return PropertyOperationHelpers.BuildStringPropertyOp(id.Push("audioClip"), new StringPropertyValue() { Constant = clip });
    }

    public static void SetPdfState(PropertyId id, int pageChange)
    {
        // The new page is relative to the PDFController's current page. For example, page 3 with
        // pageChange -1 posts 2; no clamping is done here.
        var currPdfPage = Singletons.SessionObjectTracker().FindGameObjectWithId(id.ToRootId()).GetComponentInChildren<PDFController>(true).CurrentPage.Value;

        var updateOp = PropertyOperationHelpers.BuildScalarPropertyOp(id.Push("page"), new ScalarPropertyValue() { Constant = (float)(currPdfPage + pageChange) });
        Singletons.SessionController().PostOperation(updateOp);
    }

    public static void SetStreamBoardOwner(PropertyId id, string newOwnerId)
    {
        var updateOp = PropertyOperationHelpers.BuildStringPropertyOp(id.Push("streamState"), new StringPropertyValue() { Constant = newOwnerId });
        Singletons.SessionController().PostOperation(updateOp);
    }

    public static void RotateObjectButton(PropertyId affectedObject, Vector3 axis)
    {
        if (affectedObject == null) { return; }

        // When this metadata flag is set, the object keeps its current position instead of being
        // recentred.
        var hasOffsetDisableFlag = affectedObject.MetadataFlagExists(HoloMetadataHelperFunctions.ImportOffsetDisabled);

        var trans = Singletons.SessionObjectTracker().FindGameObjectWithId(affectedObject.ImportTransform()).transform;

        var oldRot = trans.localEulerAngles;
        var oldPos = trans.localPosition;
        // The real transform is rotated by -90 degrees about the world axis only long enough to
        // read the resulting local angles and bounds. Both are restored before the op is built, so
        // the scene changes only through the posted move op.
        trans.Rotate(axis, -90f, Space.World);
        var newRot = trans.localEulerAngles;

        // Zeroing the position makes the measured bounds relative to the parent origin.
        trans.localPosition = Vector3.zero;
        var newBounds = Velletra.EngineConnector.HelperFunctions.GetRelativeHierarchyBounds(trans.gameObject);
        trans.localEulerAngles = oldRot;
        trans.localPosition = oldPos;

        // Negating the bounds centre moves the rotated content so that it is centred on the parent
        // origin.
        var newPos = new Vector3(
            -newBounds.GetCenter().X,
            -newBounds.GetCenter().Y,
            -newBounds.GetCenter().Z);

        Singletons.SessionController().PostOperation(OpBuilders.BuildMoveOp(affectedObject.ImportTransform(), !hasOffsetDisableFlag ? newPos : trans.localPosition, newRot, trans.localScale, 0f), null);
    }

    public static void ScaleObjectToUnits(PropertyId affectedObject, ScaleUnits units)
    {
        if (affectedObject == null) { return; }

        var trans = Singletons.SessionObjectTracker().FindGameObjectWithId(affectedObject.ImportTransform()).transform;

        // The new uniform scale is the inverse of the unit's units per meter. For example, 100
        // units per meter gives 0.01.
        var newScale = new Vector3(1, 1, 1) / UnitConversion.UnitsPerMeter(units);

        // Position is multiplied by the ratio of the new to the old x scale so the object stays in
        // proportion. For example, an old scale of 1 and a new one of 0.01 shrink the position a
        // hundredfold.
        Singletons.SessionController().PostOperation(OpBuilders.BuildMoveOp(affectedObject.ImportTransform(), trans.localPosition * (newScale.x / trans.localScale.x), trans.localEulerAngles, newScale, 0f), null);
    }

    public static void ScaleObjectModel(PropertyId affectedObject, ScaleDirection scaleDirection)
    {
        if (affectedObject == null) { return; }

        // Unlike the two methods above, this one uses the id as given rather than its import
        // transform.
        var affectedObjectTransform = Singletons.SessionObjectTracker().FindGameObjectWithId(affectedObject).transform;
        // Only the x component is read, and the result is applied uniformly to all three axes.
        var scale = GetNextScale(affectedObjectTransform.localScale.x, scaleDirection);

        Singletons.SessionController().PostOperation(
            OpBuilders.BuildMoveOp(affectedObject, affectedObjectTransform.localPosition, affectedObjectTransform.localEulerAngles, new Vector3(scale, scale, scale), 0f),
            null
        );
    }

    /// <summary>
    /// Splits the scale into a power of ten and a value in [1, 10), steps that value along the
    /// 1-2-3-5 ladder, then multiplies back. For example, 0.25 splits into 0.1 and 2.5, which goes
    /// up to 3 × 0.1 = 0.3 or down to 2 × 0.1 = 0.2.
    /// </summary>
    public static float GetNextScale(float currScale, ScaleDirection currDirection)
    {
        // A non-finite or near-zero scale cannot be split into a power of ten, so it resets to 1.
        if ((float.IsInfinity(currScale) ||
        float.IsNaN(currScale)))
        {
            return 1f;
        }

        if (Mathf.Approximately(currScale, 0))
        {
            return 1f;
        }

        var output = DetermineCurrScaleMultiple(currScale);
        float currScaleMultiple = output.Key;
        float currScaleCompare = output.Value;

        if (currDirection == ScaleDirection.up)
        { return GetNextScaleUp(currScaleCompare) * currScaleMultiple;}
        else if (currDirection == ScaleDirection.down)
        {
            return GetNextScaleDown(currScaleCompare) * currScaleMultiple;
        }
        else if (currDirection == ScaleDirection.normalize)
        {
            return 1;
        }

        // Reached only for an enum value outside the three declared ones, which leaves the scale
        // unchanged.
        return currScale;
    }

    /// <summary>
    /// Returns the power-of-ten multiple as Key and the normalised value as Value. For example, 250
    /// gives multiple 100 and value 2.5.
    /// </summary>
    static KeyValuePair<float, float> DetermineCurrScaleMultiple(float currScale)
    {
        // The attempt count is shared by both loops, so at most 30 divisions and multiplications
        // run in total before the loops stop.
        int maxAttempts = 30;
        float multipleScaleValue = 1f;

        while (currScale >= 10f)
        {
            if (maxAttempts-- > 0)
            {
                multipleScaleValue = multipleScaleValue * 10f;
                currScale = currScale / 10;
            }
            else
                break;
        }

        while (currScale.LessThan(1f))
        {
            if (maxAttempts-- > 0)
            {
                multipleScaleValue = multipleScaleValue / 10f;
                currScale = currScale * 10;
            }
            else
                break;
        }

        return new KeyValuePair<float, float>(multipleScaleValue, currScale);
    }

    /// <summary>
    /// A value in the top band [5, 10) steps to 10, which becomes the next decade once the caller
    /// multiplies back. For example, 7 becomes 10.
    /// </summary>
    static float GetNextScaleUp(float scaleValue)
    {
        if (scaleValue.LessThan(1f)) { return 1f; }
        else if (scaleValue.LessThan(2f)) { return 2f; }
        else if (scaleValue.LessThan(3f)) { return 3f; }
        else if (scaleValue.LessThan(5f)) { return 5f; }
        else return 10f;
    }

    /// <summary>
    /// Steps to the next lower rung. A value at or below 1 drops to 0.5, which halves the decade.
    /// For example, 2.5 becomes 2.
    /// </summary>
    static float GetNextScaleDown(float scaleValue)
    {
        if (scaleValue.GreaterThan(5f)) { return 5f; }
        if (scaleValue.GreaterThan(3f)) { return 3f; }
        else if (scaleValue.GreaterThan(2f)) { return 2f; }
        else if (scaleValue.GreaterThan(1f)) { return 1f; }
        else return .5f;
    }

    public static void CoverBoardAnnotations(PropertyId affectedObject)
    {
        if (affectedObject == null) { return; }

        // Every journal object under the root is considered, but only those with a tracked game
        // object holding an AnnotationSurfaceController get a line.
        var journalObjects = Singletons.SessionController().LiveJournal.GetAllJournalObjectsUnderRoot(affectedObject);

        foreach (var journalObject in journalObjects)
        {
            AnnotationSurfaceController foundAnno = null;
            if (Singletons.SessionObjectTracker().FindGameObjectWithId(journalObject.Id) != null)
                foundAnno = Singletons.SessionObjectTracker().FindGameObjectWithId(journalObject.Id).GetComponentInChildren<AnnotationSurfaceController>();

            if (foundAnno == null) { continue; }

            // Each line gets a fresh unique id under the annotation container and is drawn on the
            // surface's current board state. Its color has all four components zero.
            var newOp = new OpLine2dLive(journalObject.Id,
                PropertyDefs.AnnotationContainer.Push(Singletons.SessionController().conn.CreateNewUniqueObjectId()),
                foundAnno.CurrentBoardState.Value,
                new Color4F(0, 0, 0, 0),
                2048)
            {
                // The two points lie at y 0.5, running from x 0 to the board's ratio, so the line
                // spans the board's width.
                Points = new System.Collections.Generic.List<Float2>()
                {
                    new Float2(0, .5f),
                    new Float2(foundAnno.BoardRatio.Value, .5f),
                }
            };
            Singletons.SessionController().PostOperation(newOp);
        }
    }

    public static void ClearVisibleAnnotationOps(PropertyId affectedObject)
    {
        if (affectedObject == null) { return; }

        var opsToRemove = new List<string>();

        // Every transform in the hierarchy, including inactive ones, is visited; transforms
        // without a tracked id are skipped.
        var comps = Singletons.SessionObjectTracker().FindGameObjectWithId(affectedObject).GetComponentsInChildren<Transform>(true);
        foreach (var i in comps)
        {
            var id = Singletons.SessionObjectTracker().FindIdWithGameObject(i.gameObject);
            if (id == null)
                continue;

            var jrnlObj = Singletons.SessionController().LiveJournal.GetMyJournalObject(id);

            // The board state comes from the first AnnotationSurfaceController under this
            // transform. If none exists, 2D annotations here are not removed.
            var boardState = i.GetComponentInChildren<AnnotationSurfaceController>()?.CurrentBoardState?.Value;
            foreach (var l in jrnlObj.LiveOps.Values)
            {
                // A visible 2D annotation is removed only when it shows on the current board
                // state.
                if (l.Visible.Value && l.Op is OpCreate2dAnnotationLive && boardState != null && Annotation2dVisualizer.VisibleOnBoardState((l.Op as OpCreate2dAnnotationLive).BoardState, boardState))
                    opsToRemove.Add(l.Id);

                // A visible 3D annotation is removed regardless of board state.
                if (l.Visible.Value && l.Op is OpCreate3dAnnotationLive)
                    opsToRemove.Add(l.Id);

            }
        }

        // All matches go out as a single removal op, and only when at least one was found.
        if (opsToRemove.Count > 0)
            Singletons.SessionController().PostOperation(new OpRemoveOpsLive(Velletra.Comm.Comm.LocalTypes.OpRemoveOpsLive.RemovalTypes.Undo) { OpsToRemove = opsToRemove });
    }

    public static void ClearAllAnnotationOps(PropertyId affectedObject)
    {
        if (affectedObject == null) { return; }

        var opsToRemove = new List<string>();

        var journalObjects = Singletons.SessionController().LiveJournal.GetAllJournalObjectsUnderRoot(affectedObject);
        foreach (var journalObject in journalObjects)
        {
            foreach (var l in journalObject.LiveOps.Values)
            {
                // The match is on the op type alone, so every visible op that is an
                // OpCreateNewThingLive under the root is removed.
                if (l.Visible.Value && l.Op is OpCreateNewThingLive)
                    opsToRemove.Add(l.Id);
            }
        }

        if (opsToRemove.Count > 0)
            Singletons.SessionController().PostOperation(new OpRemoveOpsLive(Velletra.Comm.Comm.LocalTypes.OpRemoveOpsLive.RemovalTypes.Undo) { OpsToRemove = opsToRemove });
    }

    public static void ClearAllMoveOps(PropertyId affectedObject)
    {
        // The removal, when there is one, is posted inside BuildClearAllMoveOpsOp; the returned
        // value only decides whether this method posts as well.
        var op = BuildClearAllMoveOpsOp(affectedObject);
        if (op != null)
            Singletons.SessionController().PostOperation(op);
    }

    public static OpRemoveOpsLive BuildClearAllMoveOpsOp(PropertyId affectedObject)
    {
        if (affectedObject == null) { return null; }

        var opsToRemove = new List<string>();
        var propIdsToClear = new List<PropertyId>();

        var go = Singletons.SessionObjectTracker().FindGameObjectWithId(affectedObject);

        // The root's "holoRoot" is always a candidate, alongside every tracked transform and
        // animation playback component below.
        propIdsToClear.Add(affectedObject.ToRootId().Push("holoRoot"));

        var positionTrackers = go.GetComponentsInChildren<Transform>(true);
        foreach (var trans in positionTrackers)
        {
            var propId = Singletons.SessionObjectTracker().FindIdWithGameObject(trans.gameObject);
            if (propId != null)
                propIdsToClear.Add(propId);
        }

        var animPbProps = go.GetComponentsInChildren<AnimationClipPlaybackProperties>(true);
        foreach (var animPbProp in animPbProps)
            propIdsToClear.Add(affectedObject.ToRootId().Push(animPbProp.AnimComponentId));

        foreach (var propId in propIdsToClear)
        {
            var journalObj = Singletons.SessionController().LiveJournal.GetMyJournalObject(propId);

            var propsSystem = Singletons.SessionController().PropertiesSystem;

            var objSearch = propsSystem.SearchForContainer(propId);

            // Containers with a root-object or import-transform context are skipped, so their move
            // and playback ops survive.
            if ((!objSearch.HasContextOfType<RootObjectPropertyContainerContext>()) &&
                (!objSearch.HasContextOfType<ImportTransformPropertyContainerContext>()))
            {
                // Live binding entries for both the object's "playbackTime" and its "transform"
                // are collected, each looked up with the "-" argument.
                var opsBindings = Singletons.SessionController().LiveJournal.PropertiesBinding.FindLiveEntriesFor(propId.Push("playbackTime"),
                    "-").Concat(Singletons.SessionController().LiveJournal.PropertiesBinding.FindLiveEntriesFor(propId.Push("transform"),
                    "-"));

                opsToRemove.AddRange(opsBindings.Select(o => o.Id));
            }
        }

        if (opsToRemove.Count > 0)
        {
            Singletons.SessionController().PostOperation(new OpRemoveOpsLive(Velletra.Comm.Comm.LocalTypes.OpRemoveOpsLive.RemovalTypes.Undo) { OpsToRemove = opsToRemove });
        }

        // Every path returns null.
        return null;
    }

    public static void RequestDelete(IContextAccessor context, PropertyId id, string batch = null, Action onConfirm = null)
    {
        // The prompt names the object. Nothing happens on "No", and onConfirm runs only after
        // "Yes".
        DialogHelper.Create.YesOrNo(context, "yesno", "", $"Remove \"{id.GetDynamicObjectName().Value}\"?", "Yes", "No",
            () =>
            {
                // The setting is checked when "Yes" is pressed, not when the dialog opens, so a
                // change made while the dialog is open still applies.
                if (!UserSettings.Instance.CanDeleteObjects.Value)
                {
                    Debug.LogWarning("DeleteSessionObjectAction denied due to the global CanDeleteObjects setting.");
                    return;
                }

                if (onConfirm != null)
                    onConfirm();

                ConfirmDelete(id, batch);
            },
            null);
    }

    public static void ConfirmDelete(PropertyId affectedObject, string batch = null)
    {
        if (affectedObject == null) { return; }

        // Deleting an object means removing the op that created it, found through the tracker.
        var idx = Singletons.SessionObjectTracker().FindOpIdWithObjectId(affectedObject);
        var opsToRemove = new List<string>() { idx.Id };
        var removeOp = new OpRemoveOpsLive(Velletra.Comm.Comm.LocalTypes.OpRemoveOpsLive.RemovalTypes.Undo) { OpsToRemove = opsToRemove };

        // ExecBatch is always assigned, even when it is null; Safe mode is used only with a
        // non-empty batch.
        removeOp.ExecBatch = batch;
        if (!string.IsNullOrEmpty(batch))
            removeOp.ExecMode = OperationExecutionModeEnum.Safe;

        Singletons.SessionController().PostOperation(removeOp);
    }

    public static void ConfirmDeleteMultiple(List<PropertyId> obs, string batch = null)
    {
        var opsToRemove = new List<string>();

        // One removal op lists the creator op of each object. An empty list still gets posted.
        foreach (var i in obs)
        {
            var idx = Singletons.SessionObjectTracker().FindOpIdWithObjectId(i);
            opsToRemove.Add(idx.Id);
        }

        var removeOp = new OpRemoveOpsLive(Velletra.Comm.Comm.LocalTypes.OpRemoveOpsLive.RemovalTypes.Undo) { OpsToRemove = opsToRemove };
        removeOp.ExecBatch = batch;
        if (!string.IsNullOrEmpty(batch))
            removeOp.ExecMode = OperationExecutionModeEnum.Safe;

        Singletons.SessionController().PostOperation(removeOp);
    }

    public static void CancelLocalUpload(PropertyId uploadToCancel)
    {
        // The upload is matched through the context path of its create op.
        var path = ((OpCreateNewThingLive)Singletons.SessionController().CreateObjectController.GetCreateCommandOfId(uploadToCancel)).ObjectContextPath;
        // The loop runs over a list snapshot of the live handlers.
        var list = Singletons.SessionController().RoomSystem.LiveOpsSys.LiveHandlers.ToList();

        foreach (var s in list)
            if (s is LiveOpHandler<OpCreateNewThingLive> op)
            {
                // Every create handler with the same context path is cancelled, which may be more
                // than one.
                if (op.OpData.ObjectContextPath == path)
                    s.Cancel();
            }
    }
}
