/*
 * Ties cleanup work to an IDisposedElement's Disposed event.
 */
using System;

public static class DisposableDestructionHelpers
{
    /// <summary>
    /// Assigns a disposable to dispose when an object is destroyed (currently always MonoBehaviour's)
    /// </summary>
    public static void DisposeOnDestroy(this IDisposable disp, IDisposedElement mba)
    {
        // Each call adds another handler, so registering twice runs Dispose twice.
        mba.Disposed += disp.Dispose;
    }

    /// <summary>
    /// Sets a direct destruction call for a specific method
    /// </summary>
    public static void ExecOnDestroy(this IDisposedElement mba, Action action)
    {
        mba.Disposed += action;
    }
}
