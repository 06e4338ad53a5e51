/*
 * Supplies the default behavior for modes that take pointing and button input. Every hook does
 * nothing, and both allowance checks return false, so a subclass gets no interactions or changes
 * until it overrides them. By default a mode neither blocks pointing nor disables UI interactions.
 * SetupMode stores the context for subclasses, so an override that skips the base call leaves
 * Context null.
 */
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using UnityEngine;

public abstract class AMode : IMode, IInputReceiver
{
    public virtual Velletra.Base.Settings.IReadonlySetting<CursorData> CurrentCursor { get { return defaultCursor; } }
    protected IContextAccessor Context { get; private set; }

    /// <summary>
    /// An empty cursor setting made per instance, exposed read-only through CurrentCursor unless a
    /// subclass overrides that property.
    /// </summary>
    Velletra.Base.Settings.ISetting<CursorData> defaultCursor = new Velletra.Base.Settings.Setting<CursorData>();

    // virtual methods to be overridden, default base behavior
    public virtual void SetupMode(IContextAccessor c)
    {
        Context = c;
    }
    public virtual void ShutdownMode(IContextAccessor c) { }
    public virtual void ReceivePointing(IContextAccessor c, PointingState state) { }
    public virtual bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state) => false;
    public virtual void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state) { }
    public virtual void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state) { }
    public virtual bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state) => false;
    public virtual void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state) { }
    public virtual bool BlocksPointing => false;
    public virtual bool DisablesUiInteractions => false;
    public virtual Pair<T, GameObject> GetOverridingInteractedObject<T>() where T : class => null;
}
