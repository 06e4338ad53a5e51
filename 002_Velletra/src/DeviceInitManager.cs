using System;
using UnityEngine;
using Velletra.EngineConnector;

/// <summary>
/// The main scene's start. It sits on the scene's root object next to the ControllerSpawner
/// (whose prefab fields the scene sets) and, when the scene loads, builds the app's global parts
/// in the order they depend on each other. It holds the device implementation the app runs on.
/// </summary>
public class DeviceInitManager : MonoBehaviour
{
    /// <summary>
    /// Set in the scene; the spawner on this object when unset.
    /// </summary>
    public ControllerSpawner Spawner;

    public DeviceImplementation Device { get; protected set; }

    /// <summary>
    /// The id of the device this build runs on ("windows", "macos", ...; answers IsWindows, IsMacOS, ...).
    /// </summary>
    public string CurrentDevice => DeviceInfo.Info.DeviceInfo.DeviceId;

    private void Awake()
    {
        // The client's identity (product id, version) and data paths come before any request.
        AppInfo.EstablishIntegrationInfoAndPerBuildSettings();

        // A link on the command line (server host, room, token) overrides the saved settings
        // before anything reads them.
        CommandLineArgHandler.HandleCommandLineArguments(Environment.GetCommandLineArgs());
        DeviceBasedInterfaceProvider.GetDeviceSetupScript().OnDeviceAwake();

        // Synchronised materials can only be rebuilt once their shader descriptions are known.
        PriravikSetup.Setup();

        // From here on, exceptions, reported errors and failed tasks become the user's alerts.
        new DebugLogManager().Setup();

        if (Spawner == null)
            Spawner = GetComponent<ControllerSpawner>();

        // Asset lookups and the sound player come first: the device rigs are taken from them.
        Spawner.SpawnIndependentControllers();

        Device = new DeviceImplementation();
        Device.InitPrefabs();

        // Content stores use the device's network implementation; the notify link and the
        // sessions built by the global controllers read from them.
        ServerContentSystem.Instance.Setup(Device.NetworkImplementation);

        Spawner.SpawnGlobalControllers();
        Device.InitPostSingletons();

        // The model pipelines exist before the first room asks for a model.
        Singletons.ModelLoaderSystem();
        Singletons.ModelConverterSystem();
    }
}
