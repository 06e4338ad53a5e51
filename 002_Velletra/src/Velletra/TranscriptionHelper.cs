/*
 * Gathers the keys, property paths and property ids for room transcription, and builds read-only
 * settings from the session's property system. The enabled, retain and record-duration settings
 * follow the current value of their property. `ExistsSetting` follows whether the enabled property
 * is defined at all. Each accessor searches the current session controller on every call, so
 * callers should keep the setting they get back rather than call the accessor again.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;

namespace Velletra
{
    public static class TranscriptionHelper
    {
        public static string SpokenKey => "language-spoken";
        public static string TranslatedKey => "language-translated";
        
        public static string EnabledPropPath => "/room/transcription/enabled";
        public static string RecordDuration => "/room/transcription/recordduration";
        public static string RetainPropPath => "/room/transcription/retain";
        /// <summary>
        /// The ids are built once from the path strings above, so a path and its id always refer to
        /// the same property.
        /// </summary>
        public static readonly PropertyId EnabledPropertyId = new(EnabledPropPath);
        public static readonly PropertyId RecordDurationPropId = new(RecordDuration);
        public static readonly PropertyId RetainPropId = new(RetainPropPath);
        
        public static readonly float DefaultRecordDuration = 30;

        /// <summary>
        /// Reports whether the enabled property is defined, not its value, so callers can tell a
        /// room with transcription switched off from one where the property was never set.
        /// </summary>
        public static IReadonlySetting<bool> ExistsSetting() => Singletons.SessionController().PropertiesSystem.SearchForGenericProperty(EnabledPropertyId).SubSettingReadonly(p => p.IsDefinedSetting());

        public static IReadonlySetting<bool> RetainPropSetting() => Singletons.SessionController().PropertiesSystem
                .SearchForBooleanProperty(RetainPropId)
                .Current.Translating(a => a.Value);
        
        
        public static IReadonlySetting<bool> EnabledPropSetting() => Singletons.SessionController().PropertiesSystem
            .SearchForBooleanProperty(EnabledPropertyId)
            .Current.Translating(a => a.Value);
        
        /// <summary>
        /// Yields a double taken from the scalar property's value.
        /// </summary>
        public static IReadonlySetting<double> RecordDurationPropSetting() => Singletons.SessionController().PropertiesSystem
            .SearchForScalarProperty(RecordDurationPropId)
            .Current.Translating(v => v.Value);
    }
}
