/*
 * Two scroll-driven strategies that ignore updates without axis data and any axis value of 0.01 or
 * less. ScrollPushForwardBack moves the object 0.1 per unit of scroll along the pointer ray, with
 * a scroll of +1 moving it 0.1 back toward the ray origin. ScrollRotateObjectAroundAxis rotates
 * around the focus point about a fixed axis by 2 per unit, so a scroll of 3 gives an angle of 6.
 */
using System;

using UnityEngine;

#nullable enable

public class ScrollPushForwardBack : IManipulateObjectByAxis
{
    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        if(axisData == null)
        {
            return;
        }
        
        if (MathF.Abs(axisData.NewAxis.y) > 0.01f)
        {
            outManips.manips.Add(new TransformManipulationMoveBy()
            {
                moveBy = ps.PointerRay.direction.normalized * axisData.NewAxis.y * -0.1f // move speed
            });
        }
    }
}

public class ScrollRotateObjectAroundAxis : IManipulateObjectByAxis
{
    private Vector3 rotationAxis;
    
    public ScrollRotateObjectAroundAxis(Vector3 axis)
    {
        rotationAxis = axis;
    }

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        if(axisData == null)
        {
            return;
        }
        
        var delta = axisData.NewAxis.y * 2;

        if (MathF.Abs(delta) > 0.01f)
        {
            outManips.manips.Add(new TransformManipulationRotateAround()
            {
                aroundPoint = focusPoint.Pos,
                angle = delta,
                axis = rotationAxis
            });
        }
    }
}

#nullable restore
