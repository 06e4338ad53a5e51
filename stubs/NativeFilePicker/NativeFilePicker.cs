// Stand-in for yasirkula's Native File Picker plug-in (the phone's document picker): this machine has
// no such picker, so every pick ends as the user cancelling it, with no file.
public static class NativeFilePicker
{
    public delegate void FilePickedCallback(string path);

    public delegate void MultipleFilesPickedCallback(string[] paths);

    public static void PickFile(FilePickedCallback callback, string[] allowedFileTypes)
    {
        callback?.Invoke(null);
    }

    public static void PickMultipleFiles(MultipleFilesPickedCallback callback, string[] allowedFileTypes)
    {
        callback?.Invoke(null);
    }
}
