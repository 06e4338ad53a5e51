using UnityEngine;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Spatial: puts the user's feet at a point (the eye at body height above it), once.</summary>
    public class TeleportToPoint : ACameraMovementStrategyDirect
    {
        public Vector3 PointToJumpTo;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            var feet = PointToJumpTo.ToFloat3();
            targetData.SetCameraPosition(feet + Velletra.Base.Math.Float3.YAxis * targetData.BodyHeight, targetData.Distance);
            return MovementStrategyState.RequestEnd;
        }
    }
}
