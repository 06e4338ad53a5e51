/*
 * Adds a fixed 180-degree turn about the Y axis to the after-manipulations on every call, whatever
 * the pointing or axis input.
 */
using Velletra.Base.Math;
using Velletra.EngineConnector;
using UnityEngine;

public class FlipAzimuthMovementStrategy : IMovementStrategy
{
    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        outManips.afterManips.Add(new TransformManipulationRotateByEuler()
        {
            eulers = new Vector3(0, 180, 0),
        });
    }
}
