/*
 * Base for Unity components that publish settings as properties: a subclass defines and binds
 * properties in Setup, hands each returned hook or disposable to Reg, and Shutdown later disposes
 * them all.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector.Objects;
using UnityEngine;

public abstract class APropertyBoundComponent : MonoBehaviour, IPropertyBoundComponent
{
    private List<IHook> hooks;
    private List<IDisposable> disposables;

    public abstract void Setup(PropertySetManager container);

    /// <summary>
    /// Both lists are created lazily, so a component that registers nothing allocates none.
    /// </summary>
    protected void Reg(IHook hook)
    {
        if (hooks == null) hooks = new List<IHook>();
        hooks.Add(hook);
    }
    
    protected void Reg(IDisposable disposable)
    {
        if (disposables == null) disposables = new List<IDisposable>();
        disposables.Add(disposable);
    }

    public virtual void Shutdown()
    {
        if (hooks != null)
        {
            // Disposal runs newest first, undoing registrations in the reverse of the order Setup
            // made them.
            for (var i = hooks.Count - 1; i >= 0; i--)
                hooks[i].Dispose();
            
            hooks.Clear();
        }
        
        if (disposables != null)
        {
            for (var i = disposables.Count - 1; i >= 0; i--)
                disposables[i].Dispose();
            
            disposables.Clear();
        }
    }
}
