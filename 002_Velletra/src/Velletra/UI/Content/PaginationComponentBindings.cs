/*
 * Splits a notify list into pages and picks the layout used to choose them. Setup binds UI flags,
 * builds the first page and returns a range view of the list driven by currentRange. TryCreateView
 * recomputes the page count, picks Default, Selection or Unbalanced view, rebuilds it and moves
 * the range. Entry clicks, typed page numbers, Back and Next all go through TryCreateView, and any
 * item added or removed resets to page 1.
 */
using System;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class PaginationComponentBindings : MenuBindingsAttachment
    {
        private enum ViewEnum
        {
            Default,
            Unbalanced,
            Selection
        }

        /// <summary>
        /// Drives the three Showing*View flags so only the chosen layout is shown.
        /// </summary>
        private readonly Setting<ViewEnum> currentViewSetting = new();

        [Header("Pagination Properties")][SerializeField]
        private int entriesPerPage = 5;

        /// <summary>
        /// Pages within this many of either end use the unbalanced view once there are more pages
        /// than maxSelectors.
        /// </summary>
        [SerializeField] private int boundaryThreshold = 3;
        [SerializeField] private int maxSelectors = 5;
        private readonly Setting<bool> canNext = new(true);
        private readonly Setting<bool> canPrevious = new(false);
        private readonly Setting<bool> showPagination = new(false);
        private readonly Setting<Int2> currentRange = new();
        /// <summary>
        /// Last page made current by AdjustRange, used by Back, Next and to clear the old
        /// selection.
        /// </summary>
        private int currentPage;
        private int maxPages;

        [Space] [SerializeField] private PaginationEntry paginationEntryPrefab;

        [Space] [SerializeField] private DefaultPaginationView defaultView;
        [SerializeField] private UnbalancedPaginationView unbalancedView;
        [SerializeField] private SelectionPaginationView selectionView;

        private PaginationView currentView;

        private IReadonlyNotifyList<IVelletraElement> mapper;

        /// <summary>
        /// Must be called once before paging; the returned list follows currentRange, so later
        /// range changes change what it holds.
        /// </summary>
        public IReadonlyNotifyList<IVelletraElement> Setup(IReadonlyNotifyList<IVelletraElement> mapper)
        {
            this.mapper = mapper;
            canNext.Value = maxPages > 1;
            bools["CanPrevious"] = canPrevious;
            bools["CanNext"] = canNext;
            
            bools["ShowingDefaultView"] = currentViewSetting.Translating(view => view == ViewEnum.Default);
            bools["ShowingSelectionView"] = currentViewSetting.Translating(view => view == ViewEnum.Selection);
            bools["ShowingUnbalancedView"] = currentViewSetting.Translating(view => view == ViewEnum.Unbalanced);
            
            bools["ShowPagination"] = showPagination;
            
            // Builds page 1, which also fills maxPages and currentRange before the range grabber
            // is made.
            TryCreateView(1);

            mapper.ItemAddedEvent += ResetView;
            mapper.ItemRemovedEvent += ResetView;

            // Removes the reset handlers when this object is destroyed so the list does not keep
            // calling into it.
            this.ExecOnDestroy(() =>
            {
                mapper.ItemAddedEvent -= ResetView;
                mapper.ItemRemovedEvent -= ResetView;
            });
            
            return new NotifyListRangeGrabberDelayed<IVelletraElement>(mapper,
                currentRange, Singletons.Scheduler().BaseScheduler).Result;
        }

        /// <summary>
        /// Receives page numbers from entries and typed input and clamps them before rebuilding, so
        /// typing 0 shows page 1.
        /// </summary>
        private void OnSelect(int pageValue)
        {
            if (pageValue < 1)
            {
                pageValue = 1;
            }
            
            // maxPages is the floored (total - 1) divided by entriesPerPage, so pages run 1..maxPages+1.
            // For example, 12 items at 5 per page give maxPages 2 and pages 1 to 3.
            if (pageValue > maxPages + 1)
            {
                pageValue = maxPages + 1;
            }
            
            TryCreateView(pageValue);
        }

        private void TryCreateView(int targetPage)
        {
            // A list that fits on one page shows everything and hides pagination; with 5 per page,
            // 5 items give range 0..5.
            if (mapper.Count <= entriesPerPage)
            {
                currentRange.Value = new Int2 { X = 0, Y = mapper.Count };
                showPagination.Value = false;
                return;
            }

            showPagination.Value = true;

            // Reads the translated count once, so maxPages holds its value until the next rebuild.
            maxPages = mapper.CountSetting.Translating(total => (total - 1) / entriesPerPage).Value;


            // With maxSelectors 5, 26 items give maxPages 5 and the default view; 31 items give
            // maxPages 6 and one of the other two.
            if (maxPages <= maxSelectors)
            {
                currentViewSetting.Value = ViewEnum.Default;
                currentView = defaultView;
            }
            else
            {
                if (IsBetweenThresholds(targetPage))
                {
                    currentViewSetting.Value = ViewEnum.Selection;
                    currentView = selectionView;
                }
                else
                {
                    currentViewSetting.Value = ViewEnum.Unbalanced;
                    currentView = unbalancedView;
                }
            }

            // Setup rebuilds the chosen view's entries for this page.
            currentView.Setup(paginationEntryPrefab, targetPage, maxPages, OnSelect);

            AdjustRange(targetPage);
        }

        /// <summary>
        /// With threshold 3 and maxPages 6 (pages 1 to 7), only page 4 gives true; pages 1 to 3 and
        /// 5 to 7 use the unbalanced view.
        /// </summary>
        private bool IsBetweenThresholds(int targetPage) =>
            targetPage > boundaryThreshold && targetPage <= maxPages + 1 - boundaryThreshold;

        private void AdjustRange(int targetPage)
        {
            canNext.Value = targetPage - 1 < maxPages;
            canPrevious.Value = targetPage - 1 > 0;

            // Page 3 at 5 per page gives range 10..15.
            var start = (targetPage - 1) * entriesPerPage;
            var end = (targetPage) * entriesPerPage;

            currentRange.Value = new Int2 { X = start, Y = end };

            // Runs before currentPage is updated so the old page number is the one cleared.
            currentView.TryDeselectPage(currentPage);
            
            currentPage = targetPage;
            currentView.SelectPage(targetPage);
        }

        public void Back()
        {
            // Moving back leaves a later page, so canNext is set true after the rebuild.
            TryCreateView(currentPage - 1);
            canNext.Value = true;
        }

        public void Next()
        {
            // Moving forward leaves an earlier page, so canPrevious is set true after the rebuild.
            TryCreateView(currentPage + 1);
            canPrevious.Value = true;
        }

        /// <summary>
        /// One overload per list event signature; both reset to the first page.
        /// </summary>
        private void ResetView(IReadonlyNotifyList<IVelletraElement> list, IVelletraElement item) => TryCreateView(1);

        private void ResetView(IReadonlyNotifyList<IVelletraElement> list, IVelletraElement item, int index) =>
            TryCreateView(1);
    }
}
