using Velletra.Base.Core;

namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// Passes script messages on to the program's debug output.
    /// </summary>
    public class DebugOutputMessageWriter : IScriptMessageWriter
    {
        public void Write(string category, string source, string message)
        {
            DebugOutput.Out(category, string.IsNullOrEmpty(source) ? message : $"[{source}] {message}");
        }
    }
}
