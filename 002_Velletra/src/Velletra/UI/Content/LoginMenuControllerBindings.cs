/*
 * Publishes the login menu's view-state flags to the bound UI through the inherited bools table
 * and coordinates three child panels: member login, guest login and a server/code switcher. The
 * flags are live Setting objects combined with AndSetting and Inverse, so the member and guest
 * views hide while the switcher is showing. A callback given to the switcher sends the chosen
 * string to the member or guest panel and selects the matching tab. Customer settings fetched in
 * the background may turn on DisableDirectLogin, and F1 can override that in builds that allow
 * easter eggs.
 */
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class LoginMenuControllerBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// When true, DisableDirectLogin reads false whatever the server says; only the F1 handler
        /// in Update flips it.
        /// </summary>
        private readonly Setting<bool> loginViewOverride = new(false);
        private readonly Setting<bool> viewingDevServerSwitcher = new(false);

        /// <summary>
        /// The member and guest tabs act as a pair: every code path that sets one also sets the
        /// other to the opposite value.
        /// </summary>
        private readonly Setting<bool> viewingMemberLogin = new(true), viewingGuestLogin = new(false);

        private bool isVR = false;

        public void Setup(bool isVR)
        { this.isVR = isVR; }

        private void Awake()
        {
            bools["OktaLoginAllowed"] = Singletons.GlobalDataContainer().Get<SessionStateData>().OktaLoginAllowed;

            bools["ViewingMethodPickerVisible"] = viewingDevServerSwitcher;

            // ViewingMember is true only when the member tab is selected and the switcher is
            // hidden; member=true with switcher=true gives false.
            bools["ViewingMember"] = viewingMemberLogin.AndSetting(viewingDevServerSwitcher.Inverse());
            bools["ViewingGuest"] = viewingGuestLogin.AndSetting(viewingDevServerSwitcher.Inverse());

            bools["IsDarkTheme"] = UserSettings.Instance.Scheme.Translating(s => s == ColorScheme.Dark);

            var disableDirectLogin = new Setting<bool>(false);

            // Starts false, so direct login stays available until the server answer arrives; a
            // null response, a null field or an exception also leave it false.
            bools["DisableDirectLogin"] = disableDirectLogin.AndSetting(loginViewOverride.Inverse());

            // Scheduled rather than awaited, so Awake finishes at once and the combined flag
            // updates later when the fetch completes.
            Singletons.Scheduler().ExecInMainThreadTask(async () =>
            {
                try
                {
                    var serverCfg = await RestCommunicationHelpers.GetCustomerSettings();

                    disableDirectLogin.Value = serverCfg?.disableDirectLogin ?? false;
                }
                catch
                {
                    disableDirectLogin.Value = false;
                }
            }, "Awake");

            var userMenu = GetComponentInChildren<LoginMenuMemberBindings>(true);

            // Hands over the shared switcher flag so the member panel can drive it; the null check
            // allows the member panel to be absent.
            userMenu?.Setup(viewingDevServerSwitcher, isVR);

            var guestMenu = GetComponentInChildren<LoginMenuGuestBindings>(true);

            var switcherMenu = GetComponentInChildren<LoginMenuDevServerSwitcherBindings>(true);
            // The guest flag picks the target: true passes the string to the guest panel as a
            // code, false passes it to the member panel as a domain; then the switcher closes and
            // the matching tab opens.
            switcherMenu.Setup((guest, s) =>
            {
                if (!guest)
                    userMenu.UpdateDomain(s);
                else
                    guestMenu.UpdateCode(s);

                viewingDevServerSwitcher.Value = false;
                viewingMemberLogin.Value = !guest;
                viewingGuestLogin.Value = guest;
            });

            // A pending join code opens the guest tab directly, hiding the switcher and the member
            // tab.
            if (!string.IsNullOrEmpty(UserSettings.Instance.JoinWithJoinCode.Value))
            {
                viewingDevServerSwitcher.Value = false;
                viewingMemberLogin.Value = false;
                viewingGuestLogin.Value = true;
            }
        }

        public void MemberLoginTab(VelletraPointerEvent cpe)
        {
            viewingMemberLogin.Value = true;
            viewingGuestLogin.Value = false;
        }

        public void UserGuestTab(VelletraPointerEvent cpe)
        {
            viewingMemberLogin.Value = false;
            viewingGuestLogin.Value = true;
        }

        private void Update()
        {
            // Easter-egg builds only; elsewhere F1 does nothing and the override stays false.
            if (!AppInfo.EasterEggsAllowed)
                return;
            
            if (Input.GetKeyDown(KeyCode.F1))
                loginViewOverride.Toggle();
        }
    }
}
