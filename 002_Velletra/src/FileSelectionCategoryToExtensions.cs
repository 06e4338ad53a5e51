/*
 * Translates a file-selection category into the file types the current user may pick, gated by
 * client policies for each upload type. ToExtensions returns a flat array of extensions, which
 * DesktopFileBrowser2D turns into panel filters. ToFileTypesSet returns labelled filter groups
 * with "*" patterns. The two methods evaluate the same policies and apply parallel category rules.
 * A category whose policy is denied yields an empty result rather than an error. ToMimeTypes
 * ignores the category and returns a wildcard.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Comm.Content;
using Velletra.EngineConnector;

public static class FileSelectionCategoryToExtensions
{
    public static string[] ToExtensions(this FileSelectionCategoryEnum e)
    {
        // All policies are evaluated up front on every call, whatever the category.
        bool allowedHolo = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:holo");
        bool allowedImage = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:image");
        bool allowedVideo = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:video");
        bool allowedScript = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:script");
        bool allowedPage = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:paged");
        bool allowed3D = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:3d");
        RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:audio");

        // DependencyFiles with 3D permission returns an empty array, the same result as a denied
        // permission, so callers cannot tell the two apart.
        if (e == FileSelectionCategoryEnum.DependencyFiles && allowed3D)
            return new string[] { };

        if (e == FileSelectionCategoryEnum.AllImages && allowedImage)
            return SupportedFileTypes.AllImageTypes;

        if (e == FileSelectionCategoryEnum.Holo && allowedHolo)
            return SupportedFileTypes.AllHoloTypes;

        // Materials is gated by the holo permission rather than a permission of its own.
        if (e == FileSelectionCategoryEnum.Materials && allowedHolo)
            return SupportedFileTypes.MaterialObjects;

        if (e == FileSelectionCategoryEnum.BasicImages && allowedImage)
            return SupportedFileTypes.Images;

        if (e == FileSelectionCategoryEnum.ImagesAndGif && allowedImage)
            return SupportedFileTypes.ImagesAndGif;

        if (e == FileSelectionCategoryEnum.Textures && allowedImage)
            return SupportedFileTypes.Textures;

        // Merges every permitted group in a fixed order: images, holos, pages, scripts, videos, 3D
        // objects. For example, with only image and video allowed, the result is AllImageTypes
        // followed by ProcessedVideoContent. Concat keeps any extension that appears in more than
        // one group.
        if (e == FileSelectionCategoryEnum.SplattableOrImportableFiles)
        {
            var payload = new List<string>();
            if (allowedImage)
                payload = payload.Concat(SupportedFileTypes.AllImageTypes).ToList();

            if (allowedHolo)
                payload = payload.Concat(SupportedFileTypes.AllHoloTypes).ToList();

            if (allowedPage)
                payload = payload.Concat(SupportedFileTypes.PageContent).ToList();

            if (allowedScript)
                payload = payload.Concat(SupportedFileTypes.ScriptTypes).ToList();

            if(allowedVideo)
                payload = payload.Concat(SupportedFileTypes.ProcessedVideoContent).ToList();

            if (allowed3D)
                payload = payload.Concat(SupportedFileTypes.AllImportableObjects).ToList();

            return payload.ToArray();
        }

        // Any other category, and any gated category whose permission is denied, ends here with an
        // empty array.
        return new string[] { };
    }

    /// <summary>
    /// Builds filter groups, each with a description listing its patterns and a fileFilters list.
    /// Each pattern is "*" plus the extension, so ".png" becomes "*.png".
    /// </summary>
    public static List<FileTypesSet> ToFileTypesSet(this FileSelectionCategoryEnum e)
    {
        bool allowedHolo = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:holo");
        bool allowedImage = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:image");
        bool allowedVideo = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:video");
        bool allowedScript = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:script");
        bool allowedPage = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:paged");
        bool allowed3D = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:3d");
        RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:audio");

        if (e == FileSelectionCategoryEnum.DependencyFiles && allowed3D)
            return new List<FileTypesSet>();

        // An entry list of ".png" and ".jpg" would give the label "Images (*.png, *.jpg)" and the
        // filters "*.png" and "*.jpg".
        if (e == FileSelectionCategoryEnum.AllImages && allowedImage)
            return new List<FileTypesSet> { new FileTypesSet { description = $"Images ({string.Join(", ", SupportedFileTypes.AllImageTypes.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.AllImageTypes.Select(f => ("*" + f)).ToList() } };

        if (e == FileSelectionCategoryEnum.Holo && allowedHolo)
            return new List<FileTypesSet> { new FileTypesSet { description = $"Holos ({string.Join(", ", SupportedFileTypes.AllHoloTypes.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.AllHoloTypes.Select(f => ("*" + f)).ToList() } };

        if (e == FileSelectionCategoryEnum.Materials && allowedHolo)
            return new List<FileTypesSet> { new FileTypesSet { description = $"Materials ({string.Join(", ", SupportedFileTypes.MaterialObjects.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.MaterialObjects.Select(f => ("*" + f)).ToList() } };

        if (e == FileSelectionCategoryEnum.BasicImages && allowedImage)
            return new List<FileTypesSet> { new FileTypesSet { description = $"Images ({string.Join(", ", SupportedFileTypes.Images.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.Images.Select(f => ("*" + f)).ToList() } };

        if (e == FileSelectionCategoryEnum.ImagesAndGif && allowedImage)
            return new List<FileTypesSet> { new FileTypesSet { description = $"Images ({string.Join(", ", SupportedFileTypes.ImagesAndGif.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.ImagesAndGif.Select(f => ("*" + f)).ToList() } };

        if (e == FileSelectionCategoryEnum.Textures && allowedImage)
            return new List<FileTypesSet> { new FileTypesSet { description = $"Textures ({string.Join(", ", SupportedFileTypes.Textures.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.Textures.Select(f => ("*" + f)).ToList() } };

        // Unlike ToExtensions, this merged list also offers Materials and HDR Images, uses
        // ImagesAndGif instead of AllImageTypes, and orders the groups holos, materials, 3D,
        // images, HDR, PDFs, scripts, videos.
        if (e == FileSelectionCategoryEnum.SplattableOrImportableFiles)
        {
            var payload = new List<FileTypesSet>();
            if (allowedHolo)
            {
                payload.Add(new FileTypesSet { description = $"Holos ({string.Join(", ", SupportedFileTypes.AllHoloTypes.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.AllHoloTypes.Select(f => ("*" + f)).ToList() });
                payload.Add(new FileTypesSet { description = $"Materials ({string.Join(", ", SupportedFileTypes.MaterialObjects.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.MaterialObjects.Select(f => ("*" + f)).ToList() });
            }

            if(allowed3D)
            {
                // The 3D group has a fixed label without the pattern list that the other groups
                // show.
                payload.Add(new FileTypesSet { description = "3d Objects", fileFilters = SupportedFileTypes.AllImportableObjects.Select(f => ("*" + f)).ToList() });
            }

            if (allowedImage)
            {
                payload.Add(new FileTypesSet { description = $"Images ({string.Join(", ", SupportedFileTypes.ImagesAndGif.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.ImagesAndGif.Select(f => ("*" + f)).ToList() });
                // HDR lighting files share the image permission and appear as their own group.
                payload.Add(new FileTypesSet { description = $"HDR Images ({string.Join(", ", SupportedFileTypes.LightingFileTypes.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.LightingFileTypes.Select(f => ("*" + f)).ToList() });
            }
            
            if (allowedPage)
                payload.Add(new FileTypesSet { description = $"PDFs ({string.Join(", ", SupportedFileTypes.PageContent.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.PageContent.Select(f => ("*" + f)).ToList() });
            if (allowedScript)
                payload.Add(new FileTypesSet { description = $"Script Files ({string.Join(", ", SupportedFileTypes.ScriptTypes.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.ScriptTypes.Select(f => ("*" + f)).ToList() });
            if (allowedVideo)
                payload.Add(new FileTypesSet { description = $"Videos ({string.Join(", ", SupportedFileTypes.ProcessedVideoContent.Select(f => "*" + f))})", fileFilters = SupportedFileTypes.ProcessedVideoContent.Select(f => ("*" + f)).ToList() });

            return payload;
        }

        // Unmatched or denied categories get an empty list of groups.
        return new List<FileTypesSet>();
    }
    /// <summary>
    /// Returns the same wildcard MIME type for every category, so the mobile pickers offer all
    /// files and rely on IsFileAllowed for rejection.
    /// </summary>
    public static string ToMimeTypes(this FileSelectionCategoryEnum e)
    {
        return "*/*";
    }
}
