/*
 * Carries an object rigidly with the controller. Each call emits a rotation about the previous
 * controller position by the change in controller orientation, followed by a move equal to how far
 * the pointer ray origin moved. Rotations under 0.001 degrees and moves under 0.00001 units are
 * dropped.
 */
using Velletra;
using Velletra.EngineConnector;
using UnityEngine;

public class MoveSnappedToController : IManipulateObjectByRay
{
    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev,
        PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        Vector3 translation = ps.PointerRay.origin - prev.PointerRay.origin;

        var rot1 = Quaternion.Euler(prev.ControllerOrientation);
        // New times inverse of old is the world-space rotation that takes the previous orientation
        // to the current one.
        var rot2 = Quaternion.Euler(ps.ControllerOrientation) * Quaternion.Inverse(rot1);
        rot2.ToAngleAxis(out var angle, out var axis);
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
