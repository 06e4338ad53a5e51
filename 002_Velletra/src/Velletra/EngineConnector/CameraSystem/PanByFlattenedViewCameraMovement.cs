using Velletra.Base.Math;
using Velletra.Base.Settings;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Moves eye and focus over the ground (forward and right flattened) and up along the world
    /// axis by the given changes per 60 Hz frame, once.
    /// </summary>
    public class PanByFlattenedViewCameraMovement : ACameraMovementStrategy
    {
        public float ForwardChange;
        public float RightChange;
        public float UpChange;
        public IReadonlySetting<bool> Boost;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            float k = timestep * 60f * (Boost?.Value == true ? BoostMultiplier : 1f);
            targetData.FocusPoint += (CameraTools.Flatten(targetData.Forward) * ForwardChange + CameraTools.Flatten(targetData.Right) * RightChange
                                      + Float3.YAxis * UpChange) * k;
            return MovementStrategyState.RequestEnd;
        }
    }
}
