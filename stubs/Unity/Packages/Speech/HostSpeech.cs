// Part of the Windows speech stand-in (UnityEngine.Windows.Speech): the host's microphone. What the host
// says goes to every DictationRecognizer that is running.
using UnityEngine.Windows.Speech;

namespace UnityHost
{
    public static class HostSpeech
    {
        /// <summary>Says the text to the running recognizers; false when none is listening.</summary>
        public static bool Say(string text)
        {
            var listening = DictationRecognizer.Running.ToArray();
            foreach (var recognizer in listening)
                recognizer.Hear(text);
            return listening.Length > 0;
        }
    }
}
