/*
 * Users list menu bindings. Awake turns the session's user list into a sorted list of menu
 * options, each carrying a callback that opens the video conference menu for its user. It
 * publishes that list under "UsersList", together with the guest-user flag.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using System.Collections.Generic;

namespace Velletra.UI.Content
{
    public class UsersListMenuBindings : MenuBindingsAttachment
    {
        private void Awake()
        {
            // The translator wraps each SessionUserWrapper in a UsersMenuOption whose selection
            // callback is OpenVideoConferenceMenu. The sorter then compares options by IsExtension
            // with the arguments swapped. For example, if me is an extension and other is not,
            // Compare(false, true) returns -1.
            var ml = new NotifyListSorter<UsersMenuOption>(new NotifyListTranslator<SessionUserWrapper, UsersMenuOption>(Singletons.SessionController().UsersController.AllUsers,
                    suw => new UsersMenuOption(suw, OpenVideoConferenceMenu)).Result,
                new OrderFunc<UsersMenuOption>((me, other) => Comparer<bool>.Default.Compare(other.IsExtension.Value, me.IsExtension.Value), false));

            bools["IsGuestUser"] = MenuBindingHelpers.BindIsGuestUser();
            
            elementLists["UsersList"] = ml.Result;
        }
        
        static void OpenVideoConferenceMenu(UsersThumbnailBindings utb, IContextAccessor context)
        {
            // VR and non-VR contexts get different prefabs but make the same Setup call.
            if (context.IsVr())
            {
                context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Video Conference Menu VR"), false, true, go =>
                {
                    var row = go.GetComponentInChildren<VideoConferenceMenuBindings>();
                    row.Setup(context, utb.UserWrapper, true, true);
                });
            }
            else
            {
                context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Video Conference Menu"), false, true, go =>
                {
                    var row = go.GetComponentInChildren<VideoConferenceMenuBindings>();
                    row.Setup(context, utb.UserWrapper, true, true);
                });
            }
        }
    }
}
