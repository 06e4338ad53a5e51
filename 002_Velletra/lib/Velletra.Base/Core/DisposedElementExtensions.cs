using System;

/// <summary>
/// The other forms of DisposeOnDestroy the callers use: called on the element itself
/// (<c>this.DisposeOnDestroy(binding)</c>), and one that hands the disposable back so a
/// binding can be created, tied to its element and kept in one expression.
/// </summary>
public static class DisposedElementExtensions
{
    public static void DisposeOnDestroy(this IDisposedElement element, IDisposable disp)
    {
        element.Disposed += disp.Dispose;
    }

    public static T DisposeOnDestroy<T>(this T disp, IDisposedElement element) where T : IDisposable
    {
        element.Disposed += disp.Dispose;
        return disp;
    }
}
