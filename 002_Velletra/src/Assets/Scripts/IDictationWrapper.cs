using System;

namespace Assets.Scripts
{
    /// <summary>
    /// The device's speech dictation: partial hypotheses, final results and errors as events.
    /// </summary>
    public interface IDictationWrapper
    {
        event Action<string> Hypothesis;
        event Action<string> Result;
        event Action<string> Error;
        event Action DictationShutdownComplete;

        void Setup();
        void StartDictation();
        void StopDictation();
        string CurrentState();
    }
}
