namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// How desktop input moves the user.
    /// </summary>
    public enum DesktopMoveState
    {
        Normal,
        Fly,
        Walk,
        FlatMovement,
        GroundWalkFPS,
        GroundWalkHigh,
        GroundWalkOverShoulder,
        OrthoTopDown,
        OrthoFrontToBack,
        OrthoLeftToRight
    }
}
