namespace Velletra.Comm.Comm
{
    /// <summary>
    /// One step of a task's progress: what it is doing and how far along it is (0..1).
    /// </summary>
    public class ProgressUpdate
    {
        public ProgressUpdate(string message, float progress)
        {
            Message = message;
            Progress = progress;
        }

        public string Message { get; }

        public float Progress { get; }
    }
}
