/*
 * Builds the list of spaces shown in this menu and exposes it, along with titles, counts, sort
 * flags and search autofill, to the menu's binding dictionaries. Awake chains live filters over
 * the rooms system's room dictionary. The chain drops deleted and unconnected rooms and rooms of
 * type "instance", applies the archived toggle and the search text, orders by name, re-sorts by
 * the chosen SortType, takes a paged range and wraps each room as a menu element. Changing the
 * archive toggle, sort type or search text scrolls back to the top and resets the page. Scrolling
 * near the bottom grows the page.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Velletra.UI.Content
{
    public class ViewAllSpacesMenuBindings : MenuBindingsAttachment
    {
        public enum SortType
        {
            RecentModified,
            OldModified,
            NewOldCreated,
            OldNewCreated,
            Az,
            Za,
            MoreUsers,
            LessUsers
        }
        /// <summary>
        /// Menu element for one room; equality and hash use only RoomEntry, so two options for the
        /// same room compare equal whatever HideColumns they hold.
        /// </summary>
        private class WorkspacesMenuOption : IVelletraElement
        {
            public INotifyDataRoom RoomEntry;
            public IReadonlySetting<bool> HideColumns;

            public WorkspacesMenuOption(INotifyDataRoom le, IReadonlySetting<bool> hideColumns)
            {
                RoomEntry = le;
                HideColumns = hideColumns;
            }

            public void ElementBuilt(GameObject element)
            {
                // Assumes the built prefab carries a ViewAllWorkspacesMenuEntryBindings component.
                element.GetComponent<ViewAllWorkspacesMenuEntryBindings>().Setup(RoomEntry, HideColumns);
            }

            protected bool Equals(WorkspacesMenuOption other)
            {
                return Equals(RoomEntry, other.RoomEntry);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != GetType()) return false;
                return Equals((WorkspacesMenuOption) obj);
            }

            public override int GetHashCode()
            {
                return (RoomEntry != null ? RoomEntry.GetHashCode() : 0);
            }
        }
        
        
        private ISetting<SortType> sortType = new Setting<SortType>(SortType.RecentModified);
        private ISetting<string> searchString = new Setting<string>("");
        private ISetting<bool> showingArchived = new Setting<bool>(false);
        
        /// <summary>
        /// Sorted list before paging; ScrollValueChanged reads its Count to cap how far the page
        /// can grow.
        /// </summary>
        private IReadonlyNotifyList<INotifyDataRoom> allDisplayableEntries;

        private const int startingNumEntriesToDisplay = 15;
        /// <summary>
        /// X is the start and Y the end of the paged slice; only Y is changed by scrolling, from 15
        /// upwards.
        /// </summary>
        private ISetting<Int2> displayRange = new Setting<Int2>(new Int2(0, startingNumEntriesToDisplay));
        
        [SerializeField] private ScrollRect entriesScroller;

        private void Awake()
        {
            Singletons.NotifyController().Notify.RoomsSystem.StartListeningAsync();
            
            // First stage keeps rooms that are not deleted and have a connected member, and
            // re-evaluates a room when its Access or ConnectedMember changes.
            var connectedRooms =
                    new NotifyDictionaryFiltererDynamic<string, INotifyDataRoom>(
                        Singletons.NotifyController().Notify.RoomsSystem.RoomsInfo,
                        (s, ndr) =>
                            ndr.Access.Value != RoomMetadata.Types.RoomAccess.RoomDeleted && ndr.ConnectedMember.Value != null,
                        (id, ndr, hook) =>
                        {
                            return new IDisposable[]
                            {
                                ndr.Access.Hook(hook),
                                ndr.ConnectedMember.Hook(hook)
                            };
                        });
            connectedRooms.DisposeOnDestroy(this);
            
            
            var onlyChannels = new NotifyDictionaryFilterer<string, INotifyDataRoom>(connectedRooms.Result, (id, ndr) => ndr.RoomType != "instance");
            // When showingArchived is false, keeps rooms whose member is not hidden; when true,
            // keeps the complement, i.e. hidden rooms, since deleted ones were already removed
            // upstream. A null member or Hidden counts as not hidden.
            var archivedFilter = new NotifyDictionaryFiltererDynamicWrapper<string, INotifyDataRoom, bool>(onlyChannels.Result, (s, entry, hook) => new IDisposable[]
            {
                entry.ConnectedMember.Value?.Hidden?.Hook(hook), entry.Access.Hook(hook)
            }, showingArchived, showArchived => (s, ndr) => {
                var showing = ndr.ConnectedMember.Value?.Hidden?.Value != true
                              && ndr.Access.Value != RoomMetadata.Types.RoomAccess.RoomDeleted;

                return showArchived ? !showing : showing;
            });
            archivedFilter.DisposeOnDestroy(this);
            
            // Case-insensitive substring match on the room name; the empty default search string
            // matches every room.
            var filtered = new NotifyDictionaryFiltererDynamicWrapper<string, INotifyDataRoom, string>(archivedFilter.Result, (s, entry, hook) => new IDisposable[]
            {
                entry.Name.Hook(hook)
            }, searchString, str => (s, ile) => ile.Name.Value.ToLowerInvariant().Contains(str.ToLowerInvariant()));
            filtered.DisposeOnDestroy(this);

            // Flattens the dictionary into a list ordered by Name with String.Compare; this is the
            // count used for "All (n)" and the empty-result text, taken before paging.
            var mapped = new NotifyDictionaryListMapper<string, INotifyDataRoom, INotifyDataRoom>(filtered.Result, (s, ile) => ile, (a, b) => String.Compare(a.Name.Value, b.Name.Value));
            mapped.DisposeOnDestroy(this);
            
            // Each branch swaps the comparer when sortType changes; an enum value not listed
            // yields null.
            var listSorter = new NotifyListSorterWrapper<INotifyDataRoom, SortType>(mapped.Result, sortType, (value) =>
            {
                if (value == SortType.MoreUsers)
                    return MakeOrderFunc((me, le) => Comparer<long>.Default.Compare(le.ActiveConnections.Count, me.ActiveConnections.Count), false);
                if (value == SortType.LessUsers)
                    return MakeOrderFunc((me, le) => Comparer<long>.Default.Compare(le.ActiveConnections.Count, me.ActiveConnections.Count), true);
                if (value == SortType.NewOldCreated)
                    return MakeOrderFunc((me, le) => Comparer<DateTime?>.Default.Compare(le.CreatedAt, me.CreatedAt), false);
                if (value == SortType.OldNewCreated)
                    return MakeOrderFunc((me, le) => Comparer<DateTime?>.Default.Compare(le.CreatedAt, me.CreatedAt), true);
                if (value == SortType.RecentModified)
                    return MakeOrderFunc((me, le) => Comparer<DateTime?>.Default.Compare(le.ConnectedMember?.Value?.LastAccess.Value, me.ConnectedMember?.Value?.LastAccess.Value), false);
                if (value == SortType.OldModified)
                    return MakeOrderFunc((me, le) => Comparer<DateTime?>.Default.Compare(le.ConnectedMember?.Value?.LastAccess.Value, me.ConnectedMember?.Value?.LastAccess.Value), true);
                if (value == SortType.Az)
                    return MakeOrderFunc((me, le) => Comparer<string>.Default.Compare(me.Name.Value, le.Name.Value), false);
                if (value == SortType.Za)
                    return MakeOrderFunc((me, le) => Comparer<string>.Default.Compare(me.Name.Value, le.Name.Value), true);
                return null;
            });
            listSorter.DisposeOnDestroy(this);

            allDisplayableEntries = listSorter.Result;
            
            var paginated = new NotifyListRangeGrabberDelayed<INotifyDataRoom>(listSorter.Result, displayRange,
                Singletons.Scheduler().BaseScheduler);
            paginated.DisposeOnDestroy(this);
            
            // True when the screen aspect ratio is at least 1.7, e.g. 16:9 gives about 1.78; the
            // same setting is shared by every row and the "HideColumns" flag.
            var hideColumns = MenuBindingHelpers.CurrScreenAspectRatio().Translating(r => r >= 1.7f);

            bools["HideColumns"] = hideColumns;
            
            var roomListConverter = new NotifyListTranslator<INotifyDataRoom, WorkspacesMenuOption>(paginated.Result,
                e => new WorkspacesMenuOption(e, hideColumns));
            roomListConverter.DisposeOnDestroy(this);
            
            elementLists["RoomOptions"] = (IReadonlyNotifyList<IVelletraElement>) roomListConverter.Result;
         
            changeableBools["ViewArchived"] = showingArchived;

            strings["TotalOptions"] = mapped.Result.CountSetting.Translating(c => $"All ({c})");
            
            bools["SortByAz"] = sortType.Translating(st => st == SortType.Az);
            bools["SortByZa"] = sortType.Translating(st => st == SortType.Za);
            
            bools["SortByRecentModified"] = sortType.Translating(st => st == SortType.RecentModified);
            bools["SortByOldModified"] = sortType.Translating(st => st == SortType.OldModified);
            
            bools["SortByMoreUsers"] = sortType.Translating(st => st == SortType.MoreUsers);
            bools["SortByLessUsers"] = sortType.Translating(st => st == SortType.LessUsers);
            
            bools["SortByNewOldCreated"] = sortType.Translating(st => st == SortType.NewOldCreated);
            bools["SortByOldNewCreated"] = sortType.Translating(st => st == SortType.OldNewCreated);

            strings["Title"] = showingArchived.Translating(archived => archived ? "View Archived Spaces" : "View All Spaces");

            // Non-empty only when the filtered, unpaged list is empty, e.g. when no name contains
            // the search text.
            strings["EmptySearchResultString"] = mapped.Result.CountSetting.Translating(c => c == 0 ? "0 results match your search" : "");

            // Suggestions use prefix matching on rooms that pass the archived filter but ignore
            // the current search text; blank input returns no suggestions.
            autocompleteFuncs["SearchAutofill"] = s =>
            {
                var ret = new List<AutocompleteOption>();
                
                if (string.IsNullOrWhiteSpace(s))
                    return ret;


                foreach (var item in archivedFilter.Result)
                {
                    if (item.Value.Name.Value.ToLowerInvariant().StartsWith(s.ToLowerInvariant()))
                        ret.Add(new AutocompleteOption(item.Value.Name.Value, item.Value.Name.Value));
                }

                return ret;
            };
            
            // Any change to the view's filters or order resets scroll and paging so the user
            // starts at the top of the new list.
            showingArchived.Bind(ResetWindow).DisposeOnDestroy(this);
            sortType.Bind(ResetWindow).DisposeOnDestroy(this );
            searchString.Bind(ResetWindow).DisposeOnDestroy(this);
        }

        private void ResetWindow()
        {
            // A normalized y of 1 is the top of a ScrollRect.
            entriesScroller.normalizedPosition = new Vector2(0, 1);
            displayRange.Value = new Int2(0, startingNumEntriesToDisplay);
        }

        public void ScrollValueChanged(Vector2 val)
        {
            // Fires when the scroller is within 1% of the bottom, adding 10 entries capped at the
            // list size, e.g. Y 15 with 20 rooms becomes 20, not 25; stays 0 if the list is not
            // yet set.
            if (val.y <= 0.01f)
                displayRange.Value = new Int2(0,
                    Mathf.Clamp(displayRange.Value.Y + 10, 0, allDisplayableEntries?.Count ?? 0));
        }
        
        public void ArchiveToggleUpdated(bool newValue)
        {
            showingArchived.Value = newValue;
        }

        public void SearchTextUpdated(string searchText)
        {
            searchString.Value = searchText;
        }

        public void CreateWorkspace(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Create Space Menu"), true, true);
        }

        /// <summary>
        /// Wraps a comparison so rooms whose member has a LastAccess value always sort ahead of
        /// rooms without one; only when both sides match on that does the given comparison decide.
        /// </summary>
        private OrderFunc<INotifyDataRoom> MakeOrderFunc(Comparison<INotifyDataRoom> cmp, bool reversed)
        {
            return new OrderFunc<INotifyDataRoom>((me, other) =>
            {
                var (a, b) = (
                    me.ConnectedMember?.Value?.LastAccess?.Value != null,
                    other.ConnectedMember?.Value?.LastAccess?.Value != null);

                // Comparer<bool> puts true after false, so passing (b, a) returns -1 when only me
                // has a LastAccess, placing me first.
                var comp = Comparer<bool>.Default.Compare(b, a);

                if (comp != 0)
                    return EnsureIsNeverReversed(reversed, comp);

                return cmp(me, other);
            }, reversed);
        }

        private int EnsureIsNeverReversed(bool reversed, int comparison)
        {
            return reversed ? comparison * -1 : comparison;
        }

        /// <summary>
        /// Toggles between Az and Za; from any other sort type it starts at Az.
        /// </summary>
        public void SortByName()
        {
            if (sortType.Value == SortType.Az)
            {
                sortType.Value = SortType.Za;
            }
            else
            {
                sortType.Value = SortType.Az;
            }
        }
        
        /// <summary>
        /// Toggles between RecentModified and OldModified, starting at RecentModified from any
        /// other sort.
        /// </summary>
        public void SortByModifiedDate()
        {
            if (sortType.Value == SortType.RecentModified)
            {
                sortType.Value = SortType.OldModified;
            }
            else
            {
                sortType.Value = SortType.RecentModified;
            }
        }
        
        /// <summary>
        /// Toggles between NewOldCreated and OldNewCreated, starting at NewOldCreated from any
        /// other sort.
        /// </summary>
        public void SortByCreatedDate()
        {
            if (sortType.Value == SortType.NewOldCreated)
            {
                sortType.Value = SortType.OldNewCreated;
            }
            else
            {
                sortType.Value = SortType.NewOldCreated;
            }
        }

        /// <summary>
        /// Always sets MoreUsers; it has no toggle to LessUsers.
        /// </summary>
        public void SortByNumUsers()
        {
            sortType.Value = SortType.MoreUsers;
        }
    }
}
