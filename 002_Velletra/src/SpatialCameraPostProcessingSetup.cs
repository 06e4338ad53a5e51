using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Makes a spatial camera that does not render post-processing by itself (Tilt Five) render it:
/// turns post-processing on for the camera and gives it a second global volume with the scene's
/// post-processing profile.
/// </summary>
public class SpatialCameraPostProcessingSetup : MonoBehaviour
{
    private Volume volume;

    private void Start()
    {
        var cameraData = GetComponent<UniversalAdditionalCameraData>();
        if (cameraData == null)
            cameraData = gameObject.AddComponent<UniversalAdditionalCameraData>();
        cameraData.renderPostProcessing = true;

        var source = FindObjectOfType<CameraPostProcessingSettingsSwitcher>();
        volume = gameObject.AddComponent<Volume>();
        volume.isGlobal = true;
        if (source != null && source.volume != null)
            volume.sharedProfile = source.volume.sharedProfile != null ? source.volume.sharedProfile : source.volume.profile;
    }

    private void OnDestroy()
    {
        if (volume != null)
            Destroy(volume);
    }
}
