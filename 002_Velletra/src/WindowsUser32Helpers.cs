/*
 * Wraps the WindowsUser32Interop calls and caches the handle of the application's own window. The
 * GetApplication and SetApplication methods look that handle up by window title on first use and
 * pass it to the matching native call. The other methods forward their arguments unchanged.
 */
using System;
using UnityEngine;
using Object = System.Object;

//Utility class; wrapper for unmanaged WindowsUser32 methods
public static class WindowsUser32Helpers
{
    private static IntPtr applicationWindowHandle;

    public static IntPtr GetApplicationWindowHandle()
    {
        // Searches for a top-level window whose title equals Application.productName. If none is
        // found, the handle stays zero and the search runs again on the next call.
        if (applicationWindowHandle == IntPtr.Zero)
            applicationWindowHandle = FindWindow(null, Application.productName);

        return applicationWindowHandle;
    }

    public static IntPtr FindWindow(string className, string windowName)
    {
        return WindowsUser32Interop.FindWindow(className, windowName);
    }

    public static bool SetApplicationWindowText(string lpString)
    {
        return WindowsUser32Interop.SetWindowText(GetApplicationWindowHandle(), lpString);
    }

    public static bool SetApplicationWindowPos(Int32 hWndInsertAfter, Int32 x, Int32 Y, Int32 cx, Int32 cy, Int32 wFlags)
    {
        return WindowsUser32Interop.SetWindowPos(GetApplicationWindowHandle(), hWndInsertAfter, x, Y, cx, cy, wFlags);
    }

    public static bool GetApplicationWindowRect(out RECT rectangle)
    {
        return WindowsUser32Interop.GetWindowRect(GetApplicationWindowHandle(), out rectangle);
    }

    public static IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags)
    {
        return WindowsUser32Interop.MonitorFromWindow(hwnd, dwFlags);
    }
    
    /// <summary>
    /// lpmi.Size must be set before this call, and MONITORINFO.Init sets it to 40.
    /// </summary>
    public static bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi)
    {
        return WindowsUser32Interop.GetMonitorInfo(hMonitor, ref lpmi);
    }
    
    public static bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint)
    {
        return WindowsUser32Interop.MoveWindow(hWnd, X, Y, nWidth, nHeight, bRepaint);
    }
    
    public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
    {
        return WindowsUser32Interop.ShowWindow(hWnd, nCmdShow);
    }
}
