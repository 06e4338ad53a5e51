/*
 * Shows the signed-in user's profile picture and lets them pick, clear or upload a replacement.
 * The base display follows the connected user's picture URL; choosing a file instead loads that
 * local path and remembers it in picturePath, keeping the loading task so an upload can wait for
 * it. SavePhotoDataToServer posts the remembered file and clears the path, while ResetProfilePic
 * drops the pending path and reloads the server picture.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using static TextureLoader;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class LocalUserProfileImageDisplay : ProfileImageDisplay
    {
        /// <summary>
        /// Handle for the current request for a locally chosen picture; released before each new
        /// request.
        /// </summary>
        private IProcessTaskHandle<TextureLoadedEntry> picTextureHandle;
        /// <summary>
        /// Path waiting for upload: a chosen file, the bundled blank image, or null once saved or
        /// reset.
        /// </summary>
        private string picturePath;
        /// <summary>
        /// Load of the latest chosen file; non-null only while that load runs.
        /// </summary>
        private Task localProfilePicDisplay;

        protected override void Awake()
        {
            base.Awake();
            // Follows the connected user; the binding is disposed with this object, and UpdateUser
            // moves the picture-URL subscription to each new user.
            Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Bind(ConnectedUserOnChangedEvent).DisposeOnDestroy(this);
        }
        
        private void ConnectedUserOnChangedEvent(INotifyDataUser localUser, INotifyDataUser oldValue)
        {
            UpdateUser(localUser);
        }

        public void ChooseProfilePic(VelletraPointerEvent ev)
        {
            FileSelection.OpenProfilePicSelection(ev.Context, (s) =>
            {
                //Ensure update stuff happens on main thread
                Singletons.Scheduler().ExecInMainThread(async () =>
                {
                    picturePath = s;
                    // Stored before awaiting so SavePhotoDataToServer can wait for the picture to
                    // finish loading before reading the file.
                    localProfilePicDisplay = UpdateLocalProfilePicView(s);
                    await localProfilePicDisplay;
                    localProfilePicDisplay = null;
                }, "ChooseProfilePic");
            });
        }

        public async Task SavePhotoDataToServer()
        {
            // Only a local file path is uploaded; an empty path left by ResetProfilePic or a remote
            // URL left by the server is skipped.
            if (!string.IsNullOrWhiteSpace(picturePath) && new Uri(picturePath).IsFile)
            { 
                //Do link to our endpoint and save there
                var comm = new RestUserCommunication(UserSettings.Instance.ApiEndpoint, Singletons.DeviceInitManager().Device.NetworkImplementation);

                try
                {
                    //Ensure any selected profile pic is done being applied
                    if(localProfilePicDisplay != null)
                        await localProfilePicDisplay;
                    
                    // The stream stays open until the post completes.
                    using(var fs = File.Open(picturePath, FileMode.Open))
                    {
                        await comm.PostProfilePic(picturePath, fs);
                    }
                }
                catch(Exception e)
                {
                    Debug.LogError(e);
                }
                
                // Cleared even after a logged failure, so the next save posts nothing until
                // another file is chosen.
                picturePath = null;
            }
        }
        
        /// <summary>
        /// Raises the loading flag, drops the previous request and loads picPath through the web
        /// image store; an empty path only lowers the flag and keeps the current texture.
        /// </summary>
        public async Task UpdateLocalProfilePicView(string picPath)
        {
            LoadingTextureVisible.Value = true;

            picTextureHandle?.Release();
            picTextureHandle = null;
            //return if not valid url
            if (string.IsNullOrWhiteSpace(picPath))
            {
                LoadingTextureVisible.Value = false;
                return;
            }

            picTextureHandle = ServerContentSystem.Instance.WebImageStore.Request(picPath, "ProfileMenu Picture Url Update",
                new Setting<int>(0));
            // Captured so a catch can tell whether a newer call has replaced this request.
            var handle = picTextureHandle;

            try
            {
                var entry = await picTextureHandle.Task;
                // A null entry leaves no texture, and SetSizeAndRatio then falls back to a square
                // ratio.
                PhotoTexture.Value = entry?.texture;
                LoadingTextureVisible.Value = false;
                SetSizeAndRatio(entry?.texture);
            }
            catch (OperationCanceledException)
            {
                PhotoTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("profile_unset_image");
                // A newer selection that released this request manages the indicator itself.
                if (handle == picTextureHandle)
                    LoadingTextureVisible.Value = false;
            }
            catch (Exception e)
            {
                Velletra.Base.Core.DebugOutput.Warning($"Error in UpdateLocalProfilePicView: {e}");
                PhotoTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("profile_unset_image");
                if (handle == picTextureHandle)
                    LoadingTextureVisible.Value = false;
            }
        }
        /// <summary>
        /// Shows the placeholder and points picturePath at the bundled blank image file, so a later
        /// save posts it when that path is a local file.
        /// </summary>
        public void RemoveProfilePic()
        {
            PhotoTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("profile_unset_image");
            picturePath = Path.Combine(Application.streamingAssetsPath, "Images/profile_unset_image.png");
            print(picturePath);
            // The full unit rect shows the whole placeholder.
            CurrentTextureRect.Value = new Rect(0,0,1,1);
        }
        /// <summary>
        /// Discards any pending upload and reloads the connected user's current picture; a missing
        /// user or URL passes null, which only lowers the loading flag.
        /// </summary>
        public void ResetProfilePic()
        {
            picturePath = null;
            UpdateLocalProfilePicView(Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.PictureUrl?.Value);
        }
        
        public void OpenProfile(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CreatePopup(
                Singletons.UiPrefabLookup().GetUiPrefabByName("Profile Menu"), false, true);
        }
    }
}
