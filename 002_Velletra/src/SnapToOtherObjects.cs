/*
 * Snaps the moved object onto snap points of whatever other object the pointer is over.
 * OverridesMovement raycasts the pointer and, on a usable hit, stores the hit and the target's
 * SnapPointsTracker. HandleMovement then asks that tracker for a pose from the hit and the moved
 * object's own tracker, and emits a move and a rotation to it. It also publishes whether and where
 * a snap visual should appear.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;

public class SnapToOtherObjects : IMovementStrategy
{
    GameObject moveObject;
    public SnapPointsTracker CurrentSnapObject = null;
    public ISetting<bool> showingVisual = new Setting<bool>(false);
    public ISetting<Vector3?> visualPos = new Setting<Vector3?>(null);

    private PointerRaycastResult snapHit;

    public SnapToOtherObjects(PropertyId myId)
    {
        // The object is looked up once; if it is not found, OverridesMovement returns false on
        // every call.
        moveObject = Singletons.SessionObjectTracker().FindGameObjectWithId(myId);
    }

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData,
        MovementStrategyInputState inpState)
    {
        // OverridesMovement has to run first on each call, because it sets the snapHit and
        // CurrentSnapObject used below.
        if (OverridesMovement(manipulationPoint, ps))
        {
            if (snapHit == null)
            {
                showingVisual.Value = false;
                return;
            }

            SnapPointsTracker tracker = moveObject.GetComponent<SnapPointsTracker>();

            TransformData snapPoint = CurrentSnapObject.GetSnapPointFromHit(snapHit, tracker);

            showingVisual.Value = CurrentSnapObject.SnapVisualPos != null;
            visualPos.Value = CurrentSnapObject.SnapVisualPos;

            outManips.afterManips.Add(new TransformManipulationMoveTo() { moveTo = snapPoint.Pos });
            outManips.afterManips.Add(new TransformManipulationRotateToEuler() { eulers = snapPoint.Rot });
        }
    }

    public bool OverridesMovement(TransformData intendedPosData, PointingState ps)
    {
        SnapPointsTracker tracker = moveObject?.GetComponent<SnapPointsTracker>();

        if (tracker == null || !tracker.HasSnapPoints())
        {
            showingVisual.Value = false;
            return false;
        }

        CurrentSnapObject = null;
        snapHit = null;

        // The predicate is true for hits on the moved object or its ancestors or descendants, for
        // objects with no snap-point tracker on them or a parent, or one with no points, and for
        // objects carrying a PointingIgnoreFlag.
        var result = PointerIntersection.PointerRaycast(ps.PointerRay, ps.InputState.BeamAcceleration,
            ps.InputState.PointerCullingMask,
            1000f,
            null,
            rh => moveObject == null || rh.gameObject == null || rh.gameObject == moveObject ||
                  rh.gameObject.IsDeepChildOf(moveObject) || moveObject.IsDeepChildOf(rh.gameObject) ||
                  rh.gameObject?.GetComponentInAllParents<SnapPointsTracker>() == null ||
                  !rh.gameObject.GetComponentInAllParents<SnapPointsTracker>().HasSnapPoints() ||
                  rh?.gameObject?.GetComponent<Velletra.EngineConnector.DataFlags.PointingIgnoreFlag>() != null);

        if (result != null)
        {
            snapHit = result;
            CurrentSnapObject = result.ObjectRaycastedTo.GetComponentInAllParents<SnapPointsTracker>();
            return true;
        }

        showingVisual.Value = false;
        return false;
    }
}
