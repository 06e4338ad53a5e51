namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// What a touch drag moves: the view around the room or the selected object.
    /// </summary>
    public enum ETouchCameraMode
    {
        Environment,
        Object
    }
}
