namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// How the desktop camera views the room.
    /// </summary>
    public enum CameraType
    {
        None,
        Perspective,
        FreeFloat,
        FirstPerson,
        ThirdPerson,
        ThirdPersonShooter,
        ThirdPersonRPG,
        ThirdPersonSelf,
        OverHead,
        ShoulderView,
        Orthographic,
        OrthoTopDown,
        OrthoFront,
        OrthoFrontToBack,
        OrthoLeftToRight
    }
}
