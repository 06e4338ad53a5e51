// Stand-in for B83.Win32's drag and drop hook: there is no Windows message hook here. While the
// hook is installed, files dropped on the window by the host (DropFiles) are handed on through
// OnDroppedFiles, as the hook hands on a WM_DROPFILES message.
using System.Collections.Generic;

namespace B83.Win32
{
    public struct POINT
    {
        public int x;
        public int y;

        public POINT(int aX, int aY)
        {
            x = aX;
            y = aY;
        }
    }

    public delegate void DroppedFilesEvent(List<string> aPathNames, POINT aDropPoint);

    public static class UnityDragAndDropHook
    {
        public static event DroppedFilesEvent OnDroppedFiles;

        private static bool installed;

        public static void InstallHook()
        {
            installed = true;
        }

        public static void UninstallHook()
        {
            installed = false;
        }

        /// <summary>
        /// What the operating system does when files are dropped on the window.
        /// </summary>
        public static void DropFiles(List<string> pathNames, POINT dropPoint)
        {
            if (installed)
            {
                OnDroppedFiles?.Invoke(pathNames, dropPoint);
            }
        }
    }
}
