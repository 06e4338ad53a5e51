/*
 * Turns one library entry into the named settings (bools, strings, textures and element lists) of
 * MenuBindingsAttachment so that a menu row can show it. Setup must run before anything else: it
 * stores the entry and the callback that Select and Insert use, maps rarity metadata to one of six
 * serialized textures, formats the dates and the size, and builds one ListViewSection per
 * configured library column. Each ListViewSection passes its text, width and texture to the
 * LibraryListViewSectionBindings on the element built for it. ListViewColumnDimensionHandler
 * publishes the width of its RectTransform that remains after padding and the scrollbar are taken
 * away.
 */
using System;
using System.Collections.Generic;
using Velletra.Base;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Holo;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.LiveTypes;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class LibraryMenuEntryBindings : MenuBindingsAttachment
    {
        [SerializeField] AspectRatioFitter ratioFitter;
        [SerializeField] RectTransform imageContainer;

        [SerializeField] Texture commonSprite;
        [SerializeField] Texture uncommonSprite;
        [SerializeField] Texture rareSprite;
        [SerializeField] Texture ultraRareSprite;
        [SerializeField] Texture secretRareSprite;
        [SerializeField] Texture artistProofSprite;
        private ILibraryEntry libraryEntry;
        private Action<VelletraPointerEvent, ILibraryEntry> interactWithEntry;

        public void Setup(ILibraryEntry libraryEntry, Action<VelletraPointerEvent, ILibraryEntry> interactWithEntry, IReadonlySetting<bool> selected)
        {
            this.libraryEntry = libraryEntry;
            this.interactWithEntry = interactWithEntry;
            // The selection state comes from the caller, so the row reflects whatever selection
            // the caller keeps.
            bools["Selected"] = selected;
            
            // edition
            strings["Edition"] = new Setting<string>("");
            
            // Only NotifyDataLibraryEntry instances get HasRarity, RarityIcon and HasEdition, so
            // other entry types leave these keys unset.
            if (libraryEntry is NotifyDataLibraryEntry notifyDataLibraryEntry)
            {
                // Rarity / edition
                var hasRarity = notifyDataLibraryEntry.Ob.Metadata.ContainsKey("rarity");
                bools["HasRarity"] = new Setting<bool>(hasRarity);
                
                if (hasRarity)
                {
                    var rarity = notifyDataLibraryEntry.Ob.Metadata["rarity"];
                    
                    // Matching is exact and case-sensitive, so a rarity value outside these six
                    // strings leaves RarityIcon unset while HasRarity is still true.
                    if (rarity == "common")
                    {
                        textures["RarityIcon"] = new Setting<Texture>(commonSprite);
                    }else if (rarity == "uncommon")
                    {
                        textures["RarityIcon"] = new Setting<Texture>(uncommonSprite);
                    }else if (rarity == "rare")
                    {
                        textures["RarityIcon"] = new Setting<Texture>(rareSprite);
                    }else if (rarity == "ultra_rare")
                    {
                        textures["RarityIcon"] = new Setting<Texture>(ultraRareSprite);
                    }else if (rarity == "secret_rare")
                    {
                        textures["RarityIcon"] = new Setting<Texture>(secretRareSprite);
                    }else if (rarity == "artist_proof")
                    {
                        textures["RarityIcon"] = new Setting<Texture>(artistProofSprite);
                    }
                }
                else
                {
                    // An entry with no rarity key still gets the common texture, but HasRarity
                    // stays false.
                    textures["RarityIcon"] = new Setting<Texture>(commonSprite);
                }
                
                var hasEdition = notifyDataLibraryEntry.Ob.Metadata.ContainsKey("edition");
                bools["HasEdition"] = new Setting<bool>(hasEdition);

            }

            strings["Name"] = libraryEntry.Name;
            // A null CreatedDate gives an empty string; otherwise the date is shown as two-digit
            // month, day and four-digit year.
            IReadonlySetting<string> dateAdded = libraryEntry.CreatedDate.Translating(date => date is { } d ? d.ToString("MM/dd/yyyy") : "");
            strings["DateAdded"] = dateAdded;
            // Kept in a local because the fileSize column below reuses this same setting.
            IReadonlySetting<string> size = libraryEntry.Size.Translating(s => HelperFunctions.ToPrettySize(s));
            strings["Size"] = size;

            // Each time the thumbnail changes, the aspect-ratio fitter is adjusted to it as a side
            // effect, and the texture is then passed through unchanged.
            textures["Icon"] = libraryEntry.Thumbnail.Translating(thumb =>
            {
                HelperFunctions.SetImageAspectRatioFitter(ratioFitter, imageContainer, thumb);
                return thumb;
            });

            bools["HasIcon"] = libraryEntry.Thumbnail.Translating(thumb => thumb != null);

            //Also add the backup thumbnail, this is what we use if we fall off the server
            textures["BackupIcon"] = libraryEntry.BackupThumbnail;

            strings["OwnershipStatusTooltip"] = libraryEntry.SourceTooltip;
            textures["OwnershipStatusIcon"] = libraryEntry.SourceIcon;
            
            // Same date, but with the time on a 12-hour clock and an AM/PM designator.
            strings["DateTooltip"] = libraryEntry.CreatedDate.Translating(date => date is { } d ? d.ToString("MM/dd/yyyy hh:mm:ss tt") : "");

            if (libraryEntry is ProgressLibraryEntry progressLibraryEntry)
            {
                bools["HasProgress"] = new Setting<bool>(true);
                // The progress fraction is scaled and truncated, not rounded: Progress 0.456
                // becomes 45.6, then (int) gives 45, shown after the mode as "45%".
                strings["ProgressPercent"] =
                    progressLibraryEntry.Progress.Translating(po => $"{po.Mode} {(int)(po.Progress * 100)}%");
            }
            else
            {
                bools["HasProgress"] = new Setting<bool>(false);
                strings["ProgressPercent"] = new Setting<string>("");
            }
            
            if (libraryEntry is NotifyDataLibraryEntry ndle)
            {
                // Fetches the server thumbnail for the same data object, and ties its lifetime and
                // its binding to this component's destruction.
                var bm = new ServerContentThumbnailLive(ndle.Ob, null);

                bm.DisposeOnDestroy(this);
                // Each fetched thumbnail is written into the entry's own Thumbnail setting, which
                // Icon and HasIcon above are derived from.
                bm.Thumbnail.Bind(thumbnail =>
                {
                    ((ISetting<Texture>)ndle.Thumbnail).Value = thumbnail;
                }).DisposeOnDestroy(this);
            }

            // build the column data
            var sections = new List<ListViewSection>();
            // Sections keep the column order of CustomDataTable, and a metadata key takes
            // precedence over a well-known key.
            foreach (CustomDataObjectLibraryColumnInfo column in CustomDataTable.ObjectLibraryColumns)
            {
                if (!string.IsNullOrEmpty(column.MetadataSourceKeyId))
                {
                    var metaValue = libraryEntry.GetMetaValueForKey(column.MetadataSourceKeyId);
                    var metaNameValue = CustomDataTable.LookupLibraryObjectValue(column.MetadataSourceKeyId, metaValue);
                    // Shows the looked-up display name, or the raw metadata value when the lookup
                    // or its Name is null, as a fixed setting.
                    sections.Add(new ListViewSection(new Setting<string>(metaNameValue?.Name ?? metaValue), column.ColumnWidth));
                }
                else if (!string.IsNullOrEmpty(column.WellKnownKeyId))
                {
                    // Well-known keys other than name, fileSize and uploadDate, including icon,
                    // get empty text.
                    IReadonlySetting<string> cellValue = new Setting<string>("");
                    if (column.WellKnownKeyId.Equals("name")) cellValue = libraryEntry.Name;
                    else if (column.WellKnownKeyId.Equals("fileSize")) cellValue = size;
                    else if (column.WellKnownKeyId.Equals("uploadDate")) cellValue = dateAdded;

                    if (column.WellKnownKeyId.Equals("icon"))
                    {
                        // The choice between thumbnail and backup is made once, here; if the
                        // thumbnail is still null at setup, the backup setting stays in use even
                        // after a thumbnail arrives.
                        var tex = (libraryEntry.Thumbnail?.Value != null) ? libraryEntry.Thumbnail : libraryEntry.BackupThumbnail;
                        sections.Add(new ListViewSection(cellValue, column.ColumnWidth, tex));
                    }
                    else
                    {
                        sections.Add(new ListViewSection(cellValue, column.ColumnWidth));
                    }
                }
                else
                {
                    // A column with neither key is logged and skipped, so there can be fewer
                    // sections than columns.
                    DebugOutput.Error($"Failed to load library column {column.Name} with no metadata or well known key");
                }
            }

            // add all the column data set
            var sectionSettingList = new NotifyList<ListViewSection>();
            // Sections are copied into a NotifyList because that is the type elementLists holds.
            foreach (ListViewSection section in sections)
                sectionSettingList.Add(section);
            
            elementLists["ListViewSections"] = sectionSettingList;
        }

        public void Select(VelletraPointerEvent ev)
        {
            // The callback is null until Setup has run.
            interactWithEntry.Invoke(ev, libraryEntry);
        }
        
        /// <summary>
        /// Runs the same interaction as Select, then asks the first LibraryMenuBindings found in
        /// the scene to pick items; if there is none, only the callback runs.
        /// </summary>
        public void Insert(VelletraPointerEvent ev)
        {
            interactWithEntry.Invoke(ev, libraryEntry);
            
            // find the LibraryMenuBindings in the scene! If found, call PickItems
            var library = FindObjectOfType<LibraryMenuBindings>();
            if (library != null)
                library.PickItems(ev);
        }
        /// <summary>
        /// One cell of the list-view row: its text setting, its column width and an optional
        /// texture setting.
        /// </summary>
        private class ListViewSection : IVelletraElement
        {
            public IReadonlySetting<string> HeaderName;
            public float ColumnWidth;
            public IReadonlySetting<Texture> Tex;

            public ListViewSection(IReadonlySetting<string> headerName, float width, IReadonlySetting<Texture> tex = null)
            {
                HeaderName = headerName;
                ColumnWidth = width;
                Tex = tex;
            }

            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<LibraryListViewSectionBindings>().Setup(HeaderName, ColumnWidth, Tex);
            }

            #region Equals / Hashes

            /// <summary>
            /// Equality and hashing use only the HeaderName setting object, ignoring width and
            /// texture, so two columns both keyed "name" share libraryEntry.Name and compare equal.
            /// </summary>
            protected bool Equals(ListViewSection other)
            {
                return Equals(HeaderName, other.HeaderName);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                // Requires the exact same runtime type, not just a compatible one.
                if (obj.GetType() != GetType()) return false;
                return Equals((ListViewSection)obj);
            }

            public override int GetHashCode()
            {
                return HeaderName?.GetHashCode() ?? 0;
            }
            #endregion
        }
    }
    
    
    /// <summary>
    /// Reports how much horizontal room the list columns have inside this rect.
    /// </summary>
    public class ListViewColumnDimensionHandler : MonoBehaviour
    {
        [SerializeField]
        private HorizontalOrVerticalLayoutGroup padding;
        
        [SerializeField]
        private Scrollbar scrollBar;
        
        public readonly ISetting<float> LayoutDimension = new Setting<float>();
        
        /// <summary>
        /// Unity calls this when the rect changes size; for example, width 400 with left and right
        /// padding of 10 each and a 20-wide scrollbar gives 400 - 20 - 20 = 360.
        /// </summary>
        private void OnRectTransformDimensionsChange()
        {
            var width = GetComponent<RectTransform>().rect.width;
            if (padding != null)
            {
                width -= (padding.padding.left + padding.padding.right);
            }

            if (scrollBar != null)
            {
                width -= scrollBar.GetComponent<RectTransform>().rect.width;
            }
            
            LayoutDimension.Value = width;
        }
    }
}
