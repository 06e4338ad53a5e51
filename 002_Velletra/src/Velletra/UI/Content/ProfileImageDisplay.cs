/*
 * Shows a user's profile picture with a loading indicator and keeps the image's aspect ratio in
 * step with the texture. UpdateUser subscribes to one user's picture URL at a time, unsubscribing
 * from the previous user and again on destroy. Every URL change resolves the address through the
 * API endpoint, releases the previous request and starts a new one. DoAwaitPicTexture puts the
 * loaded texture, or a placeholder on failure, into the bound settings, and after a failure only
 * the newest request lowers the loading flag.
 */
using System;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using static TextureLoader;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class ProfileImageDisplay : MenuBindingsAttachment
    {
        protected readonly Setting<Texture> PhotoTexture = new Setting<Texture>();
        protected readonly Setting<bool> LoadingTextureVisible = new Setting<bool>(true);
        /// <summary>
        /// Starts as the full unit rect, showing the whole texture.
        /// </summary>
        protected readonly Setting<Rect> CurrentTextureRect = new Setting<Rect>(new Rect(0,0,1,1));
        [SerializeField] private AspectRatioFitter ratioFitter;
        [SerializeField] private RectTransform imageContainer;
        private INotifyDataUser currentUser;
        private IProcessTaskHandle<TextureLoadedEntry> picTextureHandle;

        protected virtual void Awake()
        {
            textures["PhotoTexture"] = PhotoTexture;
            rects["PhotoRect"] = CurrentTextureRect;
            textures["LoadingTexture"] = new Setting<Texture>(AssetsAccessor.GetLoadingSpinner().Value);
            bools["LoadingTextureVisible"] = LoadingTextureVisible;
            this.ExecOnDestroy(() =>
            {
                if(currentUser != null)
                    currentUser.PictureUrl.ChangedEvent -= PictureUrlOnChangedEvent;
            });
        }
        
        public void UpdateUserProfileInfoLive(INotifyDataUser user)
        {
            if (user == null) return;

            // Loads the current URL once, without subscribing to later changes.
            PictureUrlOnChangedEvent(user.PictureUrl.Value);
        }

        public void UpdateUser(INotifyDataUser user)
        {
            if (user == null) return;

            if (currentUser != null)
            {
                currentUser.PictureUrl.ChangedEvent -= PictureUrlOnChangedEvent;
            }

            currentUser = user;
            currentUser.PictureUrl.ChangedEvent += PictureUrlOnChangedEvent;
            
            PictureUrlOnChangedEvent(user.PictureUrl?.Value);
        }
        
        private void PictureUrlOnChangedEvent(string newValue, string oldValue = "")
        {
            // A null Uri from the endpoint lookup becomes an empty string, which takes the
            // placeholder branch below.
            var url = UserSettings.Instance.ApiEndpoint.GetUriForRemoteContent(newValue)?.AbsoluteUri ?? "";

            LoadingTextureVisible.Value = true;

            // The old handle is dropped before the new request; a stale await that fails later
            // finds a different handle and leaves the loading flag alone.
            picTextureHandle?.Release();
            picTextureHandle = null;
            
            //return if not valid url
            if (string.IsNullOrWhiteSpace(url))
            {
                PhotoTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("profile_unset_image");
                LoadingTextureVisible.Value = false;
                return;
            }

            LoadingTextureVisible.Value = true;
            PhotoTexture.Value = AssetsAccessor.GetLoadingSpinner().Value;
            picTextureHandle = ServerContentSystem.Instance.WebImageStore.Request(url, "ProfileMenu Picture Url Update");
            // Not awaited; the result arrives through the bound settings.
            DoAwaitPicTexture();
        }
        
        protected void SetSizeAndRatio(Texture newTexture)
        { 
            //Need to have it apply after the container transform has been released and resized
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                if(HelperFunctions.NullOrDestroyed(this))return;
                if (imageContainer == null || ratioFitter == null)
                {
                    return;
                }
                // Without a texture the size is square, giving an aspect ratio of 1.
                var containerSize = imageContainer.rect.size;
                var scaledSize = newTexture != null ? 
                    HelperFunctions.ForceSizeToAspectRatio(containerSize, new Vector2(newTexture.width,newTexture.height),true)
                    : new Vector2(containerSize.y, containerSize.y);
                ratioFitter.aspectRatio = scaledSize.x / scaledSize.y;
            }, "SetSizeAndRatio");
        }
        private async Task DoAwaitPicTexture()
        {
            // Captured before awaiting because a newer URL change can replace picTextureHandle
            // meanwhile.
            var handle = picTextureHandle;
            try
            {
                var entry = await handle.Task;
                LoadingTextureVisible.Value = false;
                PhotoTexture.Value = entry?.texture;
                SetSizeAndRatio(entry?.texture);
            }
            catch (OperationCanceledException)
            {
                PhotoTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("profile_unset_image");
                if (handle == picTextureHandle)
                    LoadingTextureVisible.Value = false;
            }
            catch (Exception e)
            {
                Velletra.Base.Core.DebugOutput.Warning($"Error in ProfileImageDisplay.DoAwaitPicTexture: {e}");
                PhotoTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("profile_unset_image");
                if (handle == picTextureHandle)
                    LoadingTextureVisible.Value = false;
            }
        }
    }
}
