/*
 * Counts and fires scheduler timeouts for a TimerTrigger, rescheduling after each firing when
 * repeat is set. OnDeactivate cancels the one pending task.
 */
using Jint.Native;
using Velletra.Base.Scheduler;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;

namespace Velletra.HoloScript.Impl
{
    /// <summary>
    /// Fires after the timer's seconds on the scheduler, again and again when it repeats; the callback
    /// receives the number of firings so far.
    /// </summary>
    public class TimerTriggerImpl : BuiltInTrigger
    {
        private const double MinRepeatSeconds = 0.02;

        private readonly TimerTrigger data;
        private IScheduledHandle pending;
        private int count;

        public TimerTriggerImpl(ScriptingSystem sys, TimerTrigger data) : base(sys)
        {
            this.data = data;
        }

        protected override void OnActivate()
        {
            Schedule();
        }

        protected override void OnDeactivate()
        {
            pending?.Cancel();
            pending = null;
        }

        private void Schedule()
        {
            // Repeating timers wait at least MinRepeatSeconds, so a zero or negative interval
            // never reschedules with no delay; one-shot timers only clamp negatives to zero. For
            // example, seconds 0 with repeat gives 0.02 s, and seconds -1 without repeat gives 0.
            var delay = data.repeat ? System.Math.Max(MinRepeatSeconds, data.seconds) : System.Math.Max(0, data.seconds);
            pending = Sys.Scheduler.InsertTask(delay, () =>
            {
                // A task that runs after deactivation neither fires nor reschedules.
                if (!Initialized)
                    return;
                // count is not reset on deactivation, so a reactivated timer continues numbering
                // from its last firing.
                var n = ++count;
                Fire(() => JsValue.FromObject(Sys.Engine, n));
                if (data.repeat)
                    Schedule();
            }, "script timer");
        }
    }
}
