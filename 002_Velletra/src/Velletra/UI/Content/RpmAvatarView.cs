/*
 * Lets the user pick a Ready Player Me avatar by URL, previews it through the shared real-time
 * avatar display and saves the choice to the server. Awake keeps two clones of the connected
 * user's avatar data: a live copy that edits change, and an original copy that Dirty is computed
 * against. A URL entered in RpmAvatarUrl is checked locally and then resolved through the SDK's
 * UrlProcessor, which sets ValidUrl. SubmitLiveAvatarRpmChange writes the URL into the live data
 * and refreshes the preview, and SaveDataToServer sends the live data and, on success, makes it
 * the new original. Setup depends on the localUser and live data that Awake creates, so it must
 * run after Awake.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using ReadyPlayerMe;
using System;
using System.Threading.Tasks;

namespace Velletra.UI.Content
{
    public class RpmAvatarView : MenuBindingsAttachment
    {
        public readonly Setting<bool> Dirty = new Setting<bool>();

        private readonly ISetting<INotifyDataObject> selectedBody = new Setting<INotifyDataObject>();
        private readonly ISetting<string> avatarUrl = new Setting<string>();
        private readonly ISetting<bool> validUrl = new Setting<bool>(false);
        

        private IReadonlySetting<INotifyDataUser> localUser;

        private AvatarDataLive liveAvatarData;
        private AvatarDataLive originalAvatarData;

        public void Setup()
        {
            InitializeRpmAvatar();
            Singletons.AvatarRealTimeDisplayHelper().HookRealtimeAvatarDisplay();

            localUser.ChangedEvent += LocalUserChanged;

            avatarUrl.ChangedEvent += AvatarUrlChangedEvent;

            // Passing null as the previous user skips the selectedBody unsubscribe in
            // DoUpdateLocalUser, since no handler has been added yet.
            LocalUserChanged(localUser.Value, null);
        }

        private void Awake()
        {
            localUser = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser;
            // Two separate Clone calls give the live and original data their own objects, so
            // editing the live copy leaves the copy it is compared against unchanged. A missing
            // user or missing avatar data falls back to an empty AvatarDataLive.
            liveAvatarData = localUser.Value?.AvatarData?.Value?.Clone() ?? new AvatarDataLive();
            originalAvatarData = localUser.Value?.AvatarData?.Value?.Clone() ?? new AvatarDataLive();

            bools["Dirty"] = Dirty;
            bools["UploadingAvatar"] = Singletons.AvatarRealTimeDisplayHelper().AvatarUploading;

            textures["LoadingSpinner"] = AssetsAccessor.GetLoadingSpinner();

            bools["ValidUrl"] = validUrl;
            changeableStrings["RpmAvatarUrl"] = avatarUrl;
            textures["AvatarPreview"] = new Setting<UnityEngine.Texture>(Singletons.AvatarRealTimeDisplayHelper().RenderTexture);

            // Teardown is registered to run on destruction here, undoing the display hook and the
            // subscriptions that Setup adds.
            this.ExecOnDestroy(Teardown);
        }

        public void SubmitLiveAvatarRpmChange()
        {
            var newId = avatarUrl.Value;

            liveAvatarData.AvatarBody.AvatarSelectionSource = AvatarSelectionDataLive.AvatarSelectionSourceEnum.ReadyPlayerMe;
            liveAvatarData.AvatarBody.ReadyPlayerMeId = newId;

            // Dirty is cleared and then recomputed by comparison, so it ends true only if the live
            // data now differs from the original. ValidUrl stays false until another URL passes
            // validation.
            Dirty.Value = false;
            validUrl.Value = false;

            UpdateDirtinessFromAvatarDataState();
            Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or see when it finishes. The outcome
        /// shows only through Dirty and ValidUrl.
        /// </summary>
        public async void SaveDataToServer()
        {
            var newAvatarData = new UserProfileInfoLive()
            {
                AvatarSelection = liveAvatarData
            };

            try
            {
                await ZalmeRio.Scripts.Misc.RestCommunicationHelpers.UpdateUserInfo(newAvatarData);

                // save live changes; set non-dirty state
                originalAvatarData = liveAvatarData.Clone();
                Dirty.Value = false;
                validUrl.Value = false;
            }

            catch (Exception e)
            {
                Velletra.Base.Core.DebugOutput.Error("Failed to update location: " + e);

                // web request failed; set dirty
                Dirty.Value = true;
            }
        }
        public void Teardown()
        {
            Singletons.AvatarRealTimeDisplayHelper().UnhookRealtimeAvatarDisplay();
            localUser.ChangedEvent -= LocalUserChanged;
            avatarUrl.ChangedEvent -= AvatarUrlChangedEvent;
            selectedBody.ChangedEvent -= SelectedBodyChanged;
        }

        private void InitializeRpmAvatar()
        {
            var liveAvatar = liveAvatarData.AvatarBody;

            avatarUrl.Value = liveAvatar.ReadyPlayerMeId;
            // Replaces the body with a new selection that keeps the content and Ready Player Me
            // ids but forces the source to ReadyPlayerMe. Remote hands are switched off before the
            // data is pushed to the preview.
            liveAvatarData.AvatarBody = new AvatarSelectionDataLive()
            {
                AvatarSelectionSource = AvatarSelectionDataLive.AvatarSelectionSourceEnum.ReadyPlayerMe,
                ContentId = liveAvatar.ContentId,
                ReadyPlayerMeId = liveAvatar.ReadyPlayerMeId
            };
            liveAvatarData.ShowHandsRemote = false;

            Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
        }

        /// <summary>
        /// Dirty is true exactly when AvatarDataLive.Equals reports the original and live data as
        /// different.
        /// </summary>
        private void UpdateDirtinessFromAvatarDataState() => Dirty.Value = !originalAvatarData.Equals(liveAvatarData);

        private async Task DoUpdateLocalUser(INotifyDataUser localUser, INotifyDataUser prevLocalUser)
        {
            // The previous user's selectedBody handler is dropped before it is attached again at
            // the end, so switching users leaves one handler attached.
            if (prevLocalUser != null)
                selectedBody.ChangedEvent -= SelectedBodyChanged;

            if (localUser != null)
            {
                // The original is refreshed from the new user but the live copy is not, so any
                // differences already in the live data remain.
                originalAvatarData = localUser.AvatarData.Value?.Clone() ?? new AvatarDataLive();

                // A set selected body's Id overrides both ContentId and ReadyPlayerMeId. Without
                // one, each id is carried over from the current live body, and the selection
                // source is kept.
                var newAvatarData = new AvatarSelectionDataLive()
                {
                    ContentId = selectedBody.Value?.Id ?? liveAvatarData.AvatarBody?.ContentId,
                    ReadyPlayerMeId = selectedBody.Value?.Id ?? liveAvatarData.AvatarBody?.ReadyPlayerMeId,
                    AvatarSelectionSource = (liveAvatarData.AvatarBody?.AvatarSelectionSource).Value,
                };

                liveAvatarData.AvatarBody = newAvatarData;

                Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);

                selectedBody.ChangedEvent += SelectedBodyChanged;
            }
        }

        #region Change Handles

        private void LocalUserChanged(INotifyDataUser newLocalUser, INotifyDataUser prevLocalUser)
        {
            DoUpdateLocalUser(newLocalUser, prevLocalUser);
        }

        private void SelectedBodyChanged(INotifyDataObject newValue, INotifyDataObject oldValue)
        {
            // Takes the content id from the newly selected body while keeping the current Ready
            // Player Me id, then recomputes Dirty and refreshes the preview.
            liveAvatarData.AvatarBody = new AvatarSelectionDataLive()
            {
                AvatarSelectionSource = AvatarSelectionDataLive.AvatarSelectionSourceEnum.ReadyPlayerMe,
                ContentId = newValue.Id,
                ReadyPlayerMeId = liveAvatarData?.AvatarBody?.ReadyPlayerMeId
            };
            UpdateDirtinessFromAvatarDataState();
            Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
        }

        private void AvatarUrlChangedEvent(string newUrl, string oldUrl)
        {
            // Rejects empty input, an unchanged value and anything not ending in .glb, compared
            // case-insensitively through ToLower: Model.GLB passes, while model.gltf sets ValidUrl
            // false and returns.
            if (String.IsNullOrEmpty(newUrl) || newUrl == oldUrl || !newUrl.ToLower().EndsWith(".glb"))
            {
                validUrl.Value = false;
                return;
            } 

            ProcessUrl(newUrl);
        }

        private void ProcessUrl(string url)
        {
            // The result arrives later through the OnCompleted callback, and ValidUrl changes only
            // when that callback runs. No other callback is attached here.
            var urlProcessor = new UrlProcessor()
            {
                OnCompleted = UrlIsValid
            };

            urlProcessor.Create(url);
        }

        private void UrlIsValid(AvatarUri obj)
        {
            // A resolved model URL equal to the live ReadyPlayerMeId counts as invalid, so
            // re-entering the avatar already submitted does not make it submittable again.
            validUrl.Value = obj.ModelUrl != liveAvatarData.AvatarBody.ReadyPlayerMeId;
        }

        #endregion

    }
}
