/*
 * Fades a CanvasGroup in and out whenever a named boolean binding on the attached menu bindings
 * changes. Start looks up the binding, sets the first state at once without any animation, and
 * subscribes to later changes. Each change cancels any fade still running and starts a coroutine
 * that moves alpha along the curve over `duration`. The GameObject is switched on before a fade in
 * and switched off only after a fade out finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.EventSystems;
using Velletra.EngineConnector;

namespace Velletra.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class AnimatedUiVisibilityHandler : MonoBehaviour
    {
        [SerializeField] private AnimationCurve animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        [SerializeField] private float duration = 0.1f;
        [Space] public MenuBindingsAttachment SrcBindings;
        public string VisibilitySetting = "Hovered";

        private IReadonlySetting<bool> vis;
        private CanvasGroup cg;
        private Coroutine cachedRoutine;
        private float progress;
        
        private void Start()
        {
            // Both checks fail loudly at Start, so a misconfigured prefab shows up at once and
            // does not sit invisible.
            if (SrcBindings == null)
                throw new Exception("Trying to set up null src bindings in Vis Handler on object " + name);

            if (!SrcBindings.bools.ContainsKey(VisibilitySetting))
                throw new KeyNotFoundException(string.Format("Could not find key {0} in {1}'s bools (on object {2})", VisibilitySetting, SrcBindings, name));
            
            vis = SrcBindings.bools[VisibilitySetting];
            cg = GetComponent<CanvasGroup>();

            vis.ChangedEvent += VisOnChangedEvent;
            
            // The first state is applied directly with no fade, so the UI does not animate when it
            // first appears.
            gameObject.SetActive(vis.Value);
            cg.alpha = vis.Value ? 1 : 0;
        }

        private void VisOnChangedEvent(bool newValue, bool oldValue)
        {
            // The binding can fire after this component has been destroyed, so the handler exits
            // early in that case.
            if (this.NullOrDestroyed())
                return;
            
            // Only one fade may run at a time. Without the cancel, two coroutines would write
            // alpha on alternate frames.
            if (cachedRoutine != null)
                Singletons.Scheduler().CancelCoRoutine(cachedRoutine);
        
            cachedRoutine = Singletons.Scheduler().ExecCoRoutine(HandleVis(newValue));
        }

        private IEnumerator HandleVis(bool toShow)
        {
            if (toShow)
                gameObject?.SetActive(true);
                
            // The fade starts from the current alpha, so a fade that interrupts an earlier one
            // carries on from where it was and does not jump.
            var start = cg.alpha;
            var end = toShow ? 1 : 0;

            // Example with duration 0.1 at 60 fps: progress grows by about 0.0167 per frame, so
            // the loop runs about six frames before it ends.
            progress = 0;
            while (progress < duration)
            {
                // The object can be destroyed between frames, and touching `cg` after that would
                // throw.
                if (this.NullOrDestroyed())
                    yield break;
                
                //The time since we began
                progress += Time.deltaTime;
                
                //t - The point (from `0.0` to `1.0`) of the lerp. If t = `0.0`, `a` is returned; if t = `1.0` then `b` is returned. Otherwise, a value in the range `a` to `b` is returned. This value is clamped by `0.0` and `1.0`.
                float t = Mathf.Lerp(start, end, progress / duration);
                
                cg.alpha = animationCurve.Evaluate(t);
                
                yield return null;
            }

            if (this.NullOrDestroyed())
                yield break;
            
            // The object is deactivated only after the fade-out loop ends, so the fade stays
            // visible while it plays.
            if (!toShow)
                gameObject?.SetActive(false);
        }

        private void OnDestroy()
        {
            // `vis` stays null if Start threw or never ran, so the unsubscribe is guarded.
            if (vis != null)
                vis.ChangedEvent -= VisOnChangedEvent;
        }
    }
}
