/*
 * Feeds a library details panel from the parent library menu's selection. Awake derives a single
 * selected entry, which is null unless exactly one entry is chosen, and binds name, thumbnail,
 * selection-count and tab-visibility values to it. On every selection change two dictionaries are
 * refilled, one with the entry's own metadata and one with file details. They are merged, filtered
 * to keys listed in CustomDataTable.ObjectLibraryShowInDetails, mapped to row elements and sorted
 * by that list's order. Two public methods switch which metadata group is visible.
 */
using System;
using System.Linq;
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.Base.Core;
using UnityEngine;
using UnityEngine.UI;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class LibraryDetailsBindings : MenuBindingsAttachment
    {
        private LibraryMenuBindings libraryMenu;
        [SerializeField] private AspectRatioFitter ratioFitter;
        [SerializeField] private RectTransform imageContainer;

        /// <summary>
        /// Selects the visible metadata group; starts on company data and drives the two visibility
        /// bools below.
        /// </summary>
        private Setting<MetadataEnum> currentMetadata = new Setting<MetadataEnum>(MetadataEnum.CompanyData);

        private void Awake()
        {
            // Needs a LibraryMenuBindings on this object or a parent, or the next line throws on a
            // null reference.
            libraryMenu = GetComponentInParent<LibraryMenuBindings>();
            // With zero or two or more selected entries this is null, so the bindings below fall
            // back to empty text, no texture or false.
            var selectedItem = libraryMenu.SelectedLibraryEntries.CountSetting.Translating(c => c == 1 ? libraryMenu.SelectedLibraryEntries.First() : null);
            
            
            bools["CompanyMetadataVisible"] = currentMetadata.Translating(m => m == MetadataEnum.CompanyData);
            bools["DefaultMetadataVisible"] = currentMetadata.Translating(m => m == MetadataEnum.DefaultFileData);
            
            strings["Name"] = selectedItem.Translating(n => n?.Name?.Value ?? "");
            bools["HasIcon"] = selectedItem.Translating(item => item?.Thumbnail?.Value != null);

            // The translation also resizes the image fitter to the new thumbnail each time the
            // selection changes.
            textures["TexturePreview"] = selectedItem.Translating(item =>
            {
                HelperFunctions.SetImageAspectRatioFitter(ratioFitter, imageContainer, item?.Thumbnail?.Value);
                return item?.Thumbnail?.Value;
            });
            textures["BackupIcon"] = selectedItem.Translating(item => item?.BackupThumbnail?.Value);
            
            bools["MultipleItemsSelected"] = libraryMenu.SelectedLibraryEntries.CountSetting.Translating(c => c > 1);
            
            // A count of 3 gives "3 items selected"; a count of 0 gives empty text.
            strings["NumberOfSelectedItems"] = libraryMenu.SelectedLibraryEntries.CountSetting.Translating(c => c == 0 ? "" : $"{c} items selected");

            // The collectibles tab shows only when a NotifyDataLibraryEntry's metadata has a
            // "Collectible" key.
            bools["ShowCollectiblesTab"] = selectedItem.Translating(item => item is NotifyDataLibraryEntry ldle && ldle.Ob.Metadata.ContainsKey("Collectible"));
            
            var metadataEntries = new NotifyDictionary<string, string>();

            // Each binding and derived dictionary is passed to DisposeOnDestroy with this
            // component, tying it to the component's destruction.
            DisposableDestructionHelpers.DisposeOnDestroy(selectedItem.Bind(item =>
            {
                // Cleared before refilling so keys from the previous selection never linger.
                metadataEntries.Clear();
                if (item is NotifyDataLibraryEntry ldle)
                {
                    foreach (var kvp in ldle.Ob.Metadata)
                        metadataEntries.Add(kvp);
                }
            }), this);
            
            
            var defaultMetadataOptions = new NotifyDictionary<string, string>();
            
            
            DisposableDestructionHelpers.DisposeOnDestroy(selectedItem.Bind(ile =>
            {
                defaultMetadataOptions.Clear();
                if (ile != null)
                {
                    // Upload date is skipped when the entry has no created date; size and type are
                    // added for any non-null entry.
                    if (ile.CreatedDate?.Value != null)
                        defaultMetadataOptions["uploadDate"] = ile.CreatedDate.Value.Value.ToShortDateString();
                    defaultMetadataOptions["fileSize"] = ile.Size.Value.ToPrettySize();
                    defaultMetadataOptions["type"] = ile.Type.ToString();
                }
            }), this);
            
            // Merges both dictionaries into one result that the filter below reads.
            var metadataCombined = new NotifyDictionaryCombiner<string, string>(metadataEntries, defaultMetadataOptions);
            DisposableDestructionHelpers.DisposeOnDestroy(metadataCombined, this);
            
            var filteredMetadata = new NotifyDictionaryFilterer<string, string>(metadataCombined.Result,
                (key, val) => CustomDataTable.ObjectLibraryShowInDetails.Contains(key));
            DisposableDestructionHelpers.DisposeOnDestroy(filteredMetadata, this);

            //Sorted list
            var stupidWhileLabelIndexAsListThingy = CustomDataTable.ObjectLibraryShowInDetails.ToList();
            // Rows are ordered by each key's position in ObjectLibraryShowInDetails, so a key at
            // index 1 sorts before one at index 4.
            var metadataOptions = new NotifyDictionaryListMapper<string, string, MetadataEntryOption>(filteredMetadata.Result,
                (k, v) => new MetadataEntryOption(k, v), (a,b) =>
                {
                    var ia = stupidWhileLabelIndexAsListThingy.IndexOf(a.KeyId);
                    var ib = stupidWhileLabelIndexAsListThingy.IndexOf(b.KeyId);
                    return ia.CompareTo(ib);
                });
            
            DisposableDestructionHelpers.DisposeOnDestroy(metadataOptions, this);
            
            elementLists["MetadataEntries"] = metadataOptions.Result;
        }

        /// <summary>
        /// Builds a setting that is true when any column in ObjectLibraryColumns has a
        /// WellKnownKeyId equal to targetColumn; its value is computed once and does not follow
        /// later changes.
        /// </summary>
        IReadonlySetting<bool> WhitelabelTableContains(string targetColumn)
        {
            var ret = new Setting<bool>(false);

            foreach (var table in CustomDataTable.ObjectLibraryColumns)
            {
                if (!string.IsNullOrEmpty(table.WellKnownKeyId) && table.WellKnownKeyId.Equals(targetColumn))
                {
                    ret.Value = true;
                }
            }

            return ret;
        }
        
        /// <summary>
        /// One metadata row; when its element is built it hands key and value to the row's
        /// LibraryMenuMetadataEntryBindings.
        /// </summary>
        private class MetadataEntryOption : IVelletraElement
        {
            public string KeyId;
            public string ValueId;
            public MetadataEntryOption(string keyId, string valueId) {
                KeyId = keyId;
                ValueId = valueId;
            }

            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<LibraryMenuMetadataEntryBindings>().Setup(KeyId, ValueId);
            }

            protected bool Equals(MetadataEntryOption other) {
                return Equals(KeyId, other.KeyId) && Equals(ValueId, other.ValueId);
            }

            public override bool Equals(object obj) {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != GetType()) return false;
                return Equals((MetadataEntryOption) obj);
            }

            /// <summary>
            /// The hash uses only KeyId, which stays consistent with Equals because equal options
            /// share a key.
            /// </summary>
            public override int GetHashCode()
            {
                return KeyId?.GetHashCode() ?? 0;
            }
        }

        /// <summary>
        /// Setting the group flips CompanyMetadataVisible and DefaultMetadataVisible through the
        /// currentMetadata translations.
        /// </summary>
        public void SelectCompanyMetadata()
        {
            currentMetadata.Value = MetadataEnum.CompanyData;
        }

        public void SelectFileInfoMetadata()
        {
            currentMetadata.Value = MetadataEnum.DefaultFileData;
        }

        private enum MetadataEnum
        {
            CompanyData,
            DefaultFileData,
        }
    }
}
