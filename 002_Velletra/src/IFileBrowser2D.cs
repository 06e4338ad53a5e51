using System;

/// <summary>
/// Lets the user pick files of a category with the platform's file browser.
/// </summary>
public interface IFileBrowser2D
{
    void OpenFileBrowser2D(FileSelectionCategoryEnum filesCategory, Action<string> onFileSelected);
    void OpenMultiFileBrowser2D(FileSelectionCategoryEnum filesCategory, Action<string[]> onFilesSelected);
}
