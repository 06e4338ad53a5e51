using System.Collections.Generic;

namespace Velletra.Comm.Content
{
    /// <summary>
    /// One entry of a file picker's type list: a description and its wildcard filters ("*.png").
    /// </summary>
    public class FileTypesSet
    {
        public string description;
        public List<string> fileFilters = new List<string>();
    }
}
