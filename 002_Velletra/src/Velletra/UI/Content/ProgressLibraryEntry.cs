/*
 * Represents a local file while it is uploaded and optionally converted, before a server object
 * exists for it. The constructor derives type, name and default icon from the file path. It
 * subscribes to both task handles, folding their progress into the single Progress setting through
 * BindMainThread. The content id becomes available only when the upload task completes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Content;
using Assets.Scripts;
using UnityEngine;
using System.Collections.Generic;
using Velletra.Base.ProcessSys;
using Velletra.Base.Core;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class ProgressLibraryEntry : ILibraryEntry
    {
        public IReadonlySetting<Texture> Thumbnail { get; } = new Setting<Texture>();
        public IReadonlySetting<Texture> BackupThumbnail { get; }
        public IReadonlySetting<string> Name { get; }
        public IReadonlySetting<DateTime?> CreatedDate { get; } = new Setting<DateTime?>();
        public IReadonlySetting<long> Size { get; } = new Setting<long>(0);
        public LibraryFileType Type { get; }
        public ObjectBucket ProviderId { get; }
        public IReadonlySetting<ObjectUsageEnum> LibraryUsage { get; } = new Setting<ObjectUsageEnum>(
            default(ObjectUsageEnum));
        public IReadonlySetting<string> UserCategory { get; } = new Setting<string>("");
        public bool OwnedByLocalUser { get; } = true;
        public IReadonlySetting<Texture> SourceIcon { get; }
        public IReadonlySetting<string> SourceTooltip { get; }
        public IReadonlySetting<bool> CanDelete { get; } = new Setting<bool>(false);
        public Dictionary<CustomDataObjectMetadataKey, CustomDataObjectMetadataValue> MetaMetadata { get; } = new Dictionary<CustomDataObjectMetadataKey, CustomDataObjectMetadataValue>();
        public string FilePath = "";
        public IProcessTaskHandle<string> UploadTask { get; private set; }
        public IProcessTaskHandle<string> ConversionTask { get; private set; }

        /// <summary>
        /// Written through UpdateProgress, which casts to the writable setting; the field itself
        /// exposes only the read-only interface.
        /// </summary>
        public IReadonlySetting<ProgressObject> Progress = new Setting<ProgressObject>(new ProgressObject());

        public ProgressLibraryEntry(IProcessTaskHandle<string> uploadTask, IProcessTaskHandle<string> conversionTask, string filepath)
        {
            UploadTask = uploadTask;
            ConversionTask = conversionTask;
            FilePath = filepath;

            // Lowercased so the set lookups match regardless of case. The checks run in order and
            // the first matching set wins; an extension found in no set leaves Type at its default
            // value.
            string ext = Path.GetExtension(filepath).ToLowerInvariant();

            if (SupportedFileTypes.Images.Contains(ext))
            {
                Type = LibraryFileType.Image;
            }
            else if (SupportedFileTypes.PageContent.Contains(ext))
            {
                Type = LibraryFileType.Pdf;
            }
            else if (SupportedFileTypes.ProcessedVideoContent.Contains(ext))
            {
                Type = LibraryFileType.Video;
            }
            else if (SupportedFileTypes.ProcessedObjects.Contains(ext) ||
                     SupportedFileTypes.AllImportableObjects.Contains(ext))
            {
                Type = LibraryFileType.Holo;
            }
            else if (SupportedFileTypes.ScriptTypes.Contains(ext))
            {
                Type = LibraryFileType.Script;
            }
            else if (SupportedFileTypes.MaterialObjects.Contains(ext))
            {
                Type = LibraryFileType.Material;
            }

            // Unlike the type checks above, this passes the extension in its original case.
            BackupThumbnail = new Setting<Texture>(HelperFunctions.GetDefaultIconFromExtension(Path.GetExtension(filepath)));

            Name = new Setting<string>(Path.GetFileName(filepath));
            SourceIcon = new Setting<Texture>(AssetsAccessor.Images.Instance.StringToTexture("icn_user"));
            SourceTooltip = new Setting<string>("My Object");

            if (uploadTask != null)
            {
                // When a conversion task exists, conversion fills the lower half of the bar and
                // upload the upper half. For example, upload progress 0.4 becomes 0.4 * 0.5 + 0.5
                // = 0.7; without conversion it stays 0.4.
                var uploadProgStart = conversionTask != null ? .5f : 0f;
                ((IProcessTaskHandle)uploadTask).Progress.ProgressSnapshotSetting().BindMainThread(prog =>
                {
                    UpdateProgress(new ProgressObject(ProgressObject.ProgressMode.Upload, prog.overallProgress * (1 - uploadProgStart) + uploadProgStart));
                });
            }
            if (conversionTask != null)
            {
                ((IProcessTaskHandle)conversionTask).Progress.ProgressSnapshotSetting().BindMainThread(prog =>
                {
                    // Conversion progress is scaled into 0 to 0.5. Both bindings write the same
                    // setting, so whichever task reports last sets the displayed value and mode.
                    UpdateProgress(new ProgressObject(ProgressObject.ProgressMode.Convert, prog.overallProgress * .5f));
                });
            }
        }

        public async Task<string> GetContentId()
        {
            // Completes with the upload task's result, so callers wait until the upload has
            // finished.
            return await UploadTask.Task;
        }

        public void SetName(string name)
        {
        }

        /// <summary>
        /// Replaces the whole progress value rather than mutating the current object.
        /// </summary>
        public void UpdateProgress(ProgressObject prog)
        {
            ((ISetting<ProgressObject>)Progress).Value = prog;
        }

        public void CancelUpload()
        {

        }

        public string GetMetaValueForKey(string key)
        {
            return "";
        }

        /// <summary>
        /// In-progress uploads cannot be deleted: CanDelete stays false and this method does
        /// nothing.
        /// </summary>
        public async void DeleteObject()
        {

        }

        public string MetadataDump()
        {
            // A hand-built JSON-like string with single-quoted keys that includes the current
            // progress fraction.
            return $"{{'uploadProgress':{Progress.Value.Progress}, 'name':'{Name.Value}', 'type':'{Type}', 'usage':'{LibraryUsage.Value}'}}";
        }
    }
}
