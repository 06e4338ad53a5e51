/*
 * Adapts a live data object from the notification layer into a library entry. The constructor
 * fixes type, provider bucket, size and ownership once. Promotion state, permissions, user
 * category, source icon and tooltip are built as derived settings chained off the object's
 * connected member and member list. Promote and UnPromote post a project member for the local
 * customer with a userSet value that IsPromoted reads back, and each action first checks its
 * permission setting.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Assets.Scripts;
using UnityEngine;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Base.Core;
using Velletra.EngineConnector;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Velletra.UI.Content
{
    public class NotifyDataLibraryEntry : IPromotableLibraryEntry
    {
        public INotifyDataObject Ob;

        public IReadonlySetting<Texture> Thumbnail { get; } = new Setting<Texture>(null);
        public IReadonlySetting<Texture> BackupThumbnail { get; }

        public IReadonlySetting<string> Name { get; }
        public IReadonlySetting<string> UserCategory { get; }
        public IReadonlySetting<DateTime?> CreatedDate { get; }
        public IReadonlySetting<long> Size { get; }
        public IReadonlySetting<bool> CanPromote { get; }
        public IReadonlySetting<bool> CanUnPromote { get; }
        public IReadonlySetting<bool> IsPromoted { get; }

        public LibraryFileType Type { get; }

        public IReadonlySetting<ObjectUsageEnum> LibraryUsage { get; }
        public ObjectBucket ProviderId { get; }
        public bool OwnedByLocalUser { get; }

        public Dictionary<CustomDataObjectMetadataKey, CustomDataObjectMetadataValue> MetaMetadata { get; } = new Dictionary<CustomDataObjectMetadataKey, CustomDataObjectMetadataValue>();
        public IReadonlySetting<bool> CanDelete { get; }

        public IReadonlySetting<Texture> SourceIcon { get; }
        public IReadonlySetting<string> SourceTooltip { get; }

        /// <summary>
        /// Completes with the wrapped object's id without awaiting anything.
        /// </summary>
        public async Task<string> GetContentId()
        {
            return Ob.Id;
        }

        public NotifyDataLibraryEntry(INotifyDataObject ob)
        {
            // Each known category maps to the library type of the same name; any other category
            // falls back to Holo.
            if (ob.Category.Value == ObjectCategoryEnum.Holo)
            {
                Type = LibraryFileType.Holo;
            }
            else if (ob.Category.Value == ObjectCategoryEnum.Image)
            {
                Type = LibraryFileType.Image;
            }
            else if (ob.Category.Value == ObjectCategoryEnum.Pdf)
            {
                Type = LibraryFileType.Pdf;
            }
            else if (ob.Category.Value == ObjectCategoryEnum.Video)
            {
                Type = LibraryFileType.Video;
            }
            else if (ob.Category.Value == ObjectCategoryEnum.Material)
            {
                Type = LibraryFileType.Material;
            }
            else if (ob.Category.Value == ObjectCategoryEnum.Script)
            {
                Type = LibraryFileType.Script;
            }
            else
            {
                Type = LibraryFileType.Holo;
            }

            // A null connected member makes both comparisons false, so an object without one lands
            // in the User bucket.
            if (ob.ConnectedMember.Value?.EntityType == ObjectMemberEntityType.System)
            {
                ProviderId = ObjectBucket.System;
            }
            else if (ob.ConnectedMember.Value?.EntityType == ObjectMemberEntityType.Project)
            {
                ProviderId = ObjectBucket.Customer;
            }
            else
            {
                ProviderId = ObjectBucket.User;
            }

            // Computed once here. If no user is connected the right side is null, and the result
            // is true only when CreatorId is also null.
            OwnedByLocalUser = ob.CreatorId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id;
            LibraryUsage = ob.Usage;
            Ob = ob;

            BackupThumbnail = new Setting<Texture>(HelperFunctions.GetDefaultIconFromObjectCategory(ob.Category.Value));
            Name = ob.GetDisplayName();
            CreatedDate = new Setting<DateTime?>(ob.CreationTime);
            // Takes the length of the first asset whose category is GeneratedContent. With no
            // assets or no such asset, the default pair has a null value and the size falls back
            // to 0.
            Size = new Setting<long>(ob.Assets?.FirstOrDefault(a => a.Value.assetCategory == ObjectAssetCategoryEnum.GeneratedContent).Value?.length ?? 0);

            // Selects the local customer's member record: the scorer gives 10 to a Project member
            // whose EntityId equals the local customer id and -1 to every other member.
            var customerMember = new NotifyDictionarySelectorSettingDynamic<string, string, INotifyDataObjectMember>(ob.Members, Singletons.NotifyController().Notify.LocalCustomerId,
                (customerid, obid, ndom) => (float?)(ndom.EntityType == ObjectMemberEntityType.Project && ndom.EntityId == customerid ? 10 : -1), null);

            // A null member or null UserSet counts as "nonbrowsable", so only a present value
            // other than that string marks the object promoted. Promote writes "" (read as true)
            // and UnPromote writes "nonbrowsable" (read as false).
            IsPromoted = customerMember.SubSettingReadonly(customermember => customermember?.UserSet, null)
                .Translating(set => (set ?? "nonbrowsable") != "nonbrowsable");

            // Promote, un-promote and delete all use this same setting. They are allowed only
            // while the connected member's access equals Owner, with a null member treated as
            // NoAccess.
            CanPromote = ob.ConnectedMember.SubSettingReadonly(cm => cm?.Access, ObjectMemberAccess.NoAccess)
                .Translating(acc => acc == ObjectMemberAccess.Owner);
            CanUnPromote = CanPromote;
            CanDelete = CanPromote;

            // True only when a connected member exists and is a System entity; this decides the
            // first branch of both the icon and the tooltip.
            var isSystem = ob.ConnectedMember.Translating(cm => cm?.EntityType == ObjectMemberEntityType.System);

            // The category "uncategorized" is shown as an empty string; a missing member or
            // category stays null.
            UserCategory = ob.ConnectedMember.SubSettingReadonly(m => m?.UserCategory, null).Translating(c => c == "uncategorized" ? "" : c);

            // System takes precedence over promotion. A system object gets the holo icon
            // regardless of IsPromoted; otherwise a promoted object gets the shared icon and an
            // unpromoted one the user icon.
            SourceIcon = new MultiTranslatingSetting<bool, bool, Texture>(isSystem, IsPromoted, (bool sys, bool promoted) =>
            {
                if (sys)
                {
                    return AssetsAccessor.Images.Instance.StringToTexture("icn_holo");
                }
                else
                {
                    if (promoted)
                    {
                        return AssetsAccessor.Images.Instance.StringToTexture("icn_shared");
                    }
                    else
                    {
                        return AssetsAccessor.Images.Instance.StringToTexture("icn_user");
                    }
                }
            });

            // Uses the same inputs and precedence as SourceIcon, so the tooltip matches the icon
            // shown.
            SourceTooltip = new MultiTranslatingSetting<bool, bool, string>(isSystem, IsPromoted, (bool sys, bool promoted) =>
            {
                if (sys)
                {
                    return "Velletra Object";
                }
                else
                {
                    if (promoted)
                    {
                        return "Company Object";
                    }
                    else
                    {
                        return "My Object";
                    }
                }
            });
        }

        public void DeleteObject()
        {
            // Without owner access this returns silently. The delete task is not awaited, so the
            // method returns before the server answers and its outcome is not observed here.
            if (!CanDelete.Value) { return; }

            new RestContentCommunication(UserSettings.Instance.ApiEndpoint, Singletons.DeviceInitManager().Device.NetworkImplementation).DeleteObjectAsync(Ob.Id);
        }

        public string MetadataDump()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(Ob.ToUoiDeprecateMe());
        }

        public void Promote()
        {
            // Both guards return without feedback: with no owner access, or when already promoted,
            // no request is sent.
            if (!CanPromote.Value) { return; }
            if (IsPromoted.Value) { return; }

            var api = new RestContentCommunication(UserSettings.Instance.ApiEndpoint, Singletons.DeviceInitManager().Device.NetworkImplementation);

            // Posts the local customer's project as a member with an empty userSet, which
            // IsPromoted reads as promoted; the continuation only logs failures.
            api.PostObjectMemberAsync(Ob.Id, Singletons.NotifyController().Notify.LocalCustomerId.Value, ObjectMemberEntityType.Project,
                new RestContentCommunication.UpdateObjectMemberRequest()
                {
                    userSet = ""
                }).ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        DebugOutput.Error($"Failed to promote object {Ob.GetDisplayName().Value}:{task.Exception}");
                    }
                });
        }

        public void UnPromote()
        {
            if (!CanUnPromote.Value) { return; }
            if (!IsPromoted.Value) { return; }

            var api = new RestContentCommunication(UserSettings.Instance.ApiEndpoint, Singletons.DeviceInitManager().Device.NetworkImplementation);

            // Writes "nonbrowsable" to the same project member rather than removing it, which
            // IsPromoted reads back as not promoted.
            api.PostObjectMemberAsync(Ob.Id, Singletons.NotifyController().Notify.LocalCustomerId.Value, ObjectMemberEntityType.Project,
                new RestContentCommunication.UpdateObjectMemberRequest()
                {
                    userSet = "nonbrowsable"
                }).ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        DebugOutput.Error($"Failed to un-promote object {Ob.GetDisplayName().Value}:{task.Exception}");
                    }
                });
        }

        public string GetMetaValueForKey(string key)
        {
            // A missing key yields an empty string instead of throwing.
            if (Ob.Metadata.ContainsKey(key))
            {
                return Ob.Metadata[key];
            }

            return "";
        }
    }
}
