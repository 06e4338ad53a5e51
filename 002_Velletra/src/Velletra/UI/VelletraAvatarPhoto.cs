/*
 * Shows a user's avatar image, taken either from the live session's video or from the user's
 * profile-picture URL. The image, UV rect, stream-mode flag and loading spinner are published as
 * bindings. A strategy object feeds them: the live strategy follows the session user's texture
 * hook and streaming flag, and the notify strategy loads a web image for the picture URL.
 * `UpdateUser` picks the strategy from whichever source currently has the user and swaps
 * strategies when that changes, disposing the old one before setting up the new. Every new texture
 * also resizes the matching aspect-ratio fitter, on the main thread.
 */
using System;
using Assets.Scripts;
using Velletra.Base.Collections;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    public class VelletraAvatarPhoto : MenuBindingsAttachment
    {
        [SerializeField] private AspectRatioFitter imageRatioFitter, streamRatioFitter;
        [SerializeField] private RectTransform imageContainer;
        
        /// <summary>
        /// These settings are created once and published as bindings in Awake. Strategies write to
        /// them through SetStreaming and SetTexture.
        /// </summary>
        private readonly Setting<bool> isStreamMode = new(false);
        private readonly Setting<Texture> currentStreamingImage = new(null);
        private readonly Setting<Rect> currentStreamingRect = new(new Rect(0, 0, 1, 1));
        private readonly Setting<bool> loadingTextureVisible = new(false);

        /// <summary>
        /// A strategy starts writing to the photo in Setup and must stop writing in Dispose, so
        /// that only one strategy writes at a time.
        /// </summary>
        private interface IUserPhotoUpdaterStrategy : IDisposable
        {
            public void Setup(VelletraAvatarPhoto cap);
        }

        class LiveUserPhotoUpdaterStrategy : IUserPhotoUpdaterStrategy
        {
            private SessionUserWrapper su;
            private int payloadResolution;
            
            private VelletraAvatarPhoto cap;
            private IRegistrationHook<TextureWithUVs, int> userVidHook;

            /// <summary>
            /// The payload resolution is passed to the texture hook's Request, and the default is
            /// 2.
            /// </summary>
            public LiveUserPhotoUpdaterStrategy(SessionUserWrapper su, int payloadres = 2)
            {
                this.su = su;
                payloadResolution = payloadres;
            }

            public void Setup(VelletraAvatarPhoto cap)
            {
                this.cap = cap;

                // The hook is created and requested here in Setup, not in the constructor, so
                // creating a strategy that is never set up requests nothing.
                userVidHook = su.UserProfileTextureProvider
                    .CreateCombinedUsersMenuTextureHook();
            
                userVidHook.Request(payloadResolution);
                
                su.UserProfileTextureProvider.StreamingToUsersMenu.ChangedEvent += StreamingModeChanged;
                userVidHook.Data.ChangedEvent += UserVideoHookChanged;

                // The current values are pushed at once, because the change events fire only on
                // later changes.
                cap.SetStreaming(su.UserProfileTextureProvider.StreamingToUsersMenu.Value);
                cap.SetTexture(userVidHook.Data.Value);
            }
            
            private void StreamingModeChanged(bool isStreaming, bool oldValue) => cap.SetStreaming(isStreaming);
            private void UserVideoHookChanged(TextureWithUVs newTexture, TextureWithUVs oldTexture) => cap.SetTexture(newTexture);

            /// <summary>
            /// Each step is null-guarded, so Dispose also works on a strategy whose Setup never
            /// ran.
            /// </summary>
            public void Dispose()
            {
                userVidHook?.Release();
                
                if (userVidHook != null)
                    userVidHook.Data.ChangedEvent -= UserVideoHookChanged;
                
                if (su?.UserProfileTextureProvider?.StreamingToUsersMenu != null)
                    su.UserProfileTextureProvider.StreamingToUsersMenu.ChangedEvent -= StreamingModeChanged;
            }
        }

        class NotifyUserPhotoUpdaterStrategy : IUserPhotoUpdaterStrategy
        {
            private readonly INotifyDataUser ndu;
            
            private IProcessTaskHandle<TextureLoader.TextureLoadedEntry> picTextureHandle;
            private IDisposable picUrlBind;

            public NotifyUserPhotoUpdaterStrategy(INotifyDataUser u)
            {
                this.ndu = u;
            }

            public void Setup(VelletraAvatarPhoto cap)
            {
                // The URL is bound, so the callback runs for the current URL and again each time
                // it changes.
                picUrlBind = ndu.PictureUrl.Bind(picurl =>
                {
                    var copy = picurl;
                    
                    // The previous image request is released first, so a late result for an old
                    // URL is not kept.
                    picTextureHandle?.Release();
                    
                    // A profile picture is always shown as a still image, never as a stream.
                    cap.SetStreaming(false);
                    
                    if (!string.IsNullOrWhiteSpace(picurl))
                    {
                        // The web image store may return a task that is already finished, for
                        // example for a cached image, so both cases are handled below.
                        picTextureHandle = ServerContentSystem.Instance.WebImageStore.Request(copy, "Profile Picture Fetch", new Setting<int>(-1));
                        
                        if (picTextureHandle.Task.IsCompleted)
                        {
                            // A failed load leaves the texture as it was.
                            if (picTextureHandle.Task.IsCompletedSuccessfully)
                            {
                                cap.SetTexture(new TextureWithUVs(picTextureHandle.Task.Result.texture, Rect.MinMaxRect(0, 0, 1, 1)));
                            }
                        }
                        else
                        {
                            picTextureHandle.Task.ContinueWith((t, _) =>
                            {
                                // The continuation may finish after the photo is destroyed, so it
                                // checks the flag before touching it.
                                if (t.IsCompletedSuccessfully && !cap.isDestroyed)
                                {
                                    var tex = t.Result.texture;
                                    
                                    // The continuation may run off the main thread, so the texture
                                    // is applied through the main-thread scheduler.
                                    Singletons.Scheduler().ExecInMainThread(() =>
                                    {
                                        cap.SetTexture(new TextureWithUVs(tex, Rect.MinMaxRect(0, 0, 1, 1)));
                                    }, "Setup");
                                }
                            }, null);
                        }
                    }
                    else
                    {
                        // A blank URL clears the image. SetSizeAndRatio then treats the missing
                        // texture as square.
                        cap.SetTexture(new TextureWithUVs(null, Rect.MinMaxRect(0, 0, 1, 1)));

                        picTextureHandle = null;
                    }
                });
            }

            public void Dispose()
            {
                picUrlBind?.Dispose();
                picUrlBind = null;
                
                picTextureHandle?.Release();
                picTextureHandle = null;
            }
        }

        /// <summary>
        /// Set on destroy and checked before any layout work, including work queued for the main
        /// thread.
        /// </summary>
        private bool isDestroyed;
        void Awake()
        {
            textures["StreamImage"] = currentStreamingImage;
            rects["StreamRect"] = currentStreamingRect;
            bools["IsStreamMode"] = isStreamMode;
            
            textures["LoadingTexture"] = new Setting<Texture>(AssetsAccessor.GetLoadingSpinner().Value);
            bools["LoadingTextureVisible"] = loadingTextureVisible;

            // Destruction unsubscribes and disposes the current strategy, so it stops writing to
            // this photo.
            this.ExecOnDestroy(() =>
            {
                isDestroyed = true;
                
                if (photoGetStrat != null)
                {
                    photoGetStrat.ChangedEvent -= PhotoStratUpdated;
                    photoGetStrat.Value?.Dispose();
                }
            });
        }

        private Base.Settings.IReadonlySetting<IUserPhotoUpdaterStrategy> photoGetStrat;
        
        /// <summary>
        /// Uses a fixed setting, so the live strategy is never replaced. It is not rebuilt if the
        /// session user leaves.
        /// </summary>
        public void SetUser(SessionUserWrapper su, int resPayload = 2)
        {
            var liveUpdater = new LiveUserPhotoUpdaterStrategy(su, resPayload);
            liveUpdater.Setup(this);
            photoGetStrat = new Base.Settings.Setting<IUserPhotoUpdaterStrategy>(liveUpdater);
        }

        public void UpdateUser(string userId, int resPayLoad = 2)
        {
            var liveUserSetting = Singletons.SessionController().UsersController.FindUserByUserIdDynamic(userId);
            var notifyUserSetting = Singletons.NotifyController().Notify.UsersSystem.LookupUser(userId);

            // The live session user takes priority. Example: while the user is in the session, the
            // live strategy is used; if they leave and the live lookup becomes null, the notify
            // lookup supplies a strategy instead; if neither knows the user, the strategy is null
            // and nothing updates the photo.
            var combinedSetting =
                new MultiTranslatingSetting<SessionUserWrapper, INotifyDataUser, IUserPhotoUpdaterStrategy>(
                    liveUserSetting,
                    notifyUserSetting,
                    (su, nu) =>
                    {
                        if (su != null)
                            return new LiveUserPhotoUpdaterStrategy(su, resPayLoad);

                        if (nu != null)
                            return new NotifyUserPhotoUpdaterStrategy(nu);

                        return null;
                    });
            
            // The previous strategy, from either SetUser or an earlier UpdateUser, is unhooked and
            // disposed before the new one takes over.
            if (photoGetStrat != null)
            {
                photoGetStrat.ChangedEvent -= PhotoStratUpdated;
                photoGetStrat.Value?.Dispose();
            }

            // Subscribing first caches the current strategy, so the one set up here is the one
            // later disposed. Later changes go through PhotoStratUpdated, which disposes the old
            // strategy before setting up the new one.
            combinedSetting.ChangedEvent += PhotoStratUpdated;
            combinedSetting.Value?.Setup(this);
            
            photoGetStrat = combinedSetting;
        }

        private void PhotoStratUpdated(IUserPhotoUpdaterStrategy newvalue, IUserPhotoUpdaterStrategy oldvalue)
        {
            // The old strategy is disposed before the new one is set up, so two strategies never
            // write at the same time.
            oldvalue?.Dispose();

            newvalue?.Setup(this);
        }

        internal void SetStreaming(bool isstreamin)
        {
            isStreamMode.Value = isstreamin;
        }

        internal void SetTexture(TextureWithUVs newTexture)
        {
            // A null texture gives a null image and the full (0,0,1,1) rect.
            currentStreamingImage.Value = newTexture?.Texture;
            currentStreamingRect.Value = newTexture?.UVRect ?? new Rect(0, 0, 1, 1);
            SetSizeAndRatio(newTexture);
        }

        /// <summary>
        /// Recomputes the ratio from the stored image, for example after the container has been
        /// resized.
        /// </summary>
        public void ResetAspectRatio()
        {
            SetSizeAndRatio(new TextureWithUVs(currentStreamingImage.Value, currentStreamingRect.Value));
        }
        
        private void SetSizeAndRatio(TextureWithUVs newTexture)
        {
            // This early exit avoids queueing work for an object that is already destroyed. The
            // check inside the queued action covers destruction that happens after queueing.
            if (isDestroyed)
                return;
            
            // The action reads the RectTransform and sets the fitters, so it runs through the
            // main-thread scheduler.
            Singletons.Scheduler().ExecInMainThread(
                () =>
                {
                    if (imageContainer == null)
                        return;
            
                    if (isDestroyed)
                        return;
            
                    var curitemsize = imageContainer.rect.size;
                    
                    // Force the image size to its resolution's aspect ratio, then calculate the aspect ratio
                    Vector2 newSize = newTexture?.Texture != null
                        ? HelperFunctions.ForceSizeToAspectRatio(curitemsize, new Vector2(newTexture.Texture.width, newTexture.Texture.height), true)
                        : new Vector2(curitemsize.y, curitemsize.y);

                    var ratio = newSize.x / newSize.y;

                    // Only the fitter for the current mode is updated. The other keeps its last
                    // ratio until the mode switches and a new texture arrives.
                    if (isStreamMode.Value && streamRatioFitter != null)
                    {
                        streamRatioFitter.aspectRatio = ratio;       
                    }

                    if (!isStreamMode && imageRatioFitter != null)
                    {
                        imageRatioFitter.aspectRatio = ratio;       
                    }
                }, "SetSizeAndRatio");
        }
    }
}
