/*
 * Menu list entry for one session user. It exposes whether that user is an extension and passes
 * the user and the selection callback to the thumbnail built for it.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using System;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class UsersMenuOption : IVelletraElement
    {
        public IReadonlySetting<bool> IsExtension;
        
        private readonly SessionUserWrapper user;
        private readonly Action<UsersThumbnailBindings, IContextAccessor> selected;

        public UsersMenuOption(SessionUserWrapper user, Action<UsersThumbnailBindings, IContextAccessor> selected = null)
        {
            this.user = user;
            this.selected = selected;
            // A null user data value gives false instead of throwing, because the null-conditional
            // turns the check into null compared with the extension type.
            IsExtension = user.User.User.UserData.Translating(upil => upil?.UserType == UserTypes.User_Extension);
        }

        public void ElementBuilt(GameObject element) =>
            element.GetComponent<UsersThumbnailBindings>().Setup(user, selected);
    }
}
