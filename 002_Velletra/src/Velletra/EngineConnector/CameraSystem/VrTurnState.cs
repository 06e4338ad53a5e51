namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// How VR input turns the user.
    /// </summary>
    public enum VrTurnState
    {
        Default,
        SmoothTurn,
        ClickTurn45,
        ClickTurn90
    }
}
