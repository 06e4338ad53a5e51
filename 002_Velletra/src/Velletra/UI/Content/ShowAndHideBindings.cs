/*
 * Shows a flag for a fixed number of seconds, then hides it. StartCountdown cancels any running
 * countdown before starting a new one, so repeated calls give a full interval from the latest
 * call.
 */
using System.Collections;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ShowAndHideBindings : MenuBindingsAttachment
    {
        [SerializeField] private float seconds = 3;
        private WaitForSeconds timer;
        private readonly Setting<bool> isShowing = new Setting<bool>(false);
        private bool isActive;
        private Coroutine cachedRoutine;

        void Awake()
        {
            bools["IsShowing"] = isShowing;
            // Built once here and reused, so changing seconds afterwards has no effect.
            timer = new WaitForSeconds(seconds);
        }

        public void StartCountdown()
        {
            if (HelperFunctions.NullOrDestroyed(this)) return;

            if (cachedRoutine != null)
                Singletons.Scheduler().CancelCoRoutine(cachedRoutine);
            
            cachedRoutine = Singletons.Scheduler().ExecCoRoutine(StartCountdownRoutine());
        }
        
        IEnumerator StartCountdownRoutine()
        {
            isShowing.Value = true;

            yield return timer;
            
            isShowing.Value = false;
        }
    }
}
