/*
 * Asks the system proxy process to show a native file dialog and hands the chosen path or paths to
 * a callback. Each call builds a file-browser request, subscribes a one-off handler to the
 * socket's file-browser result event, and then sends the request. The handler does its work
 * through the main-thread scheduler and ignores replies whose request id differs. On the matching
 * reply it removes itself and checks each returned path against the file selection rules before
 * passing anything on.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Velletra.SystemProxy;

public class SystemProxyFileBrowser2D : IFileBrowser2D
{
    /// <summary>
    /// The callback receives the single chosen path, or null when the dialog was not confirmed or
    /// the file was refused; it runs once, on the matching reply.
    /// </summary>
    public void OpenFileBrowser2D(FileSelectionCategoryEnum filesCategory, Action<string> onFileSelected)
    {
        SystemProxyClientCommon spc = SystemProxyManagerScript.Instance.SystemProxyClient;

        CRequestFileBrowser req = new CRequestFileBrowser();
        req.multiSelect = false;
        req.startingDirectory = null;
        req.title = "Select File";
        req.windowHandle = WindowsUser32Helpers.GetApplicationWindowHandle().ToInt64();
        // The dialog's filters are derived from the category, but the returned path is still
        // checked below.
        req.fileFilters = FileSelectionCategoryToExtensions.ToFileTypesSet(filesCategory);

        // Declared as null first so the lambda below can refer to itself when it unsubscribes.
        Velletra.Base.Net.ReceiveGlobEventStructure<SFileBrowserResult>.ReceiveEventEventDelegate hook = null;

        hook = (SFileBrowserResult ev, System.Net.IPAddress srcaddr, int port) =>
        {
            Singletons.Scheduler().ExecInMainThread(() =>
            {
                // Replies to other requests are skipped and leave this handler subscribed; the id
                // is read here, after Send has run.
                if (ev.requestId == req.requestId)
                {
                    // Unsubscribing on the first match stops the handler from firing again and
                    // from staying attached to the socket event.
                    spc.Socket.GetReceiveEvent<SFileBrowserResult>().Event -= hook;

                    if (ev.result == SFileBrowserResult.FileBrowserResultEnum.OK)
                    {
                        // Only the first name is used; for an empty list this is null.
                        string filePath = ev.filenames.FirstOrDefault();
                        string errorMsg = default;
                        if (!FileSelection.IsFileAllowed(filePath, out errorMsg))
                        {
                            Singletons.Scheduler().ExecInMainThread(() => AlertMessage.ErrorHandler.HandleErrorMessage(AlertMessage.ErrorHandler.Severity.Error, errorMsg));
                            // A refused file reports null, so the caller sees the same outcome as
                            // a cancelled dialog.
                            onFileSelected?.Invoke(null);
                        }
                        else
                        {
                            onFileSelected?.Invoke(filePath);
                        }
                    }
                    else
                    {
                        onFileSelected?.Invoke(null);
                    }
                }
            }, "OpenFileBrowser2D");
        };
        // Subscribing before Send means a fast reply cannot arrive while no handler is attached.
        spc.Socket.GetReceiveEvent<SFileBrowserResult>().Event += hook;

        spc.Send(req);
    }

    /// <summary>
    /// Same flow as the single-file version, but the callback gets every chosen path, or an empty
    /// array on cancel or refusal.
    /// </summary>
    public void OpenMultiFileBrowser2D(FileSelectionCategoryEnum filesCategory, Action<string[]> onFilesSelected)
    {
        SystemProxyClientCommon spc = SystemProxyManagerScript.Instance.SystemProxyClient;

        CRequestFileBrowser req = new CRequestFileBrowser();
        req.multiSelect = true;
        req.startingDirectory = null;
        req.title = "Select File(s)";
        req.windowHandle = WindowsUser32Helpers.GetApplicationWindowHandle().ToInt64();
        req.fileFilters = FileSelectionCategoryToExtensions.ToFileTypesSet(filesCategory);

        Velletra.Base.Net.ReceiveGlobEventStructure<SFileBrowserResult>.ReceiveEventEventDelegate hook = null;

        hook = (SFileBrowserResult ev, System.Net.IPAddress srcaddr, int port) =>
        {
            Singletons.Scheduler().ExecInMainThread(() =>
            {
                if (ev.requestId == req.requestId)
                {
                    spc.Socket.GetReceiveEvent<SFileBrowserResult>().Event -= hook;

                    if (ev.result == SFileBrowserResult.FileBrowserResultEnum.OK)
                    {
                        // One disallowed file rejects the whole selection: for three paths with
                        // the second refused, one error alert is shown, the callback gets an empty
                        // array, and the third path is never checked.
                        foreach (string filePath in ev.filenames)
                        {
                            string errorMsg = default;
                            if (!FileSelection.IsFileAllowed(filePath, out errorMsg))
                            {
                                Singletons.Scheduler().ExecInMainThread(() => AlertMessage.ErrorHandler.HandleErrorMessage(AlertMessage.ErrorHandler.Severity.Error, errorMsg));
                                onFilesSelected?.Invoke(new string[0]);
                                return;
                            }
                        }

                        onFilesSelected?.Invoke(ev.filenames.ToArray());
                    }
                    else
                    {
                        onFilesSelected?.Invoke(new string[0]);
                    }
                }
            }, "OpenMultiFileBrowser2D");
        };
        spc.Socket.GetReceiveEvent<SFileBrowserResult>().Event += hook;

        spc.Send(req);
    }
}
