/*
 * Helpers for choosing files: placing a splattable object, checking a chosen file against size
 * limits, and picking a profile picture. IsFileAllowed is the shared check that the browser and
 * gallery callbacks call. It returns false with a user-facing reason for a null path, an oversized
 * file or an IOException. OpenProfilePicSelection prefers the device's photo gallery and falls
 * back to the 2D file browser, doing nothing if neither exists.
 */
using System;
using Velletra.Comm.Content;
using Velletra.Base;
using Velletra.EngineConnector;
using System.IO;

internal class FileSelection
{
    public static void SpawnButtonObject(ISplattable splattable, IContextAccessor context, string name = "")
    {
        // Switches the mode controller into a transient splatter mode for the object, then clears
        // the current selection.
        context.Get<ModeController>().SetTransientMode(new SplatterMode(splattable, null, 1));
        context.ControllerDataContainer().Get<SelectionData>().SelectObject(null);
    }

    public static bool IsFileAllowed(string filePath, out string reason)
    {
        //Verifies files are under size limit
        try
        {
            if (filePath == null)
            {
                reason = "File path is null";
                return false;
            }

            // File size is in bytes
            FileInfo fileInfo = new FileInfo(filePath);
            // Files are classified by SupportedFileTypes; anything not classed as Image gets the
            // larger general limit.
            if (SupportedFileTypes.GetFileCategory(filePath) == SupportedFileTypes.FileTypeCategoryEnum.Image)
            {
                // 134217728 bytes is 128 * 1024 * 1024, the 128MB image limit.
                if(fileInfo.Length > 134217728L)
                {
                    reason = "Images larger than 128MB are not supported.";
                    return false;
                }
            }
            else
            {
                // 2147483648 bytes is 2 * 1024^3, the 2GB limit for all other files.
                if (fileInfo.Length > 2147483648L)
                {
                    reason = "Files larger than 2GB are not supported.";
                    return false;
                }
            }
        }
        catch (IOException ex)
        {
            // A missing file makes Length throw FileNotFoundException, which is an IOException, so
            // it is rejected here with that message.
            reason = $"Error accessing file: {ex.Message}";
            return false;
        }

        reason = "No reason";
        return true;
    }

    public static void OpenProfilePicSelection(IContextAccessor context, Action<String> fileRecieved)
    {
        // Profile picture selection is refused outright in VR.
        if (context.IsVr())
            throw new NotImplementedException("Profile Picture can't be modified in VR");

        var photoGallery = Singletons.DeviceInitManager().Device.PhotoGallery2D;
        if(photoGallery != null)
        {
            photoGallery.OpenPhotoGallery2D(fileRecieved);
            return;
        }

        var fileBrowser = Singletons.DeviceInitManager().Device.FileBrowser2D;
        if(fileBrowser != null)
        {
            fileBrowser.OpenFileBrowser2D(FileSelectionCategoryEnum.ImagesAndGif, (filepath) =>
            {
                Singletons.Scheduler().ExecInMainThread(() =>
                {
                    // Null means the pick was cancelled or rejected, so the receiver is called
                    // only with a usable path, and on the main thread.
                    if (filepath == null)
                        return;

                    fileRecieved?.Invoke(filepath);
                }, nameof(OpenProfilePicSelection));
            });
            return;
        }
    }
}
