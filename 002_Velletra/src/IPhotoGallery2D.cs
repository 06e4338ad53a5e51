using System;

/// <summary>
/// Lets the user pick a photo from the device's gallery.
/// </summary>
public interface IPhotoGallery2D
{
    void OpenPhotoGallery2D(Action<string> onPhotoSelected);
}
