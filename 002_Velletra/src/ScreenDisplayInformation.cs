using Velletra.Base.Settings;
using UnityEngine;

/// <summary>
/// Follows the screen's safe area and orientation, so mobile layouts can react when the device
/// turns or the safe area changes.
/// </summary>
public class ScreenDisplayInformation : MonoBehaviour
{
    public readonly Setting<Rect> SafeArea = new Setting<Rect>(default(Rect));
    public readonly Setting<ScreenOrientation> Orientation = new Setting<ScreenOrientation>(default(ScreenOrientation));

    public bool IsPortrait => Orientation.Value == ScreenOrientation.Portrait || Orientation.Value == ScreenOrientation.PortraitUpsideDown;

    private void Awake()
    {
        Refresh();
    }

    private void Update()
    {
        Refresh();
    }

    private void Refresh()
    {
        if (SafeArea.Value != Screen.safeArea)
            SafeArea.Value = Screen.safeArea;
        var orientation = Screen.orientation;
        if (Orientation.Value != orientation)
            Orientation.Value = orientation;
    }
}
