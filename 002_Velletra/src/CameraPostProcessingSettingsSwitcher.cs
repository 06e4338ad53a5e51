using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// The post-processing overrides of one camera's volume (bloom, depth of field, colour
/// adjustments, split toning, white balance, tonemapping), which the room properties set.
/// Missing overrides are added to the volume's profile, inactive until a room turns them on.
/// </summary>
public class CameraPostProcessingSettingsSwitcher : MonoBehaviour
{
    public Volume volume;

    public Bloom bloom;
    public DepthOfField depthOfField;
    public ColorAdjustments colorAdjustments;
    public SplitToning splitToning;
    public WhiteBalance WhiteBalance;
    public Tonemapping tonemapping;

    private void Awake()
    {
        if (volume == null)
            volume = GetComponent<Volume>() ?? gameObject.AddComponent<Volume>();
        if (volume.profile == null)
            volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();

        var profile = volume.profile;
        bloom = GetOrAdd<Bloom>(profile);
        depthOfField = GetOrAdd<DepthOfField>(profile);
        colorAdjustments = GetOrAdd<ColorAdjustments>(profile);
        splitToning = GetOrAdd<SplitToning>(profile);
        WhiteBalance = GetOrAdd<WhiteBalance>(profile);
        tonemapping = GetOrAdd<Tonemapping>(profile);
    }

    private static T GetOrAdd<T>(VolumeProfile profile) where T : VolumeComponent
    {
        if (profile.TryGet(out T component))
            return component;
        component = profile.Add<T>(true);
        component.active = false;
        return component;
    }
}
