/*
 * Moves a point within a fixed plane by the difference between where the previous and current
 * pointer rays cross it. Nothing is emitted when either ray misses the plane, for example when it
 * runs parallel to the plane or points away from it.
 */
using Velletra;
using Velletra.EngineConnector;
using UnityEngine;

public class MoveOnPlane : IManipulatePointByRay
{
    public Plane MovePlane;

    public MoveOnPlane(Plane movePlane)
    {
        MovePlane = movePlane;
    }

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev,
        PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        if ( MovePlane.Raycast(prev.PointerRay, out var distance) &&
            MovePlane.Raycast(ps.PointerRay, out var newDistance))
        {
            var newpos = prev.PointerRay.GetPoint(distance);
            var newpos2 = ps.PointerRay.GetPoint(newDistance);

            // Crossings at (0,0,1) and then (0.5,0,1) give a move of (0.5,0,0).
            outManips.manips.Add(new TransformManipulationMoveBy()
            {
                moveBy = newpos2 - newpos
            });
        }
    }
}
