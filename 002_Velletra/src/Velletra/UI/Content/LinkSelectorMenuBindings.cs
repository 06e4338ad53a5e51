/*
 * Drives a picker for choosing a texture or material to paint with, from either the room's asset
 * objects or the content library. Setup builds one reactive pipeline per source: filter by content
 * type and permission policy, filter by a shared search string, wrap each match in a
 * LinksMenuOption, order by name under the shared sortType, and expose only a leading slice
 * through a delayed range grabber. That slice grows by 16 when a scroller reaches its bottom or an
 * entry count changes, and shrinks back when the search changes. The toggle methods flip view and
 * sort settings that Setup publishes to the bound UI, and a chosen link reaches the caller through
 * the selectLink callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class LinkSelectorMenuBindings : MenuBindingsAttachment
    {
        [SerializeField] private ScrollRect entriesScroller;
        [SerializeField] private ScrollRect libraryEntriesScroller;

        /// <summary>
        /// X is always set to 0 and Y is the upper bound of the visible asset entries. Y starts at
        /// StartingNumEntriesToDisplay (2), grows in steps of 16 clamped to the entry count, and
        /// ResetWindow returns it to 2.
        /// </summary>
        ISetting<Int2> displayRange = new Setting<Int2>(new Int2(0, StartingNumEntriesToDisplay));
        ISetting<Int2> libraryDisplayRange = new Setting<Int2>(new Int2(0, StartingNumEntriesToDisplay));
        
        private enum SortTypeEnum
        {
            Az,
            Za
        }
        
        /// <summary>
        /// Starts true but is forced false whenever the insertObjects policy denies the user, and
        /// the published flag is also ANDed with that policy.
        /// </summary>
        private ISetting<bool> showingLibrary = new Setting<bool>(true);
        private ISetting<bool> showingListView  = new Setting<bool>(false);
        /// <summary>
        /// List and grid flags are kept opposite by ToggleGridView and ToggleListView, with grid
        /// view shown first.
        /// </summary>
        private ISetting<bool> showingGridView = new Setting<bool>(true);
        /// <summary>
        /// False means A to Z. ToggleSort keeps sortType in step with this flag.
        /// </summary>
        private ISetting<bool> isSorted = new Setting<bool>(false);
        private ISetting<SortTypeEnum> sortType = new Setting<SortTypeEnum>(SortTypeEnum.Az);
        
        public void ViewAssets()
        {
            showingLibrary.Value = false;
        }
        
        public void ViewLibrary()
        {
            showingLibrary.Value = true;
        }

        /// <summary>
        /// The fields assigned here (selectLink, linkType, assetContexts, materialToPaintWith) must
        /// be set before GetAssetLinks and GetLibraryLinks run, because their filters and option
        /// constructors read them.
        /// </summary>
        public void Setup(IContextAccessor context, ContentType linkType, Action<PaintStateData.MaterialSource> selectLink, Texture nullTexture)
        {
            libraryEntriesScroller.onValueChanged.AddListener(LibraryScrollValueChanged);
            entriesScroller.onValueChanged.AddListener(AssetScrollValueChanged);
            
            this.selectLink = selectLink;
            this.linkType = linkType;
            
            assetContexts = new PropertyContextsLookup<IBaseAssetPropertyContext>(Singletons.SessionController().RoomSystem.PropertiesRoot.GetContainer("assets"));

            materialToPaintWith = context.Get<DisplaySpaceDataContainer>().Get<PaintStateData>().MaterialToPaintWith;

            bools["IsVr"] = new Setting<bool>(context.IsVr());

            string linkTypeText = linkType is TextureContentType ? "Texture" : "Material";
            
            strings["Title"] = new Setting<string>("Select " + linkTypeText);

            //Handle search element
            ISetting<string> search = new Setting<string>("");
            // Any change to the search text scrolls back to the top and resets both ranges to 2
            // entries, so a new query starts from its first results.
            search.Bind(ResetWindow).DisposeOnDestroy(this);
            changeableStrings["Search"] = search;

            //Setup materials/whatever lists
            currentDisplayedEntries = GetAssetLinks(search, selectLink, nullTexture);

            var pageHideAssets = RoleAndPermissionHelpers.EvaluateClientPolicy("space:insertObjects");
            pageHideAssets.DisposeOnDestroy(this);
            bools["CanInsertObjects"] = pageHideAssets.LiveValue;
            
            // When inserting objects is not permitted, the view falls back to assets so the hidden
            // library is never the active page.
            pageHideAssets.LiveValue.Bind(pToIns =>
                {
                    if (!pToIns) showingLibrary.Value = false;
                })
                .DisposeOnDestroy(this);
            
            elementLists["LinkOptions"] = currentDisplayedEntries;
            // Counts every filtered entry, not only the displayed slice; seven matches show as
            // "(7)".
            strings["OptionsCount"] = allDisplayableEntries.CountSetting.Translating(c => $"({c})");
            
            currentDisplayedLibraryEntries = GetLibraryLinks(search, selectLink);
            elementLists["LibraryOptions"] = currentDisplayedLibraryEntries;
            strings["LibraryOptionsCount"] = allDisplayableLibraryEntries.CountSetting.Translating(c => $"({c})");

            // The library list shows only when the library page is selected and the insertObjects
            // policy allows it.
            bools["ShowingLibraryOptions"] = HelperFunctions.AndSetting(showingLibrary, pageHideAssets.LiveValue);
            
            
            bools["Sort"] = isSorted;
            bools["ShowingListView"] = showingListView;
            bools["ShowingGridView"] = showingGridView;
            
            changeableBools["ShowingListView"] = showingListView;
            changeableBools["ShowingGridView"] = showingGridView;
            
            var canAddContent = RoleAndPermissionHelpers.EvaluateClientPolicy("content:addDataToLibrary");
            canAddContent.DisposeOnDestroy(this);
            // The upload policy depends on the link type: "image" for texture links, "holo" for
            // all others.
            var fileUploadingType = RoleAndPermissionHelpers.EvaluateClientPolicy(linkType is TextureContentType ? "content:uploadFileType:image" : "content:uploadFileType:holo");
            fileUploadingType.DisposeOnDestroy(this);
            bools["CanAddContent"] = HelperFunctions.AndSetting(canAddContent.LiveValue, fileUploadingType.LiveValue);
            
            
            // Bound last, because NumEntriesChanges and NumLibraryEntriesChanges read both
            // unranged lists, which are assigned only once the pipelines above are built.
            allDisplayableEntries.CountSetting.Bind(NumEntriesChanges).DisposeOnDestroy(this);
            allDisplayableLibraryEntries.CountSetting.Bind(NumLibraryEntriesChanges).DisposeOnDestroy(this);
        }

        private IReadonlyNotifyList<LinksMenuOption> allDisplayableEntries;
        private IReadonlyNotifyList<LinksMenuOption> currentDisplayedEntries;
        
        private IReadonlyNotifyList<LinksMenuOption> GetAssetLinks(IReadonlySetting<string> search, Action<PaintStateData.MaterialSource> selectLink, Texture nullTexture)
        {
            // Adds a "_default" key holding null next to the real asset containers; it becomes the
            // "None" option that lets the user pick no link.
            var contextContainers = new NotifyDictionaryCombiner<string, PropertySetManager>(
                assetContexts.AllContextContainers, new NotifyDictionary<string, PropertySetManager> { { "_default", null } });
            contextContainers.DisposeOnDestroy(this);

            var filtered = new NotifyDictionaryFilterer<string, PropertySetManager>(contextContainers.Result, (s, psm) =>
            {
                // The null "_default" entry passes this filter unconditionally. The search filter
                // later treats it as the name "None".
                if (psm is null) return true;
                
                // Only containers under the assets container that the user may link to are kept.
                if (!PropertyId.IsChildOfOrEqual(psm.AbsoluteId, PropertyDefs.AssetsContainer)) return false;
                 
                var rootId = psm?.AbsoluteId;
                if (rootId != null && !RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:linkToAsset", rootId.ToRootId()))
                {
                    return false;
                }

                // A container qualifies if any of its contexts matches the link type; user profile
                // and profile thumbnail contexts never count.
                return psm.ContainerContexts.Any(cc =>
                {
                    if (cc is UserProfileContext || cc is UserProfileThumbnailContext) return false;
                    
                    // A texture link needs a TextureWithUVs asset context whose declared
                    // TextureContentType has the same Usage, so a normal-map link only lists
                    // normal-map textures.
                    if (linkType is TextureContentType textureType)
                    {
                        if (cc is IAssetPropertyContext<TextureWithUVs>)
                        {
                            if (cc is ISpecifiedContentType scc)
                            {
                                if (scc.ContentType is TextureContentType ctt)
                                {
                                    return ctt.Usage == textureType.Usage;
                                }
                            }
                        }

                        return false;
                    }
                    
                    return linkType is MaterialContentType && cc is IAssetPropertyContext<Material>;
                });
            });
            
            filtered.DisposeOnDestroy(this);
            
            // The hook function subscribes to each entry's name property so a rename reruns the
            // predicate. The predicate is a case-insensitive substring match, so an empty search
            // keeps every entry; the null entry matches as "none".
            var dynamicFilterer = new NotifyDictionaryFiltererDynamicWrapper<string, PropertySetManager, string>(filtered.Result,
                (s, entry, hook) => entry is null ? new IDisposable[0] : new[] { entry.GetStringProperty("name").Current.Hook(hook) }, search,
                str => (s, psm) => (psm is null ? "None" : psm.GetStringProperty("name")?.Current?.Value?.Value ?? "").ToLowerInvariant().Contains(str.ToLowerInvariant()));
            dynamicFilterer.DisposeOnDestroy(this);
            
            var translated = new NotifyDictionaryTranslator<string, PropertySetManager, LinksMenuOption>(dynamicFilterer.Result,
                (s, psm) => new LinksMenuOption(psm, selectLink, nullTexture, materialToPaintWith));
            translated.DisposeOnDestroy(this);

            // Turns the filtered dictionary into a list ordered by name; the sorter below then
            // reorders it according to sortType.
            var ordered = new NotifyDictionaryListMapper<string, LinksMenuOption, LinksMenuOption>(translated.Result,
                (s, ile) => ile, (LinksMenuOption a, LinksMenuOption b) => String.Compare(a.link?.GetStringProperty("name")?.Current?.Value?.Value ?? "", b.link?.GetStringProperty("name")?.Current?.Value?.Value ?? ""));
            ordered.DisposeOnDestroy(this);
            
            // Re-sorts whenever sortType changes. A missing name compares as "", so the None
            // option comes first under Az and last under Za.
            var ordering = new NotifyListSorterWrapper<LinksMenuOption, SortTypeEnum>(ordered.Result, sortType, (value) =>
            {
                switch (value)
                {
                    case SortTypeEnum.Az:
                        return new OrderFunc<LinksMenuOption>((me, le) => Comparer<string>.Default.Compare(me?.link?.GetStringProperty("name")?.Current?.Value?.Value ?? "", le?.link?.GetStringProperty("name")?.Current?.Value?.Value ?? ""), false);
                    case SortTypeEnum.Za:
                        return new OrderFunc<LinksMenuOption>((me, le) => Comparer<string>.Default.Compare(le?.link?.GetStringProperty("name")?.Current?.Value?.Value ?? "", me?.link?.GetStringProperty("name")?.Current?.Value?.Value ?? ""), false);
                        
                    default:
                        return null;
                }
            });
            ordering.DisposeOnDestroy(this);
            // The full sorted list, kept separately so its count can drive the label and clamp the
            // display range.
            allDisplayableEntries = ordering.Result;
            
            // Exposes only the slice that displayRange selects, updated through the base
            // scheduler.
            var ranged =
                new NotifyListRangeGrabberDelayed<LinksMenuOption>(ordering.Result, displayRange,
                    Singletons.Scheduler().BaseScheduler);
            ranged.DisposeOnDestroy(this);
            
            return ranged.Result;

        }
        
        
        
        
        
        private IReadonlyNotifyList<LinksMenuOption> allDisplayableLibraryEntries;
        private IReadonlyNotifyList<LinksMenuOption> currentDisplayedLibraryEntries;
        private Action<PaintStateData.MaterialSource> selectLink;
        private ISetting<PaintStateData.MaterialSource> materialToPaintWith;
        private PropertyContextsLookup<IBaseAssetPropertyContext> assetContexts;
        private ContentType linkType;

        private IReadonlyNotifyList<LinksMenuOption> GetLibraryLinks(IReadonlySetting<string> search, Action<PaintStateData.MaterialSource> selectLink)
        {
            // Library entries are read from a provider created fresh here.
            var entryStorage = new NotifyDataLibraryProvider();

            // An entry must be a NotifyDataLibraryEntry that passes both the linkToAsset and
            // insertSpecificContent policies, and its file type must match the link type.
            var byTypeFilter = new NotifyDictionaryFilterer<string, ILibraryEntry>(entryStorage.Entries, (t, ile) =>
            {
                if (!(ile is NotifyDataLibraryEntry nile)) return false;
                if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:linkToAsset", nile.Ob)) return false;
                
                if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:insertSpecificContent", nile.Ob)) return false;

                if (ile.Type == LibraryFileType.Material && linkType is MaterialContentType) return true;

                if (linkType is TextureContentType textureType && ile.Type == LibraryFileType.Image)
                {
                    // Normal-map links accept only images with normal-map usage; every other
                    // texture usage accepts only images without it.
                    if (textureType.Usage == TextureContentType.TextureType.NormalMap && ile.LibraryUsage.Value == ObjectUsageEnum.NormalMap) return true;
                    if (textureType.Usage != TextureContentType.TextureType.NormalMap && ile.LibraryUsage.Value != ObjectUsageEnum.NormalMap) return true;
                }
                
                return false;
            });
            
            byTypeFilter.DisposeOnDestroy(this);

            // Hooks each entry's Name so renames re-filter; the match is a case-insensitive
            // substring test like the asset list's.
            var finalFilter = new NotifyDictionaryFiltererDynamicWrapper<string, ILibraryEntry, string>(byTypeFilter.Result,
                (s, entry, hook) => new [] { entry.Name.Hook(hook) }, search, str => (s, ile) => ile.Name.Value.ToLowerInvariant().Contains(str.ToLowerInvariant()));
            finalFilter.DisposeOnDestroy(this);
            
            var orderedPredicate =
                new NotifyDictionaryListMapper<string, ILibraryEntry, ILibraryEntry>(finalFilter.Result,
                    (s, ile) => ile, (ILibraryEntry a, ILibraryEntry b) => string.CompareOrdinal(a.Name.Value, b.Name.Value));

            orderedPredicate.DisposeOnDestroy(this);
            
            // The cast cannot give null here because the first filter keeps only
            // NotifyDataLibraryEntry items. libraryObIsMaterial comes from the link type, not from
            // the entry.
            var asList = new NotifyListTranslator<ILibraryEntry, LinksMenuOption>(orderedPredicate.Result, new NotifyList<LinksMenuOption>(),
                ile => new LinksMenuOption((ile as  NotifyDataLibraryEntry).Ob, selectLink, linkType is MaterialContentType, materialToPaintWith));

            asList.DisposeOnDestroy(this);
            
            
            
            var ordering = new NotifyListSorterWrapper<LinksMenuOption, SortTypeEnum>(asList.Result, sortType, (value) =>
            {
                switch (value)
                {
                    case SortTypeEnum.Az:
                        // Library entries are re-sorted by Filename, while the mapper above orders
                        // them by Name.
                        return new OrderFunc<LinksMenuOption>((me, le) => Comparer<string>.Default.Compare(me?.libraryOb?.Filename ?? "", le?.libraryOb?.Filename ?? ""), false);
                    case SortTypeEnum.Za:
                        return new OrderFunc<LinksMenuOption>((me, le) => Comparer<string>.Default.Compare(le?.libraryOb?.Filename ?? "", me?.libraryOb?.Filename ?? ""), false);
                        
                    default:
                        return null;
                }
            });
            ordering.DisposeOnDestroy(this);
            // Full sorted library list, used for the count label and to clamp libraryDisplayRange.
            allDisplayableLibraryEntries = ordering.Result;
            
            var ranged =
                new NotifyListRangeGrabberDelayed<LinksMenuOption>(ordering.Result, libraryDisplayRange,
                    Singletons.Scheduler().BaseScheduler);
            ranged.DisposeOnDestroy(this);

            return ranged.Result;
        }

        /// <summary>
        /// One row in either list. An asset-side option fills link and nullTexture (a null link is
        /// the None row); a library-side option fills libraryOb and libraryObIsMaterial.
        /// </summary>
        private class LinksMenuOption : IVelletraElement
        {
            public readonly INotifyDataObject libraryOb;
            public readonly bool libraryObIsMaterial;
            public readonly PropertySetManager link;
            public readonly Action<PaintStateData.MaterialSource> selectLink;
            public readonly Texture nullTexture;
            public readonly ISetting<PaintStateData.MaterialSource> selectedMaterialFill;
            
            public LinksMenuOption(PropertySetManager le, Action<PaintStateData.MaterialSource> sel, Texture nullTex, ISetting<PaintStateData.MaterialSource> selectedMaterialFill)
            {
                link = le;
                selectLink = sel;
                nullTexture = nullTex;
                this.selectedMaterialFill = selectedMaterialFill;
            }
            
            public LinksMenuOption(INotifyDataObject lo, Action<PaintStateData.MaterialSource> sel, bool isMat, ISetting<PaintStateData.MaterialSource> selectedMaterialFill)
            {
                libraryOb = lo;
                selectLink = sel;
                libraryObIsMaterial = isMat;
                this.selectedMaterialFill = selectedMaterialFill;
            }
            
            /// <summary>
            /// Called with the instantiated row and forwards this option's data to the row's
            /// LinkSelectorMenuEntryBindings. A non-null libraryOb picks the library overload;
            /// otherwise the asset overload runs, even for the None row.
            /// </summary>
            public void ElementBuilt(GameObject element)
            {
                if (libraryOb != null)
                {
                    element.GetComponent<LinkSelectorMenuEntryBindings>().Setup(libraryOb, selectLink, libraryObIsMaterial, selectedMaterialFill);
                }
                else
                {
                    element.GetComponent<LinkSelectorMenuEntryBindings>().Setup(link, selectLink, nullTexture, selectedMaterialFill);
                }
            }

            /// <summary>
            /// Two options are equal when they wrap the same link and the same library object. The
            /// hash sums the two hashes, treating null as 0, to stay consistent with this.
            /// </summary>
            protected bool Equals(LinksMenuOption other)
            {
                return Equals(link, other.link) && Equals(libraryOb, other.libraryOb);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != GetType()) return false;
                return Equals((LinksMenuOption) obj);
            }

            public override int GetHashCode()
            {
                return (link != null ? link.GetHashCode() : 0) + (libraryOb != null ? libraryOb.GetHashCode() : 0);
            }
        }
        
        
        
        // Utilities




        public void ToggleSort()
        {
            // Flips the flag, then derives the order from it: the first call gives Za, the second
            // Az.
            isSorted.Value = !isSorted.Value;
            sortType.Value = isSorted.Value ? SortTypeEnum.Za : SortTypeEnum.Az;
        }
        
        public void ToggleGridView()
        {
            showingListView.Value = false;
            showingGridView.Value = true;
        }
        
        public void ToggleListView()
        {
            showingListView.Value = true;
            showingGridView.Value = false;
        }
        
        public void AddFiles(VelletraPointerEvent ev)
        {
            // Materials is the default; texture links map to NormalMaps or ColorMaps by their
            // Usage.
            var libType = LibraryMenuBindings.LibraryType.Materials;
            
            if (linkType is TextureContentType textureType)
            {
                if (textureType.Usage == TextureContentType.TextureType.NormalMap)
                {
                    libType = LibraryMenuBindings.LibraryType.NormalMaps;
                }
                else
                {
                    libType = LibraryMenuBindings.LibraryType.ColorMaps;
                }
            }
            
            // Opens the "Add File Menu" popup for the chosen library type. One callback closes all
            // popups, another passes a newly added file's id to HandleAddedFile, and the last does
            // nothing.
            ev.Context.Get<IPopupPlacer>().CreatePopup(
                Singletons.UiPrefabLookup().GetUiPrefabByName("Add File Menu")
                , true, true, go =>
                {
                    go.GetComponent<AddFileMenuBindings>().Setup(libType, false, ev.Context
                        , progEntry =>
                        {
                            ev.Context.Get<IPopupPlacer>().CloseAllPopups();
                        },
                        (id, progEntry) =>
                        {
                            HandleAddedFile(ev.Context, id);
                        }, progEntry => { });
                }, null);
        }

        /// <summary>
        /// Waits until the new library object is being listened to, then selects it as a library
        /// source by its Id.
        /// </summary>
        private async void HandleAddedFile(IContextAccessor c, string contentId)
        {
            var libraryOb = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(contentId);
            selectLink(new PaintStateData.MaterialSource { FromLibrary = libraryOb.Id });
        }

        private void SelectContentId(INotifyDataObject libraryOb)
        {
            // Makes a new asset object under the assets container that refers to the library
            // object, then assigns it the library object's name.
            var id = PropertyDefs.AssetsContainer.Push(Singletons.SessionController().GetConn().CreateNewUniqueObjectId());

            var createAssetPropertyOp =
                new OpCreateObjectLive(null, id, Singletons.NotifyController().Notify.LocalUserId.Value,
                    new ContentTypeAsset(libraryOb.Id));

            
            var propertyValueAssignmentOp = PropertyOperationHelpers.BuildStringPropertyOp(id.Push("name"), new StringPropertyValue {Constant = libraryOb.Name.Value}, WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);

            var cpaOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(createAssetPropertyOp);
            var pva = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(propertyValueAssignmentOp);
            
            // The creation op is posted before the name op, so the name is assigned to an object
            // already requested.
            cpaOp.PostAndComplete();
            pva.PostAndComplete();

            // The link is selected as an asset source by the new id, not as a library source.
            selectLink(new PaintStateData.MaterialSource { FromAsset = id });
        }



        public void ToggleView()
        {
            // Flips only the list flag and leaves the grid flag unchanged.
            showingListView.Toggle();
        }
        
        /// <summary>
        /// When the entry count changes, the scroll check runs first, then Y grows by 16 clamped to
        /// the new count. With Y at 2 and 40 entries, Y becomes 18; if Y is 34 and the count drops
        /// to 5, Y becomes 5.
        /// </summary>
        private void NumEntriesChanges()
        {
            AssetScrollValueChanged(entriesScroller.normalizedPosition);
            displayRange.Value = new Int2(0, Mathf.Clamp(displayRange.Value.Y + 16, 0, allDisplayableEntries.Count));
        }
        
        private void NumLibraryEntriesChanges()
        {
            // Same growth rule as NumEntriesChanges, applied to the library list and its range.
            LibraryScrollValueChanged(libraryEntriesScroller.normalizedPosition);
            libraryDisplayRange.Value = new Int2(0, Mathf.Clamp(libraryDisplayRange.Value.Y + 16, 0, allDisplayableLibraryEntries.Count));
        }
        
        
        private void ResetWindow()
        {
            // (0, 1) is the top of a ScrollRect. Only the asset scroller is moved; both ranges go
            // back to 2.
            entriesScroller.normalizedPosition = new Vector2(0, 1);
            displayRange.Value = new Int2(0, StartingNumEntriesToDisplay);
            libraryDisplayRange.Value = new Int2(0, StartingNumEntriesToDisplay);
        }
        
        /// <summary>
        /// Both ranges start at this value and return to it on every search change.
        /// </summary>
        const int StartingNumEntriesToDisplay = 2;
        
        public void AssetScrollValueChanged(Vector2 val)
        {
            // Returns early until Setup has assigned the library list, since scroll events can
            // arrive before the pipelines exist.
            if (allDisplayableLibraryEntries is null) return;
            
            // A normalized y near 0 means the view is at the bottom, so 16 more entries are
            // revealed. With 40 entries, Y goes 18, 34, then 40 (50 clamped).
            if (val.y <= 0.001f)
            {
                displayRange.Value = new Int2(0, Mathf.Clamp(displayRange.Value.Y + 16, 0, allDisplayableEntries.Count));
            }
        }
        
        
        public void LibraryScrollValueChanged(Vector2 val)
        {
            // Same early return and bottom check as AssetScrollValueChanged, but it grows
            // libraryDisplayRange against the library count.
            if (allDisplayableLibraryEntries is null) return;
            
            if (val.y <= 0.001f)
            {
                libraryDisplayRange.Value = new Int2(0, Mathf.Clamp(libraryDisplayRange.Value.Y + 16, 0, allDisplayableLibraryEntries.Count));
            }
        }
    }
}
