/*
 * Holds one public static string callback that other code can assign and invoke.
 */
using System;

namespace Melrirex.Utility
{
    public static class UniDragAndDrop
    {
        private delegate void callback_delegate(string val);

        /// <summary>
        /// Null until assigned, so check it before invoking.
        /// </summary>
        public static Action<string> onDragAndDropFilePath;

        public static void Initialize()
        {
        }
    }
}
