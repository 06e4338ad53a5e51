/*
 * Base for pagination layouts. It owns the list of created entries, clears it on each Setup and
 * clears selection by page number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Velletra.UI.Content
{
    public abstract class PaginationView : MenuBindingsAttachment, IDisposable
    {
        protected List<PaginationEntry> selectorEntries = new();
        
        public abstract void SelectPage(int targetPage);

        /// <summary>
        /// Subclasses call this first so entries from the previous Setup are destroyed before new
        /// ones are made.
        /// </summary>
        public virtual void Setup(PaginationEntry prefab, int targetPage, int maxPages, Action<int> onSelect)
        {
            Dispose();
        }

        /// <summary>
        /// Logs and returns when no entry has that page, so a page outside the current entries is
        /// ignored.
        /// </summary>
        public void TryDeselectPage(int page)
        {
            var entry = selectorEntries.FirstOrDefault(e => e.PageValue == page);

            if (entry == null)
            {
                Debug.Log($"{page} is null : Can't deselect!");
                return;
            }
            
            entry.SetSelectionState(false);
        }

        /// <summary>
        /// Destroys each entry's GameObject and empties the list, so a later Setup starts with
        /// none.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (var entry in selectorEntries)
            {
                UnityEngine.Object.Destroy(entry.gameObject);
            }

            selectorEntries.Clear();
        }

    }
}
