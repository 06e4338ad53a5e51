/*
 * Drives a content library picker panel as a chain of live, self-updating collection stages. Setup
 * runs first and stores the library kind, the multi-select and link modes and the pick callback;
 * it also publishes permission flags and the selection summaries. Start then builds a pipeline:
 * all notified objects are filtered by pending upload ids, usage, library-specific exclusions,
 * source, file type, metadata filters and search text, then sorted and cut to a scroll-driven
 * window of entries. Clicks edit the shared SelectedLibraryEntries list, which drives the details
 * panel, the insert permission and the text shown for the selection. Uploads add placeholder
 * entries that are later swapped for the live object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using Velletra.UI.Content.Capture_Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    /// <summary>
    /// Publishes its values through the inherited strings, bools, changeableBools, vectors,
    /// textures, elementLists, dropdownItemLists and dropdownValues dictionaries, and the menu
    /// reads them by key. Setup must run before Start, because Start reads libraryType, usageType,
    /// objectsType and selectingLink.
    /// </summary>
    public class LibraryMenuBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// Setup maps the library kind to a usage filter and a file-type filter, and Start uses it
        /// for its exclusion rules and for deciding which usage types the dropdown offers.
        /// </summary>
        public enum LibraryType
        {
            AllObjects,
            ImageTags,
            ArTrackers,
            AvatarBodies,
            AvatarHands,
            Skyboxes,
            Scripts,
            ColorMaps,
            NormalMaps,
            Materials
        }

        /// <summary>
        /// The type filter compares these names to entry.Type.ToString(), so every member other
        /// than AllObjects only matches entries whose file type has exactly the same name.
        /// </summary>
        public enum ObjectsType
        {
            AllObjects,
            Holo,
            Pdf,
            Image,
            Video,
            Script,
            Material
        }

	    /// <summary>
	    /// The member names, as strings, are the values stored in sortType and the ids of the
	    /// built-in sort dropdown options that SortOrderFunc checks.
	    /// </summary>
	    public enum SortTypeEnum
	    {
		    DateAdded,
		    Name,
		    Size
	    }

        private LibraryType libraryType;

        /// <summary>
        /// Group keys and dropdown ids used for the source filter. Any other key is taken to be a
        /// user category.
        /// </summary>
        public const string SourceType_All = "AllObjects";
        public const string SourceType_User = "User";
        public const string SourceType_Customer = "Customer";
        public const string SourceType_System = "System";

        public const string UsageType_All = "AllObjects";
        /// <summary>
        /// Built with nameof, so each constant equals an ObjectUsageEnum member name and can match
        /// entry.LibraryUsage.Value.ToString() in the usage filter.
        /// </summary>
        public const string UsageType_ARTrackers = nameof(ObjectUsageEnum.ArTracker);
        public const string UsageType_Skyboxes = nameof(ObjectUsageEnum.Lighting);
        public const string UsageType_ImageNotes = nameof(ObjectUsageEnum.ImageTag);
        public const string UsageType_ColorMaps = nameof(ObjectUsageEnum.Texture);
        public const string UsageType_NormalMaps = nameof(ObjectUsageEnum.NormalMap);
        public const string UsageType_AvatarBodies = nameof(ObjectUsageEnum.AvatarBody);
        public const string UsageType_AvatarHands = nameof(ObjectUsageEnum.AvatarHands);

        /// <summary>
        /// Focused one frame after Setup on devices that are not VR and have no touch input.
        /// </summary>
        [SerializeField] private TMPro.TMP_InputField searchField;

        [SerializeField] private FlexibleGridLayout gridLayout;

        /// <summary>
        /// Live filter selections. A change to any of them re-runs its own stage of the Start
        /// pipeline and, through the bindings at the end of Start, resets the scroll window.
        /// </summary>
        private ISetting<string> sourceType = new Setting<string>(SourceType_All);
        private ISetting<ObjectsType> objectsType = new Setting<ObjectsType>(ObjectsType.AllObjects);
        private ISetting<string> usageType = new Setting<string>(UsageType_All);

        /// <summary>
        /// Read inside the sort function, and also passed to the sort-key setting, so that toggling
        /// it re-sorts the list.
        /// </summary>
        private readonly Setting<bool> flipSort = new Setting<bool>(false);
        /// <summary>
        /// Holds either a SortTypeEnum name or a custom metadata sorter key taken from
        /// CustomDataTable.
        /// </summary>
        private ISetting<string> sortType = new Setting<string>(SortTypeEnum.DateAdded.ToString());

        private ISetting<string> searchString = new Setting<string>("");
        private ISetting<bool> showingListView = new Setting<bool>(false);

        /// <summary>
        /// The shared selection. Clicks, uploads and the context menu write to it. The details
        /// panel, the insert permission flags and the selection summaries all read from it.
        /// </summary>
        public readonly NotifyList<ILibraryEntry> SelectedLibraryEntries = new NotifyList<ILibraryEntry>();
        private readonly Setting<Texture> selectedItem = new Setting<Texture>();
        /// <summary>
        /// The user's own choice to allow the details panel. detailsPanelVisible is the actual
        /// state, and it is false whenever nothing is selected.
        /// </summary>
        private readonly Setting<bool> canShowDetailsPanel = new Setting<bool>(true);
        private readonly Setting<bool> detailsPanelVisible = new Setting<bool>(false);

        /// <summary>
        /// The full sorted and filtered list before windowing. Its count is the upper limit when
        /// the window grows while scrolling.
        /// </summary>
        private IReadonlyNotifyList<ILibraryEntry> allDisplayableEntries;
        /// <summary>
        /// Only the entries inside displayRange. Shift-click range selection looks up indexes here,
        /// so a range can only cover entries that are already loaded.
        /// </summary>
        private IReadonlyNotifyList<ILibraryEntry> currentDisplayedEntries;
        [SerializeField] private ScrollRect entriesScroller;

        /// <summary>
        /// X stays 0 and Y is the number of leading entries shown. It starts at 40, grows by 16
        /// when the scroller reaches the bottom, and goes back to 40 on ResetWindow.
        /// </summary>
        private ISetting<Int2> displayRange = new Setting<Int2>(new Int2(0, startingNumEntriesToDisplay));
        private const int startingNumEntriesToDisplay = 40;
        /// <summary>
        /// Called by PickItems with the context, a copy of the selection and the insert-at-origin
        /// flag.
        /// </summary>
        private System.Action<IContextAccessor, List<ILibraryEntry>, bool> pickItem;
        private ISetting<bool> insertAtOrigin = new Setting<bool>(false);

        /// <summary>
        /// Placeholder entries for uploads that are still running. They are listed apart from the
        /// main pipeline and replaced in place by the live entry once the upload has an object id.
        /// </summary>
        private NotifyList<ILibraryEntry> persistentProgressEntries = new NotifyList<ILibraryEntry>();
        /// <summary>
        /// Object ids whose uploads have finished but are still shown by a swapped-in entry. Start
        /// filters them out of the main list so the same object does not appear twice.
        /// </summary>
        private ISetting<List<string>> uploadingIdsFilter = new Setting<List<string>>(new List<string>());

        /// <summary>
        /// True while a captured photo is uploading. Its inverse is the TakePhotoNotLocked flag.
        /// </summary>
        private ISetting<bool> uploadingPicture = new Setting<bool>(false);

        /// <summary>
        /// Assigned in Start. HandleDetailsPanelVisibility uses it to find the tile index of a
        /// selected entry, so with a non-empty selection that method needs Start to have run.
        /// </summary>
        private NotifyListHasValuesFilter<LibraryMenuOption> tilesFilter;

        private bool selectingLink = false;

        /// <summary>
        /// The anchor for shift-click ranges. Plain clicks and ctrl-clicks set it; shift-clicks
        /// leave it unchanged so the user can extend the same range again.
        /// </summary>
        private ISetting<ILibraryEntry> lastEntryClicked = new Setting<ILibraryEntry>();
        private bool allowMultiSelect = true;
        
        // Setup for when this panel is about to become visible (called BEFORE the OnEnable, when the panel is inactive)
        public void Setup(LibraryType libraryType, IContextAccessor context, string title, string pickItemString, bool allowMultiselect, bool selectingLink, System.Action<IContextAccessor, List<ILibraryEntry>, bool> pickItem)
        {
	        // Stores the modes that the click handler and the Start pipeline read later, then
	        // publishes every Setup-time setting the panel binds to.
	        this.selectingLink = selectingLink;
	        this.allowMultiSelect = allowMultiselect;
            this.pickItem = pickItem;
            this.libraryType = libraryType;

            // Restricts the usage filter to the one usage a specialised library shows. AllObjects,
            // Scripts and Materials fall to the default and keep every usage.
            switch (libraryType)
            {
                case LibraryType.Skyboxes:
                    usageType.Value = UsageType_Skyboxes;
                    break;
                case LibraryType.AvatarBodies:
                    usageType.Value = UsageType_AvatarBodies;
                    break;
                case LibraryType.AvatarHands:
                    usageType.Value = UsageType_AvatarHands;
                    break;
                case LibraryType.ArTrackers:
                    usageType.Value = UsageType_ARTrackers;
                    break;
                case LibraryType.ImageTags:
                    usageType.Value = UsageType_ImageNotes;
                    break;
                case LibraryType.ColorMaps:
                    usageType.Value = UsageType_ColorMaps;
                    break;
                case LibraryType.NormalMaps:
                    usageType.Value = UsageType_NormalMaps;
                    break;
                default:
                    usageType.Value = UsageType_All;
                    break;
            }

            // Settings
            strings["LibraryTitle"] = new Setting<string>(title);
            strings["PickItemString"] = new Setting<string>(pickItemString);

            // The file browser, photo gallery and single-shot camera are offered only outside VR
            // and only when the device provides them. Screenshots need a multi-capturer in any
            // mode.
            bool showFileBrowser = !context.IsVr() && Singletons.DeviceInitManager().Device.FileBrowser2D != null;
            bool showPhotoGallery = !context.IsVr() && Singletons.DeviceInitManager().Device.PhotoGallery2D != null;
            bool showTakePhoto = !context.IsVr() && Singletons.DeviceInitManager().Device.Capturer is ISingleCapturer;
            bool showCaptureScreenshot = Singletons.DeviceInitManager().Device.Capturer is IMultiCapturer;
            // Avatar libraries hide the photo and screenshot pickers, and AR tracker libraries
            // also hide screenshots.
            bool isStandardLibraryType = libraryType != LibraryType.AvatarBodies && libraryType != LibraryType.AvatarHands;
            bool isScreenshotSupported = libraryType != LibraryType.ArTrackers;
            
            // Each policy handle lives until this component is destroyed, so the live values bound
            // below stay current.
            IEvaluatedPolicyHandle canAddImages = RoleAndPermissionHelpers.EvaluateClientPolicy("content:uploadFileType:image");
            DisposableDestructionHelpers.DisposeOnDestroy(canAddImages, this);
            IEvaluatedPolicyHandle canAddHolos = RoleAndPermissionHelpers.EvaluateClientPolicy("content:uploadFileType:holo");
            DisposableDestructionHelpers.DisposeOnDestroy(canAddHolos, this);
            IEvaluatedPolicyHandle canAddScripts = RoleAndPermissionHelpers.EvaluateClientPolicy("content:uploadFileType:script");
            DisposableDestructionHelpers.DisposeOnDestroy(canAddScripts, this);

            // Marks the one upload-type permission that applies to this library. Kinds not listed
            // here, such as AllObjects or the avatar libraries, need only the general add
            // permission.
            bool isImageLibrary = libraryType == LibraryType.Skyboxes || libraryType == LibraryType.NormalMaps || libraryType == LibraryType.ColorMaps || libraryType == LibraryType.ArTrackers || libraryType == LibraryType.ImageTags;
            bool isHoloLibrary = libraryType == LibraryType.Materials;
            bool isScriptLibrary = libraryType == LibraryType.Scripts;

            // CanAddContent needs the general library-add permission and also the upload
            // permission for this library's own file type. Each type permission is OR-ed with "not
            // this kind of library". Example: for Scripts, the image and holo terms become true
            // and only canAddScripts counts.
            IEvaluatedPolicyHandle canAddToTheirLibrary = RoleAndPermissionHelpers.EvaluateClientPolicy("content:addDataToLibrary");
            DisposableDestructionHelpers.DisposeOnDestroy(canAddToTheirLibrary, this);
            
            // Make anything that seems to need permission to add content to our library, set correct value
            bools["CanAddContent"] = canAddToTheirLibrary.LiveValue.AndSetting(canAddImages.LiveValue.Translating(pui => pui || !isImageLibrary)).AndSetting(canAddHolos.LiveValue.Translating(pui => pui || !isHoloLibrary)).AndSetting(canAddScripts.LiveValue.Translating(pui => pui || !isScriptLibrary));
            
            bools["ShowFiles"] = new Setting<bool>(showFileBrowser);
            // The photo-based pickers also follow the image-upload permission live, while
            // ShowFiles and ShowTakeScreenshot are fixed at Setup.
            bools["ShowPhotos"] = new Setting<bool>(showPhotoGallery && isStandardLibraryType).AndSetting(canAddImages.LiveValue);
            bools["ShowTakePhoto"] = new Setting<bool>(showTakePhoto && isStandardLibraryType).AndSetting(canAddImages.LiveValue);
            // Locks the take-photo button while a captured picture is uploading.
            bools["TakePhotoNotLocked"] = uploadingPicture.Inverse();
            bools["ShowTakeScreenshot"] = new Setting<bool>(showCaptureScreenshot && isStandardLibraryType && isScreenshotSupported);
            
            // Reads the four picker flags once, so this value is a snapshot taken at Setup time.
            bools["ShowContentPickers"] = new Setting<bool>(bools["ShowFiles"].Value || bools["ShowPhotos"].Value || bools["ShowTakePhoto"].Value || bools["ShowTakeScreenshot"].Value);

            // Pre-sets the file-type filter to match the library. AllObjects keeps its default and
            // is the only kind whose type dropdown can be changed.
            if (libraryType == LibraryType.ArTrackers || libraryType == LibraryType.ImageTags || libraryType == LibraryType.Skyboxes || libraryType == LibraryType.ColorMaps || libraryType == LibraryType.NormalMaps)
                objectsType.Value = ObjectsType.Image;
            else if (libraryType == LibraryType.AvatarBodies || libraryType == LibraryType.AvatarHands)
                objectsType.Value = ObjectsType.Holo;
            else if (libraryType == LibraryType.Scripts)
                objectsType.Value = ObjectsType.Script;
            else if (libraryType == LibraryType.Materials)
                objectsType.Value = ObjectsType.Material;

            //  Display the number of files if we have some in the list
            NotifyListTranslatingSetting<ILibraryEntry, string> numFilesToInsert = new NotifyListTranslatingSetting<ILibraryEntry, string>();
            // Rebuilt whenever the selection changes. Each entry adds "Name (size), " and the
            // trailing ", " is then cut off; for example, a and b give "a (1 KB), b (2 KB)".
            numFilesToInsert.Initialize(SelectedLibraryEntries, entries =>
            {
                string str = "";
                foreach (ILibraryEntry entry in entries)
                {
                    str += entry.Name.Value + " (" + entry.Size.Value.ToPrettySize() + "), ";
                }

                if (str.Length > 0)
                    str = str.Substring(0, str.Length - 2);

                return str ?? "";
            });
            strings["SelectedFiles"] = numFilesToInsert;
            DisposableDestructionHelpers.DisposeOnDestroy(numFilesToInsert, this);

	        // Total Size of the above listed files
	        NotifyListTranslatingSetting<ILibraryEntry, string> totalSizeOfFiles = new NotifyListTranslatingSetting<ILibraryEntry, string>();
	        // Gives an empty string when the total size is zero, which covers an empty selection
	        // or entries of zero size only. Otherwise the result reads like "3 items, 12 MB", with
	        // "item" used for a single entry.
	        totalSizeOfFiles.Initialize(SelectedLibraryEntries, entries =>
	        {
		        long totalSize = entries.Sum(entry => entry.Size.Value);

		        if (totalSize == 0)
			        return "";

		        string itemString = entries.Count > 1 ? "items" : "item";

		        return $"{entries.Count} {itemString}, {totalSize.ToPrettySize()}";
	        });
	        strings["SelectedFilesSize"] = totalSizeOfFiles;
	        DisposableDestructionHelpers.DisposeOnDestroy(totalSizeOfFiles, this);

            // Enable the insert button if there is at least one item selected
            bools["AnythingSelected"] = SelectedLibraryEntries.HasValue();
            changeableBools["InsetAtOrigin"] = insertAtOrigin;

            // Avatar bodies, image tags and skyboxes are chosen rather than placed in the space,
            // so the room insert permission does not apply to them.
            ISetting<bool> isInserting = new Setting<bool>(libraryType != LibraryType.AvatarBodies && libraryType != LibraryType.ImageTags && libraryType != LibraryType.Skyboxes);

            IEvaluatedPolicyHandle handleInserting = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:insertObjects");
            DisposableDestructionHelpers.DisposeOnDestroy(handleInserting, this);

            // True when the panel is inserting and at least one selected data entry fails the
            // per-content insert policy.
            IReadonlySetting<bool> cantInsertAnythingSetting = SelectedLibraryEntries.HasAnySetting(ile => ile is NotifyDataLibraryEntry dataLibraryEntry && isInserting.Value && !RoleAndPermissionHelpers.QuickEvaluateRoomAndContentPolicy("space:insertSpecificContent", dataLibraryEntry.Ob));
            // Insertion is allowed if the user holds the room insert permission or this library
            // does not insert, and in both cases no selected entry may be blocked by its own
            // content policy.
            bools["PermissionToInsert"] = handleInserting.LiveValue.OrSetting(isInserting.Inverse()).AndSetting(cantInsertAnythingSetting.Inverse());
            bools["IsInserting"] = isInserting.AndSetting(handleInserting.LiveValue);

            // Details Panel Settings
            bools["CanShowDetailsPanel"] = canShowDetailsPanel;
            bools["DetailsPanelVisible"] = detailsPanelVisible;
            // Gives the grid a 2×6 constraint while the details panel is visible and 2×8
            // otherwise.
            vectors["GridTileConstraint"] = detailsPanelVisible.Translating(v => v ? new Vector2(2, 6) : new Vector2(2, 8));
            textures["SelectedItem"] = selectedItem;
            
            // Column headers?
            List<ColumnHeaderOption> tempHeaders = new List<ColumnHeaderOption>();
		    // Builds the list-view column headers from the configured object library columns,
		    // keeping their order and widths.
		    foreach (var columnInfo in CustomDataTable.ObjectLibraryColumns)
		    {
			    tempHeaders.Add(new ColumnHeaderOption(columnInfo.Name, columnInfo.ColumnWidth));
		    }

            NotifyList<ColumnHeaderOption> columnHeaders = new NotifyList<ColumnHeaderOption>();
            foreach (ColumnHeaderOption opt in tempHeaders)
            {
                columnHeaders.Add(opt);
            }
            this.elementLists["ColumnHeaders"] = columnHeaders;

            Setting<bool> flip = new Setting<bool>(false);
            changeableBools["FlipSort"] = flip;
            
            // Waits one frame before focusing the search field. The callback checks that this
            // component still exists, because the panel may be destroyed in between.
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                if (HelperFunctions.NullOrDestroyed(this) || context.IsVr() || DeviceInfo.Info.HasTouch)
                    return;

                searchField.Select();
            }, "Setup");
        }

        public void CloseDetailsPanel()
        {
            detailsPanelVisible.Value = false;
        }

        /// <summary>
        /// Flips whether the user allows the details panel, then applies that choice to the current
        /// selection.
        /// </summary>
        public void DetailsToggle()
        {
            canShowDetailsPanel.Toggle();
            HandleDetailsPanelVisibility();
        }

        public void PickItems(VelletraPointerEvent ev)
        {
            // Passes a copy of the selection, so later selection changes do not affect the list
            // the callback received.
            pickItem?.Invoke(ev.Context, SelectedLibraryEntries.ToList(), insertAtOrigin.Value);
            HandleDetailsPanelVisibility();
        }

        private void HandleDetailsPanelVisibility()
        {
            // With an empty selection the panel is always hidden and no tile lookup is done.
            if (SelectedLibraryEntries.Count == 0)
            {
                detailsPanelVisible.Value = false;
                return;
            }
	
			var item = tilesFilter.Result.FirstOrDefault(f => f.LibraryEntry == SelectedLibraryEntries[0]); //Tricky to find out the currently displayed material again by going from panel to full list (since the panel may only display some of the results from the full list)
			// Gives -1 when no displayed tile holds the first selected entry, for example in list
			// view or for an in-progress upload.
			int itemIndex = tilesFilter.Result.ToList().IndexOf(item);
            
            // Showing or hiding the panel switches GridTileConstraint and reflows the grid. For a
            // single selection whose panel state is about to change, the selected tile is first
            // scrolled to the top of the viewport.
            if (canShowDetailsPanel.Value && SelectedLibraryEntries.Count > 0)
            {
                if (!detailsPanelVisible.Value && SelectedLibraryEntries.Count == 1)
                {
                    HelperFunctions.TryAdjustItemToTopOfViewPort(gridLayout, entriesScroller, itemIndex);
                }
                detailsPanelVisible.Value = true;
            }
            else
            {
                if (detailsPanelVisible.Value && SelectedLibraryEntries.Count == 1)
                {
                    HelperFunctions.TryAdjustItemToTopOfViewPort(gridLayout, entriesScroller, itemIndex);
                }
                detailsPanelVisible.Value = false;
            }
        }

        /// <summary>
        /// Describes one custom metadata filter dropdown and hands its key, its shared selection
        /// setting and its live option map to the built element.
        /// </summary>
        private class FilterTypeOption : IVelletraElement
        {
            public string FilterKey;
            private ISetting<string> filterSelection;
            private NotifyDictionary<string, string> presentFilterOptions;

            public FilterTypeOption(string filterKey, ISetting<string> filterSelection, NotifyDictionary<string, string> presentFilterOptions)
            {
                FilterKey = filterKey;
                this.filterSelection = filterSelection;
                this.presentFilterOptions = presentFilterOptions;
            }

            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<LibraryMenuFilterBindings>().Setup(FilterKey, filterSelection, presentFilterOptions);
            }

            /// <summary>
            /// Equality and hashing use only FilterKey, so two options for the same metadata key
            /// are treated as the same element.
            /// </summary>
            protected bool Equals(FilterTypeOption other)
            {
                return Equals(FilterKey, other.FilterKey);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != this.GetType()) return false;
                return Equals((FilterTypeOption)obj);
            }

            public override int GetHashCode()
            {
                return FilterKey != null ? FilterKey.GetHashCode() : 0;
            }
        }
        
        /// <summary>
        /// One list-view column header. Equality uses only the header name, so the width takes no
        /// part in it.
        /// </summary>
        class ColumnHeaderOption : IVelletraElement
        {
            public string HeaderName;
            public float ColumnWidth;

            public ColumnHeaderOption(string headerName, float width)
            {
                HeaderName = headerName;
                ColumnWidth = width;
            }

            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<LibraryMenuColumnHeaderBindings>().Setup(HeaderName, ColumnWidth);
            }

            protected bool Equals(ColumnHeaderOption other)
            {
                return Equals(HeaderName, other.HeaderName);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != this.GetType()) return false;
                return Equals((ColumnHeaderOption) obj);
            }

            public override int GetHashCode()
            {
                return HeaderName != null ? HeaderName.GetHashCode() : 0;
            }
        }

        /// <summary>
        /// Wraps a library entry as a tile or row element, together with the click handler and a
        /// live flag telling whether the entry is selected.
        /// </summary>
        class LibraryMenuOption : IVelletraElement
        {
            public ILibraryEntry LibraryEntry;
            public System.Action<VelletraPointerEvent, ILibraryEntry> InteractWithEntry;
            public IReadonlySetting<bool> Selected;

            public LibraryMenuOption(ILibraryEntry le, System.Action<VelletraPointerEvent, ILibraryEntry> interact, IReadonlySetting<bool> selected)
            {
                LibraryEntry = le;
                InteractWithEntry = interact;
                Selected = selected;
            }

            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<LibraryMenuEntryBindings>().Setup(LibraryEntry, InteractWithEntry, Selected);
            }

            /// <summary>
            /// Equality and hashing use only the wrapped entry, so two options for the same entry
            /// are equal even if their handler or selection setting differ.
            /// </summary>
            protected bool Equals(LibraryMenuOption other)
            {
                return Equals(LibraryEntry, other.LibraryEntry);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != this.GetType()) return false;
                return Equals((LibraryMenuOption) obj);
            }

            public override int GetHashCode()
            {
                return LibraryEntry != null ? LibraryEntry.GetHashCode() : 0;
            }
        }

        // ------------------ Sort Functions ---------------------------
        private static OrderFunc<ILibraryEntry> SortOrderFunc(string value, bool reverse)
        {
            // Chooses a comparison from the sort key, and reverse flips it. By default DateAdded
            // puts the newest first, Name and Size sort ascending, and any other key is taken as a
            // metadata key whose string values are compared with the arguments swapped, giving
            // descending order.
            if (value == SortTypeEnum.DateAdded.ToString())
            {
                // The comparison is negated, which sorts the newest dates first. The default
                // nullable comparer ranks null below any date, so after negation entries without a
                // date come last.
                return new OrderFunc<ILibraryEntry>((a, b) => -Comparer<DateTime?>.Default.Compare(a.CreatedDate.Value, b.CreatedDate.Value), reverse);
            }
            if (value == SortTypeEnum.Name.ToString())
            {
                return new OrderFunc<ILibraryEntry>((a, b) => Comparer<string>.Default.Compare(a.Name.Value, b.Name.Value), reverse);
            }
            if (value == SortTypeEnum.Size.ToString())
            {
                return new OrderFunc<ILibraryEntry>((a, b) => Comparer<long>.Default.Compare(a.Size.Value, b.Size.Value), reverse);
            }

            // Last case is checking for a metadata value
            return new OrderFunc<ILibraryEntry>((me, le) => Comparer<string>.Default.Compare(le.GetMetaValueForKey(value), me.GetMetaValueForKey(value)), reverse);
        }
        
        /// <summary>
        /// True for the usage types whose content is an image, namely AR trackers, skyboxes, image
        /// notes, normal maps and color maps.
        /// </summary>
        private bool ContentTypeAcceptsImages(string contentId)
        {
            return contentId == UsageType_ARTrackers || contentId == UsageType_Skyboxes || contentId == UsageType_ImageNotes || contentId == UsageType_NormalMaps || contentId == UsageType_ColorMaps;
        }

        private bool ContentTypeAcceptsHolos(string contentId)
        {
            return contentId == UsageType_AvatarBodies || contentId == UsageType_AvatarHands;
        }
        // -----------------------------------------------------------------
        public void ToggleFlipSort()
        {
            flipSort.Toggle();
        }

        /// <summary>
        /// Re-applies the bottom-of-scroll check at the current position whenever the displayable
        /// count changes, so a list that is still at the bottom loads more entries.
        /// </summary>
        private void NumEntriesChanges()
        {
            ScrollValueChanged(entriesScroller.normalizedPosition);
        }

        public void ToggleListViewOn()
        {
            showingListView.Value = true;
        }

        public void ToggleListViewOff()
        {
            showingListView.Value = false;
        }

        /// <summary>
        /// Searching is case-insensitive. An empty string matches every entry.
        /// </summary>
        public void SearchTextUpdated(string searchText)
        {
            searchString.Value = searchText;
        }
        
        public void AddStandardFile(VelletraPointerEvent ev)
        {
            AddFiles(ev, false);
        }

        public void AddMobilePhoto(VelletraPointerEvent ev)
        {
            AddFiles(ev, true);
        }

        /// <summary>
        /// Opens the add-file popup. The popup reports a new upload through CreateProgressEntry and
        /// ends it with an object id when it succeeds, or with no id when it is dropped.
        /// </summary>
        private void AddFiles(VelletraPointerEvent ev, bool mobileFilePicker)
        {
            ev.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Add File Menu"), true, true, go =>
            {
                // Closes the popup, lists the new placeholder and makes it the only selection.
                void CreateProgressEntry(ProgressLibraryEntry progEntry)
                {
                    ev.Context.Get<IPopupPlacer>().CloseTopPopup();
                    persistentProgressEntries.Add(progEntry);
                    //Immediately select the new file
                    SelectedLibraryEntries.Clear();
                    SelectedLibraryEntries.Add(progEntry);
                }
                
                // The id callback swaps the placeholder for the live object. The other callback
                // only removes the placeholder.
                go.GetComponent<AddFileMenuBindings>().Setup(libraryType, mobileFilePicker, ev.Context, CreateProgressEntry, (id,progEntry) => TryRemoveProgressEntry(progEntry, id), progEntry => TryRemoveProgressEntry(progEntry, null));
            });
        }

        /// <summary>
        /// Replaces or removes an upload placeholder. It does nothing unless the entry is still
        /// listed, so repeated calls or a null entry are ignored.
        /// </summary>
        private async void TryRemoveProgressEntry(ProgressLibraryEntry progressEntry, string id)
        {
            if (!persistentProgressEntries.Contains(progressEntry))
                return;

            // No id means the upload was refused, failed or dropped, so the placeholder is removed
            // along with its selection.
            if (id == null)
            {
                persistentProgressEntries.Remove(progressEntry);
                if (SelectedLibraryEntries.Contains(progressEntry))
                    SelectedLibraryEntries.Remove(progressEntry);
            }
            else
            {
                // The index is saved so the live entry can take the placeholder's place in the
                // in-progress list.
                int index = persistentProgressEntries.IndexOf(progressEntry);

                // Builds a new list rather than adding to the current one, so the setting gets a
                // new value and the upload-hiding filter in Start is rebuilt with this id. This
                // stops the main list from showing the same object as well.
                uploadingIdsFilter.Value = uploadingIdsFilter.Value.Concat(new List<string>() { id }).ToList(); //Updating the filter to remove this ob id
                // Waits for the notify system to deliver the uploaded object, then wraps it as a
                // normal data entry. The selection is moved to it only if the placeholder was
                // selected.
                NotifyDataLibraryEntry finalEntry = new NotifyDataLibraryEntry(await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(id));
                persistentProgressEntries.Remove(progressEntry);
                persistentProgressEntries.Insert(index, finalEntry);
                if (SelectedLibraryEntries.Contains(progressEntry))
                {
                    SelectedLibraryEntries.Remove(progressEntry);
                    SelectedLibraryEntries.Add(finalEntry);
                }
            }
        }

        /// <summary>
        /// A single-shot capturer takes a photo and uploads it straight away. A multi-capturer
        /// opens the capture popup instead, and each result is uploaded when that popup finishes.
        /// </summary>
        public async void CaptureImage(VelletraPointerEvent ev)
        {
            ICapturer capturer = Singletons.DeviceInitManager().Device.Capturer;
            if (capturer is ISingleCapturer singleCapturer)
            {
                try
                {
                    string capturedFilePath = await singleCapturer.Capture();

	                // Set only after the capture completes. The upload task clears it again on
	                // success, on a refused file type or on failure.
	                uploadingPicture.Value = true;
					UploadContent(capturedFilePath, uploadingPicture);
				}
				catch (Exception e)
				{
					DebugOutput.Error($"Error in CaptureImage: {e}");
				}
            }
            else if (capturer is IMultiCapturer multiCapturer)
            {
                // Uploads from this path pass no in-progress flag, so the take-photo lock is not
                // used here.
                ev.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Capture Menu"), true, true, go =>
                {
                    go.GetComponent<CaptureMenuBindings>().Setup(multiCapturer, res =>
                    {
                        UploadContent(res);
                        ev.Context.Get<IPopupPlacer>().CloseTopPopup();
                    });
                });
            }
        }

        /// <summary>
        /// Creates an upload process with one progress step, schedules it on the main thread, and
        /// shows a selected placeholder for it until TryRemoveProgressEntry swaps it out or removes
        /// it.
        /// </summary>
        private void UploadContent(string selectedFile, ISetting<bool> inProgFlag = null)
        {
            DebugOutput.Info("Uploading content " + selectedFile);
            ProcessTask<string> uploadProcess = new ProcessTask<string>("Upload new Content");

            // The upload closure captures this variable and reads it when the closure runs. If it
            // is still null at that point, TryRemoveProgressEntry returns at its Contains check.
            ProgressLibraryEntry progressEntry = null;

            uploadProcess.Setup(
                async pf =>
                {
                    try
                    {
                        // A refused file type drops the placeholder, clears inProgFlag and
                        // returns null.
                        if (!HelperFunctions.CheckAndWarnFileTypeUploadPermissions(selectedFile))
                        {
                            TryRemoveProgressEntry(progressEntry, null);
                            if (inProgFlag != null)
                                inProgFlag.Value = false;
                            return null;
                        }

                        // Uploads as the local user with the default usage value and reports
                        // progress through pf. The returned object id is then passed on to replace
                        // the placeholder.
                        string objectId = await ServerContentSystem.Instance.ContentManager.UploadPotentiallyNewObject(selectedFile, Singletons.SessionController().LocalUserId, default(ObjectUsageEnumRest), pf);

                        TryRemoveProgressEntry(progressEntry, objectId);
                        if (inProgFlag !=null)
                            inProgFlag.Value = false;

                        return objectId;
                    }
                    catch (Exception)
                    {
                        // Clears the placeholder and the flag, then rethrows so the process task
                        // sees the failure.
                        TryRemoveProgressEntry(progressEntry, null);
                        if (inProgFlag != null)
                            inProgFlag.Value = false;
                        throw;
                    }
                },
                new ProgressStep("Upload File", $"Uploading {selectedFile}.")
            );

            // The handle is created before the task runs so the placeholder can show the task's
            // progress.
            IProcessTaskHandle<string> handle = uploadProcess.GenerateHandle();

            Singletons.Scheduler().ExecInMainThread(() =>
            {
                uploadProcess.Execute();
            }, "UploadContent");

            DebugOutput.Info("Adding progress entry for " + selectedFile);
            // The placeholder is added after the task has been scheduled, and the new upload
            // replaces whatever was selected.
            progressEntry = new ProgressLibraryEntry(handle, null, selectedFile);
            persistentProgressEntries.Add(progressEntry);
            SelectedLibraryEntries.Clear();
            SelectedLibraryEntries.Add(progressEntry);
        }

        /// <summary>
        /// Handles a click on a tile or row. A secondary click opens the context menu for the
        /// selection, and a primary click selects with shift, ctrl or plain rules. After either,
        /// the details panel is updated.
        /// </summary>
        private void InteractWithEntry(VelletraPointerEvent ev, ILibraryEntry libraryEntry)
        {
            // A right-click on an entry outside the selection makes it the only selection first; a
            // right-click inside a multi-selection keeps the whole group for the context menu.
            if (ev.ButtonState.Button.Category == ButtonIdentifier.ButtonCategory.SecondaryExecute)
            {
                if (!SelectedLibraryEntries.Contains(libraryEntry))
                {
                    SelectedLibraryEntries.Clear();
                    SelectedLibraryEntries.Add(libraryEntry);
                }
                ev.Context.Get<IContextMenuPlacer>().PlaceContextMenu(ContextMenusLookup.LibraryMenuEntry(SelectedLibraryEntries, persistentProgressEntries), false, true);
            }
            else if (ev.ButtonState.Button.Category == ButtonIdentifier.ButtonCategory.Execute)
            {
	            // Multiselect check
	            if (allowMultiSelect && HelperFunctions.ShiftDown() && currentDisplayedEntries.Contains(libraryEntry) && currentDisplayedEntries.Contains(lastEntryClicked.Value))
	            {
		            // Shift clicking
		            SelectedLibraryEntries.Clear();
		            
		            // Selects every displayed entry between the anchor and the clicked one, both
		            // included, whichever of the two comes first. Example: anchor at index 5 and
		            // click at 2 selects indexes 2 to 5.
		            int startIndex = currentDisplayedEntries.IndexOf(le => le == libraryEntry);
		            int endIndex = currentDisplayedEntries.IndexOf(le => le == lastEntryClicked.Value);
		            int lowVal = startIndex < endIndex ? startIndex : endIndex;
		            int highVal = startIndex < endIndex ? endIndex : startIndex;
		            for (int i = lowVal; i <= highVal; ++i)
			            SelectedLibraryEntries.Add(currentDisplayedEntries[i]);
	            }
	            else if (allowMultiSelect && HelperFunctions.CtrlDown())
	            {
		            // Ctrl clicking
		            if (SelectedLibraryEntries.Contains(libraryEntry))
			            SelectedLibraryEntries.Remove(libraryEntry);
		            else
			            SelectedLibraryEntries.Add(libraryEntry);

		            // Ctrl-click toggles only this entry and moves the anchor to it.
		            lastEntryClicked.Value = libraryEntry;
	            }
	            else
	            {
		            // General clicking
		            SelectedLibraryEntries.Clear();
		            SelectedLibraryEntries.Add(libraryEntry);
		            lastEntryClicked.Value = libraryEntry;
	            }
            }

            HandleDetailsPanelVisibility();
        }

        /// <summary>
        /// Scrolls back to the top (a normalized y of 1) and shrinks the window to the first 40
        /// entries. It runs whenever a filter, the sort or the view mode changes.
        /// </summary>
        private void ResetWindow()
        {
            entriesScroller.normalizedPosition = new Vector2(0, 1);
            displayRange.Value = new Int2(0, startingNumEntriesToDisplay);
        }

        /// <summary>
        /// A normalized y at or below 0.001 means the view is at the bottom, so the window grows by
        /// 16 and is clamped to the list size. Example: with 50 entries, 40 becomes 50 rather than
        /// 56.
        /// </summary>
        public void ScrollValueChanged(Vector2 val)
        {
            if (val.y <= .001f)
            {
                displayRange.Value = new Int2(0, Mathf.Clamp(displayRange.Value.Y + 16 , 0, allDisplayableEntries.Count));
            }
        }

        /// <summary>
        /// Builds the live pipeline after Setup. Each stage wraps the previous one's result and is
        /// disposed together with this component, so the order of construction is the order in
        /// which the filters apply.
        /// </summary>
        private void Start()
        {
            //All content
            NotifyDataLibraryProvider allObjects = new NotifyDataLibraryProvider();

            //Such hacks, we need to deal with the 'upload' entries until the notify server picks up our upload
            //Since the upload entries go away when the upload is 'complete (but server may not have seen it yet), we need to 'hide' those IDs from the full list
            NotifyDictionaryFiltererDynamic<string, ILibraryEntry> finishedUploadsFilter = new NotifyDictionaryFiltererDynamic<string, ILibraryEntry>(allObjects.Entries, (s, le) => true, (s, entry, hook) => Array.Empty<IDisposable>()); //Needed for side effects
            DisposableDestructionHelpers.DisposeOnDestroy(finishedUploadsFilter, this);

            // Rebuilds the filter predicate from the new id list, so data entries whose object id
            // is in that list are hidden.
            SettingChangeEvent<List<string>> updateFinishedUploadsFilterDelegate = (n, o) =>
            {
                finishedUploadsFilter.ReplaceFilter((key, le) =>
                {
                    if (le is NotifyDataLibraryEntry ndl && n.Contains(ndl.Ob.Id))
                        return false; //Filter out items that are only to rectify upload state
                    else
                        return true;
                });
            };
            DisposableDestructionHelpers.DisposeOnDestroy(uploadingIdsFilter.Bind(updateFinishedUploadsFilterDelegate), this);

            // Hooks each entry's LibraryUsage so an entry is re-checked when its usage changes,
            // and re-filters when usageType changes.
            var finishedUploads = new NotifyDictionaryFiltererDynamicWrapper<string, ILibraryEntry, string>(finishedUploadsFilter.Result, (s, ile, hook) =>
                new[] { ile.LibraryUsage.Hook(hook) }, usageType, use => (s, entry) =>
                {
                    // In link mode, data entries that fail the link-to-asset content policy are
                    // hidden before any usage check.
                    if (selectingLink && entry is NotifyDataLibraryEntry ndl && !RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:linkToAsset", ndl.Ob))
                        return false;
                    
                    if (use == UsageType_All)
                        return true;

                    // Compares names, because usageType holds an ObjectUsageEnum member name.
                    if (use.ToString() == entry.LibraryUsage.Value.ToString())
                        return true;

                    return false;
                });
            DisposableDestructionHelpers.DisposeOnDestroy(finishedUploads, this);

            //Scan for filter dropdown options
            NotifyList<DropdownOption> usageTypeDropdownOptions = new NotifyList<DropdownOption>
            {
                new DropdownOption(UsageType_All, "All Content")
            };

            // An AllObjects library offers both the image and the holo usage types. The
            // specialised libraries offer only their own group, and Scripts and Materials offer
            // only "All Content".
            bool showingImages = libraryType == LibraryType.AllObjects
                                 || libraryType == LibraryType.ArTrackers
                                 || libraryType == LibraryType.Skyboxes
                                 || libraryType == LibraryType.ImageTags
                                 || libraryType == LibraryType.ColorMaps
                                 || libraryType == LibraryType.NormalMaps;

            bool showingHolos = libraryType == LibraryType.AllObjects
                                 || libraryType == LibraryType.AvatarBodies
                                 || libraryType == LibraryType.AvatarHands;

            //Add all content types based on what type of library it is
            string[] usageFilters = CustomDataTable.ObjectLibraryContentTypes;
            foreach (string usageFilter in usageFilters)
            {
                // Uses the configured display name, or the raw key when the table has no entry for
                // it.
                string usagePrettyName = CustomDataTable.LookupLibraryObjectKey(usageFilter)?.Name ?? usageFilter;
                if (showingImages && ContentTypeAcceptsImages(usageFilter))
                    usageTypeDropdownOptions.Add(new DropdownOption(usageFilter, usagePrettyName));

                if (showingHolos && ContentTypeAcceptsHolos(usageFilter))
                    usageTypeDropdownOptions.Add(new DropdownOption(usageFilter, usagePrettyName));
            }

            dropdownItemLists["UsageType"] = usageTypeDropdownOptions;
            dropdownValues["UsageType"] = usageType;


            // Filter
            var currentFilter = new NotifyDictionaryFilterer<string, ILibraryEntry>(finishedUploads.Result, (s, entry) =>
            {
                if (libraryType != LibraryType.Skyboxes)
                {
                    // Don't include internal libraries: built-in skyboxes (lighting or world-settings usage)
                    if (entry is DefaultLibraryEntry lib && (lib.LibraryUsage.Value == ObjectUsageEnum.Lighting || lib.LibraryUsage.Value == ObjectUsageEnum.WorldSettings))
                        return false;
                }
                
                // Don't include materials?
                if (libraryType != LibraryType.Materials)
	                if (entry.Type == LibraryFileType.Material)
		                return false;

                // In the AR tracker library, data entries whose file extension is ".gif" are left
                // out.
                if(libraryType == LibraryType.ArTrackers && entry is NotifyDataLibraryEntry aet && aet.Ob.GetFilenameExtension() == ".gif")
                {
                    //Can't use gifs yet, so don't show them to people. (or might as well not)
                    return false;
                }

                // Avatar libraries keep only holo files. They also drop data entries whose
                // metadata carries the managed category value, and every default entry.
                if (libraryType == LibraryType.AvatarBodies || libraryType == LibraryType.AvatarHands)
                {
                    if (entry.Type != LibraryFileType.Holo)
                        return false;

                    //Filter out non-actually-user-generated items... but too early for us to have OnDatas. So, use this meager filtering for now until pre-upload filtering is implemented.'
                    if (entry is NotifyDataLibraryEntry notify && notify.Ob.Metadata.TryGetValue("welneria_category", out string category) && category == "managed_ip_content")
                        return false;

                    if (entry is DefaultLibraryEntry defLib) //All default items are equipment, which is not something we can show this way for the time being.
	                    return false;
                }
                
                return true;
            });
            DisposableDestructionHelpers.DisposeOnDestroy(currentFilter, this);

            //Group all content by source
            NotifyDictionaryGrouper<string, ILibraryEntry, string> sourcedContent = new NotifyDictionaryGrouper<string, ILibraryEntry, string>(currentFilter.Result, (contentid, ile) =>
            {
                // A non-blank user category takes priority. Otherwise the group follows the
                // provider bucket, and any provider that is not System or Customer counts as User.
                string userCategory = ile.UserCategory.Value;
                if (!string.IsNullOrWhiteSpace(userCategory))
                    return userCategory;

                if (ile.ProviderId == ObjectBucket.System)
                    return SourceType_System;
                if (ile.ProviderId == ObjectBucket.Customer)
                    return SourceType_Customer;
                return SourceType_User;
            });
            // Adds an empty "AllObjects" group so that the source dropdown always offers "All
            // Content".
            sourcedContent.Result[SourceType_All] = null;
            // Hooks the promoted flag and the user category, so an entry moves between sources as
            // soon as either of them changes.
            NotifyDictionaryFiltererDynamicWrapper<string, ILibraryEntry, string> customFilter = new NotifyDictionaryFiltererDynamicWrapper<string, ILibraryEntry, string>(currentFilter.Result, (s, ile, hook) => ile is IPromotableLibraryEntry promotable ? new[] { promotable.IsPromoted.Hook(hook), ile.UserCategory.Hook(hook) } : new[] { ile.UserCategory.Hook(hook) }, sourceType, src => (s, entry) =>
            {
                if (src == SourceType_All)
                    return true;
                
                if (src == SourceType_System)
	                return entry.ProviderId == ObjectBucket.System && string.IsNullOrWhiteSpace(entry.UserCategory.Value); //Don't show 'system' objects with usercategories.  They'll show only under their categories.
	            
                // Customer entries need no user category and must be promoted. Entries that cannot
                // be promoted are never listed under Customer.
                if (src == SourceType_Customer && entry.ProviderId == ObjectBucket.Customer)
                {
	                if (!string.IsNullOrWhiteSpace(entry.UserCategory.Value))
		                return false; //Don't show 'customer' objects with usercategories.  They'll show only under their categories.
		            
                    if (entry is IPromotableLibraryEntry promotable)
                        return promotable.IsPromoted.Value;
                    else
                        return false;
                }
                
                // Reached only when the provider is not Customer, so this branch always returns
                // false.
                if (src == SourceType_Customer) //Must not have a user category
                {
	                if (!string.IsNullOrWhiteSpace(entry.UserCategory.Value))
		                return false; //Don't show 'customer' objects with usercategories.  They'll show only under their categories.

                    return entry.ProviderId == ObjectBucket.Customer;
                }
                
                if (src == SourceType_User) //only type of search for 'user' entries
                    return entry.ProviderId == ObjectBucket.User;
                
                // Any key that is not one of the fixed sources is matched against the entry's user
                // category.
                if (entry.UserCategory.Value.ToString() == src.ToString()) //User-selected category (since none of the above special cases are true)
                    return true;

                return false;
            });
            DisposableDestructionHelpers.DisposeOnDestroy(customFilter, this);

            //Format that dropdown up
            string customerName = Singletons.GlobalDataContainer().Get<NotifyDataContainer>()?.CustomerProfileInfo?.Value?.Name ?? "PriraVik";
            // Turns each source group into a dropdown option. Fixed sources get readable labels,
            // the customer group uses the customer profile name or a fixed fallback, and other
            // keys are shown in title case.
            var sourceTypes = new NotifyDictionaryListMapper<string, IReadonlyNotifyDictionary<string, ILibraryEntry>, DropdownOption>(sourcedContent.Result, (groupKey, contentIDontCareAbout) =>
            {
                string groupName = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(groupKey); // "Title-ize" the new library category name
                if (groupKey == SourceType_All)
                    groupName = "All Content";
                if (groupKey == SourceType_System) //handles special cases?
                    groupName = "System Content";
                else if (groupKey == SourceType_Customer)
                    groupName = customerName + " Content";
                else if (groupKey == SourceType_User)
                    groupName = "My Content";
                
                return new DropdownOption(groupKey, groupName);
            }, (a, b) =>
            {
                // Ranks All at 40, Customer at 30 and User at 20. Custom categories get 0 and
                // System gets -10. Higher ranks come first and ties are ordered by id, ignoring
                // case, so custom categories end up alphabetical between User and System.
                int aVal = 0;
                if (a.Id == SourceType_All)
                    aVal = startingNumEntriesToDisplay;
                else if (a.Id == SourceType_System)
                    aVal = -10;
                else if (a.Id == SourceType_Customer)
                    aVal = 30;
                else if (a.Id == SourceType_User)
                    aVal = 20;

                int bval = 0;
                if (b.Id == SourceType_All)
                    bval = startingNumEntriesToDisplay;
                else if (b.Id == SourceType_System)
                    bval = -10;
                else if (b.Id == SourceType_Customer)
                    bval = 30;
                else if (b.Id == SourceType_User)
                    bval = 20;
                
                if (aVal > bval)
                    return -1;
                else if (aVal < bval)
                    return 1;
                
                return string.Compare(a.Id, b.Id, StringComparison.InvariantCultureIgnoreCase);
            });
            
            // Avatar libraries always start on All. Other libraries start on the "" group if the
            // grouped result has that key, and on All otherwise.
            if(libraryType == LibraryType.AvatarBodies || libraryType == LibraryType.AvatarHands)
            {
                sourceType.Value = SourceType_All; //Always invoke this, in case of situations where we might filter this out
            }
            else
                sourceType.Value = sourcedContent.Result.ContainsKey("") ? "" : SourceType_All;

            dropdownItemLists["SourceType"] = sourceTypes.Result;
            dropdownValues["SourceType"] = sourceType;

            // Type Filter - object, image, video
            var typesFilter = new NotifyDictionaryFiltererDynamicWrapper<string, ILibraryEntry, ObjectsType>(customFilter.Result, (s, entry, hook) => Array.Empty<IDisposable>(), objectsType, t => (s, entry) =>
            {
                // if all, return true
                if (t == ObjectsType.AllObjects)
                    return true;

                // Matches the file type against the selected ObjectsType by name.
                return entry.Type.ToString() == t.ToString();
            });
            DisposableDestructionHelpers.DisposeOnDestroy(typesFilter, this);

            NotifyList<DropdownOption> objectsTypes = new NotifyList<DropdownOption>
            {
                new DropdownOption(ObjectsType.AllObjects.ToString(), "All File Types"),
                new DropdownOption(ObjectsType.Holo.ToString(), "Holos"),
                new DropdownOption(ObjectsType.Pdf.ToString(), "PDFs"),
                new DropdownOption(ObjectsType.Image.ToString(), "Images"),
                new DropdownOption(ObjectsType.Video.ToString(), "Videos"),
                new DropdownOption(ObjectsType.Script.ToString(), "Scripts"),
                new DropdownOption(ObjectsType.Material.ToString(), "Materials")
            };

            dropdownItemLists["ObjectsType"] = objectsTypes;

            // The dropdown works with strings, so the enum setting is shown to it through a string
            // wrapper.
            dropdownValues["ObjectsType"] = objectsType.EnumSettingToStringSetting();

            bools["CanPickObjectsType"] = new Setting<bool>(libraryType == LibraryType.AllObjects);

            // Each configured metadata key adds one more filter stage and one dropdown, so every
            // custom filter narrows the result of the one before it.
            var customFilters = new NotifyList<FilterTypeOption>();
            var filterResultList = typesFilter.Result;

            var filterKeys = CustomDataTable.ObjectLibraryFilters;
            foreach (var filterKeyId in filterKeys)
            {
                var filterSetting = new Setting<string>("");

                // An empty selection lets every entry through. Otherwise the entry's metadata
                // value for this key must equal the selection exactly.
                var filteredLibrary = new NotifyDictionaryFiltererDynamicWrapper<string, ILibraryEntry, string>(filterResultList, (s, entry, hook) => Array.Empty<IDisposable>(), filterSetting, t => (s, entry) =>
                {
                    if (t == "")
                        return true;
                    else
                    {
                        return entry.GetMetaValueForKey(filterKeyId) == t;
                    }
                });
                DisposableDestructionHelpers.DisposeOnDestroy(filteredLibrary, this);
                filterResultList = filteredLibrary.Result;

                NotifyDictionary<string, string> liveDropdownOptions = new NotifyDictionary<string, string>();

                // Collects the options from all objects, before any filtering, so choices do not
                // disappear as other filters narrow the list. Blank values and values already seen
                // are skipped, and the removal callback does nothing, so options stay once added.
                NotifyDictionaryExtensions.BindAll(allObjects.Entries, (id, entry) =>
                {
                    string metadataValue = entry.GetMetaValueForKey(filterKeyId);
                    if (string.IsNullOrWhiteSpace(metadataValue) || liveDropdownOptions.ContainsKey(metadataValue))
                        return;

                    CustomDataObjectMetadataValue lookup = CustomDataTable.LookupLibraryObjectValue(filterKeyId, metadataValue);
                    liveDropdownOptions[metadataValue] = lookup?.Name ?? metadataValue;
                }, (id, entry) => { });
                
                FilterTypeOption setup = new FilterTypeOption(filterKeyId, filterSetting, liveDropdownOptions);
                customFilters.Add(setup);
            }
            elementLists["CustomFilters"] = customFilters;
            

            // Search Filter
            var searchFilter = new NotifyDictionaryFiltererDynamicWrapper<string, ILibraryEntry, string>(filterResultList, (s, entry, hook) => new[] { entry.Name.Hook(hook) } , searchString, str => (s, ile) =>
            {
                // Compares lowercase forms of the name and the search text, so matching ignores
                // case. The name is hooked, so a renamed entry is checked again.
                return ile.Name.Value.ToLowerInvariant().Contains(str.ToLowerInvariant());
            });
            DisposableDestructionHelpers.DisposeOnDestroy(searchFilter, this);

            // Produces a list ordered by name. The chosen sort is then applied to this list.
            var sortedByName = new NotifyDictionaryListMapper<string, ILibraryEntry, ILibraryEntry>(searchFilter.Result, (s, ile) => ile, (a, b) =>
            {
                return string.Compare(a.Name.Value, b.Name.Value);
            });
            DisposableDestructionHelpers.DisposeOnDestroy(sortedByName, this);
            
            // Sort
            bools["FlipSort"] = flipSort;
            // Combines both settings so that changing the sort key or the flip state re-sorts the
            // list. Only the key is passed on, and the flip is read inside the sort function.
            var sortSetting = new MultiTranslatingSetting<string, bool, string>(sortType, flipSort, (t, f) => t);
            var libraryResultSorted = new NotifyListSorterWrapper<ILibraryEntry, string>(sortedByName.Result, sortSetting, ts => SortOrderFunc(ts, flipSort.Value));
            DisposableDestructionHelpers.DisposeOnDestroy(libraryResultSorted, this);

            NotifyList<DropdownOption> sortTypes = new NotifyList<DropdownOption>
            {
                new DropdownOption(SortTypeEnum.DateAdded.ToString(), "Date Added"),
                new DropdownOption(SortTypeEnum.Name.ToString(), "Asset Name"),
                new DropdownOption(SortTypeEnum.Size.ToString(), "File Size"),
            };
            
            // Custom metadata sorters from the data table are added after the built-in sorts,
            // labelled with their display names or their raw keys.
            foreach(var customSorter in CustomDataTable.ObjectLibrarySorters)
            {
                string sortPrettyName = CustomDataTable.LookupLibraryObjectKey(customSorter)?.Name ?? customSorter;
                sortTypes.Add(new DropdownOption(customSorter, sortPrettyName));
            }

            dropdownItemLists["SortType"] = sortTypes;
            dropdownValues["SortType"] = sortType;

            allDisplayableEntries = libraryResultSorted.Result;
            
            // An entry that drops out of the displayable list, whether filtered away or deleted,
            // is also removed from the selection.
            ListItemRemovedDelegate<ILibraryEntry> onEntryRemoved = (list, item) =>
            {
                if (SelectedLibraryEntries.Contains(item))
                    SelectedLibraryEntries.Remove(item);
            };
            allDisplayableEntries.ItemRemovedEvent += onEntryRemoved;
            
            // Hides the details panel whenever the selection becomes empty, including when
            // removals make it empty.
            SettingChangeEvent<int> numSelectedChanged = (n, o) =>
            {
                if (n == 0)
                    detailsPanelVisible.Value = false;
            };
            SelectedLibraryEntries.CountSetting.ChangedEvent += numSelectedChanged;

            // The two events were subscribed by hand, so they are unsubscribed again when this
            // component is destroyed.
            DisposableDestructionHelpers.ExecOnDestroy(this, () =>
            {
                allDisplayableEntries.ItemRemovedEvent -= onEntryRemoved;
                SelectedLibraryEntries.CountSetting.ChangedEvent -= numSelectedChanged;
            });

            // Exposes only the range in displayRange, updating through the base scheduler instead
            // of immediately.
            NotifyListRangeGrabberDelayed<ILibraryEntry> finalList = new NotifyListRangeGrabberDelayed<ILibraryEntry>(libraryResultSorted.Result, displayRange, Singletons.Scheduler().BaseScheduler);
            DisposableDestructionHelpers.DisposeOnDestroy(finalList, this);
            currentDisplayedEntries = finalList.Result;

            // Each option's selected flag tracks whether its entry is in SelectedLibraryEntries.
            var translatedListView = new NotifyListTranslator<ILibraryEntry, LibraryMenuOption>(currentDisplayedEntries, ( e ) => new LibraryMenuOption(e, InteractWithEntry, SelectedLibraryEntries.HasValueSetting(e)));
            DisposableDestructionHelpers.DisposeOnDestroy(translatedListView, this);

            // In-progress uploads get their own options with the same click handler and selection
            // tracking, outside the filtered and windowed list.
            var uploadingId = new NotifyListTranslator<ILibraryEntry, LibraryMenuOption>(persistentProgressEntries, ( e ) => new LibraryMenuOption(e, InteractWithEntry, SelectedLibraryEntries.HasValueSetting(e)));
            DisposableDestructionHelpers.DisposeOnDestroy(uploadingId, this);

            // Both views receive the same options and are gated by opposite values of
            // showingListView, so switching the view moves the options from one to the other.
            tilesFilter = new NotifyListHasValuesFilter<LibraryMenuOption>(translatedListView.Result, showingListView.Inverse());
            DisposableDestructionHelpers.DisposeOnDestroy(tilesFilter, this);
            NotifyListHasValuesFilter<LibraryMenuOption> listFilter = new NotifyListHasValuesFilter<LibraryMenuOption>(translatedListView.Result, showingListView);
            DisposableDestructionHelpers.DisposeOnDestroy(listFilter, this);
            elementLists["TileLibraryOptions"] = tilesFilter.Result;
            elementLists["ListLibraryOptions"] = listFilter.Result;

            bools["HasInProgressEntries"] = uploadingId.Result.CountSetting.Translating(c => c > 0);
            elementLists["InProgressEntries"] = uploadingId.Result;

            bools["ShowingListView"] = showingListView;
            bools["ShowingTileView"] = showingListView.Inverse();

            // Counts only the windowed list, so in-progress uploads do not affect the empty-state
            // flag.
            bools["NoContentAvailable"] = translatedListView.Result.CountSetting.Translating(c => c == 0);

            // Any change to the source, view mode, sort, file type, search text or usage scrolls
            // back to the top and resets the window to 40 entries.
            DisposableDestructionHelpers.DisposeOnDestroy(sourceType.Bind(ResetWindow), this);
            DisposableDestructionHelpers.DisposeOnDestroy(showingListView.Bind(ResetWindow), this);
            DisposableDestructionHelpers.DisposeOnDestroy(sortType.Bind(ResetWindow), this);
            DisposableDestructionHelpers.DisposeOnDestroy(objectsType.Bind(ResetWindow), this);
            DisposableDestructionHelpers.DisposeOnDestroy(searchString.Bind(ResetWindow), this);
            DisposableDestructionHelpers.DisposeOnDestroy(usageType.Bind(ResetWindow), this);

            // Re-checks the scroll position whenever the number of displayable entries changes.
            DisposableDestructionHelpers.DisposeOnDestroy(allDisplayableEntries.CountSetting.Bind(NumEntriesChanges), this);
        }
    }
}
