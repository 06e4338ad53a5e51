/// <summary>
/// Constants of the user32 calls in WindowsUser32Interop.
/// </summary>
public static class WindowsUser32
{
    public const int SW_SHOWMAXIMIZED = 3;
}
