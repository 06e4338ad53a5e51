using System;
using System.Collections.Generic;
using Velletra.Comm.Content;

namespace Velletra.SystemProxy
{
    /// <summary>
    /// Asks the system proxy to show the operating system's file picker. Each request gets its own
    /// id, which the answer carries back.
    /// </summary>
    public class CRequestFileBrowser
    {
        public string requestId = Guid.NewGuid().ToString("N");
        public bool multiSelect;
        /// <summary>The folder the picker opens in; null for the system's choice.</summary>
        public string startingDirectory;
        public string title;
        /// <summary>The app window the picker belongs to (0 for none).</summary>
        public long windowHandle;
        /// <summary>The file type groups offered; empty for any file.</summary>
        public List<FileTypesSet> fileFilters = new List<FileTypesSet>();
    }

    /// <summary>The answer to a <see cref="CRequestFileBrowser"/>: the chosen files, if any.</summary>
    public class SFileBrowserResult
    {
        public enum FileBrowserResultEnum
        {
            OK,
            Cancelled,
            Error,
        }

        public string requestId;
        public FileBrowserResultEnum result;
        public List<string> filenames = new List<string>();
    }
}
