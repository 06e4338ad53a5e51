using Velletra.Base.Settings;

/// <summary>
/// Which screen menus are open, kept by the screen display space so they stay as the user left
/// them while the room canvas is rebuilt.
/// </summary>
public class DesktopPersistentMenusData : DataContainerData
{
    public readonly ISetting<bool> TopRibbonOpen = new Setting<bool>(true);
    public readonly ISetting<bool> ToolsMenuOpen = new Setting<bool>(true);
    public readonly ISetting<bool> UsersOpen = new Setting<bool>(true);
    public readonly ISetting<bool> ChatOpen = new Setting<bool>(false);
    public readonly ISetting<bool> PropertiesMenuOpen = new Setting<bool>(false);
    public readonly ISetting<bool> ObjectExplorerOpen = new Setting<bool>(false);
    public readonly ISetting<bool> StreamMenuOpen = new Setting<bool>(false);
    public readonly ISetting<bool> TranscriptionHudOpen = new Setting<bool>(false);
    public readonly ISetting<bool> JoystickOpen = new Setting<bool>(DeviceInfo.Info.HasVirtualJoystick);
    public readonly ISetting<bool> RoomLoaderCanvasOpen = new Setting<bool>(false);
    public readonly ISetting<bool> WelcomeMenuOpenedOnce = new Setting<bool>(false);

    /// <summary>
    /// True while chat has messages the user has not seen.
    /// </summary>
    public readonly ISetting<bool> ChatHasNew = new Setting<bool>(false);
}
