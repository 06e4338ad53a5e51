/*
 * Builds the live list of space tiles for the home menu and exposes it, along with tab counts and
 * labels, to UI bindings by string key. Awake chains filters over the rooms dictionary from the
 * notify controller: archived and non-member rooms, instance rooms, the hidden/archived toggle,
 * the selected tab and the search text. The result is mapped to ListableRoomData, sorted by the
 * selected sort and cut to a growing display range before being wrapped as tile options. Side
 * branches of the chain feed the per-tab counts. The public methods called from the UI only change
 * the shared settings, and the chain reacts to those changes; StartRoomListen starts the room feed
 * and clears LoadingRooms when it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class SpaceTilesBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// Tabs the tile list can show; the enum names are also used as dropdown keys, so renaming
        /// a member changes those keys.
        /// </summary>
        private enum TileFilterTypeEnum
        {
            Active,
            All,
            MySpaces,
            New
        }
        
        /// <summary>
        /// Sort modes; each one is turned into a comparer by SortOrderFunc.
        /// </summary>
        private enum TileSortTypeEnum
        {
            Recent,
            Name,
            Creator,
            CreationDate,
            Participants
        }

        /// <summary>
        /// True until StartRoomListen's await completes, then set to false once.
        /// </summary>
        public readonly Setting<bool> LoadingRooms = new Setting<bool>(initVal: true);
        
        /// <summary>
        /// Selected tab; every tab-dependent filter and visibility flag in Awake is derived from
        /// this setting.
        /// </summary>
        private readonly ISetting<TileFilterTypeEnum> tileFilterType = new Setting<TileFilterTypeEnum>(TileFilterTypeEnum.All);
        private ISetting<TileSortTypeEnum> tileSortType = new Setting<TileSortTypeEnum>(TileSortTypeEnum.Recent);
        /// <summary>
        /// When true, the hidden/archived filter keeps only hidden or archived rooms instead of
        /// excluding them.
        /// </summary>
        private readonly ISetting<bool> showingArchived = new Setting<bool>(false);

        [SerializeField] private ScrollRect entriesScroller;

        private readonly ISetting<string> searchString = new Setting<string>("");
        
        /// <summary>
        /// Final mapped list before sorting; ScrollValueChanged and SearchStringChanged read its
        /// Count to bound displayRange.
        /// </summary>
        private NotifyDictionaryListMapper<string, INotifyDataRoom, ListableRoomData> mapper;

        /// <summary>
        /// Number of tiles shown at first and after a reset.
        /// </summary>
        private const int TilesToDisplay = 15;
        
        /// <summary>
        /// Range handed to the range grabber; the first component stays 0 and the second is the
        /// end, which grows as the user scrolls.
        /// </summary>
        private Setting<Int2> displayRange = new Setting<Int2>();
        /// <summary>
        /// Passed as the reverse flag to every OrderFunc built by SortOrderFunc.
        /// </summary>
        private readonly Setting<bool> flipSort = new Setting<bool>(false);
        
        /// <summary>
        /// Binds one ListableRoomData to a built tile by calling Setup on its HomeMenuRoomTileEntry
        /// component.
        /// </summary>
        private class RoomTileOption : IVelletraElement
        {
            private readonly ListableRoomData listableRoomData;
            
            public RoomTileOption(ListableRoomData listableRoomData)
            {
                this.listableRoomData = listableRoomData;
            }
            
            public void ElementBuilt(GameObject element)
            {
                var tile = element.GetComponent<HomeMenuRoomTileEntry>();
                tile.Setup(listableRoomData);
            }
        }

        private void Awake()
        {
            // Each flag is true only while its tab is selected.
            bools["AllTilesVis"] = tileFilterType.Translating(t => t == TileFilterTypeEnum.All);
            bools["ActiveTilesVis"] = tileFilterType.Translating(t => t == TileFilterTypeEnum.Active);
            bools["MySpacesTilesVis"] = tileFilterType.Translating(t => t == TileFilterTypeEnum.MySpaces);
            bools["PendingTilesVis"] = tileFilterType.Translating(t => t == TileFilterTypeEnum.New);
            
            // The display order here differs from the enum order; EnumSettingToStringSetting links
            // each option to the setting through its enum-name key.
            var filterModeDrops = new NotifyList<DropdownOption>
            {
                new (TileFilterTypeEnum.All.ToString(),  "All"),
                new (TileFilterTypeEnum.Active.ToString(),  "Active"),
                new (TileFilterTypeEnum.New.ToString(),  "New"),
                new (TileFilterTypeEnum.MySpaces.ToString(),  "My Spaces"),
            };
            dropdownItemLists["FilterType"] = filterModeDrops;
            dropdownValues["FilterType"] = tileFilterType.EnumSettingToStringSetting();
            
            bools["ShowingArchived"] = showingArchived;
            strings["ArchivedText"] = showingArchived.Translating(sa =>
            {
                return sa ? "Hide Archived" : "View Archived";
            });
            
            var sortDropdownOptions = new NotifyList<DropdownOption>
            {
                new (TileSortTypeEnum.Recent.ToString(), "Recent"),
                new (TileSortTypeEnum.Name.ToString(), "Space Name"),
                new (TileSortTypeEnum.CreationDate.ToString(), "Creation Date"),
                new (TileSortTypeEnum.Participants.ToString(), "# of Participants")
            };
            dropdownItemLists["SortType"] = sortDropdownOptions;
            dropdownValues["SortType"] = tileSortType.EnumSettingToStringSetting();
            
            // Kept as one instance so the same object is inserted and later removed.
            var creatorNameEntry = new DropdownOption(TileSortTypeEnum.Creator.ToString(), "Creator Name");
            Singletons.NotifyController().Notify.CustomerInfo.Bind(ci =>
            {
                // A null customer info also falls to the else branch and removes the entry; Insert
                // at index 2 puts it right after Recent and Space Name.
                if (ci?.DisplaySpaceOwner == true)
                {
                    //Only add the creator name if displaySpaceOwner is set to true
                    sortDropdownOptions.Insert(2, creatorNameEntry);
                }
                else
                {
                    sortDropdownOptions.Remove(creatorNameEntry);
                }
            }).DisposeOnDestroy(this);

            // Keeps rooms that are not archived and have a connected member; the hook list
            // re-evaluates a room when its Access or ConnectedMember changes.
            var roomInfoFilteredByType = new NotifyDictionaryFiltererDynamic<string, INotifyDataRoom>(Singletons.NotifyController().Notify.RoomsSystem.RoomsInfo,
                (id, ndr) => ndr.Access.Value != RoomMetadata.Types.RoomAccess.Archived && ndr.ConnectedMember.Value != null,
                (id, ndr, hook) => new IDisposable[]
                {
                    ndr.Access.Hook(hook),
                    ndr.ConnectedMember.Hook(hook),
                });
            //we do not support instance rooms
            var roomInfoFilteredBySpacesAndType = new NotifyDictionaryFilterer<string, INotifyDataRoom>(roomInfoFilteredByType.Result, (id, ndr) => ndr.RoomType != "instance");
            // Example: a room whose member has Hidden set gets notHidden false, so it is dropped
            // while showArchived is false and kept when it is true; the filter function is rebuilt
            // whenever showingArchived changes.
            var roomInfoFilteredBySpacesAndTypeAndIsHidden = new NotifyDictionaryFiltererDynamicWrapper<string, INotifyDataRoom, bool>(roomInfoFilteredBySpacesAndType.Result, (s, entry, hook) => new IDisposable[]
                {
                    entry.ConnectedMember.Value?.Hidden?.Hook(hook),
                    entry.Access.Hook(hook)
                },
                showingArchived, 
                (showArchived) =>
                {
                    return new Func<string, INotifyDataRoom, bool>((s, ndr) =>
                    {
                        var notHidden = ndr.ConnectedMember.Value?.Hidden?.Value != true && ndr.Access.Value != RoomMetadata.Types.RoomAccess.Archived;
                        return showArchived ? !notHidden : notHidden;
                    });
                });
            
            // Maps every room that passed the hidden filter, ignoring the tab, so AllCount does
            // not depend on the selected tab.
            var allMapper = new NotifyDictionaryListMapper<string, INotifyDataRoom, ListableRoomData>(roomInfoFilteredBySpacesAndTypeAndIsHidden.Result, (s, ndr) => new ListableRoomData(false, false, ndr), (a, b) => string.Compare(a.RoomId, b.RoomId));
            
            var activeFiltered = new NotifyDictionaryFiltererDynamicWrapper<string, INotifyDataRoom, TileFilterTypeEnum>(roomInfoFilteredBySpacesAndTypeAndIsHidden.Result, (s, entry, hook) => new IDisposable[]
                {
                    entry.ActiveConnections.CountSetting.Hook(hook),
                }, tileFilterType, 
                (filter) =>
                {
                    // Passes every room unless the Active tab is selected; in that case it needs
                    // at least one active connection, and changes to the connection count re-run
                    // the test.
                    return new Func<string, INotifyDataRoom, bool>((s, room) => filter != TileFilterTypeEnum.Active || room.ActiveConnections.CountSetting.Value > 0);
                });
            var activeMapper = new NotifyDictionaryListMapper<string, INotifyDataRoom, ListableRoomData>(activeFiltered.Result, (s, ile) => new ListableRoomData(false, false, ile), (a, b) => string.Compare(a.RoomId, b.RoomId));
            
            var mySpacesFiltered = new NotifyDictionaryFiltererDynamicWrapper<string, INotifyDataRoom, TileFilterTypeEnum>(activeFiltered.Result, (s, entry, hook) => new IDisposable[]
                {
                    entry.Owner.Hook(hook)
                }, tileFilterType,
                (filter) =>
                {
                    // Applies only on the My Spaces tab, comparing the room owner's Id with the
                    // connected user's Id through Equals.
                    return new Func<string, INotifyDataRoom, bool>((s, ile) => filter != TileFilterTypeEnum.MySpaces || Equals(ile?.Owner?.Value?.Id, Singletons.NotifyController()?.Notify?.UsersSystem?.ConnectedUser?.Value?.Id));
                });
            var mySpacesMapper = new NotifyDictionaryListMapper<string, INotifyDataRoom, ListableRoomData>(mySpacesFiltered.Result, (s, ile) => new ListableRoomData(false, false, ile), (a, b) => string.Compare(a.RoomId, b.RoomId));

            var newFiltered = new NotifyDictionaryFiltererDynamicWrapper<string, INotifyDataRoom, TileFilterTypeEnum>(mySpacesFiltered.Result, (s, entry, hook) => new IDisposable[]
                {
                    entry?.ConnectedMember?.Value?.LastAccess?.Hook(hook)
                }, tileFilterType, 
                (filter) =>
                {
                    // On the New tab, a room is kept when its connected member's LastAccess has no
                    // value, which means the room has not been opened yet.
                    return new Func<string, INotifyDataRoom, bool>((s, room) => filter != TileFilterTypeEnum.New || room?.ConnectedMember?.SubSettingReadonly(cm => cm?.LastAccess?.Translating(la => la.HasValue) ?? new Setting<bool>(false), false).Inverse().Value == true);
                });
            
            var pendingFiltered = new NotifyDictionaryFiltererDynamicWrapper<string, INotifyDataRoom, TileFilterTypeEnum>(mySpacesFiltered.Result, (s, entry, hook) => new IDisposable[]
                {
                    entry?.ConnectedMember?.Value?.LastAccess?.Hook(hook)
                }, tileFilterType, 
                (filter) =>
                {
                    // Same test as the New filter but without the tab check, so pendingMapper
                    // counts new rooms whichever tab is selected.
                    return new Func<string, INotifyDataRoom, bool>((s, room) => room?.ConnectedMember?.SubSettingReadonly(cm => cm?.LastAccess?.Translating(la => la.HasValue) ?? new Setting<bool>(false), false).Inverse().Value == true);
                });
            var pendingMapper = new NotifyDictionaryListMapper<string, INotifyDataRoom, ListableRoomData>(pendingFiltered.Result, (s, ile) => new ListableRoomData(false, false, ile), (a, b) => string.Compare(a.RoomId, b.RoomId));
            
            var filteredRooms = new NotifyDictionaryFiltererDynamicWrapper<string, INotifyDataRoom, string>(newFiltered.Result, (s, entry, hook) => new IDisposable[]
                {
                    entry.Name.Hook(hook)
                }, searchString, 
                (str) =>
                {
                    // Case-insensitive substring match; an empty search string matches every room
                    // because Contains("") is true.
                    return new Func<string, INotifyDataRoom, bool>((s, ile) => ile.Name.Value.ToLowerInvariant().Contains(str.ToLowerInvariant()));
                });

            // This comparer orders by NoData only; the displayed order comes from the sorter
            // below.
            mapper = new NotifyDictionaryListMapper<string, INotifyDataRoom, ListableRoomData>(filteredRooms.Result, (s, ile) => new ListableRoomData(false, false, ile), (a, b) => a.NoData.Value.CompareTo(b.NoData.Value));

            bools["FlipSort"] = flipSort;
            // Its value is just the sort type; flipSort is read inside SortOrderFunc when the
            // sorter builds the order.
            var sortSetting = new MultiTranslatingSetting<TileSortTypeEnum, bool, TileSortTypeEnum>(
                tileSortType, 
                flipSort,
                (t, f) => t);
            
            var sortedRooms = new NotifyListSorterWrapper<ListableRoomData, TileSortTypeEnum>(mapper.Result, sortSetting, ts => SortOrderFunc(ts, flipSort.Value));
            // Resets the display range on each search change; see SearchStringChanged.
            searchString.Bind(SearchStringChanged).DisposeOnDestroy(this);

            // Replaced here with the initial range before the range grabber is built on it.
            displayRange = new Setting<Int2>(new Int2(0, TilesToDisplay));
            
            // Cuts the sorted list to displayRange, with updates scheduled on the base scheduler.
            var roomEditingSelectedRange = new NotifyListRangeGrabberDelayed<ListableRoomData>(sortedRooms.Result, displayRange, Singletons.Scheduler().BaseScheduler);
            var roomTileOptions = new NotifyListTranslator<ListableRoomData, RoomTileOption>(roomEditingSelectedRange.Result, data => new RoomTileOption(data));
            
            bools["ActiveHasResults"] = activeMapper.Result.CountSetting.Translating(c => c > 0);
            bools["PendingHasResults"] = pendingMapper.Result.CountSetting.Translating(c => c > 0);
            
            // Only the Active and New tabs produce text, and only when their counts are zero at
            // the moment the tab changes; every other case returns an empty string.
            strings["EmptyText"] = tileFilterType.Translating(filter =>
            {
                switch (filter)
                {
                    case TileFilterTypeEnum.Active:
                        if (activeMapper.Result.Count == 0)
                        {
                            return "There are currently no active spaces.";
                        }
                        break;
                    case TileFilterTypeEnum.New:
                        if (pendingMapper.Result.Count == 0)
                        {
                            return "There are currently no new spaces.";
                        }
                        break;
                }

                return "";
            });
            bools["EmptyResults"] = sortedRooms.Result.CountSetting.Translating(c => c == 0);
            
            strings["AllCount"] = allMapper.Result.CountSetting.Translating(c => $"({c})");
            strings["ActiveCount"] = activeMapper.Result.CountSetting.Translating(c => $"({c})");
            // Example: 3 new rooms give "(3)"; 0 gives an empty string, so the New tab shows no
            // count.
            strings["NewCount"] = pendingMapper.Result.CountSetting.Translating(c =>
            {
                var str = c > 0 ? ("(" + c + ")") : "";
                return str ?? "";
            });
            strings["MySpacesCount"] = mySpacesMapper.Result.CountSetting.Translating(c => $"({c})");
            
            bools["AllFilterSelected"] = tileFilterType.Translating(t => t == TileFilterTypeEnum.All);
            bools["ActiveFilterSelected"] = tileFilterType.Translating(t => t == TileFilterTypeEnum.Active);
            bools["NewFilterSelected"] = tileFilterType.Translating(t => t == TileFilterTypeEnum.New);
            bools["MySpacesFilterSelected"] = tileFilterType.Translating(t => t == TileFilterTypeEnum.MySpaces);
            
            elementLists["VisibleRoomTiles"] = roomTileOptions.Result;
            
            var filterCountText = new Setting<string>();
            activeMapper.Result.CountSetting.Translating(c => tileFilterType.Value == TileFilterTypeEnum.Active ? c.ToString() : filterCountText.Value);
            strings["FilterCount"] = filterCountText.Translating(fc => fc);
            
            // Not awaited, so Awake finishes and the bindings exist before rooms arrive.
            StartRoomListen();
            
            // Ties these chain objects to this component's lifetime.
            filteredRooms.DisposeOnDestroy(this);
            roomTileOptions.DisposeOnDestroy(this);
            roomEditingSelectedRange.DisposeOnDestroy(this);
            roomInfoFilteredByType.DisposeOnDestroy(this);
            roomInfoFilteredBySpacesAndTypeAndIsHidden.DisposeOnDestroy(this);
            pendingMapper.DisposeOnDestroy(this);
            allMapper.DisposeOnDestroy(this);
            mySpacesMapper.DisposeOnDestroy(this);
            mapper.DisposeOnDestroy(this);
        }

        /// <summary>
        /// Recent, CreationDate and Participants negate the comparer so larger values come first;
        /// for example, 5 users against 2 gives a positive Compare, which becomes negative and puts
        /// the room with 5 users first. Name and Creator sort ascending, and reverse is passed to
        /// OrderFunc; a value with no case returns null.
        /// </summary>
        private static OrderFunc<ListableRoomData> SortOrderFunc(TileSortTypeEnum value, bool reverse)
        {
            switch (value)
            {
                case TileSortTypeEnum.Recent:
                    // LastAccessed and DateCreated are converted with ToDateTime before they are
                    // compared.
                    return new OrderFunc<ListableRoomData>((a, b) => -Comparer<DateTime>.Default.Compare(a.LastAccessed.Value.ToDateTime(), b.LastAccessed.Value.ToDateTime()), reverse);
                case TileSortTypeEnum.Creator:
                    return new OrderFunc<ListableRoomData>((a, b) => Comparer<string>.Default.Compare(a.OwnerName.Value, b.OwnerName.Value), reverse);
                case TileSortTypeEnum.Participants:
                    return new OrderFunc<ListableRoomData>((a, b) => -Comparer<int>.Default.Compare(a.NumUsersInRoom.Value, b.NumUsersInRoom.Value), reverse);
                case TileSortTypeEnum.Name:
                    return new OrderFunc<ListableRoomData>((a, b) => Comparer<string>.Default.Compare(a.RoomName.Value, b.RoomName.Value), reverse);
                case TileSortTypeEnum.CreationDate:
                    return new OrderFunc<ListableRoomData>((a, b) => -Comparer<DateTime>.Default.Compare(a.DateCreated.Value.ToDateTime(), b.DateCreated.Value.ToDateTime()), reverse);
            }

            return null;
        }

        /// <summary>
        /// Flips the order of whichever sort is selected.
        /// </summary>
        public void ToggleFlipSort()
        {
            flipSort.Toggle();
        }

        /// <summary>
        /// Switches between the normal list and the hidden/archived list.
        /// </summary>
        public void ToggleArchived()
        {
            showingArchived.Toggle();
        }

        /// <summary>
        /// Each View method resets the scroll position and range before changing the tab, so the
        /// new tab starts at the top with the initial tile count.
        /// </summary>
        public void ViewActive()
        {
            ResetWindow();
            tileFilterType.Value = TileFilterTypeEnum.Active;
        }

        public void ViewAll()
        {
            ResetWindow();
            tileFilterType.Value = TileFilterTypeEnum.All;
        }

        public void ViewMySpaces()
        {
            ResetWindow();
            tileFilterType.Value = TileFilterTypeEnum.MySpaces;
        }
        
        public void ViewPending()
        {
            ResetWindow();
            tileFilterType.Value = TileFilterTypeEnum.New;
        }

        /// <summary>
        /// Bound from the search field; SearchStringChanged then resets the range.
        /// </summary>
        public void SearchTextUpdated(string newValue)
        {
            searchString.Value = newValue;
        }

        /// <summary>
        /// In a ScrollRect, normalized y near 0 means the bottom. Example: with 40 rooms the end
        /// goes 15, then 27, then 39, then 40 (clamped), and it stops growing once it reaches the
        /// count.
        /// </summary>
        public void ScrollValueChanged(Vector2 val)
        {
            //change the range
            if (val.y <= 0.001f && displayRange.Value.Y < mapper.Result.Count)
            {
                displayRange.Value = new Int2(0, Mathf.Clamp(displayRange.Value.Y + TilesToDisplay - 3, 0, mapper.Result.Count));
            }
        }

        /// <summary>
        /// A non-empty search shows every match at once, using mapper's count at the moment the
        /// search changes; clearing the search goes back to TilesToDisplay.
        /// </summary>
        private void SearchStringChanged(string newValue, string oldValue)
        {
            displayRange.Value = newValue == "" ? new Int2(0, TilesToDisplay) : new Int2(0, mapper.Result.Count);
        }

        private void ResetWindow()
        {
            // Normalized position (0, 1) scrolls to the top.
            entriesScroller.normalizedPosition = new Vector2(0, 1);
            displayRange.Value = new Int2(0, TilesToDisplay);
        }

        /// <summary>
        /// Async void, so an exception from StartListeningAsync is not returned to any caller, and
        /// LoadingRooms stays true in that case.
        /// </summary>
        private async void StartRoomListen()
        {
            await Singletons.NotifyController().Notify.RoomsSystem.StartListeningAsync();
            LoadingRooms.Value = false;
        }
    }
}
