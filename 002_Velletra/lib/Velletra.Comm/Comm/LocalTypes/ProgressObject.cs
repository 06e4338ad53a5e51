namespace Velletra.Comm.Comm
{
    /// <summary>
    /// How far along an upload, conversion or download is, as shown on a placeholder object while
    /// the content is not there yet. Travels inside ContentTypeProgress.
    /// </summary>
    public class ProgressObject
    {
        public enum ProgressMode
        {
            Indeterminate = 0,
            Indefinite = 1,
            Spinner = 2,
            PROGRESS = 3,
            Upload = 4,
            Convert = 5,
        }

        public ProgressObject()
        {
        }

        public ProgressObject(ProgressMode mode, float progress)
        {
            Mode = mode;
            Progress = progress;
        }

        /// <summary>A progress with a message, such as "Uploading model.fbx...".</summary>
        public ProgressObject(ProgressUpdate update)
        {
            Mode = ProgressMode.PROGRESS;
            Progress = update?.Progress ?? 0f;
            Message = update?.Message;
        }

        public ProgressMode Mode { get; set; }

        /// <summary>0..1.</summary>
        public float Progress { get; set; }

        /// <summary>What is being done; null when not told.</summary>
        public string Message { get; set; }

        public override string ToString() => Message ?? $"{Mode} {Progress:P0}";
    }
}
