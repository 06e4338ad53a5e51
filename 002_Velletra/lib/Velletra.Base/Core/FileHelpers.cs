using System.IO;

namespace Velletra.Base.Core
{
    /// <summary>
    /// File system helpers.
    /// </summary>
    public static class FileHelpers
    {
        /// <summary>Creates the directory (and its parents) when it does not exist.</summary>
        public static void EnsureDirectoryExists(string path)
        {
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        /// <summary>
        /// The first path in <paramref name="folder"/> that is not yet taken, trying
        /// "{name}{ext}", then "{name}{separator}1{ext}", "{name}{separator}2{ext}", ...
        /// </summary>
        public static string FindNextIncrementalFile(string folder, string name, string separator, string extension)
        {
            separator = separator ?? "";
            extension = extension ?? "";
            if (extension.Length > 0 && !extension.StartsWith("."))
                extension = "." + extension;
            var candidate = Path.Combine(folder, name + extension);
            for (int i = 1; File.Exists(candidate) || Directory.Exists(candidate); i++)
                candidate = Path.Combine(folder, name + separator + i + extension);
            return candidate;
        }
    }
}
