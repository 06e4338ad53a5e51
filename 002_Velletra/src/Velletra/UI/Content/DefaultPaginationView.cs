/*
 * Default pagination layout that builds one selectable entry per page from a prefab and marks the
 * requested page as selected.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DefaultPaginationView : PaginationView
    {
        public override void Setup(PaginationEntry prefab, int targetPage, int maxPages, Action<int> onSelect)
        {
            base.Setup(prefab, targetPage, maxPages, onSelect);

            // Pages run 1 to maxPages+1, so maxPages 2 builds three entries numbered 1, 2 and 3.
            for (var i = 1; i <= maxPages + 1; i++)
            {
                var entry = Instantiate(prefab, transform);
                entry.GetComponent<PaginationEntry>().Setup(i, onSelect);
                selectorEntries.Add(entry);
            }
            
            // Selection only sets the new entry; the base Setup has already destroyed the old
            // entries.
            SelectPage(targetPage);
        }

        public override void SelectPage(int targetPage)
        {
            selectorEntries.FirstOrDefault(entry => entry.PageValue == targetPage)?.SetSelectionState(true);
        }
    }
}
