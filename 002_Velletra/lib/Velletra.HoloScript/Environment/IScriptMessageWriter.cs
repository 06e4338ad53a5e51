namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// Receives the scripting system's messages (script logs and errors).
    /// </summary>
    public interface IScriptMessageWriter
    {
        /// <summary><paramref name="category"/> is "log", "info", "warning" or "error".</summary>
        void Write(string category, string source, string message);
    }
}
