/*
 * Builds the library entry set: it wraps every object in NotifyDataContainer as a
 * NotifyDataLibraryEntry, merges these with four built-in local entries, and filters the result by
 * a client policy. Entries exposes the filter output, which updates as the source dictionaries or
 * the policy change, and Shutdown releases the upstream pieces.
 */
using Velletra.Base.Logging;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class NotifyDataLibraryProvider : ILibraryProvider
    {
        private NotifyDictionaryTranslator<string, INotifyDataObject, ILibraryEntry> listMapper;
        private NotifyDictionaryCombiner<string, ILibraryEntry> combiner;
        private IEvaluatedPolicyHandle hasVelletraContentHandle;
        private NotifyDictionaryFilterer<string, ILibraryEntry> allowedContentFilter;

        public IReadonlyNotifyDictionary<string, ILibraryEntry> Entries => allowedContentFilter.Result;

        public NotifyDataLibraryProvider()
        {
            var notifyData = Singletons.GlobalDataContainer().Get<NotifyDataContainer>().AllObjects;
            // One entry per data object, under the same id key.
            listMapper = new NotifyDictionaryTranslator<string, INotifyDataObject, ILibraryEntry>(notifyData, (string id, INotifyDataObject indo) =>
            {
                return new NotifyDataLibraryEntry(indo);
            });

            NotifyDictionary<string, ILibraryEntry> localContentEntries = new NotifyDictionary<string, ILibraryEntry>();

            localContentEntries.Add("whiteboard", new DefaultLibraryEntry("Whiteboard", AssetsAccessor.Images.Instance.StringToTexture("icn_whiteboard"), new ContentTypeWhiteboard(), LibraryFileType.Holo, ObjectUsageEnum.None, false));

            // The local connection id and the connected user id are read once, at construction;
            // the user id is null if no user is connected.
            localContentEntries.Add("streamboard", new DefaultLibraryEntry("Streamboard", AssetsAccessor.Images.Instance.StringToTexture("icn_streamboard"), new ContentTypeStreamboard(Singletons.NotifyController().Notify.LocalConnectionId.Value, Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id), LibraryFileType.Holo, ObjectUsageEnum.None, false));

            localContentEntries.Add("usersboard", new DefaultLibraryEntry("Users Board", AssetsAccessor.Images.Instance.StringToTexture("icn_userboard"), new ContentTypeUsersboard(), LibraryFileType.Holo, ObjectUsageEnum.None, false));

            // The default skybox is an image entry for world settings, with an empty content id.
            localContentEntries.Add("defaultSkybox", new DefaultLibraryEntry("Studio (default)", AssetsAccessor.Images.Instance.StringToTexture("skybox_default"), new ContentTypeId(""), LibraryFileType.Image, ObjectUsageEnum.WorldSettings, true));

            combiner = new NotifyDictionaryCombiner<string, ILibraryEntry>(localContentEntries, listMapper.Result);

            hasVelletraContentHandle = RoleAndPermissionHelpers.EvaluateClientPolicy("content:showDefaultServerContent");
            // An entry passes if the policy currently grants default server content or if its
            // provider is not the System bucket; this first filter reads the live value on every
            // evaluation.
            allowedContentFilter = new NotifyDictionaryFilterer<string, ILibraryEntry>(combiner.Result, (s, o) => hasVelletraContentHandle.LiveValue.Value || o.ProviderId != ObjectBucket.System);

            // When the policy value changes, the filter is replaced by one using the new value,
            // which re-evaluates which System entries are visible.
            hasVelletraContentHandle.LiveValue.Hook(canHasCavContent =>
            {
                allowedContentFilter.ReplaceFilter((s, o) => canHasCavContent || o.ProviderId != ObjectBucket.System);
            });
        }


        /// <summary>
        /// Disposes the translator, then the combiner, then the policy handle only if it is not
        /// null.
        /// </summary>
        public void Shutdown()
        {
            listMapper.Dispose();
            combiner.Dispose();
            hasVelletraContentHandle?.Dispose();
        }
    }
}
