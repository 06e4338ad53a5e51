// Stand-in for the system proxy program's file picker: instead of a dialog, it answers with the
// paths it was given.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Enumeration;
using System.Linq;
using Velletra.SystemProxy;

namespace Velletra.SystemProxyStandIn
{
    /// <summary>
    /// Picks from the given paths (and the lines of the pick-list file, read at each request) the
    /// files that exist and match the request's filters, as a real picker only offers those. No
    /// such file is a cancel.
    /// </summary>
    public class FilePicker
    {
        readonly IReadOnlyList<string> paths;
        readonly string pickListFile;

        public FilePicker(IReadOnlyList<string> paths, string pickListFile)
        {
            this.paths = paths ?? new string[0];
            this.pickListFile = pickListFile;
        }

        public SFileBrowserResult Pick(CRequestFileBrowser req)
        {
            var candidates = new List<string>(paths);
            if (pickListFile != null && File.Exists(pickListFile))
                candidates.AddRange(File.ReadAllLines(pickListFile).Select(l => l.Trim()).Where(l => l.Length > 0));

            var patterns = (req.fileFilters ?? new List<Velletra.Comm.Content.FileTypesSet>())
                .SelectMany(f => f.fileFilters ?? new List<string>()).ToList();
            var chosen = candidates
                .Select(Path.GetFullPath)
                .Where(p => File.Exists(p) && (patterns.Count == 0 || patterns.Any(f => FileSystemName.MatchesSimpleExpression(f, Path.GetFileName(p)))))
                .Distinct()
                .Take(req.multiSelect ? int.MaxValue : 1)
                .ToList();

            Console.WriteLine($"File pick '{req.title}': {(chosen.Count == 0 ? "cancelled" : string.Join(", ", chosen))}");
            return new SFileBrowserResult
            {
                requestId = req.requestId,
                result = chosen.Count == 0 ? SFileBrowserResult.FileBrowserResultEnum.Cancelled : SFileBrowserResult.FileBrowserResultEnum.OK,
                filenames = chosen,
            };
        }
    }
}
