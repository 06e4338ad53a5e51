/// <summary>
/// The graphics quality levels the user can choose (see GraphicsSettingsExtensions).
/// </summary>
public enum GraphicSettings
{
    Normal,
    Performance,
    Fast,
    Quality,
    PerformanceMode,
}
