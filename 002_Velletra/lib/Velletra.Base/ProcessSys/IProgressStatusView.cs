using System;
using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// Read side of a process's progress.
    /// </summary>
    public interface IProgressStatusView
    {
        /// <summary>True once the process has ended (completed, failed or cancelled).</summary>
        bool IsComplete { get; }

        /// <summary>Raised once when the process ends.</summary>
        event EventHandler TaskFinishedEvent;

        ProgressSnapshot CurrentSnapshot { get; }

        /// <summary>
        /// The progress as a setting, updated at most every <paramref name="callInterval"/>
        /// seconds (the last state is always delivered); nested step names in
        /// <see cref="ProgressSnapshot.currentTask"/> are joined by <paramref name="separator"/>.
        /// </summary>
        IReadonlySetting<ProgressSnapshot> ProgressSnapshotSetting(float callInterval = 0.1f, string separator = " > ");

        /// <summary>The overall progress (0..1) as a setting, throttled like <see cref="ProgressSnapshotSetting"/>.</summary>
        IReadonlySetting<float> OverallProgressSetting(float callInterval = 0.1f);
    }
}
