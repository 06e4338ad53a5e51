/*
 * Backs the main menu. Awake publishes a guest flag and a combined duplicate permission into the
 * inherited bools table, and the interaction methods open popups by prefab name. Each popup is
 * created through the IPopupPlacer taken from the pointer event's Context, so these handlers rely
 * on that context supplying one.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.Comm;

namespace Velletra.UI.Content.TopRibbon
{
    public class HamburgerDropdownBindings : MenuBindingsAttachment
    {
        // ================= PROPERTIES  ================= »

        IReadonlySetting<bool> isGuest;

        // ================= LIFETIME    ================= »

        void Awake()
        {
            isGuest = MenuBindingHelpers.BindIsGuestUser();
            bools["GuestUser"] = isGuest;

            //Permissions
            var evalCreateSpace = RoleAndPermissionHelpers.EvaluateClientPolicy("org:createSpace");
            // Both evaluations are ended with this component via DisposeOnDestroy.
            evalCreateSpace.DisposeOnDestroy(this);

            var evalCanDuplicate = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:duplicateSpace");
            evalCanDuplicate.DisposeOnDestroy(this);

            // CanDuplicate needs all three conditions: the client policy to create spaces, the
            // room policy to duplicate this space, and a non-guest user, so a guest holding both
            // permissions still gets false.
            bools["CanDuplicate"] = evalCreateSpace.LiveValue.AndSetting(evalCanDuplicate.LiveValue).AndSetting(MenuBindingHelpers.BindIsNotGuestUser());
        }

        // ================= INTERACTIONS   ================= »

        public void ViewAllSpaces(VelletraPointerEvent cpe)
        {
            // The name string must match an entry in the UI prefab lookup.
            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("View All Spaces Menu"));
        }

        public void Settings(VelletraPointerEvent pointerEvent)
        {
            pointerEvent.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Settings Menu"));
        }

        public void Profile(VelletraPointerEvent pointerEvent)
        {
            pointerEvent.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Profile Menu"));
        }

        public void TipsAndShortcuts(VelletraPointerEvent cpe)
        {
            // Once the controls menu is created, the callback passes the same pointer-event
            // Context to its ControlsMenuBindings through Setup.
            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Controls Menu"), false, true, go =>
            {
                var script = go.GetComponent<ControlsMenuBindings>();
                
                script.Setup(cpe.Context);
            });
        }

        public void LanguageOptions(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Messages Settings Menu"), false, true, go =>
            {
                var _ = go.GetComponent<MessagesSettingsMenu>();
            });
        }
    }
}
