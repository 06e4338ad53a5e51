/*
 * Routes log traffic from three sources into the Unity console and the user-facing alert handler.
 * Setup sets how much stack trace each log type keeps, listens for Unity exceptions and asserts,
 * listens to DebugOutput messages, and hooks every newly created process task so its message
 * reports get checked. Console and alert work is run on the main thread through the scheduler, and
 * DoRecvMessage maps category strings to console calls and decides which categories raise an
 * alert. Each Setup call subscribes again, so calling it twice would report every message twice.
 */
using UnityEngine;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;

public class DebugLogManager
{
    public void Setup()
    {
        // Plain logs and warnings are written without stack traces, while errors keep full traces.
        Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);
        Application.SetStackTraceLogType(LogType.Error, StackTraceLogType.Full);
        Application.SetStackTraceLogType(LogType.Warning, StackTraceLogType.None);
        Application.logMessageReceived += (condition, trace, type) =>
        {
            // Only exceptions and asserts are forwarded; the Debug.LogError calls made by
            // DoRecvMessage arrive here as LogType.Error and are filtered out, so they are not
            // reported a second time.
            if (type == LogType.Exception || type == LogType.Assert)
            {
                // The alert is queued on the scheduler's main-thread queue instead of being raised
                // inside the log callback.
                Singletons.Scheduler().ExecInMainThread(() =>
                {
                    DoRecvMessage("error", condition, trace);
                }, "Setup");
            }
        };
        
        DebugOutput.MessageEvent += (category, message) =>
        {
            // The "log" category is dropped here, even though DoRecvMessage would accept it.
            if (category == "log")
                return;
            var callstack = "";
            // With no scheduler yet, or when already on the main thread, the message is handled at
            // once; otherwise it is queued. The callstack passed along is always empty from this
            // source.
            if (Singletons.Scheduler() == null || Singletons.Scheduler().IsInMainThread())
            {
                DoRecvMessage(category, message, callstack);
                return;
            }

            Singletons.Scheduler().ExecInMainThread(() =>
            {
                DoRecvMessage(category, message, callstack);
            }, null);
        };
        
        ProcessTaskGlobalHook.NewTaskCreatedEvent += ProcessTaskGlobalHookOnNewTaskCreatedEvent;
    }

    private void ProcessTaskGlobalHookOnNewTaskCreatedEvent(object sender, IProcessTask e)
    {
        // Binds a handler to the new task's message list so each of its MessageReports goes
        // through the same category filter.
        e.Messages.Messages.BindListSequence(mr =>
        {
            ProcessProcessTaskMessage(e, mr);
        });
    }

    private void ProcessProcessTaskMessage(IProcessTask e, MessageReport mr)
    {
        // Errors, user errors and fatals are always reported; warnings only in dev or stage
        // builds.
        if (mr.category == "error" || mr.category == "userError" || mr.category == "fatal" || (mr.category == "warning" && Velletra.EngineConnector.AppInfo.DevOrStageBuild)) {
            Singletons.Scheduler().ExecInMainThread(() => {
                var thread = "Thread Unknown";
                if (mr.threadSource != null)
                {
                    // The thread label gets a " (TP)" suffix for pool threads, for example "Worker
                    // (TP)".
                    thread = mr.threadSource.Name + (mr.threadSource.IsThreadPoolThread ? " (TP)" : "");
                }

                // demsg keeps only the raw text, empty when null, for the alert details, while
                // message adds source location, thread and originating stack for the console.
                var demsg = mr.message ?? "";
                var message = mr.message + "\n@" + mr.sourceLocation + ", " + thread + "\n\n" + mr.originatingStack;
                
                if (mr.category == "warning")
                    Debug.LogWarning(message);
                else
                    Debug.LogError(message);
                
                var additional = Velletra.EngineConnector.AppInfo.localServerBuild ? ", copy the message, and email support@vendor.example." : " and send the message to VendorCo.";
                var problemStr = "An error was detected. If you notice odd behaviors, you may wish to restart the app.\n\n" + 
                                  "To report the error, open the details report below" + additional;
                 
                // Warnings are raised with Warning severity, and every other category that reaches
                // this point with Error severity.
                AlertMessage.ErrorHandler.HandleErrorMessage(mr.category == "warning" ? AlertMessage.ErrorHandler.Severity.Warning : AlertMessage.ErrorHandler.Severity.Error, problemStr, true, demsg, mr.sourceLocation, mr.originatingStack, thread);
            }, "ProcessProcessTaskMessage");    
        }
    }

    private static void DoRecvMessage(string category, string message, string callstack)
    {
        // Categories not matched below, "fatal" among them, produce no output here at all.
        if (category == "print" || category == "log" || category == "info")
        {
            Debug.Log(message);
        }
        else if (category == "debug")
        {
            Debug.Log(message + "\n" + callstack);
        }
        else if (category == "warning")
        {
            var mes = message ?? "";
            Debug.LogWarning(mes + "\n" + callstack); 
            // A warning always reaches the console, but the alert is raised only in dev or stage
            // builds.
            if (Velletra.EngineConnector.AppInfo.DevOrStageBuild)
            {
                var additional = Velletra.EngineConnector.AppInfo.localServerBuild ? ", copy the message, and email support@vendor.example." : " and send the message to VendorCo.";
                var warnStr =  "An minor problem was detected.  It should not cause any odd behaviors.\n\n" + 
                                "To report it, open the details report below" + additional;
                
                AlertMessage.ErrorHandler.HandleErrorMessage(AlertMessage.ErrorHandler.Severity.Warning, warnStr, true, mes, null, callstack, null);
            }
        }
        else if (category == "error" || category == "userError")
        {
            var mes = message ?? "";
            Debug.LogError(mes + "\n" + callstack);
            var additional = Velletra.EngineConnector.AppInfo.localServerBuild ? ", copy the message, and email support@vendor.example." : " and send the message to VendorCo.";
            var errorStr = "An error was detected. If you notice odd behaviors, you may wish to restart the app.\n\n" + 
                           "To report the error, open the details report below" + additional;
            
            AlertMessage.ErrorHandler.HandleErrorMessage(AlertMessage.ErrorHandler.Severity.Error, errorStr, true, mes, null, callstack, null);
        }
    }
}
