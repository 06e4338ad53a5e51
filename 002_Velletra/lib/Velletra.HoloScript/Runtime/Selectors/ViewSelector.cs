using System;

namespace Velletra.HoloScript.Runtime.Selectors
{
    /// <summary>
    /// Names a set of property containers (objects, users, parts) by a path: absolute from the room root
    /// ("/objects/*") or relative to the script's own object ("." itself, "../*" its siblings, "parts/*").
    /// A "*" segment matches every child at that level.
    /// </summary>
    public class ViewSelector
    {
        public const string Wildcard = "*";

        public ViewSelector(string path)
        {
            Path = string.IsNullOrWhiteSpace(path) ? "." : path.Trim();
        }

        public string Path { get; }

        public bool IsAbsolute => Path.StartsWith("/", StringComparison.Ordinal);

        /// <summary>The path's steps, without empty and "." steps.</summary>
        public string[] Segments => Array.FindAll(Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries), x => x != ".");

        public override string ToString()
        {
            return Path;
        }
    }
}
