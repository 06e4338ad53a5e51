/// <summary>
/// Puts the application window into its start-up full-screen state.
/// </summary>
public interface IWindowMaximizer
{
    void InitWindowFullscreen();
}
