// Part of the Unity engine stand-in: the player loop, driven from outside (the example program or
// a test) frame by frame. Each frame: time and input, scene loads, Start, FixedUpdate, the main-thread
// SynchronizationContext, Update, Invoke timers, coroutines, LateUpdate, deferred Destroy, rendering
// hooks, OnGUI, end-of-frame coroutines, and quitting.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityHost
{
    public static class Player
    {
        static MainThreadContext s_Context;
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrameSeconds = -1;
        static bool s_QuitRequested;

        /// <summary>True once Application.Quit has gone through (wantsToQuit allowed it).</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>The scenes in build order; SceneManager resolves names and indices against this list.</summary>
        public static string[] BuildScenes { get; set; } = new string[0];

        /// <summary>Called when a scene is loaded (build index, name): the host creates that scene's root objects.</summary>
        public static Action<int, string> SceneLoader { get; set; }

        internal static SynchronizationContext Context { get { return s_Context; } }

        /// <summary>Raised each frame after LateUpdate, where Unity renders (canvases, cameras hook in here).</summary>
        internal static event Action Rendering;

        internal static double RealtimeSeconds { get { return s_Clock.Elapsed.TotalSeconds; } }

        /// <summary>Makes the calling thread the main thread and installs the main-thread context on it.</summary>
        public static void EnsureInitialized()
        {
            if (s_Context == null)
            {
                s_Context = new MainThreadContext { MainThreadId = Thread.CurrentThread.ManagedThreadId };
            }
            if (Thread.CurrentThread.ManagedThreadId == s_Context.MainThreadId && SynchronizationContext.Current != s_Context)
            {
                SynchronizationContext.SetSynchronizationContext(s_Context);
            }
        }

        internal static bool IsMainThread
        {
            get { return s_Context != null && Thread.CurrentThread.ManagedThreadId == s_Context.MainThreadId; }
        }

        /// <summary>One frame with the real time elapsed since the previous one.</summary>
        public static void Frame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float dt = s_LastFrameSeconds < 0 ? 1f / 60f : (float)(now - s_LastFrameSeconds);
            Frame(dt);
        }

        /// <summary>One frame of the given length in seconds (tests use fixed steps).</summary>
        public static void Frame(float deltaTime)
        {
            if (HasQuit) return;
            EnsureInitialized();
            s_LastFrameSeconds = s_Clock.Elapsed.TotalSeconds;
            UnityEngine.Time.BeginFrame(deltaTime);
            HostInput.BeginFrame();
            SceneManager.ProcessPendingLoads();
            Engine.QueueDueTimedDestroys();
            Engine.RunPendingStarts();
            while (UnityEngine.Time.StepFixed())
            {
                Engine.CallEveryBehaviour("FixedUpdate");
                Coroutines.Resume(CoroutinePhase.FixedUpdate);
            }
            UnityEngine.Time.EndFixed();
            s_Context.Pump();
            Engine.RunPendingStarts();
            Engine.CallEveryBehaviour("Update");
            Invokes.Run();
            Coroutines.Resume(CoroutinePhase.Update);
            // What Update (or LateUpdate) made or enabled starts before the end of this frame, as in
            // Unity, so the canvases lay it out as its Start leaves it.
            Engine.RunPendingStarts();
            Engine.CallEveryBehaviour("LateUpdate");
            Engine.ProcessDestroyQueue();
            Engine.RunPendingStarts();
            Rendering?.Invoke();
            Camera.RenderAll();
            GuiEvents.Dispatch();
            Coroutines.Resume(CoroutinePhase.EndOfFrame);
            Engine.ProcessDestroyQueue();
            if (s_QuitRequested) DoQuit();
        }

        /// <summary>Runs frames at Application.targetFrameRate (60 when unset) until the program quits or until returns true.</summary>
        public static void Run(Func<bool> until = null)
        {
            while (!HasQuit && (until == null || !until()))
            {
                double start = s_Clock.Elapsed.TotalSeconds;
                Frame();
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                double left = 1.0 / fps - (s_Clock.Elapsed.TotalSeconds - start);
                if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
            }
        }

        /// <summary>Runs fixed-length frames until the condition holds; false when maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                if (HasQuit) return false;
                Frame(deltaTime);
            }
            return condition();
        }

        internal static void RequestQuit() { s_QuitRequested = true; }

        /// <summary>Application.Quit: wantsToQuit may cancel; then OnApplicationQuit, quitting, and every object destroyed.</summary>
        static void DoQuit()
        {
            s_QuitRequested = false;
            if (!Application.InvokeWantsToQuit())
            {
                // The quit runs at the end of the frame: what a cancelling handler destroyed goes with this frame.
                Engine.ProcessDestroyQueue();
                return;
            }
            foreach (Behaviour b in Engine.Behaviours.ToArray())
            {
                if (!b.m_Destroyed && b.m_Awoken) Messages.Send(b, "OnApplicationQuit");
            }
            Application.InvokeQuitting();
            PlayerPrefs.Save();
            HasQuit = true;
            Engine.DestroyAll(go => true);
            s_Context.Pump();
        }

        /// <summary>Destroys every object and clears all engine state, for a fresh start (tests); the calling thread becomes the main thread.</summary>
        public static void Reset()
        {
            EnsureInitialized();
            s_Context.MainThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(s_Context);
            Engine.DestroyAll(go => true);
            Engine.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            SceneManager.ResetState();
            UnityEngine.Time.ResetState();
            HostInput.Reset();
            // A new player process: what the earlier one posted to its main thread is not carried over.
            s_Context = new MainThreadContext { MainThreadId = Thread.CurrentThread.ManagedThreadId };
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_QuitRequested = false;
            HasQuit = false;
            s_LastFrameSeconds = -1;
        }
    }
}
