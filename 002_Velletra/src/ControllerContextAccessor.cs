/*
 * Finds components for a controller by searching a chain of scene roots in priority order: an
 * override offered by a ModeInteractor, then the sub-context root, then the controller root, then
 * the display-space root. Get returns the first match along that chain, while GetAll searches only
 * the single root the caller names. Equality and hashing use the three root objects plus the
 * runtime type, so accessors built on the same roots act as the same key. ContextHelpers adds a
 * shortcut that runs Get for a ControllerDataContainer.
 */
using Velletra.EngineConnector;
using UnityEngine;
using Velletra.Base.Collections;

public static class ContextHelpers
{
    public static DataContainer ControllerDataContainer(this IContextAccessor context)
    {
        // Returns whatever Get finds through the whole chain, or null when no root holds a
        // ControllerDataContainer.
        return context.Get<ControllerDataContainer>();
    }
}

/// <summary>
/// Accessor class for linking/getting features in controllers/broader input/app context
/// </summary>
public class ControllerContextAccessor : IContextAccessor
{
    /// <summary>
    /// A missing root or a root without a ContextIdentifier yields the enum's default value instead
    /// of throwing.
    /// </summary>
    public ContextIdentifier.ControllerType ControllerType => ControllerRoot?.GetComponent<ContextIdentifier>()?.Type ?? default;
    
    //Display Space => full app menus, display space choices
    //Controller => Hammer, right controller, short hover menu feedback
    //Workspace => Dock, Dock Hover menu
    
    public bool vr;
    
    protected readonly GameObject DisplaySpaceRoot;
    protected readonly GameObject ControllerRoot;
    protected readonly GameObject SubContextRoot;
    
    public bool IsVr() => vr;
    public bool IsDesktop() => !vr;
    
    public enum SearchContext
    {
        SubContext,
        ControllerContext,
        DisplaySpaceContext,
    }

    public ControllerContextAccessor(GameObject displaySpace, GameObject root, GameObject subContext = null, bool isVr = false)
    {
        DisplaySpaceRoot = displaySpace;
        ControllerRoot = root;
        SubContextRoot = subContext;
        vr = isVr;
    }
    
    public virtual T Get<T>() where T : class
    {
        Pair<T, GameObject> overrideObject = null;
        // Only one interactor is asked for an override: the sub-context's when a sub-context was
        // given, otherwise the controller root's, never both.
        if (SubContextRoot != null)
        {
            overrideObject = SubContextRoot.GetComponentInChildren<ModeInteractor>(true)?.GetOverridingInteractedObject<T>();
        }
        else if (!ControllerRoot.NullOrDestroyed())
        {
            overrideObject = ControllerRoot?.GetComponentInChildren<ModeInteractor>(true)?.GetOverridingInteractedObject<T>();
        }
        
        //Checks to see if we are overriding the context getter with one
        if (overrideObject != null)
        {
            // An object supplied directly wins; otherwise the paired GameObject's parents are
            // searched for T, and if that also finds nothing the normal root search below still
            // runs.
            if (overrideObject.A != null) return overrideObject.A;
            if (overrideObject.B != null)
            {
                var obj = overrideObject.B.GetComponentInAllParents<T>();
                if (obj != null)
                    return obj;
            }
        }

        //Check to see if there is a sub context
        if (!SubContextRoot.NullOrDestroyed())
        {
            // Passing true includes inactive children, so components on disabled objects can still
            // be returned.
            var subObj = SubContextRoot?.GetComponentInChildren<T>(true);
            if (subObj != null) return subObj;
        }

        //Check to see if there is a context on the controller
        if (!ControllerRoot.NullOrDestroyed())
        {
            var o = ControllerRoot?.GetComponentInChildren<T>(true);
            if (o != null) return o;
        }

        if (!DisplaySpaceRoot.NullOrDestroyed())
        {
            var o = DisplaySpaceRoot?.GetComponentInChildren<T>(true);
            if (o != null) return o;
        }
        
        //Does not exist
        return default;
    }

    /// <summary>
    /// Unlike Get there is no fallback: only the root matching searchContext is searched, and null
    /// is returned when that root is null or destroyed.
    /// </summary>
    public virtual T[] GetAll<T>(SearchContext searchContext) where T : class
    {
        if (!SubContextRoot.NullOrDestroyed() && searchContext == SearchContext.SubContext)
        {
            var subObj = SubContextRoot?.GetComponentsInChildren<T>(true);
            if (subObj != null) return subObj;
        }

        if (!ControllerRoot.NullOrDestroyed() && searchContext == SearchContext.ControllerContext)
        {
            var o = ControllerRoot?.GetComponentsInChildren<T>(true);
            if (o != null) return o;
        }

        if (!DisplaySpaceRoot.NullOrDestroyed() && searchContext == SearchContext.DisplaySpaceContext)
        {
            var o = DisplaySpaceRoot?.GetComponentsInChildren<T>(true);
            if (o != null) return o;
        }
        //Does not exist
        return default;
    }

    protected bool Equals(ControllerContextAccessor other)
    {
        // Two accessors match only when all three roots match, including both sub-contexts being
        // null.
        return Equals(DisplaySpaceRoot, other.DisplaySpaceRoot) && Equals(ControllerRoot, other.ControllerRoot) && Equals(SubContextRoot, other.SubContextRoot);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((ControllerContextAccessor) obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Each root's hash is folded in with multiply-by-397 and XOR, a null root counting as
            // 0; unchecked lets the multiplication wrap around instead of throwing on overflow.
            var hashCode = (DisplaySpaceRoot != null ? DisplaySpaceRoot.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (ControllerRoot != null ? ControllerRoot.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (SubContextRoot != null ? SubContextRoot.GetHashCode() : 0);
            return hashCode;
        }
    }
}
