/*
 * Reads the fullscreen setting. When fullscreen is not allowed, it finds the Unity window by its
 * window class and shows it maximized.
 */
using System;
using Velletra.Comm;
using Velletra.Base;
using UnityEngine;
using Velletra.EngineConnector;

public class WindowMaximizer : IWindowMaximizer
{
    public bool AllowFullscreenMode = false;

    private IntPtr window;

    public void InitWindowFullscreen()
    {
        AllowFullscreenMode = UserSettings.Instance.AllowFullscreen.Value;

        if (!AllowFullscreenMode)
        {
            window = WindowsUser32Helpers.FindWindow("UnityWndClass", null);

            WindowsUser32Helpers.ShowWindow(window, WindowsUser32.SW_SHOWMAXIMIZED);
        }
    }
}
