using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Velletra.Base.Serialization
{
    /// <summary>
    /// Zip archive helpers.
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// Unpacks every file of the zip in <paramref name="zip"/> into <paramref name="files"/>,
        /// keyed by its path in the archive ('/' separated); each stream is positioned at 0.
        /// Directory entries are skipped. The zip stream stays open when <paramref name="leaveOpen"/>.
        /// </summary>
        public static void UnZipToMemory(Stream zip, Dictionary<string, MemoryStream> files, bool leaveOpen)
        {
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Read, leaveOpen))
            {
                foreach (var entry in archive.Entries)
                {
                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                        continue;
                    var ms = new MemoryStream();
                    using (var s = entry.Open())
                        s.CopyTo(ms);
                    ms.Position = 0;
                    files[entry.FullName.Replace('\\', '/')] = ms;
                }
            }
        }
    }
}
