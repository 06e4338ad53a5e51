/*
 * Declares the MONITORINFO and RECT layouts that the native window and monitor calls fill in.
 * MONITORINFO is laid out field by field in declaration order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Object = System.Object;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public struct MONITORINFO
{
    public Int32 Size;
    public RECT Monitor;
    public RECT WorkArea;
    public UInt32 Flags;

    public void Init()
    {
        // 4 bytes of Size, two 16-byte RECTs and 4 bytes of Flags add up to 40.
        Size = 40;  // MONITORINFO structure size
    }
}

public struct RECT
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;

    public RECT(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }
}
