/*
 * Sets the application window title through the Windows user32 helper.
 */
using Velletra.EngineConnector;
using UnityEngine;


public class WindowNameChangerWindows : IWindowNameChanger
{
    public void ChangeWindowName(string newWindowName)
    {
        WindowsUser32Helpers.SetApplicationWindowText(newWindowName);
    }
}
