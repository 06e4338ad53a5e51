using Velletra.Base.Settings;

/// <summary>
/// Whether the screen view is in AR mode (the device camera behind the room), and the device's AR
/// handlers (session, image trackers, planes) for the time a room is open.
/// </summary>
public class ArModeHandler : DataContainerData
{
    public readonly ISetting<bool> InArMode = new Setting<bool>(false);

    private bool handlersActive;

    /// <summary>
    /// Creates the AR handlers on devices with screen AR and enters AR mode; the session, trackers
    /// and planes then run while InArMode is on.
    /// </summary>
    public void SetupArHandlers()
    {
        if (handlersActive || !DeviceInfo.Info.HasScreenAr)
            return;

        DeviceBasedInterfaceProvider.EstablishArHandlers();
        handlersActive = true;
        InArMode.ChangedEvent += InArModeOnChangedEvent;
        InArMode.Value = true;
        InArModeOnChangedEvent(InArMode.Value, false);
    }

    /// <summary>
    /// Stops and removes the AR handlers and leaves AR mode.
    /// </summary>
    public void ShutdownArHandlers()
    {
        if (!handlersActive)
            return;

        InArMode.ChangedEvent -= InArModeOnChangedEvent;
        handlersActive = false;
        InArMode.Value = false;
        DeviceBasedInterfaceProvider.DestroyArHandlers();
    }

    private void InArModeOnChangedEvent(bool newValue, bool oldValue)
    {
        if (newValue)
        {
            DeviceBasedInterfaceProvider.ArSessionManager?.Start();
            DeviceBasedInterfaceProvider.ArImageTracker?.Start();
            DeviceBasedInterfaceProvider.ArPlanesManager?.Start();
        }
        else
        {
            DeviceBasedInterfaceProvider.ArPlanesManager?.Stop();
            DeviceBasedInterfaceProvider.ArImageTracker?.Stop();
            DeviceBasedInterfaceProvider.ArSessionManager?.Stop();
        }
    }
}
