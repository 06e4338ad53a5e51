/*
 * Drags an object along whatever surface the pointer beam hits, skipping the object's own
 * hierarchy. Each HandleMovement call raycasts, resolves the hit into a session intersection, and
 * publishes the beam length and hit point through BeamLength and BeamHitPos for the visuals to
 * follow. It then queues a move of the focus point to the hit. The first call that hits something
 * moves nothing and only records a height offset when keepAtFixedHeight is set. With
 * constrainToCardinalAngles set, the focus rotation is also rounded per axis as an
 * after-manipulation.
 */
using System;
using Velletra;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;
using Object = UnityEngine.Object;
using DataFlags = Velletra.EngineConnector.DataFlags;

public class MoveDragAlongObjects : IManipulateObjectByRay
{
    /// <summary>
    /// Cleared by the first call whose raycast hits; that call only does setup.
    /// </summary>
    private bool firstCheck = true;
    private GameObject draggedTransform;
    private bool constrainToCardinalAngles;
    private bool keepAtFixedHeight;


    /// <summary>
    /// Only y is ever written, and only when keepAtFixedHeight is set.
    /// </summary>
    private Vector3 pointOffsetFromInitialRay;

    public ISetting<float> BeamLength = new Setting<float>();
    public ISetting<Vector3> BeamHitPos = new Setting<Vector3>();
    
    public MoveDragAlongObjects(
        GameObject draggedTransform,
        bool keepAtFixedHeight,
        bool constrainToCardinalAngles)
    {
        this.draggedTransform = draggedTransform;
        this.constrainToCardinalAngles = constrainToCardinalAngles;
        this.keepAtFixedHeight = keepAtFixedHeight;
    }
    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev,
        PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        if (ps.InputState == null)
        {
            return;
        }

        var newFocus = focusPoint.Clone();
        if (constrainToCardinalAngles)
        {
            newFocus.Rot.x = HelperFunctions.RoundToNearestValue(focusPoint.Rot.x, 90);
            newFocus.Rot.y = HelperFunctions.RoundToNearestValue(focusPoint.Rot.y, 90);
            newFocus.Rot.z = HelperFunctions.RoundToNearestValue(focusPoint.Rot.z, 90);

            // The after-manipulation rotates by the difference between the rounded and the
            // original euler angles on each axis.
            outManips.afterManips.Add(new TransformManipulationRotateByEuler()
            {
                eulers = new Vector3(newFocus.Rot.x - focusPoint.Rot.x,
                    newFocus.Rot.y - focusPoint.Rot.y,
                    newFocus.Rot.z - focusPoint.Rot.z)
            });
        }

        
        
        // The filter returns false only for a hit on another object that has a SolidSurface in its
        // children and no PointingIgnoreFlag; hits on the dragged object, its ancestors or
        // descendants, and everything else return true.
        var rayIntersection = PointerIntersection.PointerRaycast(ps.PointerRay, ps.InputState.BeamAcceleration, ps.InputState.PointerCullingMask, 1000, null, rh =>
        {
            if (draggedTransform != null &&
                rh.gameObject != null &&
                rh.gameObject.transform != draggedTransform &&
                !rh.gameObject.IsDeepChildOf(draggedTransform.gameObject) &&
                !draggedTransform.gameObject.IsDeepChildOf(rh.gameObject))
            {
                var hitObBrush = rh.gameObject?.GetComponentInChildren<SolidSurface>();

                if (hitObBrush != null)
                {
                    return (rh?.gameObject?.GetComponent<DataFlags.PointingIgnoreFlag>() != null);
                }
            }

            return true;
        });

        if (rayIntersection == null)
        {
            return;
        }

        if (firstCheck)
        {
            firstCheck = false;
            if (keepAtFixedHeight)
            {
                // Measured once from the starting focus position and added to every later target's
                // y.
                pointOffsetFromInitialRay.y += HelperFunctions.GetHeightOffGround(focusPoint.Pos);
            }

            // Returns without emitting anything, so the first frame of a drag never moves the
            // object.
            return;
        }

        var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(rayIntersection.ObjectRaycastedTo, rayIntersection.HitPos, rayIntersection.HitNormal, rayIntersection.HitDistance, ps.PointerRay);
        if (intersection == null)
        {
            return;
        }

        // Published before the object check below, so the beam visuals follow the hit even when
        // the move is skipped.
        BeamLength.Value = intersection.raycastResult.HitDistance;
        BeamHitPos.Value = intersection.raycastResult.HitPos;


        if (intersection?.raycastResult?.ObjectRaycastedTo == null)
        {
            return;
        }


        var hitPos = SessionActions.ConstrainPos(intersection.raycastResult.HitPos);
        if (keepAtFixedHeight)
        {
            hitPos.y += pointOffsetFromInitialRay.y;
        }
        if (!HelperFunctions.NormalIsFlatGroundSurface(intersection.raycastResult.HitNormal))
        {
            // On surfaces that are not flat ground, the target is pushed 0.1 along the hit normal.
            hitPos += (intersection.raycastResult.HitNormal) * 0.1f;
        }

        // Relative move: the gap from the current focus position to the target.
        outManips.manips.Add(new TransformManipulationMoveBy()
        {
            moveBy = hitPos - focusPoint.Pos
        });
    }
}
