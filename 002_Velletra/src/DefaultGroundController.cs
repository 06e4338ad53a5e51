/*
 * Turns the default ground plane on or off from a derived boolean setting. The plane shows when
 * the app is in AR mode, when the device has spatial AR, or when no tracked teleport surfaces
 * exist. The subscription made in Start is removed in OnDestroy.
 */
using UnityEngine;
using Velletra.Base.Settings;
using Velletra.EngineConnector;

public class DefaultGroundController : MonoBehaviour
{
    [SerializeField] private GameObject DefaultGroundPlane;

    private IReadonlySetting<bool> showGroundPlane;
	
    // Start is called before the first frame update
    void Start()
    {
        // When the handler exposes no AR mode setting, a constant false setting is used in its
        // place.
        var arModeSet = Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode ?? new Setting<bool>(false);

        var hasArDevice = new Setting<bool>(DeviceInfo.Info.HasSpatialAr);

        var isInArMode = arModeSet.OrSetting(hasArDevice);

        // For example, a count of 0 gives false, so its inverse turns the plane on. A count of 3
        // hides the plane unless AR applies.
        var anySolidSurfs = SolidSurface.TrackedTeleportSurfaces.CountSetting.Translating(c => c > 0);

        showGroundPlane = isInArMode.OrSetting(anySolidSurfs.Inverse());

        showGroundPlane.ChangedEvent += GroundPlaneVisChanged;
        // Applies the current value at once instead of waiting for the first change.
        GroundPlaneVisChanged(showGroundPlane.Value, false);
    }

    private void GroundPlaneVisChanged(bool newvalue, bool oldvalue)
    {
        DefaultGroundPlane.SetActive(newvalue);
    }

    private void OnDestroy()
    {
        showGroundPlane.ChangedEvent -= GroundPlaneVisChanged;
    }
}
