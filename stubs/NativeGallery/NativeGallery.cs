// Stand-in for yasirkula's Native Gallery plug-in (the phone's photo gallery): this machine has no
// gallery app, so saved images go into an album folder under the persistent data folder, and no
// gallery can be opened to pick from, so a pick returns no file.
using System;
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    public delegate void MediaSaveCallback(bool success, string path);

    public delegate void MediaPickCallback(string path);

    public static void SaveImageToGallery(Texture2D image, string album, string filename, MediaSaveCallback callback = null)
    {
        string path = Path.Combine(Application.persistentDataPath, "Gallery", album, filename);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, image.EncodeToPNG());
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            callback?.Invoke(false, null);
            return;
        }
        callback?.Invoke(true, path);
    }

    public static void GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*")
    {
        callback?.Invoke(null);
    }
}
