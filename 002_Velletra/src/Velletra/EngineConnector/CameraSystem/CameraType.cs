namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// How the desktop camera views the room. The free perspective view (first person walk, flat
    /// movement, fly) goes by three names in its callers.
    /// </summary>
    public enum CameraType
    {
        None,
        Perspective,
        FreeFloat = Perspective,
        FirstPerson = Perspective,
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
