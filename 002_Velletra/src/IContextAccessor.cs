/// <summary>
/// An input context (a controller, its sub-context and its display space) through which the
/// features attached to it are found. Implemented by ControllerContextAccessor.
/// </summary>
public interface IContextAccessor
{
    ContextIdentifier.ControllerType ControllerType { get; }

    bool IsVr();

    bool IsDesktop();

    /// <summary>
    /// The first T found in the context's lookup order, or null.
    /// </summary>
    T Get<T>() where T : class;

    /// <summary>
    /// Every T under one of the context's roots, or null when that root is missing.
    /// </summary>
    T[] GetAll<T>(ControllerContextAccessor.SearchContext searchContext) where T : class;
}
