/*
 * Moves an object with the controller: a rotation about the previous controller position by the
 * orientation change, then a move by how far the pointer ray origin moved. With SnapAngles set,
 * the pitch and yaw of both poses go through RoundToNearestValueWithinDelta with step 90 and delta
 * 22, and roll is set to 0.
 */
using Velletra;
using Velletra.EngineConnector;
using UnityEngine;

public class MoveWithController : IManipulateObjectByRay
{
    public bool SnapAngles;
    public bool ReversedUi;

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev,
        PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        Vector3 translation = ps.PointerRay.origin - prev.PointerRay.origin;

        // Both poses go through the same adjustment, so the emitted rotation is the change between
        // the adjusted orientations; if both adjust to the same angles, the angle is near zero and
        // nothing is emitted.
        var prevControllerOrientation = Quaternion.Euler(SnapAngles ?
            new Vector3(
                HelperFunctions.RoundToNearestValueWithinDelta(prev.ControllerOrientation.x, 90.0f, 22.0f),
                HelperFunctions.RoundToNearestValueWithinDelta(prev.ControllerOrientation.y, 90.0f, 22.0f),
                0.0f)
            : prev.ControllerOrientation);
        var controllerOrientation = Quaternion.Euler(SnapAngles ?
            new Vector3(
                HelperFunctions.RoundToNearestValueWithinDelta(ps.ControllerOrientation.x, 90.0f, 22.0f),
                HelperFunctions.RoundToNearestValueWithinDelta(ps.ControllerOrientation.y, 90.0f, 22.0f),
                0.0f)
            : ps.ControllerOrientation) * Quaternion.Inverse(prevControllerOrientation);
        
        controllerOrientation.ToAngleAxis(out var angle, out var axis);
        // Tiny rotations and moves are dropped so small noise adds no manipulations.
        if (Mathf.Abs(angle) > 0.001f)
        {
            outManips.manips.Add(new TransformManipulationRotateAround()
            {
                aroundPoint = prev.ControllerPosition,
                axis = axis,
                angle = angle
            });
        }

        if (translation.magnitude > 0.00001f)
        {
            outManips.manips.Add(new TransformManipulationMoveBy()
            {
                moveBy = translation
            });
        }
    }
}
