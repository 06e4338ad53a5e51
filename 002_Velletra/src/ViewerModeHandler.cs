using Velletra.Base.Settings;

/// <summary>
/// Whether the tools menu is in viewer mode (looking at content without editing controls).
/// </summary>
public class ViewerModeHandler : DataContainerData
{
    public readonly ISetting<bool> controlMode = new Setting<bool>(false);
}
