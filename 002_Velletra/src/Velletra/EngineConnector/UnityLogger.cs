/*
 * Writes a timestamped text log file for each run and mirrors Unity and DebugOutput messages into
 * it. Start builds the file names, writes header lines and subscribes to both message sources.
 * When task-log export is enabled, Start also creates task-logger progress tasks, which Update
 * advances every frame and NoteModeForLog switches between modes. OnApplicationQuit unsubscribes
 * and shuts the task logger down. Every write goes through AppendToLog, which locks because
 * Unity's threaded log event can fire on any thread.
 */
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.ProcessSys.Logger;
using Velletra.Comm;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace Velletra.EngineConnector {
    public class UnityLogger : MonoBehaviour {
        private string logFile;
        private string taskDumpFile;
        private ProcessTaskLogger taskLogger = null;
        /// <summary>
        /// DebugOutput messages in these categories are never written to the file. Every other
        /// category is written, and "verbose" only when verbose logging is on.
        /// </summary>
        private Set<string> disableCategories = new Set<string>();
        private IProcessFeedback frameLog;
        private int frameInd;
        private IProcessFeedback modeLog;
        private System.IDisposable modeLogProg;

        void Start() {
            disableCategories.Insert("error");
            disableCategories.Insert("fatal");
            disableCategories.Insert("warning");
            disableCategories.Insert("warn");
            disableCategories.Insert("print");
            disableCategories.Insert("info");
            disableCategories.Insert("userError");

            string basePath = Path.Combine(CollabPaths.ProgramDataPath, "Logs");
            FileHelpers.EnsureDirectoryExists(basePath);

            // The timestamp has one-second resolution. Two runs started in the same second get the
            // same name and append to the same file.
            logFile = Path.Combine(basePath, "log_" + DateTimeCache.Now.ToString("yyyyMMdd_HHmmss") + ".txt");
            taskDumpFile = Path.Combine(basePath, "tasks_" + DateTimeCache.Now.ToString("yyyyMMdd_HHmmss") + ".txt");

            AppendToLog(string.Format("{0} {1} local={2}", "PriraVik", "2025.1.22", AppInfo.localServerBuild));
            AppendToLog(string.Format("Unity {0} {1} {2} {3}", Application.platform, Application.unityVersion, Application.systemLanguage, Application.version));

            // The threaded variant can be raised off the main thread, which is why AppendToLog
            // takes a lock.
            Application.logMessageReceivedThreaded += ApplicationOnLogMessageReceivedThreaded;
            DebugOutput.MessageEvent += DebugOutput_MessageEvent;

            var cl = DeviceInformation.DeviceInfoImportant();
            AppendToLog(cl);

            // When export is off, frameLog, modeLog and modeLogProg stay null, so the
            // null-conditional calls in Update and NoteModeForLog do nothing.
            if (SystemSettings.EnableTaskLogExport) {
                this.taskLogger = new ProcessTaskLogger(taskDumpFile);
                taskLogger.HookAllTasks();
                
                frameLog = LoggerTask.LogTask("Unity Frames");
                
                modeLog = LoggerTask.LogTask("Application Mode");
                modeLogProg = modeLog?.Progress?.Push(new ProgressStep("Initialization", "Program Load"), 0);
            }
        }

        void Update()
        {
            // With deltaTime 0.016, 1/0.016 = 62.5, and Mathf.Round gives 62. A zero deltaTime
            // gives infinity, which the clamp caps at 999.
            var fps = Mathf.Clamp(Mathf.Round(1.0f / Time.deltaTime), 0f, 999f);
            // Frame time is placed on the 0.01–0.2 s range and inverted, then clamped to 0–1, so
            // short frames score near 1 and slow frames near 0.
            var isSmooth = Mathf.Clamp01(1-Interp.InvLerp(Time.deltaTime, 0.01f, 0.2f));
            
            // frameInd is post-incremented and zero-padded to five digits, so the eighth frame
            // shows as #00007.
            frameLog?.Progress?.UpdateCurrentStep(isSmooth, $"Frame #{frameInd++:D5} (FPS estimate: {fps:F1}");
        }

        /// <summary>
        /// Update the task which displays our application mode (when above the regularly discreet behaviors,
        /// where that behavior is captured as a LogTask.) Use for detailing major system behaviors.
        /// </summary>
        public void NoteModeForLog(string mode, [System.Runtime.CompilerServices.CallerFilePath] string callerMember = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int callerLine = 0)
        {
            // (we're on the main thread, we can update our last modal timestamp here...)
            modeLogProg?.Dispose();
            // The previous step is disposed first, so only one mode step stays open at a time.
            modeLogProg = modeLog?.Progress?.Push(new ProgressStep(mode, mode), Rand.RandomF(), "");
        }

        void OnApplicationQuit() {
            modeLogProg?.Dispose();

            // Unsubscribing stops the static events from calling into this component after quit.
            taskLogger?.Shutdown();
            
            Application.logMessageReceivedThreaded -= ApplicationOnLogMessageReceivedThreaded;
            DebugOutput.MessageEvent -= DebugOutput_MessageEvent;
        }

        void ApplicationOnLogMessageReceivedThreaded(string condition, string stackTrace, LogType type) {
            // Errors, asserts and exceptions always get their stack trace. Other types get one
            // only when verbose logging is on.
            if (UserSettings.Instance.VerboseLogging.Value || type == LogType.Error || type == LogType.Assert || type == LogType.Exception) {
                AppendToLog(type.ToString() + ":\t" + condition + "\r\n\t@ " + stackTrace);
            }
            else {
                AppendToLog(type.ToString() + ":\t" + condition);
            }
        }

        void DebugOutput_MessageEvent(string category, string message) {
            if (!disableCategories.Contains(category)) {
                if (category == "verbose") {
                    if (UserSettings.Instance.VerboseLogging.Value)
                        AppendToLog(category + ":\t" + message);
                }
                else {
                    AppendToLog(category + ":\t" + message);
                }
            }
        }

        private void AppendToLog(string o) {
            lock (this) {
                try {
                    // The file is opened and closed for every line. Any failure is swallowed, so
                    // that line is simply lost.
                    var stream = File.Open(logFile, FileMode.Append, FileAccess.Write);
                    var file = new StreamWriter(stream);

                    file.WriteLine(string.Format("{0}:\t{1}", DateTimeCache.Now, o));
                    file.Flush();
                    stream.Close();
                }
                catch (System.Exception) {
                    /////ignore... what can you really do?
                }
            }
        }
    }
}
