/*
 * Holds grid visibility flags and derives whether the teleport surface grid shows: (splatting AND
 * ShowGridOnInsert) OR (user-enabled AND no overlay grid).
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using XRHandler;

public class GridBehaviorData
{
    public Setting<bool> GridEnabledByUser = new Setting<bool>(false);
    public Setting<bool> OverlayGridBeingShown = new Setting<bool>(false);
    public Setting<bool> CurrentlySplatting = new Setting<bool>(false);

    public IReadonlySetting<bool> TeleportSurfaceGridCurrentlyShowing;

    public GridBehaviorData()
    {
        // For example, user-enabled with an overlay shown and no splatting yields false.
        TeleportSurfaceGridCurrentlyShowing = HelperFunctions.OrSetting(
            new MultiWrappedSettingAnd(CurrentlySplatting, UserSettings.Instance.ShowGridOnInsert),
            HelperFunctions.AndSetting(GridEnabledByUser, HelperFunctions.Inverse(OverlayGridBeingShown)));
    }
}
