using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;

namespace Velletra.Comm.Prop
{
    public static class PropertyExtensions
    {
        /// <summary>Calls <paramref name="handler"/> with the value now and on every change; values in error are skipped.</summary>
        public static IHook Bind<T>(this IPropertyValue<T> property, Action<T> handler)
        {
            return property.Current.Bind(m =>
            {
                if (m != null && m.Error == null)
                    handler(m.Value);
            });
        }

        /// <summary>Calls <paramref name="handler"/> with the value or its error now and on every change.</summary>
        public static IHook BindMaybe<T>(this IPropertyValue<T> property, Action<Maybe<T>> handler)
        {
            return property.Current.Bind(handler);
        }

        /// <summary>Calls <paramref name="handler"/> with the text value parsed as <typeparamref name="TEnum"/> (any case); texts that are no member are skipped.</summary>
        public static IHook BindEnum<TEnum>(this IPropertyValue<string> property, Action<TEnum> handler) where TEnum : struct, Enum
        {
            return property.Bind(s =>
            {
                if (Enum.TryParse<TEnum>(s, true, out var v))
                    handler(v);
            });
        }

        public static bool IsDefined(this IProperty property)
        {
            return property.DefinedSetting.Value;
        }

        /// <summary>
        /// Whether the property exists: defined or given a value (by any assignment, whatever the
        /// value); a property that does not exist (null) does not.
        /// </summary>
        public static IReadonlySetting<bool> IsDefinedSetting(this IProperty property)
        {
            return property == null ? new Setting<bool>(false) : ((IPropertyDiagnostics)property).LiveGeneratorUntyped.Translating(g => g != null);
        }

        /// <summary>
        /// True while the number is increasing: while a playback clock with positive speed drives it, or, for
        /// other generators, while its last change went up.
        /// </summary>
        public static IReadonlySetting<bool> DerivativeGreaterThanZero(this IProperty<double> property, PropertySetManager container)
        {
            var result = new Setting<bool>();
            var rising = false;
            void Update()
            {
                if (property.LiveGeneratorAssignment.Value?.data?.Unwrap() is ScalarGeneratorPlaybackBasic clock)
                    result.Value = clock.Playing && clock.SpeedWhilePlaying > 0;
                else
                    result.Value = rising;
            }
            property.Current.ChangedEvent += (n, o) =>
            {
                rising = n?.Error == null && o?.Error == null && n != null && o != null && n.Value > o.Value;
                Update();
            };
            property.LiveGeneratorAssignment.ChangedEvent += (n, o) => Update();
            Update();
            return result;
        }
    }
}
