namespace Velletra.Holo.Exchange
{
    /// <summary>
    /// The names the app, the server stand-in and the importer share for the .holo format.
    /// </summary>
    public static class HoloFormat
    {
        public const string FormatName = "velletra.holo";
        public const int CurrentVersion = 1;
    }
}
