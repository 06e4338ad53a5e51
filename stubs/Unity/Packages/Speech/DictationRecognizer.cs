// Stand-in for UnityEngine.Windows.Speech.DictationRecognizer (Windows speech): this machine has no dictation
// service, so Start reports that through DictationError and the status goes to Failed.
using System;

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

    /// <summary>Continuous speech-to-text. Without a recognizer on this machine it never runs.</summary>
    public sealed class DictationRecognizer : IDisposable
    {
        /// <summary>E_NOTIMPL: the HRESULT reported when there is no recognizer.</summary>
        private const int NotSupported = unchecked((int)0x80004001);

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

        /// <summary>Tries to start dictation; there is no recognizer here, so it reports an error and fails.</summary>
        public void Start()
        {
            Status = SpeechSystemStatus.Failed;
            DictationError?.Invoke("Dictation is not supported: this machine has no speech recognizer", NotSupported);
        }

        public void Stop()
        {
            if (Status == SpeechSystemStatus.Running)
            {
                Status = SpeechSystemStatus.Stopped;
                DictationComplete?.Invoke(DictationCompletionCause.Canceled);
            }
        }

        public void Dispose()
        {
            Status = SpeechSystemStatus.Stopped;
        }
    }
}
