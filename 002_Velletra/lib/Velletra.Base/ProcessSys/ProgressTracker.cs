using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// The progress of one process as a stack of steps. Each pushed step covers its
    /// <see cref="ProgressStep.Range"/> of the step below it; the innermost step's own progress
    /// (0..1, set with <see cref="UpdateCurrentStep"/>) is mapped through every range to give the
    /// overall progress. Ending a step moves the step below to the end of that step's range.
    /// Thread-safe.
    /// </summary>
    public class ProgressTracker : IProgressStatusView
    {
        class Frame : IDisposable
        {
            public ProgressTracker Owner;
            public ProgressStep Step;
            public float Start;   // overall progress at this frame's 0
            public float Length;  // overall progress this frame covers
            public float Local;   // this frame's own progress, 0..1
            public string Status;

            public void Dispose() => Owner.Pop(this);
        }

        readonly object sync = new object();
        readonly List<Frame> frames = new List<Frame>();
        readonly List<Action> listeners = new List<Action>();
        bool complete;
        EventHandler finished;

        public ProgressTracker()
        {
            frames.Add(new Frame { Owner = this, Start = 0, Length = 1, Status = "" });
        }

        public bool IsComplete
        {
            get
            {
                lock (sync)
                    return complete;
            }
        }

        public event EventHandler TaskFinishedEvent
        {
            add
            {
                bool already;
                lock (sync)
                {
                    already = complete;
                    if (!already)
                        finished += value;
                }
                // A listener added after the end still hears of it, so a check-then-subscribe race cannot lose it.
                if (already)
                    value?.Invoke(this, EventArgs.Empty);
            }
            remove
            {
                lock (sync)
                    finished -= value;
            }
        }

        /// <summary>
        /// Starts a step inside the current one, at <paramref name="initialProgress"/> of its own
        /// range; dispose the result to end it.
        /// </summary>
        public IDisposable Push(ProgressStep step, float initialProgress = 0f, string status = null)
        {
            Frame f;
            lock (sync)
            {
                var parent = frames[frames.Count - 1];
                var range = step?.Range ?? Math.Span.Unit;
                f = new Frame
                {
                    Owner = this,
                    Step = step,
                    Start = parent.Start + parent.Length * Clamp01(range.Min),
                    Length = parent.Length * System.Math.Max(0f, Clamp01(range.Max) - Clamp01(range.Min)),
                    Local = Clamp01(initialProgress),
                    Status = status ?? "",
                };
                frames.Add(f);
            }
            Notify();
            return f;
        }

        /// <summary>Sets the innermost step's own progress (0..1) and status text.</summary>
        public void UpdateCurrentStep(float progress, string status = null)
        {
            lock (sync)
            {
                var f = frames[frames.Count - 1];
                f.Local = Clamp01(progress);
                if (status != null)
                    f.Status = status;
            }
            Notify();
        }

        /// <summary>Sets the innermost step's progress to <paramref name="done"/> of <paramref name="total"/> items (complete when there are none).</summary>
        public void UpdateCurrentStep(int done, int total, string status = null)
        {
            UpdateCurrentStep(total > 0 ? (float)done / total : 1f, status);
        }

        void Pop(Frame frame)
        {
            lock (sync)
            {
                var i = frames.IndexOf(frame);
                if (i <= 0)
                    return;
                // Steps started inside this one and not ended end with it.
                frames.RemoveRange(i, frames.Count - i);
                var parent = frames[i - 1];
                if (parent.Length > 0)
                {
                    var endLocal = (frame.Start + frame.Length - parent.Start) / parent.Length;
                    parent.Local = System.Math.Max(parent.Local, Clamp01(endLocal));
                }
            }
            Notify();
        }

        /// <summary>Ends the process: progress becomes 1 and <see cref="TaskFinishedEvent"/> fires.</summary>
        public void MarkComplete()
        {
            EventHandler handlers;
            lock (sync)
            {
                if (complete)
                    return;
                complete = true;
                frames.RemoveRange(1, frames.Count - 1);
                frames[0].Local = 1;
                handlers = finished;
                finished = null;
            }
            Notify();
            handlers?.Invoke(this, EventArgs.Empty);
        }

        public ProgressSnapshot CurrentSnapshot => GetSnapshot(DefaultSeparator);

        /// <summary>What <see cref="ProgressSnapshot.currentTask"/> puts between nested step names unless told otherwise.</summary>
        public const string DefaultSeparator = " > ";

        /// <summary>
        /// The progress now; <see cref="ProgressSnapshot.currentTask"/> is the path of open step
        /// names joined by <paramref name="separator"/>, then the innermost step's status.
        /// </summary>
        public ProgressSnapshot GetSnapshot(string separator)
        {
            lock (sync)
            {
                var top = frames[frames.Count - 1];
                var overall = Clamp01(top.Start + top.Length * top.Local);
                var text = new System.Text.StringBuilder();
                for (int i = 1; i < frames.Count; i++)
                {
                    if (text.Length > 0)
                        text.Append(separator);
                    text.Append(frames[i].Step?.Name ?? "");
                }
                if (!string.IsNullOrEmpty(top.Status))
                    text.Append(text.Length > 0 ? ": " : "").Append(top.Status);
                return new ProgressSnapshot(overall, text.ToString());
            }
        }

        public IReadonlySetting<ProgressSnapshot> ProgressSnapshotSetting(float callInterval = 0.1f, string separator = DefaultSeparator)
        {
            var setting = new Setting<ProgressSnapshot>(GetSnapshot(separator));
            Subscribe(_ => setting.Value = GetSnapshot(separator), callInterval);
            return setting;
        }

        public IReadonlySetting<float> OverallProgressSetting(float callInterval = 0.1f)
        {
            var setting = new Setting<float>(CurrentSnapshot.overallProgress);
            Subscribe(s => setting.Value = s.overallProgress, callInterval);
            return setting;
        }

        /// <summary>
        /// Calls <paramref name="onChange"/> with the new snapshot on changes, at most once per
        /// <paramref name="intervalSeconds"/>; a change inside the interval is delivered when the
        /// interval ends, and the end of the process at once. Dispose the result to stop.
        /// </summary>
        public IDisposable Subscribe(Action<ProgressSnapshot> onChange, float intervalSeconds)
        {
            var gate = new object();
            var clock = Stopwatch.StartNew();
            var lastMs = double.NegativeInfinity;
            var intervalMs = System.Math.Max(0, intervalSeconds) * 1000.0;
            Timer timer = null;
            bool timerArmed = false, stopped = false;
            Action listener = null;
            listener = () =>
            {
                lock (gate)
                {
                    if (stopped)
                        return;
                    var now = clock.Elapsed.TotalMilliseconds;
                    if (!IsComplete && now - lastMs < intervalMs)
                    {
                        if (!timerArmed)
                        {
                            timerArmed = true;
                            timer = timer ?? new Timer(_ =>
                            {
                                lock (gate)
                                    timerArmed = false;
                                listener();
                            });
                            timer.Change((int)System.Math.Ceiling(intervalMs - (now - lastMs)), Timeout.Infinite);
                        }
                        return;
                    }
                    lastMs = now;
                }
                onChange(CurrentSnapshot);
            };
            lock (sync)
                listeners.Add(listener);
            return new Unsubscriber(() =>
            {
                lock (sync)
                    listeners.Remove(listener);
                lock (gate)
                {
                    stopped = true;
                    timer?.Dispose();
                }
            });
        }

        class Unsubscriber : IDisposable
        {
            Action action;

            public Unsubscriber(Action action)
            {
                this.action = action;
            }

            public void Dispose() => Interlocked.Exchange(ref action, null)?.Invoke();
        }

        void Notify()
        {
            Action[] copy;
            lock (sync)
                copy = listeners.ToArray();
            foreach (var l in copy)
                l();
        }

        static float Clamp01(float v) => float.IsNaN(v) ? 0f : v < 0 ? 0 : v > 1 ? 1 : v;
    }
}
