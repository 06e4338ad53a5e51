using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime;
using Velletra.HoloScript.Runtime.Selectors;
using Velletra.Comm.Prop;
using Jint.Native;
using UnityEngine;

namespace Assets.Scripts.HoloScript
{
  /// <summary>
  /// Listens for Pick/CollisionEnter/CollisionExit
  /// Input: ObjectInteractionTriggerBehavior, which fires events when it's "selected" by a user, with events specifying who it belongs to
  /// General Output: When resolved, ObjectInteractionTriggerBehaviors are attached to game objects, which resolve from the targeted view selector
  /// </summary>
  public class ObjectInteractionTrigger : ITrigger
  {
    /// <summary>
    /// Lifecycle is Construct, Activate, Deactivate, Deconstruct. Activate and Deactivate are
    /// guarded by Initialized, so repeat calls do nothing.
    /// </summary>
    private readonly ScriptingSystem sys;
    private readonly InteractionTrigger triggerData;
    private readonly ViewSelector triggerSelector;
    private readonly RuntimeContextStackEntry context;

    private ViewSelectorDynamicResolver triggerResolver;
    private IDisposable triggerResolverHook;
    private List<ObjectInteractionTriggerObserver> triggerObservers;

    public ObjectInteractionTrigger(ScriptingSystem sys, ViewSelector triggerSelector, InteractionTrigger triggerData)
    {
      this.sys = sys;
      this.triggerData = triggerData;
      this.triggerSelector = triggerSelector;
      // The runtime context is captured at construction, so the script owning this trigger is the
      // one current at that moment.
      this.context = sys.RuntimeImpl.ContextualContext;
    }

    public void Construct()
    {
      // Construct our trigger behavior, so that it watches for when and where our trigger ViewSelector applies to the scene
      triggerResolver = new ViewSelectorDynamicResolver(sys, context.ContextScript.ScriptInitiatorContext.OriginatingPropertyContainer, triggerSelector);
    }

    public bool Initialized { get; private set; }

    public void Activate(bool isReactivationAfterTrigger)
    {
      if (Initialized)
        return;

      Initialized = true;
      triggerObservers = new List<ObjectInteractionTriggerObserver>();
      // BindAll attaches an observer to each object the selector matches now or later, and removes
      // it when the object stops matching.
      triggerResolverHook = triggerResolver.Result.BindAll(ViewSelector_Added, ViewSelector_Removed);
    }

    private void ViewSelector_Added(PropertySetManager psm)
    {
      var obj = ScriptFocusResolvers.ResolveFocusedObjectOrPart(psm);

      // Selections that resolve to no object get no observer.
      if (obj != null)
      {
        //add Observer to this gameobject
        //needs to watch for grabs/physics interactions
        var observer = obj.go.AddComponent<ObjectInteractionTriggerObserver>();
        
        observer.TriggerEvent += ObsTriggerEvent;
        observer.Setup(triggerData);
        
        triggerObservers.Add(observer);
      }
    }

    private void ViewSelector_Removed(PropertySetManager psm)
    {
      var obj = ScriptFocusResolvers.ResolveFocusedObjectOrPart(psm);

      if (obj != null)
      {
        // Removes every observer on that object; i-- keeps the next entry from being skipped after
        // RemoveAt.
        for (int i = 0; i < triggerObservers.Count; i++)
        {
          if (triggerObservers[i].gameObject == obj.go)
          {
            triggerObservers[i].TriggerEvent -= ObsTriggerEvent;
            triggerObservers[i].Shutdown();
            UnityEngine.Object.Destroy(triggerObservers[i]);
            triggerObservers.RemoveAt(i);
            i--;
          }
        }
      }
    }

    private void ObsTriggerEvent(object sender, InteractionTriggerEvent e)
    {
      // Drops events that arrive after deactivation.
      if (!Initialized)
        return;

      if ((sender as ObjectInteractionTriggerObserver) == null)
        return;

      trigger?.Invoke(this, e.ToJs(sys.Engine));
    }

    public void Deactivate()
    {
      if (!Initialized)
        return;

      Initialized = false;
      triggerResolverHook?.Dispose();
      triggerResolverHook = null;

      // Unsubscribing the event before Destroy keeps observers that are still being destroyed from
      // firing into the script.
      foreach (var obs in triggerObservers)
      {
        obs.TriggerEvent -= ObsTriggerEvent;
        obs.Shutdown();
        UnityEngine.Object.Destroy(obs);
      }

      triggerObservers.Clear();
    }

    public void Deconstruct()
    {
      // Shutdown our trigger resolver
      triggerResolver?.Shutdown();
    }

    public event EventHandler<JsValue> trigger;
  }
}
