namespace Velletra.Comm.Comm.LiveTypes
{
    /// <summary>
    /// The category of a library object. Declared by hand rather than in a .proto file: callers use
    /// spellings (Image2d_2, OBJECT_CATEGORY_HOLO) that protoc's C# naming cannot produce. Spellings
    /// of the same category share one value; the number after an underscore is the value.
    /// Messages carry the category as its number.
    /// </summary>
    public enum ObjectCategoryEnum
    {
        Unknown = 0,

        /// <summary>Velletra 3D models (.holo), imported or native.</summary>
        Holo = 1,
        OBJECT_CATEGORY_HOLO = Holo,
        Objects3d = Holo,

        Image2d_2 = 2,
        Image = Image2d_2,
        Images = Image2d_2,
        Png = Image2d_2,

        Video = 3,
        Videos = Video,

        /// <summary>HDR images that light a room (skyboxes).</summary>
        Lighting_4 = 4,

        Pdf = 5,
        Pdfs = Pdf,
        PdfBoard = Pdf,

        Script = 6,
        Scripts = Script,

        Material = 7,

        Avatar = 8,
        OBJECT_CATEGORY_AVATAR = Avatar,

        PointCloudImport = 9,
        OBJECT_CATEGORY_POINT_CLOUD = PointCloudImport,

        SplatBoard = 10,
        Asset = 11,

        /// <summary>An object whose content is still being fetched or converted (in the cloud: a point cloud or model import).</summary>
        Downloading = PointCloudImport,

        Artifact = 13,
        CaptionTracks = 14,
        EditableDocs = 15,
        StepFile = 16,
        Whiteboard = 17,
        OBJECT_CATEGORY_HOLO_IMPORTED_PHYSICAL_FILE = 18,
        OBJECT_CATEGORY_MESH = 19,
        OBJECT_CATEGORY_WEBPAGE = 20,
    }
}
