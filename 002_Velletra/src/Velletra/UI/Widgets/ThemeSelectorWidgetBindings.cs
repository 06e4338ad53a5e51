/*
 * Binds the colour scheme user setting to a dark-theme flag and a button label, and flips the
 * scheme between dark and light on click.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Widgets
{
    public class ThemeSelectorWidgetBindings : MenuBindingsAttachment
    {
        private void Awake()
        {
            bools["IsDarkTheme"] = UserSettings.Instance.Scheme.Translating(t => t == ColorScheme.Dark);
            // The label names the theme a click switches to: "Light Mode" while the scheme is
            // dark.
            strings["Theme"] = UserSettings.Instance.Scheme.Translating(t => t == ColorScheme.Dark ? "Light Mode" : "Dark Mode");
        }

        public void ToggleTheme(VelletraPointerEvent cpe)
        {
            // Dark becomes Light; any other scheme becomes Dark.
            UserSettings.Instance.Scheme.Value = UserSettings.Instance.Scheme.Value == ColorScheme.Dark ? ColorScheme.Light : ColorScheme.Dark;
        }
    }
}
