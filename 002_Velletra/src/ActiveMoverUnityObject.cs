/*
 * Moves a scene GameObject directly during an interactive edit. Construction snapshots the
 * object's world position, Euler rotation and local scale, and adds the object to the locked set.
 * Each UpdateBy applies a manipulation to the edit pose and writes the resulting assigned pose to
 * the transform. Commit keeps the pose and Cancel restores the snapshot, and both remove the lock.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class ActiveMoverUnityObject : IActiveMover
{
    private readonly GameObject target;
    private TransformData currentEditPos;
    private TransformData currentAssignPos;
    private readonly TransformData startPos;

    public TransformData GetCurrentPosition() { return currentAssignPos; }

    public ActiveMoverUnityObject(GameObject target, TransformData initialEditPosition)
    {
        this.target = target;
        currentEditPos = new TransformData(target.transform.position, target.transform.eulerAngles, target.transform.localScale);
        currentAssignPos = currentEditPos;
        startPos = currentEditPos.Clone();
        ObjectPickupLocker.LockedLocalObjects.Add(target);
    }

    public bool UpdateBy(TransformManipulation manip)
    {
        if (HelperFunctions.NullOrDestroyed(target)) { return false; }

        // The manipulation receives a copy, so the stored edit pose changes only through the
        // assignment below. The edit pose accumulates the steps, while the assigned pose is what
        // the object shows and what GetCurrentPosition reports.
        manip.ApplyTo(currentEditPos.Clone(), out var newEditPos, out var newAssignedPos);
        currentEditPos = newEditPos;

        currentAssignPos = newAssignedPos;

        target.transform.position = newAssignedPos.Pos;
        target.transform.eulerAngles = newAssignedPos.Rot;
        target.transform.localScale = newAssignedPos.Scl;
        return true;
    }

    public void Commit() { ObjectPickupLocker.LockedLocalObjects.Remove(target); }

    /// <summary>
    /// Restores the starting pose read when the move began.
    /// </summary>
    public void Cancel()
    {
        target.transform.position = startPos.Pos;
        target.transform.eulerAngles = startPos.Rot;
        target.transform.localScale = startPos.Scl;
        ObjectPickupLocker.LockedLocalObjects.Remove(target);
    }
}
