/*
 * Clones a material by creating a new blank material object under a fresh id in the assets
 * container, copying the source container's property nodes onto it and giving it the source name
 * with " (Copy)" appended. The create op, the copied property ops and the name op share one batch
 * and are posted in that order. The new id is returned as soon as the ops are posted.
 */
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using static Velletra.Comm.Comm.LiveTypes.Operation.Types;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using System.Linq;
using UnityEngine;

public static class CloneMaterialExecutor
{
    public static PropertyId CloneMaterial(PropertySetManager container, string batch)
    {
        PropertyId propId = PropertyDefs.AssetsContainer.Push(
        Singletons.SessionController().GetConn().CreateNewUniqueObjectId());

        var op = new OpCreateObjectLive(null, propId, Singletons.NotifyController().Notify.LocalUserId.Value, new ContentTypeBlankMaterial())
        {
            ExecBatch = batch,
            ExecMode = OperationExecutionModeEnum.Transient,
        };

        // A null name falls back to "Material"; for example, "Brick" becomes "Brick (Copy)" and a
        // null name becomes "Material (Copy)".
        string orgName = container.GetStringProperty("name").Current.Value.Value ?? "Material";
        var nameOp = PropertyOperationHelpers.BuildStringPropertyOp(propId.Push("name"), new StringPropertyValue()
        {
            Constant = orgName + " (Copy)"
        }, WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);

        nameOp.ExecBatch = batch;
        nameOp.ExecMode = OperationExecutionModeEnum.Transient;

        // Builds the ops that copy the source container's property nodes onto the new id, tagged
        // with the same batch.
        var contOps = DuplicateObjectExecutor.GetPropertyNodeOps(container.AbsoluteId, propId, container, propId, batch, false, true);
        var contOpsList = contOps.ToList();

        // The create op goes first so the object exists before any property op targets it, and the
        // name op is posted after all the copied properties.
        contOpsList.Insert(0, op);
        contOpsList.Add(nameOp);

        foreach (var o in contOpsList)
        {
            Singletons.SessionController().PostOperation(o);
        }
        return propId;
    }
}
