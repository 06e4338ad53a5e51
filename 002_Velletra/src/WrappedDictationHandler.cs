/*
 * Forwards voice-detector hypotheses and results to a single caller-supplied callback at a time.
 * Start sets up the detector and subscribes to its events. ListenForDictation replaces the
 * callbacks and starts dictation only when a callback is given. StopListeningForDictation clears
 * the callback, runs the finalize action and stops dictation. Errors are only logged.
 */
using System;
using Assets.Scripts;
using Velletra.Base.Core;
using UnityEngine;

/// <summary>
/// This class is designed to wrap calls to the dictation system that hides and protects us from device dependent issues.
/// </summary>
public class WrappedDictationHandler : MonoBehaviour
{
    Action<string> OnDictateAction;
    Action OnFinalizeAction;

    private void Start()
    {
        Singletons.VoiceDetector().Setup();

        Singletons.VoiceDetector().Hypothesis   += HandleDictationResult;
        Singletons.VoiceDetector().Result       += HandleDictationResult;
        Singletons.VoiceDetector().Error        += HandleError;
        Singletons.VoiceDetector().DictationShutdownComplete += DictationStopComplete;
    }

    /// <summary>
    /// Calling again replaces the previous callbacks without running the previous finalize action.
    /// </summary>
    public void ListenForDictation(Action<string> onDictationAction, Action finalizingAction = null)
    {
        OnDictateAction     = onDictationAction;
        OnFinalizeAction    = finalizingAction;
        if(OnDictateAction != null)
        {
            Singletons.VoiceDetector().StartDictation();
        }
    }

    /// <summary>
    /// Does nothing unless listening, so the finalize action runs at most once per listen.
    /// </summary>
    public void StopListeningForDictation()
    {
        if (OnDictateAction != null)
        {
            OnDictateAction = null;
            OnFinalizeAction?.Invoke();
            Singletons.VoiceDetector().StopDictation();
        }
    }

    /// <summary>
    /// Both partial hypotheses and final results reach the same callback.
    /// </summary>
    void HandleDictationResult(string res) {
        OnDictateAction?.Invoke(res);
    }

    void HandleError(string error)
    {
        DebugOutput.Error("Dictation error: " + error);
    }

    void DictationStopComplete() {
    }

    /// <summary>
    /// Dictation counts as allowed whenever the detector is anything other than VoiceDetectorNone.
    /// </summary>
    public bool DictationAllowed()
    {
        return !(Singletons.VoiceDetector() is VoiceDetectorNone);
    }
}
