/*
 * Confirms deleting the selected library entries. Setup only captures the two lists in a closure,
 * and the deletion runs when DeleteLibraryEntry is chosen, before the dialog closes. Cancel closes
 * without touching either list.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogLibraryDelete : MenuBindingsAttachment, IDialog
    {
        Action DeleteLibraryEntries;
        
        Action onCloseDialog;


        public void Setup(NotifyList<ILibraryEntry> selectedLibraryEntries, NotifyList<ILibraryEntry> recentUploads)
        {
            // Each selected entry is removed from the recent uploads if it is listed there, then
            // deleted. The selection is emptied at the end.
            DeleteLibraryEntries = () =>
            {
                foreach (ILibraryEntry entry in selectedLibraryEntries)
                {
                    if (recentUploads.Contains(entry))
                    {
                        recentUploads.Remove(entry);
                    }
                    
                    entry.DeleteObject();
                }
                
                selectedLibraryEntries.Clear();
            };
        }

        public void DeleteLibraryEntry(VelletraPointerEvent ev)
        {
            DeleteLibraryEntries?.Invoke();
            onCloseDialog?.Invoke();
        }

        public void Cancel(VelletraPointerEvent ev)
        {
            onCloseDialog?.Invoke();
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
