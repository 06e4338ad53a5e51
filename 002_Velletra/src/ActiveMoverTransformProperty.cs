/*
 * Moves one transform property through a live operation while the user drags it. The constructor
 * reads the property's current SRT value and resolves an optional parent link. It converts the
 * starting value into world space when the parent object is present in the scene, opens a
 * transient property-update operation that still carries the unchanged value, and claims the
 * owning object for the local user. UpdateBy applies each manipulation in world space, converts
 * the result back into the parent's local space and reposts the operation only when the SRT
 * changed. Commit or Cancel closes the operation and drops the claim; after that, UpdateBy returns
 * false.
 */
using System.Linq;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.EngineConnector;
using UnityEngine;

public class ActiveMoverTransformProperty : IActiveMover
{
    public ActiveMoverTransformProperty(PropertyId pid, PropertyId parentLinkId, TransformData initialEditPosition, string batch = null)
    {
        this.batch = batch;
        this.pid = pid;
        initialEditManipPosition = initialEditPosition;
        
        // A null or empty link value leaves parentTransformNode null, so every later parent lookup
        // finds nothing and world and local values coincide; a relative link is resolved against
        // pid.Pop().
        var parentMove = Singletons.SessionController().PropertiesSystem.SearchForLinkValueSimple(parentLinkId);
        if (!(parentMove?.Current?.Value?.Value?.IsEmpty??true))
        { parentTransformNode = parentMove.Current.Value.Value.IsAbsolute ? parentMove.Current.Value.Value : PropertyId.Resolve(pid.Pop(), parentMove.Current.Value.Value); }
        
        var transVal = Singletons.SessionController().PropertiesSystem.SearchForTransformValue(pid);
        // Construction cannot proceed without a resolved transform value for pid.
        var complete = transVal.Value.ValueOrThrow();

        initialPropValue = complete.startData ?? new TransformDataSRT();
        // relSRT is the property's value relative to its parent and is reused below both for the
        // manipulation data and for the opening operation.
        var relSRT = complete.CompleteToSrt();
        initialPropValueAsManipData = new TransformData(relSRT.translation.ToVec3(), relSRT.euler.ToVec3(), relSRT.scale.ToVec3());

        // Convert to world linkage data if we have a parent in scene
        var parent = Singletons.SessionObjectTracker().FindGameObjectWithId(parentTransformNode);
        // When the parent object is not in the scene, the local value is used as the world value.
        if (parent != null)
        {
            // lossyScale is the parent's world scale, so the conversion accounts for scaling
            // inherited from further up the hierarchy.
            var worldToLocal = new TransformData(parent.transform.position, parent.transform.eulerAngles, parent.transform.lossyScale);
            initialPropValueWorldAsManipData = TransformCalculationHelpers.Instance.TranslateLocalToWorldSpace(worldToLocal, initialPropValueAsManipData);
        }
        else { initialPropValueWorldAsManipData = initialPropValueAsManipData; }
        
        // Edit and assignment values start equal; manipulations may later make them diverge.
        currentEditValueWorld = initialPropValueWorldAsManipData;
        currentAssignValueWorld = initialPropValueWorldAsManipData;
        
        // The opening operation sets the property to its current value, so creating it does not
        // move the object.
        var transformSet = PropertyOperationHelpers.BuildTransformSet(relSRT.translation.ToPb(), relSRT.euler.ToPb(), relSRT.scale.ToPb());

        var moveOpData = PropertyOperationHelpers.BuildTransformPropertyOp(pid, transformSet);

        // With a batch id, the operation runs transient-batched under that id; MovementMode hands
        // one id to all movers of a selection.
        if (batch != null)
        {
            moveOpData.ExecBatch = batch;
            moveOpData.ExecMode = Operation.Types.OperationExecutionModeEnum.OperationExecTransientBatched;
        }
        
        moveOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(moveOpData);
        // The owner id pid.Pop() is added only once and only when the claimed-objects chain is not
        // null.
        if (Singletons.SessionController().UsersController?.LocalUser?.Value?.User?.ClaimedObjects != null && !Singletons.SessionController().UsersController.LocalUser.Value.User.ClaimedObjects.Contains(pid.Pop()))
        { Singletons.SessionController().UsersController.LocalUser.Value.User.ClaimedObjects.Add(pid.Pop()); }
    }

    private MovementStrategyInputState inputState = new MovementStrategyInputState();
    
    public TransformData GetCurrentPosition() { return currentAssignValueWorld; }

    /// <summary>
    /// Setting moveOp to null makes later UpdateBy calls return false and repeated Cancel or Commit
    /// calls skip the operation.
    /// </summary>
    public void Cancel()
    {
        moveOp?.Cancel();
        moveOp = null;
        if (Singletons.SessionController().UsersController?.LocalUser?.Value?.User?.ClaimedObjects != null && Singletons.SessionController().UsersController.LocalUser.Value.User.ClaimedObjects.Contains(pid.Pop()))
        { Singletons.SessionController().UsersController.LocalUser.Value.User.ClaimedObjects.Remove(pid.Pop()); }
    }

    public void Commit()
    {
        moveOp?.PostAndComplete();
        moveOp = null;
        if (Singletons.SessionController().UsersController?.LocalUser?.Value?.User?.ClaimedObjects != null && Singletons.SessionController().UsersController.LocalUser.Value.User.ClaimedObjects.Contains(pid.Pop()))
        { Singletons.SessionController().UsersController.LocalUser.Value.User.ClaimedObjects.Remove(pid.Pop()); }
    }

    /// <summary>
    /// Returns false only after Commit or Cancel, which tells MovementMode to leave the mode; a
    /// null manipulation is a successful no-op.
    /// </summary>
    public bool UpdateBy(TransformManipulation manip)
    {
        if (moveOp == null) { return false; }

        if (manip == null) { return true; }
        // The manipulation works on a copy; the edit result feeds the next update, while the
        // assignment result is what gets sent.
        manip.ApplyTo(currentEditValueWorld.Clone(), out var newEdit, out var newAssignment);
        currentEditValueWorld = newEdit;
        currentAssignValueWorld = newAssignment;
        var relAssignment = currentAssignValueWorld;

        // Convert to local linkage data if we have a parent in scene
        var parent = Singletons.SessionObjectTracker().FindGameObjectWithId(parentTransformNode);
        if (parent != null)
        {
            var worldToLocal = new TransformData(parent.transform.position, parent.transform.eulerAngles, parent.transform.lossyScale);
            relAssignment = TransformCalculationHelpers.Instance.TranslateWorldToLocalSpace(worldToLocal, currentAssignValueWorld);
        }
        
        // Position and scale are padded with w = 1 and the Euler rotation with w = 0.
        var transformSetPb = new TransformSet
        {
            Srt = new TransformSetSRT
            {
                TransformPos = new VectorPropertyValue
                {
                    Constant = relAssignment.Pos.ToFloat3().ToFloat4(1).ToPb()
                },
                RotationEuler = new VectorPropertyValue
                {
                    Constant = relAssignment.Rot.ToFloat3().ToFloat4(0).ToPb()
                },
                Scale = new VectorPropertyValue
                {
                    Constant = relAssignment.Scl.ToFloat3().ToFloat4(1).ToPb()
                }
            }
        };

        // When the new SRT equals the operation's current assignment, nothing is reposted and the
        // update still counts as successful.
        if (transformSetPb.Srt.Equals((moveOp.OpData.Assignment as TransformPropertyAssignmentLive).SetGeneratorPb.Srt))
        { return true; }
        
        var moveOpData = PropertyOperationHelpers.BuildTransformPropertyOp(pid, transformSetPb);

        if (batch != null)
        {
            moveOpData.ExecBatch = batch;
            moveOpData.ExecMode = Operation.Types.OperationExecutionModeEnum.OperationExecTransientBatched;
        }
        
        // The whole operation data is replaced, batch settings included, before it is posted again
        // as transient.
        moveOp.OpData = moveOpData;
        moveOp.PostAsTransient();
        return true;
    }
    
    /// <summary>
    /// Null once the move has been committed or cancelled.
    /// </summary>
    private LiveOpHandler<OpPropertyUpdateLive> moveOp;
    private string batch;
    private PropertyId pid;
    
    private ITransformData initialPropValue;
    private TransformData initialPropValueAsManipData;
    private TransformData initialPropValueWorldAsManipData;
    private TransformData currentEditValueWorld;
    private TransformData currentAssignValueWorld;
    /// <summary>
    /// Null when the property has no parent link.
    /// </summary>
    private PropertyId parentTransformNode;

    private TransformData initialEditManipPosition;
}
