/*
 * Opens the desktop file panel, filtered to the extensions the category allows, and checks each
 * chosen file with FileSelection.IsFileAllowed before handing it back. The single-file version
 * always invokes its callback, passing null on cancel or rejection. The multi-file version calls
 * back only when every file passes, and stays silent on cancel or at the first rejected file.
 * Rejection messages are posted to the main thread through the scheduler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static AlertMessage;
using Velletra.Base;
using Newtonsoft.Json.Linq;
using PygmyMonkey.FileBrowser;
using UnityEngine;

public class DesktopFileBrowser2D : IFileBrowser2D
{
    public void OpenFileBrowser2D(FileSelectionCategoryEnum filesCategory, Action<string> onFileSelected)
    {
        FileBrowser.OpenFilePanel(null, null, GetExtensions(filesCategory), null, (canceled, filePath) =>
        {
            if (canceled)
            {
                filePath = null;
            }
            else
            {
                string reason;
                if (!FileSelection.IsFileAllowed(filePath, out reason))
                {
                    // The error is queued for the main thread rather than shown from inside the
                    // panel callback.
                    Singletons.Scheduler().ExecInMainThread(() =>
                    {
                        ErrorHandler.HandleErrorMessage(ErrorHandler.Severity.Error, reason);
                    }, nameof(OpenFileBrowser2D));

                    filePath = null;
                }
            }

            onFileSelected?.Invoke(filePath);
        });
    }

    public void OpenMultiFileBrowser2D(FileSelectionCategoryEnum filesCategory, Action<string[]> onFilesSelected)
    {
        FileBrowser.OpenMultipleFilesPanel(null, null, GetExtensions(filesCategory), null, (canceled, filePaths) =>
        {
            if (canceled)
                return;

            foreach(string filePath in filePaths)
            {
                string reason;
                if (!FileSelection.IsFileAllowed(filePath, out reason))
                {
                    Singletons.Scheduler().ExecInMainThread(() =>
                    {
                        ErrorHandler.HandleErrorMessage(ErrorHandler.Severity.Error, reason);
                    }, nameof(OpenMultiFileBrowser2D));

                    // One rejected file drops the whole selection, so none of the paths reach the
                    // caller.
                    return;
                }
            }

            onFilesSelected?.Invoke(filePaths);
        });
    }

    private string[] GetExtensions(FileSelectionCategoryEnum filesCategory)
    {
        var payload = new List<string>();

        foreach (var ext in filesCategory.ToExtensions())
        {
            // Path.GetExtension keeps the leading dot, so Substring(1) strips it: ".png" becomes
            // "png". An entry with no dot gives an empty extension, on which Substring(1) throws.
            payload.Add(Path.GetExtension(ext).Substring(1));
        }

        return payload.ToArray();
    }
}
