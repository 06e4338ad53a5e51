/*
 * Describes a built-in library item whose name, texture, content type and usage are fixed at
 * construction, with no server object behind it. Its content id, deletion and metadata lookup
 * return nothing or do nothing, and its provider and tooltip always report it as a system item.
 */
using System;
using System.Threading.Tasks;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using UnityEngine;
using Assets.Scripts;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Base.Core;
using Velletra.EngineConnector;
using System.Collections.Generic;
using System.Linq.Expressions;
using Newtonsoft.Json;

namespace Velletra.UI.Content
{
    public class DefaultLibraryEntry : ILibraryEntry
    {
        public ContentTypeLive ObType;
        public IReadonlySetting<Texture> BackupThumbnail { get; }
        public IReadonlySetting<string> Name { get; }
        public LibraryFileType Type { get; }

        public IReadonlySetting<ObjectUsageEnum> LibraryUsage { get; }
        public ObjectBucket ProviderId => ObjectBucket.System;
        public bool OwnedByLocalUser { get; } = false;

        public IReadonlySetting<Texture> SourceIcon { get; }
        public IReadonlySetting<string> SourceTooltip { get; }

        public IReadonlySetting<Texture> Thumbnail { get; } = new Setting<Texture>();
        public IReadonlySetting<DateTime?> CreatedDate { get; } = new Setting<DateTime?>(null);
        public IReadonlySetting<long> Size { get; } = new Setting<long>(0);

        public IReadonlySetting<string> UserCategory { get; } = new Setting<string>("");

        public Dictionary<CustomDataObjectMetadataKey, CustomDataObjectMetadataValue> MetaMetadata { get; } = new Dictionary<CustomDataObjectMetadataKey, CustomDataObjectMetadataValue>();
        public IReadonlySetting<bool> CanDelete { get; } = new Setting<bool>(false);

        /// <summary>
        /// The texture always becomes the backup thumbnail. It also becomes the primary thumbnail
        /// only when isThumb is true; otherwise Thumbnail keeps the empty setting from its
        /// initializer.
        /// </summary>
        public DefaultLibraryEntry(string name, Texture texture, ContentTypeLive obType, LibraryFileType type, ObjectUsageEnum usage, bool isThumb = false)
        {
            BackupThumbnail = new Setting<Texture>(texture);
            if (isThumb)
            {
                Thumbnail = new Setting<Texture>(texture);
            }
            Name = new Setting<string>(name);
            ObType = obType;
            SourceIcon = new Setting<Texture>(AssetsAccessor.Images.Instance.StringToTexture("icn_holo"));
            SourceTooltip = new Setting<string>("Velletra Object");

            LibraryUsage = new Setting<ObjectUsageEnum>(usage);
            Type = new Setting<LibraryFileType>(type);
        }

        /// <summary>
        /// A built-in item has no content id, so the task completes with null without awaiting
        /// anything.
        /// </summary>
        public async Task<string> GetContentId()
        {
            return null;
        }

        public void DeleteObject()
        {
        }

        public string MetadataDump()
        {
            // Builds a JSON-like string by hand with single-quoted keys. Only ObType goes through
            // JsonConvert, so it is embedded as a serialized value without surrounding quotes.
            return $"{{'name':'{Name.Value}', 'type':'{Type}', 'obType':{JsonConvert.SerializeObject(ObType)}, 'usage':'{LibraryUsage.Value}'}}";
        }

        public string GetMetaValueForKey(string key)
        {
            // Built-in items carry no metadata, so every key yields the empty string.
            return "";
        }
    }
}
