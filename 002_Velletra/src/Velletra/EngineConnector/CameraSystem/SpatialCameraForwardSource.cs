namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Which pose gives the forward direction of spatial (VR) movement.
    /// </summary>
    public enum SpatialCameraForwardSource
    {
        HeadForward,
        Head,
        EyePosition,
        LeftBeam,
        RightBeam,
        LeftController,
        RightController
    }
}
