// Stand-in for UnityEngine.Windows.Speech.DictationRecognizer (Windows speech): there is no speech service
// here, so a running recognizer recognises the text the host hands it (UnityHost.HostSpeech.Say), reporting
// it word by word as hypotheses and then as one result.
using System;
using System.Collections.Generic;

namespace UnityEngine.Windows.Speech
{
    public enum SpeechSystemStatus
    {
        Stopped = 0,
        Running = 1,
        Failed = 2,
    }

    public enum ConfidenceLevel
    {
        High = 0,
        Medium = 1,
        Low = 2,
        Rejected = 3,
    }

    public enum DictationCompletionCause
    {
        Complete = 0,
        AudioQualityFailure = 1,
        Canceled = 2,
        TimeoutExceeded = 3,
        PauseLimitExceeded = 4,
        NetworkFailure = 5,
        MicrophoneUnavailable = 6,
        UnknownError = 7,
    }

    /// <summary>Continuous speech-to-text of what the host says while it runs.</summary>
    public sealed class DictationRecognizer : IDisposable
    {
        /// <summary>The recognizers started and not yet stopped; the host's speech goes to each.</summary>
        internal static readonly List<DictationRecognizer> Running = new List<DictationRecognizer>();

        public delegate void DictationHypothesisDelegate(string text);

        public delegate void DictationResultDelegate(string text, ConfidenceLevel confidence);

        public delegate void DictationCompletedDelegate(DictationCompletionCause cause);

        public delegate void DictationErrorHandler(string error, int hresult);

        public event DictationHypothesisDelegate DictationHypothesis;

        public event DictationResultDelegate DictationResult;

        public event DictationCompletedDelegate DictationComplete;

        public event DictationErrorHandler DictationError;

        public float AutoSilenceTimeoutSeconds { get; set; } = 20f;

        public float InitialSilenceTimeoutSeconds { get; set; } = 5f;

        public SpeechSystemStatus Status { get; private set; } = SpeechSystemStatus.Stopped;

        public void Start()
        {
            if (Status == SpeechSystemStatus.Running)
                return;
            Status = SpeechSystemStatus.Running;
            Running.Add(this);
        }

        /// <summary>Ends the session; the completion is reported as a normal one.</summary>
        public void Stop()
        {
            if (Status == SpeechSystemStatus.Running)
            {
                Status = SpeechSystemStatus.Stopped;
                Running.Remove(this);
                DictationComplete?.Invoke(DictationCompletionCause.Complete);
            }
        }

        public void Dispose()
        {
            Status = SpeechSystemStatus.Stopped;
            Running.Remove(this);
        }

        /// <summary>Hears one utterance: a hypothesis for each word heard so far, then the result.</summary>
        internal void Hear(string text)
        {
            string[] words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i <= words.Length; i++)
                DictationHypothesis?.Invoke(string.Join(" ", words, 0, i));
            DictationResult?.Invoke(text, ConfidenceLevel.High);
        }
    }
}
