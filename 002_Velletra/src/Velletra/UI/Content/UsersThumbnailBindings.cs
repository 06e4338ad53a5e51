/*
 * Fills one user tile's bindings from a session user: a bot flag, name and location strings, and a
 * device icon texture, and it adds a mute widget for that user. Bots also get a collapsed row and
 * their minimized photo set. Clicks are split by button: a secondary-execute press opens the
 * avatar context menu for the user's connection id, and any other press calls the selection
 * callback passed to Setup. Setup must run before either click handler, since both read
 * UserWrapper.
 */
using System;
using Assets.Scripts;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using NotifyApi = Velletra.Comm.Comm.NotifyApi;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class UsersThumbnailBindings : MenuBindingsAttachment
    {
        [SerializeField] private LayoutElement rootLayoutElement;
        
        [Header("Avatar Photo Scene Reference")]
        [SerializeField] private VelletraAvatarPhoto avatarPhoto;
        [SerializeField] private VelletraAvatarPhoto minimizedAvatarPhoto;
        
        [Space]
        [Header("Mute User Widget Prefab")]
        [SerializeField] private Velletra.UI.Widgets.MuteUserWidget muteUserWidgetPrefab;
        [SerializeField] private Transform muteUserContainer;
        
        public SessionUserWrapper UserWrapper;

        private Action<UsersThumbnailBindings, IContextAccessor> selected;

        public void Setup(SessionUserWrapper user, Action<UsersThumbnailBindings, IContextAccessor> selectedAction = null)
        {
            // A null user data gives a null UserType, so the comparison is false and the user
            // counts as a non-bot.
            var isBot = user.User.User.UserData.Translating(upil => upil?.UserType == NotifyApi.UserTypes.User_Extension);
            bools["IsBot"] = isBot;
            
            // Only the value at setup time is read here, so the height and minimized photo reflect
            // the bot state present when Setup runs.
            if (isBot.Value)
            {
                // A preferred height of zero collapses the tile's row in its layout group.
                if(rootLayoutElement != null)
                    rootLayoutElement.preferredHeight = 0;
                if(minimizedAvatarPhoto)
                    minimizedAvatarPhoto.SetUser(user);
            }
                
            UserWrapper = user;
            selected = selectedAction;
            
            avatarPhoto.SetUser(user);

            // Each Setup call creates another widget under muteUserContainer, so calling it twice
            // leaves two widgets.
            var muteWidget = Instantiate(muteUserWidgetPrefab, muteUserContainer);
            muteWidget.Setup(user);
            
            var upData = user.User.User.UserData;
            strings["DisplayName"] = upData.Translating(data => data?.GetVisibleName());
            strings["UserLocation"] = upData.Translating(data => data?.UserLocation);
            // With ScreenName "jdoe" and visible name "Jane" this yields "jdoe\n(Jane)"; when both
            // are "jdoe" it yields just "jdoe", and null data gives null.
            strings["FullNameAndDisplayName"] = upData.Translating(data => data == null ? null : data.GetVisibleName() != data.ScreenName ? $"{data.ScreenName}\n({data.GetVisibleName()})" : $"{data.ScreenName}");

            // Cases are tried in order, so the "ar" and "vr" mode guards win over "macos" and
            // "windows". For example, id "windows" with mode "vr" maps to icn_vr. A null device
            // maps to icn_desktop, and the chosen name is then turned into a texture.
            textures["DeviceImage"] = user.User.DeviceState.Translating(device =>
                device != null ? device.DeviceId switch
                {
                    "ios" => "icn_device_tablet_apple",
                    "android" => "icn_device_tablet_android",
                    "webclient" => "icn_web",
                    "magicleap" => "icn_device_ml",
                    _ when device.DeviceMode == "ar" => "icn_ar",
                    _ when device.DeviceMode == "vr" => "icn_vr",
                    "macos" => "icn_device_desktop_apple",
                    "windows" => "icn_device_desktop_windows",
                    _ => "icn_desktop"
                } : "icn_desktop").Translating(dIcn => AssetsAccessor.Images.Instance.StringToTexture(dIcn));
        }

        public void HandleContextMenuButtonClick(VelletraPointerEvent cpe)
        {
            string userConnectId = UserWrapper.User.ConnectionId;
        
            var optionsMenu = ContextMenuHelpers.GetAvatarContextMenu(cpe.Context, userConnectId);

            cpe.Context.Get<IContextMenuPlacer>().PlaceContextMenu(optionsMenu, false, true);
        }

        /// <summary>
        /// A secondary-execute press builds the same menu as HandleContextMenuButtonClick and
        /// returns early, so it never also counts as a selection.
        /// </summary>
        public void HandleTileClicked(VelletraPointerEvent cpe)
        {
            if (cpe.ButtonState.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute))
            {
                string userConnectId = UserWrapper.User.ConnectionId;
                var optionsMenu = ContextMenuHelpers.GetAvatarContextMenu(cpe.Context, userConnectId);

                cpe.Context.Get<IContextMenuPlacer>().PlaceContextMenu(optionsMenu, false, true);
                return;
            }
            
            // The callback is optional in Setup, so a tile set up without one ignores ordinary
            // clicks.
            selected?.Invoke(this, cpe.Context);
        }
    }
}
