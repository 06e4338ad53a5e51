/*
 * Builds a settings menu for captions and transcription by publishing named settings into the
 * inherited binding dictionaries during Awake. The menu exposes device flags, a help toggle,
 * spoken and translated language dropdowns, numeric text fields and colors. Each language dropdown
 * mirrors the connected user's metadata, and a local change is pushed back through a background
 * REST call. Debounce flags stop metadata-driven updates from being sent back to the server. The
 * enabled, retain and record-duration values are read from room properties and written by posting
 * live property-update operations. Language-list hooks and change handlers are released when the
 * object is destroyed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZalmeRio.Scripts.Misc;
using Velletra.Base;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
	public class MessagesSettingsMenu : MenuBindingsAttachment
	{
		[SerializeField] private ColorPickerWidget fontColorWidget;
		[SerializeField] private ColorPickerWidget bgColorWidget;
		
		/// <summary>
		/// Starts hidden; ToggleHelp flips it, and the HelpTooltip string is derived from it, so
		/// the tooltip text always matches the current state.
		/// </summary>
		private readonly Setting<bool> helpVisSetting = new Setting<bool>(false);
		
		private void Awake()
		{
			// These device flags are computed once here as fixed values and are not re-evaluated
			// afterwards.
			ModeController mc = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
			bools["IsVr"] = new Setting<bool>(mc.GetContext().IsVr());
			bools["IsDesktop"] = new Setting<bool>(mc.GetContext().IsDesktop());
			bools["IsMobile"] = new Setting<bool>(DeviceInfo.Info.IsPhone || DeviceInfo.Info.IsTablet);
			
			// May be null when no user is connected, in which case null metadata is passed on to
			// the language settings below.
			Comm.Comm.NotifyApi.INotifyDataUser connUser = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value;
			
			bools["HelpVisible"] = helpVisSetting;
			strings["HelpTooltip"] = helpVisSetting.Translating(vis => vis ? "Hide help information" : "Show help information");
			
			changeableBools["TranscriptionShowOriginalText"] = UserSettings.Instance.TranscriptionShowOriginalText;
			changeableFloats["TranscriptionVrHudDistanceFromEyes"] = UserSettings.Instance.TranscriptionVrHudDistanceFromEyes;
			
			NotifyList<DropdownOption> spokenLanguageOptions = new NotifyList<DropdownOption>();
			// Each time the ordered language list changes, the options are rebuilt with the
			// language code as value and the native name as label; the hook is kept so it can be
			// disposed on destroy.
			IHook availtranscriptionlangsbind = Singletons.NotifyController().Notify.AvailableOrderedTranscriptionLanguages().Bind(langslist =>
			{
				spokenLanguageOptions.UpdateToMatch(langslist.Select(lle => new DropdownOption(lle.code, lle.nativename)).ToList());
			});
			
			NotifyList<DropdownOption> translatedLanguageOptions = new NotifyList<DropdownOption>();
			IHook availtranslationlangsbind = Singletons.NotifyController().Notify.AvailableOrderedTranslationLanguages().Bind(langslist =>
			{
				translatedLanguageOptions.UpdateToMatch(langslist.Select(lle => new DropdownOption(lle.code, lle.nativename)).ToList());
			});
			
			Setting<string> spokenLanguageSetting = new Setting<string>("");
			// Empty or whitespace-only metadata is normalised to "". The debounce flag is raised
			// around the assignment so that SpokenLanguageSettingOnChangedEvent does not send this
			// server-originated value back.
			new NotifyDictionaryValueSetting<string, string>(connUser?.UserMetadata, TranscriptionHelper.SpokenKey, "")
				.Translating(s => string.IsNullOrWhiteSpace(s) ? "" : s)
				.Bind(lang =>
				{
					debounceLangSpoken = true;
					spokenLanguageSetting.Value = lang ?? "";
					debounceLangSpoken = false;
				});
			
			dropdownValues["SpokenLanguageDropdown"] = spokenLanguageSetting;
			dropdownItemLists["SpokenLanguageDropdown"] = spokenLanguageOptions;
			
			Setting<string> translatedLanguageSetting = new Setting<string>("");
			// Same normalisation and echo suppression as the spoken language, using the
			// translated-language key and its own flag.
			new NotifyDictionaryValueSetting<string, string>(connUser?.UserMetadata, TranscriptionHelper.TranslatedKey, "")
				.Translating(s => string.IsNullOrWhiteSpace(s) ? "" : s)
				.Bind(lang =>
				{
					debounceLangTrans = true;
					translatedLanguageSetting.Value = lang ?? "";
					debounceLangTrans = false;
				});
			
			dropdownValues["TranslatedLanguageDropdown"] = translatedLanguageSetting;
			dropdownItemLists["TranslatedLanguageDropdown"] = translatedLanguageOptions;
			
			// Handlers are attached after the metadata bindings are set up; later metadata updates
			// are still filtered out by the debounce flags.
			spokenLanguageSetting.ChangedEvent += SpokenLanguageSettingOnChangedEvent;
			translatedLanguageSetting.ChangedEvent += TranslatedLanguageSettingOnChangedEvent;
			
			ISetting<int> lineCount = UserSettings.Instance.TranscriptionLineCountDesktop;
			// Text input that fails to parse returns the current value, so typing "abc" leaves the
			// line count unchanged while "12" sets it to 12.
			changeableStrings["LineCount"] = lineCount.Translating(s => s.ToString(), s =>
			{
				int? i =  Parse.ParseInt(s);
				return i ?? lineCount.Value;
			});
			
			ISetting<int> fontSizeUserSetting = UserSettings.Instance.TranscriptionUIFontSize;
			// int.TryParse rejects input such as "14.5", so the current font size is kept in that
			// case.
			ISetting<string> fontSize = fontSizeUserSetting.Translating(s => s.ToString(), s =>
			{
				return int.TryParse(s, out int o) ? o : fontSizeUserSetting.Value;
			});
			changeableStrings["TextSize"] = fontSize;
			
			ISetting<int> mobileFontSizeUserSetting = UserSettings.Instance.TranscriptionMobileUIFontSize;
			ISetting<string> mobileFontSize = mobileFontSizeUserSetting.Translating(s => s.ToString(), s =>
			{
				return int.TryParse(s, out int o) ? o : mobileFontSizeUserSetting.Value;
			});
			changeableStrings["MobileTextSize"] = mobileFontSize;
			
			ISetting<float> vrHudDistance = UserSettings.Instance.TranscriptionVrHudDistanceFromEyes;
			ISetting<string> vrHudDistanceText = vrHudDistance.Translating(s => s.ToString(), s =>
			{
				return float.TryParse(s, out float o) ? o : vrHudDistance.Value;
			});
			changeableStrings["VrHudDistance"] = vrHudDistanceText;
			
			colors["FontColor"] = UserSettings.Instance.TranscriptionFontColor;
			colors["BgColor"] = UserSettings.Instance.TranscriptionBackgroundColor;
			
			// The widgets are given the same UserSettings colors that are bound under FontColor
			// and BgColor, so both paths edit one value.
			fontColorWidget.Setup(UserSettings.Instance.TranscriptionFontColor, true);
			bgColorWidget.Setup(UserSettings.Instance.TranscriptionBackgroundColor, true);
			
			IReadonlySetting<bool> retainSetting = TranscriptionHelper.RetainPropSetting();
			IReadonlySetting<bool> enabledSetting = TranscriptionHelper.EnabledPropSetting();
			IReadonlySetting<double> recordDuration = TranscriptionHelper.RecordDurationPropSetting();
			
			bools["TranscriptionExists"] = TranscriptionHelper.ExistsSetting();
			
			// Reads come from the room property setting; writes are handed to UpdateBool, which
			// posts a property update instead of storing the value locally.
			DelegatedReadonlyWrapperSetting<bool> enabledProp = new DelegatedReadonlyWrapperSetting<bool>(enabledSetting,
				b => UpdateBool(TranscriptionHelper.EnabledPropertyId, b));
			changeableBools["Enabled"] = enabledProp;
			
			DelegatedReadonlyWrapperSetting<bool> retainProp = new DelegatedReadonlyWrapperSetting<bool>(retainSetting, 
				b => UpdateBool(TranscriptionHelper.RetainPropId, b));
			changeableBools["Retain"] = retainProp;
			
			// Unlike the other numeric fields, input that fails to parse falls back to
			// DefaultRecordDuration rather than to the current value; for example, "x" posts the
			// default.
			DelegatedReadonlyWrapperSetting<string> durationProp = new DelegatedReadonlyWrapperSetting<string>(recordDuration.Translating(b => b.ToString()), 
				b => UpdateScalar(TranscriptionHelper.RecordDurationPropId,  Parse.ParseSingle(b) ?? TranscriptionHelper.DefaultRecordDuration));
			changeableStrings["RecordDuration"] = durationProp;
			
			ISetting<float> capDuration = UserSettings.Instance.TranscriptionCaptionDuration;
			// Input that fails to parse keeps the current caption duration.
			changeableStrings["DisplayDuration"] = capDuration.Translating(
				s => s.ToString(),
				s =>
				{
					float? f = Parse.ParseSingle(s);
					return f ?? capDuration.Value;
				});
				
			// Detaches the change handlers and disposes the two language-list hooks, so callbacks
			// stop reaching this menu after destruction.
			this.ExecOnDestroy(() =>
			{
				spokenLanguageSetting.ChangedEvent -= SpokenLanguageSettingOnChangedEvent;
				translatedLanguageSetting.ChangedEvent -= TranslatedLanguageSettingOnChangedEvent;
				
				availtranscriptionlangsbind?.Dispose();
				availtranslationlangsbind?.Dispose();
			});
		}
		
		/// <summary>
		/// Each flag is true only while a metadata-driven assignment is in progress, and it is
		/// cleared straight afterwards on the same thread.
		/// </summary>
		private bool debounceLangSpoken = false;
		private bool debounceLangTrans = false;
		
		public void ToggleHelp()
		{
			helpVisSetting.Toggle();
		}
		
		public void ResetDefaults()
		{
			UserSettings.Instance.SetTranscriptionDefaults();
		}
		
		/// <summary>
		/// Fire-and-forget: a failure is only logged and is not retried, and the local setting
		/// keeps the new value either way.
		/// </summary>
		private void TranslatedLanguageSettingOnChangedEvent(string newValue, string oldValue)
		{
			if (debounceLangTrans) return;
			
			Task.Run(async () =>
			{
				try
				{
					await RestCommunicationHelpers.UpdateUserMetaData(TranscriptionHelper.TranslatedKey, newValue);
				}
				catch (Exception e)
				{
					DebugOutput.Info($"  Failed to assign user's reading language metadata: {e}");
				}
			});
		}
		
		/// <summary>
		/// Mirrors the translated handler for the spoken-language metadata key.
		/// </summary>
		private void SpokenLanguageSettingOnChangedEvent(string newValue, string oldValue)
		{
			if (debounceLangSpoken) return;
			
			Task.Run(async () =>
			{
				try
				{
					await RestCommunicationHelpers.UpdateUserMetaData(TranscriptionHelper.SpokenKey, newValue);
				}
				catch (Exception e)
				{
					DebugOutput.Info($"  Failed to assign user's spoken language metadata: {e}");
				}
			});
		}
		
		/// <summary>
		/// Posts a user-level assignment at user priority whose generator is the constant value,
		/// then completes the operation.
		/// </summary>
		private void UpdateBool(PropertyId propertyId, bool value)
		{
			print($"{propertyId}! is now: {value}");
			
			Singletons.SessionController().RoomSystem.LiveOpsSys.Create(new OpPropertyUpdateLive()
			{
				Property = propertyId,
				
				Assignment = new BooleanPropertyAssignmentLive
				{
					AssignmentId = WellKnownAssignmentIds.User,
					
					Priority = WellKnownAssignmentIds.UserPriority,
					
					GeneratorPb = new Comm.Comm.LiveTypes.BooleanPropertyValue()
					{
						Constant = value,
					},
				},
			}).PostAndComplete();
		}
		
		/// <summary>
		/// Unlike UpdateBool, this sets OverridingPriority, and it narrows the double to float for
		/// the scalar constant.
		/// </summary>
		private void UpdateScalar(PropertyId propertyId, double value)
		{
			print($"{propertyId}! is now: {value}");
			
			Singletons.SessionController().RoomSystem.LiveOpsSys.Create(new OpPropertyUpdateLive()
			{
				Property = propertyId,
				
				Assignment = new ScalarPropertyAssignmentLive
				{
					AssignmentId = WellKnownAssignmentIds.User,
					
					OverridingPriority = WellKnownAssignmentIds.UserPriority,
					
					GeneratorPb = new Comm.Comm.LiveTypes.ScalarPropertyValue()
					{
						Constant = (float)value,
					},
				},
			}).PostAndComplete();
		}
	}
}
