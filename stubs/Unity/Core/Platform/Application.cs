// Stand-in for UnityEngine.Application (Unity engine): paths, platform facts, log events and quitting.
// The host may set the data folders; Quit ends the player loop after wantsToQuit agrees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        static string s_PersistentDataPath;
        static string s_DataPath;
        static readonly Dictionary<LogType, StackTraceLogType> s_StackTraceTypes = new Dictionary<LogType, StackTraceLogType>();

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        /// <summary>Asked before quitting; any handler returning false cancels the quit.</summary>
        public static event Func<bool> wantsToQuit;

        public static event Action quitting;

        public static event Action<bool> focusChanged;

        public static bool isPlaying { get { return true; } }

        public static bool isFocused { get; internal set; } = true;

        /// <summary>
        /// Settable here with a fixed default, whereas Unity's productName, companyName and version
        /// are read-only and come from the player settings.
        /// </summary>
        public static string productName { get; set; } = "PriraVik";

        public static string companyName { get; set; } = "Velletra";

        public static string version { get; set; } = "1.0.0";

        /// <summary>
        /// A fixed string, whereas Unity reports the version of the engine that is actually
        /// running.
        /// </summary>
        public static string unityVersion { get { return "6000.0.0f1"; } }

        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// platform never yields Android or IPhonePlayer here, so this is always false, unlike
        /// Unity running on a phone.
        /// </summary>
        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only these seven languages are recognised and any other culture gives Unknown,
                // while Unity maps many more languages.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "de": return SystemLanguage.German;
                    case "fr": return SystemLanguage.French;
                    case "es": return SystemLanguage.Spanish;
                    case "it": return SystemLanguage.Italian;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh": return SystemLanguage.Chinese;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static NetworkReachability internetReachability
        {
            // Only LAN or NotReachable here, whereas Unity can also report
            // ReachableViaCarrierDataNetwork.
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>Where the game keeps its data; the host may set it (default: the folder of the program).</summary>
        public static string dataPath
        {
            get { return s_DataPath ?? Path.Combine(AppContext.BaseDirectory, "Data").Replace('\\', '/'); }
            // Unity's dataPath has no setter; here the host can override it.
            set { s_DataPath = value; }
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        /// <summary>The per-user writable folder; the host may set it (default: under the user's local application data).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
                    s_PersistentDataPath = Path.Combine(root, companyName, productName).Replace('\\', '/');
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        public static void Quit() { UnityHost.Player.RequestQuit(); }

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType)
        {
            s_StackTraceTypes[logType] = stackTraceType;
        }

        public static StackTraceLogType GetStackTraceLogType(LogType logType)
        {
            return s_StackTraceTypes.TryGetValue(logType, out StackTraceLogType t) ? t : StackTraceLogType.ScriptOnly;
        }

        /// <summary>The threaded event on any thread; the main-thread event only on the main thread.</summary>
        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            if (UnityHost.Player.IsMainThread) logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static bool InvokeWantsToQuit()
        {
            Func<bool> handlers = wantsToQuit;
            if (handlers == null) return true;
            foreach (Func<bool> h in handlers.GetInvocationList())
            {
                try
                {
                    if (!h()) return false;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return true;
        }

        internal static void InvokeQuitting() { quitting?.Invoke(); }

        internal static void SetFocus(bool focused)
        {
            if (isFocused == focused) return;
            isFocused = focused;
            focusChanged?.Invoke(focused);
        }
    }
}
