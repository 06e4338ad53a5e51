/*
 * Mobile version of the 2D file browser built on NativeFilePicker, which is given the MIME filter
 * from ToMimeTypes. Each picked file goes through FileSelection.IsFileAllowed, and rejections are
 * reported on the main thread. The single-file picker always calls back, with null when nothing is
 * picked or the file is rejected. The multi-file picker calls back only when paths come back and
 * every one passes.
 */
using System;
using static AlertMessage;
using Velletra.Base;
using UnityEngine;

public class MobileFileBrowser2D : IFileBrowser2D
{
    public void OpenFileBrowser2D(FileSelectionCategoryEnum filesCategory, Action<string> onFileSelected)
    {
        Debug.Log("OPENING FILE BROWSER!!!");
        NativeFilePicker.PickFile(delegate (string file) {
            Debug.Log("GOT callback: " + file);
            if (file != null)
            {
                string summary;
                if (!FileSelection.IsFileAllowed(file, out summary))
                {
                    Singletons.Scheduler().ExecInMainThread(() =>
                    {
                        ErrorHandler.HandleErrorMessage(ErrorHandler.Severity.Error, summary);
                    }, nameof(OpenFileBrowser2D));

                    // A rejected file is turned into null, so the caller sees the same value as an
                    // empty pick.
                    file = null;
                }
            }

            onFileSelected?.Invoke(file);
        }, new string[] { filesCategory.ToMimeTypes() });
    }

    public void OpenMultiFileBrowser2D(FileSelectionCategoryEnum filesCategory, Action<string[]> onFilesSelected)
    {
        NativeFilePicker.PickMultipleFiles(delegate (string[] filePaths)
        {
            // A null array skips the callback entirely, so the caller is never notified.
            if (filePaths != null)
            {
                foreach (var filePath in filePaths)
                {
                    string summary;
                    if (!FileSelection.IsFileAllowed(filePath, out summary))
                    {
                        Singletons.Scheduler().ExecInMainThread(() =>
                        {
                            ErrorHandler.HandleErrorMessage(ErrorHandler.Severity.Error, summary);
                        }, nameof(OpenMultiFileBrowser2D));

                        // The first rejected file stops the loop: one error is shown and none of
                        // the paths are delivered.
                        return;
                    }
                }

                onFilesSelected?.Invoke(filePaths);
            } 
            
        }, new string[] { filesCategory.ToMimeTypes() });
    }
}
