namespace Velletra.Holo.Exchange
{
    /// <summary>
    /// The names the app, the server stand-in and the importer share for the .holo format.
    /// </summary>
    public static class HoloFormat
    {
        public const string FormatName = "velletra.holo";
        public const int CurrentVersion = 1;

        /// <summary>A model or scene.</summary>
        public const string HoloExtension = ".holo";

        /// <summary>A material previewed on a sphere (same format).</summary>
        public const string HoloMaterialExtension = ".holomat";

        public const string MimeType = "application/vnd.velletra.holo+json";

        public static bool IsHoloFile(string path)
        {
            var ext = System.IO.Path.GetExtension(path ?? "").ToLowerInvariant();
            return ext == HoloExtension || ext == HoloMaterialExtension;
        }
    }
}
