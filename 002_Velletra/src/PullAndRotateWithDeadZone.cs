/*
 * Turns touchpad axis changes into a pull along the pointer ray and a rotation. ModLocDiff keeps
 * only the dominant axis, scales depth by the distance to the ray origin and reshapes rotation
 * into the range -1 to 1. HandleMovement moves the point along the ray direction filtered by the
 * movement mask, unless that would bring it closer than 0.35 to the ray origin. It then rotates
 * around either a given transform or the manipulation point.
 */
using Velletra.EngineConnector;
using UnityEngine;

public class PullAndRotateWithDeadZone : IManipulateObjectByAxis, IManipulatePointByAxis
{
    private const float minDistFromController = 0.35f;
    private const float touchMovementSpeed = 1.0f;
    private const float touchRotationSpeed = 45f;
    /// <summary>
    /// Uses the up vector of the given transform when there is one, otherwise the fixed axis, which
    /// defaults to world up.
    /// </summary>
    private Vector3 rotationAxis => transformToRotateAround?.up ?? fixedRotationAxis;

    private Vector3 movementMask;
    private Transform transformToRotateAround;
    private bool rotationEnabled;

    private Vector3 fixedRotationAxis = Vector3.up;
    
    public PullAndRotateWithDeadZone(Vector3 movementMask, Vector3 rotationAxis)
    {
        this.movementMask = movementMask;
        fixedRotationAxis = rotationAxis;
        rotationEnabled = true;
    }

    public PullAndRotateWithDeadZone(Vector3 movementMask, Transform rotateAroundTransform, bool rotationEnabled)
    {
        this.movementMask = movementMask;
        this.transformToRotateAround = rotateAroundTransform;
        this.rotationEnabled = rotationEnabled;
    }

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        // Without axis data, nothing is produced.
        if (axisData == null) { return; }
                    
        var locDiff = ModLocDiff(axisData.Change, manipulationPoint.Pos, ps.PointerRay.origin);

        var dist = locDiff.y * touchMovementSpeed;
        
        var worldDiff = ps.PointerRay.direction.normalized.AxisMask(movementMask) * dist;

        var newPos = manipulationPoint.Pos + worldDiff;

        var newDistFromController = Velletra.EngineConnector.HelperFunctions.FromTo(ps.PointerRay.origin, newPos).magnitude;
        var currentDist = Velletra.EngineConnector.HelperFunctions.FromTo(ps.PointerRay.origin, manipulationPoint.Pos).magnitude;
        // A move is allowed when it ends at least 0.35 from the ray origin or ends farther away
        // than before, so a point inside the dead zone can still be pushed outward.
        if(newDistFromController >= minDistFromController || newDistFromController > currentDist)
        {
            outManips.manips.Add(new TransformManipulationMoveBy()
            {
                moveBy = newPos - manipulationPoint.Pos,
            });
        }
        
        if (rotationEnabled)
        {
            var rotation = -locDiff.x * touchRotationSpeed;
            // The rotation centre is the given transform's position, or the manipulation point
            // when no transform is set.
            var rotPoint = new TransformData(transformToRotateAround?.position ?? manipulationPoint.Pos, transformToRotateAround?.eulerAngles ?? manipulationPoint.Rot);
            
            outManips.manips.Add(new TransformManipulationRotateAround()
            {
                aroundPoint = rotPoint.Pos,
                axis = rotationAxis,
                angle = rotation,
            });
        }
    }

    private Vector2 ModLocDiff(Vector2 locDiff, Vector3 obPos, Vector3 rayOrigin)
    {
        // Assume a given dominant direction with a guess of "3X" scalar weight
        if (Mathf.Abs(locDiff.x) < Mathf.Abs(locDiff.y) * 3) { locDiff.x = 0; }
        // x is zeroed first, so y is then compared with the zeroed x. For (0.2, 0.1), x is dropped
        // because 0.2 < 0.3, and y survives; when neither axis dominates, depth wins.
        if (Mathf.Abs(locDiff.y) < Mathf.Abs(locDiff.x) * 3) { locDiff.y = 0; }

        // For depth... no more drift when at arms length!
        var dist = (rayOrigin-obPos).magnitude;
        // Depth grows with the square root of distance: at 1.04 the factor is 1, and at 0.29 it is
        // 0.5.
        locDiff.y = locDiff.y * Mathf.Sqrt(Mathf.Abs(dist - 0.04f)) * touchMovementSpeed;
        
        // For rotation... clean up smaller rotation...
        if (!locDiff.x.AlmostEquals(0))
        {
            // This works out to 20·x² with the sign of x, clamped to ±1: x = 0.1 gives 0.2, and x
            // = 0.3 gives 1.8, clamped to 1. Times -45, that is at most 45 per update.
            locDiff.x = Mathf.Max(Mathf.Min(Mathf.Pow(locDiff.x * 1000, 2) / 1000 * (locDiff.x / Mathf.Abs(locDiff.x)) * 0.02f, 1), -1);
        }
        
        return locDiff;
    }
}
