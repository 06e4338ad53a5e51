/*
 * Binds one autocomplete row to a user, or to a "No matches found" row when the user is null, and
 * reports a click back through the callback given to Setup.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using MenuBindings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class UserAutoCompleteEntry : MenuBindingsAttachment
    {
        private INotifyDataUser user;
        
        private Action<INotifyDataUser> onSelectOption;
        public void Setup(INotifyDataUser user, IReadonlySetting<bool> hoveredByInputField, Action<INotifyDataUser> selectOption)
        {
            this.user = user;
            onSelectOption = selectOption;
            
            if (user == null)
                GetComponentInChildren<ProfileImageDisplay>().gameObject.SetActive(false);
            else
                GetComponentInChildren<ProfileImageDisplay>().UpdateUserProfileInfoLive(user);
            
            if (gameObject.GetComponentInAllParents<Canvas>()?.renderMode == RenderMode.WorldSpace)
                transform.GetComponent<RectTransform>().SetLayerRecursively(Layers.NotInSpectator);

            var showUserSetting = new Setting<bool>(user != null);
            // A null user gives 25 by 30 and any user gives 25 by 40; the setting is not changed
            // after Setup, so the size is fixed here.
            vectors["EntrySize"] = showUserSetting.Translating(u => u? new Vector2(25, 40) : new Vector2(25, 30));
            
            bools["UserExists"] = showUserSetting;
            strings["NoMatchesFoundString"] = new Setting<string>("No matches found");
            // When screen names are the user identifier, the name field is left blank.
            strings["Name"] = new Setting<string>(AppInfo.useScreenNameAsUserIdent ? "" : user?.ResolveDisplayName());
            strings["Email"] = new Setting<string>(user?.ResolvePublicIdentifier() ?? "");

            bools["AutocompleteOptionHovered"] = hoveredByInputField;
        }

        public void SelectAutocompleteOption()
        {
            Debug.Log("SelectAutocompleteOption triggered: " + (user != null));
            // Selecting the no-match row does nothing beyond the log, since the callback needs a
            // user.
            if (user != null)
            {
                onSelectOption?.Invoke(user);
            }
        }
    }
}
