/// <summary>
/// The groups of file types a file browser can be opened for.
/// </summary>
public enum FileSelectionCategoryEnum
{
    SplattableOrImportableFiles,
    AllImages,
    BasicImages,
    ImagesAndGif,
    Textures,
    Materials,
    Holo,
    DependencyFiles,
}
