using System.IO;
using System.Linq;
using Velletra.Comm.Comm.RestApi;

/// <summary>
/// The file types the app can add to a space, by group (extensions are lower case and start with
/// a dot), and the category of a given file.
/// </summary>
public static class SupportedFileTypes
{
    /// <summary>
    /// What a file is, by its extension. Several names stand for the same category (Model, Models,
    /// Model3d and Importable: what the importer converts; Images and Image; VideoV1 and Video;
    /// Velletra3dModel and Artifact).
    /// </summary>
    public enum FileTypeCategoryEnum
    {
        Unknown,
        Image,
        AnimatedImage,
        Textures,
        Model3d,
        Oem,
        Artifact,
        HoloAvatar,
        Material,
        Video,
        Audio,
        Pdf,
        Script,
        Text,
        Textboard,
        Share,
        Uvc,

        Images = Image,
        Model = Model3d,
        Models = Model3d,
        Importable = Model3d,
        VideoV1 = Video,
        Velletra3dModel = Artifact,
    }

    /// <summary>
    /// The app's own object format.
    /// </summary>
    public static readonly string[] AllHoloTypes = { ".holo" };

    /// <summary>
    /// Materials saved from the app.
    /// </summary>
    public static readonly string[] MaterialObjects = { ".holomat" };

    /// <summary>
    /// Objects that need no conversion before they are placed (materials are their own group:
    /// ProgressLibraryEntry tells them apart after these).
    /// </summary>
    public static readonly string[] ProcessedObjects = AllHoloTypes;

    /// <summary>
    /// Still images shown on image boards.
    /// </summary>
    public static readonly string[] Images = { ".png", ".jpg", ".jpeg", ".bmp", ".tga", ".tif", ".tiff", ".webp" };

    public static readonly string[] AnimatedImages = { ".gif" };

    public static readonly string[] ImagesAndGif = Images.Concat(AnimatedImages).ToArray();

    /// <summary>
    /// High dynamic range images used as room lighting (skyboxes).
    /// </summary>
    public static readonly string[] LightingFileTypes = { ".hdr", ".exr" };

    public static readonly string[] AllImageTypes = ImagesAndGif.Concat(LightingFileTypes).ToArray();

    /// <summary>
    /// Images that can be used as material textures.
    /// </summary>
    public static readonly string[] Textures = Images.Concat(LightingFileTypes).ToArray();

    /// <summary>
    /// Common 3D formats the model importer converts to .holo.
    /// </summary>
    public static readonly string[] ModelObjects = { ".fbx", ".obj", ".gltf", ".glb", ".dae", ".3ds", ".ply", ".stl", ".sim" };

    /// <summary>
    /// CAD formats that go through the import step.
    /// </summary>
    public static readonly string[] ImportableCadObjects = { ".step", ".stp", ".iges", ".igs", ".ifc", ".3dm" };

    /// <summary>
    /// Vendor formats that go through the import step.
    /// </summary>
    public static readonly string[] OemObjects = { ".jt", ".skp", ".sldprt", ".catpart" };

    public static readonly string[] AllImportableObjects = ModelObjects.Concat(ImportableCadObjects).Concat(OemObjects).ToArray();

    public static readonly string[] PageContent = { ".pdf" };

    public static readonly string[] ScriptTypes = { ".js" };

    public static readonly string[] ProcessedVideoContent = { ".mp4", ".mov", ".webm", ".m4v" };

    public static readonly string[] AudioContent = { ".mp3", ".wav", ".ogg" };

    public static readonly string[] TextContent = { ".txt" };

    /// <summary>
    /// The category of a file name, path or bare extension (".png" or "png"); Unknown when the
    /// extension is in no group.
    /// </summary>
    public static FileTypeCategoryEnum GetFileCategory(string file)
    {
        var ext = NormalizedExtension(file);
        if (ext.Length == 0) return FileTypeCategoryEnum.Unknown;
        if (Images.Contains(ext)) return FileTypeCategoryEnum.Image;
        if (AnimatedImages.Contains(ext)) return FileTypeCategoryEnum.AnimatedImage;
        if (LightingFileTypes.Contains(ext)) return FileTypeCategoryEnum.Textures;
        if (AllHoloTypes.Contains(ext)) return FileTypeCategoryEnum.Artifact;
        if (MaterialObjects.Contains(ext)) return FileTypeCategoryEnum.Material;
        if (ModelObjects.Contains(ext)) return FileTypeCategoryEnum.Model3d;
        if (ImportableCadObjects.Contains(ext)) return FileTypeCategoryEnum.Model3d;
        if (OemObjects.Contains(ext)) return FileTypeCategoryEnum.Oem;
        if (ProcessedVideoContent.Contains(ext)) return FileTypeCategoryEnum.Video;
        if (AudioContent.Contains(ext)) return FileTypeCategoryEnum.Audio;
        if (PageContent.Contains(ext)) return FileTypeCategoryEnum.Pdf;
        if (ScriptTypes.Contains(ext)) return FileTypeCategoryEnum.Script;
        if (TextContent.Contains(ext)) return FileTypeCategoryEnum.Text;
        return FileTypeCategoryEnum.Unknown;
    }

    /// <summary>
    /// True when the file's extension is in one of the groups.
    /// </summary>
    public static bool IsTypeSupported(string file) => GetFileCategory(file) != FileTypeCategoryEnum.Unknown;

    /// <summary>
    /// The upload category of a file category: images become boards, shares, camera feeds, text
    /// and text boards keep their own, everything else is an asset.
    /// </summary>
    public static UploadObjectInfoCategory ToCategory(this FileTypeCategoryEnum category)
    {
        switch (category)
        {
            case FileTypeCategoryEnum.Image:
                return UploadObjectInfoCategory.Board;
            case FileTypeCategoryEnum.Share:
                return UploadObjectInfoCategory.Share;
            case FileTypeCategoryEnum.Uvc:
                return UploadObjectInfoCategory.Uvc;
            case FileTypeCategoryEnum.Text:
                return UploadObjectInfoCategory.Text;
            case FileTypeCategoryEnum.Textboard:
                return UploadObjectInfoCategory.Textboard;
            default:
                return UploadObjectInfoCategory.Asset;
        }
    }

    private static string NormalizedExtension(string file)
    {
        if (string.IsNullOrEmpty(file)) return string.Empty;
        var ext = Path.GetExtension(file);
        if (string.IsNullOrEmpty(ext))
            ext = file.Contains('.') || file.Contains(Path.DirectorySeparatorChar) ? string.Empty : "." + file;
        return ext.ToLowerInvariant();
    }
}
