/*
 * An IDictationWrapper that performs no dictation: Setup, StartDictation and StopDictation are
 * empty and CurrentState always returns "Never On". The events are declared only to satisfy the
 * interface, with the unused-event warning suppressed.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
#pragma warning disable CS0067
    public class VoiceDetectorNone: MonoBehaviour, IDictationWrapper
    {
        public void Setup()
        {
        }

        public event Action<string> Hypothesis;
        public event Action<string> Result;
        public event Action<string> Error;
        public event Action DictationShutdownComplete;

        public void StartDictation()
        {
        }

        public void StopDictation()
        {
        }

        public string CurrentState()
        {
            return "Never On";
        }

        private void NeverCalled()
        {
            Hypothesis?.Invoke("");
            Result?.Invoke("");
            Error?.Invoke("");
            DictationShutdownComplete?.Invoke();
        }

    }
#pragma warning restore CS0067
}
