/*
 * Wraps Windows dictation behind start and stop requests and forwards recognized text through
 * events. StartDictation and StopDictation only set the wanted state. Update compares that state
 * each frame with its own state and the recognizer's status, and calls Start or Stop one step at a
 * time. Setup must run first, because Update does nothing while no recognizer exists.
 */
using System;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Windows.Speech;

public class VoiceDetectorWindows : MonoBehaviour, IDictationWrapper
{

    private DictationRecognizer dictationRecog;

    private WindowsDictationState currState = WindowsDictationState.Stopped;
    /// <summary>
    /// The on/off state wanted by callers; currState tracks what Update last drove the recognizer
    /// toward.
    /// </summary>
    private bool shouldBeOn;

    public event Action<string> Hypothesis;
    public event Action<string> Result;
    public event Action<string> Error;
    public event Action DictationShutdownComplete;

    public void Setup()
    {
        // If creating the recognizer throws a UnityException, the exception is swallowed and the
        // field stays null, which makes Update a no-op.
        try
        {
            dictationRecog = new DictationRecognizer();

            // Both silence timeouts are 600 seconds, so a quiet user keeps the session for up to
            // ten minutes.
            dictationRecog.AutoSilenceTimeoutSeconds = 600f;
            dictationRecog.InitialSilenceTimeoutSeconds = 600f;

            dictationRecog.DictationHypothesis += this.RecogOnDictationHypothesis;
            dictationRecog.DictationResult += this.RecogOnDictationResult;
            dictationRecog.DictationComplete += this.RecogOnDictationComplete;
            dictationRecog.DictationError += this.RecogOnDictationError;
        }
        catch (UnityException)
        {

        }
    }

    public void StartDictation()
    {
        shouldBeOn = true;
    }
    public void StopDictation()
    {
        shouldBeOn = false;
    }

    void Update()
    {

        if (dictationRecog == null)
            return;

        if (shouldBeOn)
        {
            if (currState == WindowsDictationState.Running)
            {
                // A recognizer that stopped on its own is marked Stopped, so the next frame starts
                // it again.
                if (dictationRecog.Status == SpeechSystemStatus.Stopped)
                    currState = WindowsDictationState.Stopped;
                return;
            }

            if (currState == WindowsDictationState.Starting)
            {
                if (dictationRecog.Status == SpeechSystemStatus.Running)
                {
                    currState = WindowsDictationState.Running;
                }
            }
            else if (currState == WindowsDictationState.Ending)
            {
                // A stop still in progress must finish before Start is called again.
                if (dictationRecog.Status == SpeechSystemStatus.Stopped)
                {
                    currState = WindowsDictationState.Starting;
                    dictationRecog.Start();
                }
            }
            else if (currState == WindowsDictationState.Stopped)
            {
                currState = WindowsDictationState.Starting;
                dictationRecog.Start();
            }
        }
        else
        {
            if (currState == WindowsDictationState.Running)
            {
                currState = WindowsDictationState.Ending;
                dictationRecog.Stop();
            }
            else if (currState == WindowsDictationState.Starting)
            {
                // A stop request made while starting waits until the recognizer is running, then
                // stops it.
                if (dictationRecog.Status == SpeechSystemStatus.Running)
                {
                    currState = WindowsDictationState.Ending;
                    dictationRecog.Stop();
                }
            }
            else if (currState == WindowsDictationState.Ending)
            {
                if (dictationRecog.Status == SpeechSystemStatus.Stopped)
                {
                    currState = WindowsDictationState.Stopped;

                    // Fires only on the Ending to Stopped step, so calling StopDictation while
                    // already Stopped raises nothing.
                    DictationShutdownComplete?.Invoke();
                }
            }
        }

    }

    private void RecogOnDictationHypothesis(string hypothesis)
    {
        Hypothesis?.Invoke(hypothesis);
    }

    private void RecogOnDictationResult(string text, ConfidenceLevel confidence)
    {
        // The confidence level is dropped; only the text is forwarded.
        Result?.Invoke(text);
    }

    private void RecogOnDictationError(string error, int hresult)
    {
        // Two specific codes become user alerts instead of Error events; every other code is
        // forwarded as text and number, so "msg" with 5 becomes "msg:5".
        if (hresult == unchecked((int)0x80045509))
        {
            // A leading "ERROR: " (7 characters) is removed before the alert is shown.
            string errMessage = error.StartsWith("ERROR: ") ? error.Substring(7) : error;
            AlertMessage.ErrorHandler.HandleErrorMessage(AlertMessage.ErrorHandler.Severity.Error, errMessage, buttonText: "");
        }
        else if (hresult == unchecked((int)0x80045504))
        {
            AlertMessage.ErrorHandler.HandleErrorMessage(AlertMessage.ErrorHandler.Severity.Error, "Dictation requires an active internet connection.", buttonText: "");
        }
        else
        {
            Error?.Invoke(error + ":" + hresult.ToString());
        }
    }

    private void RecogOnDictationComplete(DictationCompletionCause cause)
    {
        // Normal completion is silent; any other cause is forwarded as its enum name.
        if (cause != DictationCompletionCause.Complete)
        {
            Error?.Invoke(cause.ToString());
        }
    }

    public string CurrentState()
    {
        return currState.ToString();
    }

    enum WindowsDictationState
    {
        Starting, Running, Ending, Stopped
    }
}
