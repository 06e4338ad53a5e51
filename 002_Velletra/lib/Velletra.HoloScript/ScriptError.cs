namespace Velletra.HoloScript
{
    /// <summary>
    /// An error of a script: a syntax error found when it loads, or an exception thrown while it runs.
    /// </summary>
    public class ScriptError
    {
        public ScriptError(string moduleName, string message, bool isSyntaxError)
        {
            ModuleName = moduleName;
            Message = message;
            IsSyntaxError = isSyntaxError;
        }

        public string ModuleName { get; }
        public string Message { get; }
        public bool IsSyntaxError { get; }

        public override string ToString()
        {
            return $"{ModuleName}: {Message}";
        }
    }
}
