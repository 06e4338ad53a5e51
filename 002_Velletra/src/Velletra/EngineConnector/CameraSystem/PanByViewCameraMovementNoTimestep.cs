namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Moves eye and focus along the view axes by exactly the given changes, once (drags).</summary>
    public class PanByViewCameraMovementNoTimestep : PanByViewCameraMovement
    {
        protected override float StepScale(float timestep) => 1f;
    }
}
