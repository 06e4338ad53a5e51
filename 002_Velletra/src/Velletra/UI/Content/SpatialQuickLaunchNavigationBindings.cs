/*
 * Tracks which launcher submenu is shown and exposes one visibility flag per submenu. Each Pick
 * method sets the single shared state, and each flag compares that state to a different value, so
 * exactly one flag is true at a time. Picking the state that is already current changes nothing
 * visible.
 */
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
	public class SpatialQuickLaunchNavigationBindings : MenuBindingsAttachment
	{
		/// <summary>
		/// Each value has a matching Pick method and a Showing flag in Awake.
		/// </summary>
		private enum LauncherMenuState
		{
			Main,
			Space,
			Content,
			Insert,
			Movement,
			Tools,
			Social
		}

		/// <summary>
		/// Starts at Main, so the main page shows before any pick.
		/// </summary>
		private readonly ISetting<LauncherMenuState> currentMenuState =
			new Setting<LauncherMenuState>(LauncherMenuState.Main);

		private void Awake()
        {
	        // A new state needs a flag here and a Pick method below, or its submenu can never be
	        // shown.
	        bools["ShowingMain"] = currentMenuState.Translating(cms => cms == LauncherMenuState.Main);
	        bools["ShowingSocial"] = currentMenuState.Translating(cms => cms == LauncherMenuState.Social);
            bools["ShowingSpace"] = currentMenuState.Translating(cms => cms == LauncherMenuState.Space);
            bools["ShowingContent"] = currentMenuState.Translating(cms => cms == LauncherMenuState.Content);
            bools["ShowingInsert"] = currentMenuState.Translating(cms => cms == LauncherMenuState.Insert);
            bools["ShowingMovement"] = currentMenuState.Translating(cms => cms == LauncherMenuState.Movement);
            bools["ShowingTools"] = currentMenuState.Translating(cms => cms == LauncherMenuState.Tools);
        }

        public void PickMain()
        {
	        // Returns from any submenu to the main page.
	        currentMenuState.Value = LauncherMenuState.Main;
        }

        public void PickSpace()
        {
            currentMenuState.Value = LauncherMenuState.Space;
        }
        public void PickContent()
        {
            currentMenuState.Value = LauncherMenuState.Content;
        }
        public void PickInsert()
        {
            currentMenuState.Value = LauncherMenuState.Insert;
        }
        public void PickMovement()
        {
            currentMenuState.Value = LauncherMenuState.Movement;
        }
        public void PickTools()
        {
            currentMenuState.Value = LauncherMenuState.Tools;
        }
        public void PickSocial()
		{
			currentMenuState.Value = LauncherMenuState.Social;
		}
    }
}
