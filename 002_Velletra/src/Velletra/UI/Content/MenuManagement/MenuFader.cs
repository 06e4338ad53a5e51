/*
 * Shows and hides a target object by fading its CanvasGroup alpha whenever a boolean setting
 * changes. The constructor finds or adds the CanvasGroup, subscribes to the setting and applies
 * its current value at once. Opening activates the object and then fades to 1. Closing fades to 0
 * and only then deactivates it. Each open or close first cancels the previous menu coroutine
 * through the scheduler. TransientVisibility fades without changing the active state and swaps
 * layers instead. Dispose undoes the subscription and cancels tracked coroutines.
 */
using System;
using System.Collections;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content.MenuManagement
{
    public class MenuFader : IDisposable
    {
        private readonly Transform target;
        /// <summary>
        /// Fade length in seconds, replaced by the constructor argument; at 60 frames per second
        /// the default 0.1 spans about six frames.
        /// </summary>
        private readonly float duration = 0.1f;
        private readonly Setting<bool> isOpen;
        private readonly CanvasGroup cg;

        private Coroutine menuRoutine;
        private Coroutine fadeRoutine;
        private float current = 0;

        public MenuFader(Setting<bool> isOpen, Transform target, float duration = 0.1f)
        {
            this.duration = duration;
            this.target = target;
            this.isOpen = isOpen;

            // The fade works only on a CanvasGroup, so an existing one is reused and one is added
            // when absent.
            cg = target.GetComponent<CanvasGroup>();
            if (cg == null)
            {
                cg = target.gameObject.AddComponent<CanvasGroup>();
            }

            this.isOpen.ChangedEvent += OnOpenChanged;
            // The current value is applied at once, so a setting that starts false fades the
            // target out from its present alpha and deactivates it.
            OnOpenChanged(isOpen.Value, false);
        }

        private void OnOpenChanged(bool newValue, bool oldValue)
        {
            if (newValue)
                OpenMenu();
            else
                CloseMenu();
        }

        private void OpenMenu()
        {
            // Cancelling first keeps an older close routine that is still waiting on its fade from
            // deactivating the object after a newer open.
            if (menuRoutine != null) Singletons.Scheduler().CancelCoRoutine(menuRoutine);
            menuRoutine = Singletons.Scheduler()
                .ExecCoRoutine(OpenRoutine());
        }

        private void CloseMenu()
        {
            if (menuRoutine != null) Singletons.Scheduler().CancelCoRoutine(menuRoutine);
            menuRoutine = Singletons.Scheduler().ExecCoRoutine(CloseRoutine());
        }

        /// <summary>
        /// Unlike open and close, this leaves the active state alone; the layer switch happens at
        /// once and only the alpha is animated.
        /// </summary>
        public void TransientVisibility(bool toShow)
        {
            if (toShow)
            {
                MenuBindings.LayerHelper.SetLayerRecursively(target, Layers.NotInSpectator);
                Singletons.Scheduler().ExecCoRoutine(FadeRoutine(1));
            }
            else
            {
                MenuBindings.LayerHelper.SetLayerRecursively(target, Layers.IgnoreRaycast);
                Singletons.Scheduler().ExecCoRoutine(FadeRoutine(0));
            }
        }

        private IEnumerator FadeRoutine(float finish)
        {
            float elapsedTime = 0f;
            // The fade starts from the present alpha, so an interrupted fade carries on: start 0.4
            // to finish 1 is 0.7 at half the duration.
            float start = cg.alpha;

            // Gradually change the alpha value to achieve the fade effect over time
            while (elapsedTime < duration)
            {
                // elapsedTime / duration runs from 0 to just under 1; a duration of 0 or less
                // skips the loop and sets alpha directly below.
                cg.alpha = Mathf.Lerp(start, finish, elapsedTime / duration);
                elapsedTime += Time.deltaTime;
                // Wait for the next frame before making the next incremental change
                yield return null;
            }

            // Make sure the alpha is set to exactly finish
            cg.alpha = finish;
        }

        /// <summary>
        /// The scheduler is null-checked here because Dispose may run while singletons are being
        /// torn down.
        /// </summary>
        public void Dispose()
        {
            if (isOpen != null)
                isOpen.ChangedEvent -= OnOpenChanged;

            if (menuRoutine != null)
                Singletons.Scheduler()?.CancelCoRoutine(menuRoutine);

            if (fadeRoutine != null)
                Singletons.Scheduler()?.CancelCoRoutine(fadeRoutine);
        }

        private IEnumerator OpenRoutine()
        {
            target.gameObject.SetActive(true);
            fadeRoutine = Singletons.Scheduler().ExecCoRoutine(FadeRoutine(1));
            // Yielding the Coroutine handle suspends this routine until the fade has finished.
            yield return fadeRoutine;
        }

        private IEnumerator CloseRoutine()
        {
            fadeRoutine = Singletons.Scheduler().ExecCoRoutine(FadeRoutine(0));
            yield return fadeRoutine;
            // Deactivation waits until alpha reaches 0, so the fade-out stays visible.
            target.gameObject.SetActive(false);
        }
    }
}
