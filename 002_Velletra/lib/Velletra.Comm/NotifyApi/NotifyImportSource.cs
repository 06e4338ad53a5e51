/*
 * Mirrors an object's import-source record as plain file fields plus progress settings;
 * NotifyDataObject keeps one instance and calls Update with each new record.
 */
using Velletra.Base.Settings;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>The file an object was imported from and the import's progress, kept current.</summary>
    public class NotifyImportSource
    {
        private readonly Setting<float> progress = new Setting<float>();
        private readonly Setting<string> lastProgressMessage = new Setting<string>();

        public NotifyImportSource(NotifyImportSourceData d)
        {
            Update(d);
        }

        public string PrimaryFile { get; private set; }
        public string PrimaryFileMd5Hash { get; private set; }
        /// <summary>0..1.</summary>
        public IReadonlySetting<float> Progress => progress;
        public IReadonlySetting<string> LastProgressMessage => lastProgressMessage;

        public void Update(NotifyImportSourceData d)
        {
            // Every field is overwritten from the record, and null values are stored as given.
            PrimaryFile = d.primaryFile;
            PrimaryFileMd5Hash = d.primaryFileMd5Hash;
            progress.Value = d.progress;
            lastProgressMessage.Value = d.lastProgressMessage;
        }
    }
}
