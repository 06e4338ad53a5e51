/*
 * Each public wrapper checks a platform flag computed once and calls its private DllImport entry
 * point only on Windows. P/Invoke resolves a native function on its first call, so off Windows
 * user32.dll is never looked up. Bool results combine with && and handle results use the
 * conditional operator, giving false or IntPtr.Zero when the flag is off.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The user32 window calls. Off Windows there is no user32 and no native window to act on, so the
/// calls answer as user32 does for a window it cannot find: a zero handle and false.
/// </summary>
public static class WindowsUser32Interop
{
    /// <summary>
    /// Initialised once, when the class's static fields are first set up, and read by every
    /// wrapper.
    /// </summary>
    private static readonly bool HasUser32 = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

    public static IntPtr FindWindow(string lpClassName, string lpWindowName)
    {
        return HasUser32 ? NativeFindWindow(lpClassName, lpWindowName) : IntPtr.Zero;
    }

    public static bool SetWindowText(IntPtr hWnd, string lpString)
    {
        // The && short-circuits, so off Windows the native call never runs and the result is
        // false.
        return HasUser32 && NativeSetWindowText(hWnd, lpString);
    }

    public static bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int wFlags)
    {
        return HasUser32 && NativeSetWindowPos(hWnd, hWndInsertAfter, x, y, cx, cy, wFlags);
    }

    public static bool GetWindowRect(IntPtr hWnd, out RECT lpRect)
    {
        // The out parameter must be assigned on every path. Off Windows the caller gets a default
        // RECT, while on Windows the native call overwrites it.
        lpRect = default;
        return HasUser32 && NativeGetWindowRect(hWnd, out lpRect);
    }

    public static IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags)
    {
        return HasUser32 ? NativeMonitorFromWindow(hwnd, dwFlags) : IntPtr.Zero;
    }

    public static bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi)
    {
        return HasUser32 && NativeGetMonitorInfo(hMonitor, ref lpmi);
    }

    public static bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint)
    {
        return HasUser32 && NativeMoveWindow(hWnd, X, Y, nWidth, nHeight, bRepaint);
    }

    public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
    {
        return HasUser32 && NativeShowWindow(hWnd, nCmdShow);
    }

    /// <summary>
    /// With CharSet.Unicode, strings are marshalled as UTF-16 and the runtime binds the W-suffixed
    /// user32 export, here FindWindowW, and SetWindowTextW below.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
    private static extern IntPtr NativeFindWindow(string lpClassName, string lpWindowName);

    [DllImport("user32.dll", EntryPoint = "SetWindowText", CharSet = CharSet.Unicode)]
    private static extern bool NativeSetWindowText(IntPtr hWnd, string lpString);

    [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
    private static extern bool NativeSetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);

    [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
    private static extern bool NativeGetWindowRect(IntPtr hWnd, out RECT lpRect);

    [DllImport("user32.dll", EntryPoint = "MonitorFromWindow")]
    private static extern IntPtr NativeMonitorFromWindow(IntPtr hwnd, uint dwFlags);

    /// <summary>
    /// CharSet.Auto means Unicode on Windows, so this binds GetMonitorInfoW. The struct goes by
    /// ref, so the caller sets its size field before the call, as the Win32 GetMonitorInfo
    /// requires.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetMonitorInfo", CharSet = CharSet.Auto)]
    private static extern bool NativeGetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

    [DllImport("user32.dll", EntryPoint = "MoveWindow")]
    private static extern bool NativeMoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    private static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);
}
