using System;

/// <summary>
/// Something with a lifetime end (a component, a menu, a manager): <see cref="Disposed"/> fires
/// when it goes away, so bindings tied to it can be disposed (see DisposeOnDestroy). The callers
/// name it without a namespace.
/// </summary>
public interface IDisposedElement
{
    event Action Disposed;
}
