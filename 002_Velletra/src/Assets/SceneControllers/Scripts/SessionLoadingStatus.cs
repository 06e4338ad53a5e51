/*
 * Adapts RoomLoadingData's task counter to ILoadingStatus. OnRoomLoadingComplete schedules the
 * callback once the count is zero or below and returns the binding handle, while
 * IsRoomLoadComplete reads the current count directly.
 */
using System;
using Velletra.Base.Scheduler;
using Velletra.Base.Settings;
using Velletra.HoloScript.Environment;

namespace Assets.SceneControllers.Scripts
{
    public class SessionLoadingStatus : ILoadingStatus
    {
        private readonly RoomLoadingData rld;
        private readonly IScheduler sched;

        public SessionLoadingStatus(RoomLoadingData rld, IScheduler sched)
        {
            this.rld = rld;
            this.sched = sched;
        }

        public IDisposable OnRoomLoadingComplete(Action callme)
        {
            return rld.CurrTasksCount.BindUntilTrue(ct =>
            {
                if (ct <= 0)
                {
                    sched.InsertTaskImmediate(callme, nameof(OnRoomLoadingComplete));
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Here only an exact zero counts, whereas the callback path also accepts negative counts.
        /// </summary>
        public bool IsRoomLoadComplete => rld.CurrTasksCount.Value == 0;
    }
}
