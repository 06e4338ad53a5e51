/*
 * Starts XR at Awake and raises onCompleted once startup ends, whether or not XR came up. If the
 * XR settings start the manager themselves, it only initializes the provider. Otherwise it selects
 * the loader saved in user settings and starts the manager. On failure it saves "None" as the
 * loader choice and still completes. XR is stopped when the application quits.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.XR.Management;
using UnityEngine.XR;
using Velletra.EngineConnector;
using Velletra.Base.Core;

public class WindowsXRHandler : MonoBehaviour
{
    [SerializeField] XRHandler.XRPluginProviderSettings providerSettings;
    public UnityEvent onCompleted;

    void Awake()
    {
        if (XRGeneralSettings.Instance.InitManagerOnStart)
        {
            providerSettings?.Initialize();
            onCompleted.Invoke();
        }
        else
        {
            AutoActivate();
        }
    }

    void AutoActivate()
    {
        // Without provider settings there is nothing to start, so startup completes at once.
        if (!providerSettings)
        {
            onCompleted.Invoke();
            return;
        }

        providerSettings.Initialize();
        string preload = UserSettings.Instance.XRLoader.Value;

        // "None" is the stored value for no loader and is passed on as null.
        if (preload == "None")
        {
            preload = null;
        }

        providerSettings?.SetIndexByName(preload);

        providerSettings?.StartXRManager(onCompleted.Invoke,
            err =>
            {
                DebugOutput.Warning($"Failed to initialize XR loader. Unsetting XR Device and proceeding. Error is {err}");
                UserSettings.Instance.XRLoader.Value = "None";
                onCompleted.Invoke();
            });
    }

    void LaunchXR()
    {
        if (!providerSettings)
        {
            return;
        }

        providerSettings?.StartXRSync(XRStateCondition);
    }

    void XRStateCondition()
    {
        onCompleted.Invoke();
    }

    void InputDevices_deviceConnected(InputDevice obj)
    {
        Debug.Log($"XR {obj.name}");
        InputDevices.deviceConnected -= InputDevices_deviceConnected;
        onCompleted.Invoke();
    }

    private void OnApplicationQuit()
    {
        providerSettings?.StopXR();
    }
}
