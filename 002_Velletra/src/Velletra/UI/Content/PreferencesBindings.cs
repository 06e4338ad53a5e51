/*
 * Fills the preferences menu with a graphics quality dropdown built from what the device allows, a
 * units dropdown, and toggles that mostly point straight at UserSettings.Instance. The color
 * scheme toggle is a two-way bool view of the scheme. On mobile VR, each quality change brings up
 * a restart notice on every display space.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
	public class PreferencesBindings : MenuBindingsAttachment
	{
		/// <summary>
		/// Awake replaces this with the string view of GraphicSettingSelection, and that view is
		/// the one the restart notice listens to.
		/// </summary>
		private ISetting<string>             graphics = new Setting<string>();
		private void Awake()
		{
			//Graphics
			var graphicsOptions = new NotifyList<DropdownOption>();

			foreach(var option in Singletons.DeviceInitManager().Device.AllowedGraphicsSettings)
			{
				// The label defaults to the enum name; only Normal and PerformanceMode get longer
				// labels, and the option value stays the enum name in every case.
				var str = $"{option}";
				if(option == GraphicSettings.Normal)
					str = "Normal (Default)";
				if(option == GraphicSettings.PerformanceMode)
					str = "Performance Mode (Reduced Quality)";

				graphicsOptions.Add(new DropdownOption($"{option}", str));
			}

			dropdownItemLists["QualityOptions"] = graphicsOptions;
			graphics = UserSettings.Instance.GraphicSettingSelection.EnumSettingToStringSetting();
			dropdownValues["Quality"] = graphics;
			if(HelperFunctions.IsMobileVr())
				graphics.ChangedEvent += (newValue, _) => Singletons.GetOneContextForEachDisplaySpace().ForEach(c => DialogHelper.Create.OkMessage(c, $"graphics", "Graphics Updated", "Restart application in order for graphics settings to take effect." ));

			//Units
			dropdownItemLists["GridUnits"] = new NotifyList<DropdownOption>
			{
				new DropdownOption(nameof(ScaleUnits.Meters), "Meters"),
				new DropdownOption(nameof(ScaleUnits.Feet), "Feet"),
			};
			dropdownValues["Units"] = UserSettings.Instance.GridUnits.EnumSettingToStringSetting();

			bools["CanEnableTranslation"] = UserSettings.Instance.CanEnableTranslation;

			//Color Scheme
			var darkMode = new TranslatingBidirSetting<ColorScheme, bool>(UserSettings.Instance.Scheme, cs => cs == ColorScheme.Dark, b => b ? ColorScheme.Dark : ColorScheme.Light);
			// DarkMode reads true only for ColorScheme.Dark, and writing false stores Light.
			changeableBools["DarkMode"] = darkMode;
			changeableBools["ShowAvatars"] = UserSettings.Instance.AvatarsEnabled;
			changeableBools["EnableBehaviors"] = UserSettings.Instance.PowerToolsSetting;
			changeableBools["CanDelete"] = UserSettings.Instance.CanDeleteObjects;
			changeableBools["ShowGridOnInsert"] = UserSettings.Instance.ShowGridOnInsert;
			changeableBools["SnapToGrid"] = UserSettings.Instance.DefaultSnapToGrid;
			changeableBools["ShowFollowers"] = UserSettings.Instance.ShowFollowers;
			changeableBools["UseCloudImporter"] = UserSettings.Instance.UseCloudImporter;
			// This is fixed at the device's local file import capability as it stands in Awake and
			// does not follow later changes.
			bools["CanToggleCloudImporter"] = new Setting<bool>(DeviceInfo.Info.HasLocalFileImport);


			if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone ||
			    DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
			{
				// Phones and unknown devices get a detached false setting, so toggling
				// DisplaySelected there never reaches PartSelectNotificationSetting.
				changeableBools["DisplaySelected"] = new Setting<bool>(false);
			}
			else
			{
				changeableBools["DisplaySelected"] = UserSettings.Instance.PartSelectNotificationSetting;
			}
		}
	}
}
