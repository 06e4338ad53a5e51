/*
 * Tracks whether the desktop window is fullscreen by polling Screen.fullScreen every frame into a
 * setting. While windowed, it records the window size, and on Windows the window rectangle too.
 * When fullscreen turns on, it applies the last entry of Screen.resolutions; when it turns off, it
 * restores the saved rectangle or size.
 */
using Velletra.Base.Math;
using Velletra.Base.Settings;
using UnityEngine;

public class DesktopFullscreenResolutionHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        lastNonFullscreenResolution = new Int2(Screen.width, Screen.height);
        UpdateCurrentWindowResolutionAndPosition();

        isFullscreen.Value = Screen.fullScreen;
        isFullscreen.ChangedEvent += OnIsFullscreenChanged;
        // Called directly because the value was set before subscribing. This makes the initial
        // state get the same handling as a later toggle.
        OnIsFullscreenChanged(isFullscreen.Value, false);
    }

    // Update is called once per frame
    void Update()
    {
        // A change in Screen.fullScreen reaches OnIsFullscreenChanged through the setting's
        // ChangedEvent.
        isFullscreen.Value = Screen.fullScreen;

        // Values are recorded only while windowed, so a restore uses the last windowed geometry,
        // not the fullscreen one.
        if (!isFullscreen.Value)
        {
            UpdateCurrentWindowResolutionAndPosition();
        }      
    }

    ISetting<bool> isFullscreen = new Setting<bool>(false);
    Int2 lastNonFullscreenResolution;
    RECT windowRect;

    private void OnIsFullscreenChanged(bool n, bool o)
    {
        if (n)
        {
            // An empty resolutions array would throw here.
            Resolution maxResolution = Screen.resolutions[Screen.resolutions.Length - 1];
            
            // macOS uses a borderless fullscreen window; other platforms use exclusive fullscreen.
            var fullscreenMode = Singletons.DeviceInitManager().CurrentDevice.IsMacOS() ? FullScreenMode.FullScreenWindow : FullScreenMode.ExclusiveFullScreen;
            Screen.SetResolution(maxResolution.width, maxResolution.height, fullscreenMode);
        }
        else
        {
            RestoreOldWindowPosition(); 
        }
    }

    private void RestoreOldWindowPosition()
    {
        if (Singletons.DeviceInitManager().CurrentDevice.IsWindows())
        {
            // Converts the stored Left/Top/Right/Bottom into position plus width and height.
            WindowsUser32Helpers.SetApplicationWindowPos(default, windowRect.Left, windowRect.Top, windowRect.Right - windowRect.Left, windowRect.Bottom - windowRect.Top, 0);
        }
        else
            Screen.SetResolution(lastNonFullscreenResolution.x, lastNonFullscreenResolution.y, false);
    }
    private void UpdateCurrentWindowResolutionAndPosition()
    {
        if (Screen.width != lastNonFullscreenResolution.x || Screen.height != lastNonFullscreenResolution.y)
        {
            lastNonFullscreenResolution = new Int2(Screen.width, Screen.height);
        }
        if (Singletons.DeviceInitManager().CurrentDevice.IsWindows())
        {
            WindowsUser32Helpers.GetApplicationWindowRect(out windowRect);
        }
    }
}
