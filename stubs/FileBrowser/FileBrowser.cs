// Stand-in for PygmyMonkey's native file browser: there is no operating-system file dialog on this
// machine, so every panel closes at once as cancelled.
using System;

namespace PygmyMonkey.FileBrowser
{
    public static class FileBrowser
    {
        public static void OpenFilePanel(string title, string startingDirectory, string[] extensions, string buttonName, Action<bool, string> onDone)
        {
            onDone?.Invoke(true, null);
        }

        public static void OpenMultipleFilesPanel(string title, string startingDirectory, string[] extensions, string buttonName, Action<bool, string[]> onDone)
        {
            onDone?.Invoke(true, null);
        }
    }
}
