/*
 * Keeps a menu fixed relative to the controller. Each call carries the manipulation point from the
 * previous controller pose to the current one and emits absolute move-to and rotate-to
 * manipulations. Roll is zeroed, so the menu follows only pitch and yaw.
 */
using Velletra;
using Velletra.EngineConnector;
using UnityEngine;

public class MoveVrMenu : IManipulatePointByRay
{
    private bool firstCheck = true;
    private Vector3 prevControllerPos;
    private Vector3 prevControllerOrientation;
    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev,
        PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        var newContPos = ps.PointerRay.origin;
        var newContOrientation = new Vector3(ps.ControllerOrientation.x, ps.ControllerOrientation.y, 0);
        
        // The first call has no earlier pose to compare against, so it only stores the current
        // one.
        if (!firstCheck)
        {
            var transformData = TransformCalculationHelpers.Instance
                .TranslateByParentChange(manipulationPoint, new TransformData(prevControllerPos, prevControllerOrientation),
                    new TransformData(newContPos, newContOrientation));

            outManips.manips.Add(new TransformManipulationMoveTo()
            {
                moveTo = transformData.Pos,
            });
            outManips.manips.Add(new TransformManipulationRotateToEuler()
            {
                eulers = transformData.Rot,
            });
        }

        // Saved after emitting so the next call measures its change from this pose.
        prevControllerPos = newContPos;
        prevControllerOrientation = newContOrientation;
        firstCheck = false;
    }
}
