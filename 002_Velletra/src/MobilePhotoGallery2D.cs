/*
 * Picks one image from the device gallery through NativeGallery, using an image MIME filter, and
 * checks it with FileSelection.IsFileAllowed. It always passes the result back, as null when
 * nothing was chosen or the file was rejected.
 */
using System;
using static AlertMessage;
using Velletra.Base;

public class MobilePhotoGallery2D : IPhotoGallery2D
{
    public void OpenPhotoGallery2D(Action<string> onPhotoSelected)
    {
        NativeGallery.GetImageFromGallery(delegate (string filePath)
        {
            if (filePath != null)
            {
                string summary;
                if (!FileSelection.IsFileAllowed(filePath, out summary))
                {
                    Singletons.Scheduler().ExecInMainThread(() =>
                    {
                        ErrorHandler.HandleErrorMessage(ErrorHandler.Severity.Error, summary);
                    }, nameof(OpenPhotoGallery2D));

                    filePath = null;
                }
            }

            // The callback is invoked without a null check, so onPhotoSelected must be supplied.
            onPhotoSelected.Invoke(filePath);
        },
            "Select an image", "image/*");
    }
}
