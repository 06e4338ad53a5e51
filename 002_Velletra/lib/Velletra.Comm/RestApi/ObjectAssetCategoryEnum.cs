namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>Which of an object's files an asset is.</summary>
    public enum ObjectAssetCategoryEnum
    {
        Undefined_0 = 0,
        Preview_1 = 1,
        Original,
        Canonical,
        primary,
        AssetDataSource,
        GeneratedContent,
        BaseQuality,
        LevelOfDetail,
        SimpleLoD,
        Lod3,
    }

    /// <summary>What an uploaded object is for.</summary>
    public enum ObjectUsageEnumRest
    {
        Undefined = 0,
        Generic,
        Render,
        Skybox,
        FullAvatar,
        AvatarHand,
        ARTracker,
        ImageMaterial,
        ColorMapMaterial,
        NormalMapMaterial,
        AssetLibraryAvatar,
    }

    /// <summary>The kind of thing an upload makes.</summary>
    public enum UploadObjectInfoCategory
    {
        Asset = 0,
        Text,
        Board,
        Textboard,
        Uvc,
        Share,
    }
}
