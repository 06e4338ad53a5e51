using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Velletra.Base.Settings;

/// <summary>
/// Combinators and subscription helpers on settings. In the global namespace because callers use
/// them on settings they got from elsewhere without importing Velletra.Base.Settings (for example
/// <c>UserSettings.Instance.SideButtonsSlide.Toggle()</c> in TouchpadMenus).
/// </summary>
public static class SettingExtensions
{
    private static readonly ConditionalWeakTable<object, IHook> boundTo = new ConditionalWeakTable<object, IHook>();

    /// <summary>A read-only setting that follows <c>translate(setting.Value)</c>.</summary>
    public static IReadonlySetting<TOut> Translating<T, TOut>(this IReadonlySetting<T> setting, Func<T, TOut> translate)
    {
        return new TranslatingSetting<T, TOut>(setting, translate);
    }

    /// <summary>A two-way translation: writes go back into the setting through <c>translateBack</c>.</summary>
    public static ISetting<TOut> Translating<T, TOut>(this ISetting<T> setting, Func<T, TOut> translate, Func<TOut, T> translateBack)
    {
        return new TranslatingBidirSetting<T, TOut>(setting, translate, translateBack);
    }

    /// <summary>A read-only setting that follows <c>translate(setting.Value, other.Value)</c>.</summary>
    public static IReadonlySetting<TOut> AndTranslating<T, TOther, TOut>(this IReadonlySetting<T> setting, IReadonlySetting<TOther> other, Func<T, TOther, TOut> translate)
    {
        return new MultiTranslatingSetting<T, TOther, TOut>(setting, other, translate);
    }

    /// <summary>The same as <see cref="AndTranslating{T, TOther, TOut}"/>.</summary>
    public static IReadonlySetting<TOut> MultiTranslate<T, TOther, TOut>(this IReadonlySetting<T> setting, IReadonlySetting<TOther> other, Func<T, TOther, TOut> translate)
    {
        return AndTranslating(setting, other, translate);
    }

    /// <summary>True while this setting and all the others are true (null ones are left out).</summary>
    public static MultiWrappedSettingAnd AndSetting(this IReadonlySetting<bool> setting, params IReadonlySetting<bool>[] others)
    {
        return new MultiWrappedSettingAnd(Prepend(setting, others));
    }

    /// <summary>True while this setting or any of the others is true (null ones are left out).</summary>
    public static MultiWrappedSettingOr OrSetting(this IReadonlySetting<bool> setting, params IReadonlySetting<bool>[] others)
    {
        return new MultiWrappedSettingOr(Prepend(setting, others));
    }

    private static IReadonlySetting<bool>[] Prepend(IReadonlySetting<bool> first, IReadonlySetting<bool>[] rest)
    {
        rest = rest ?? new IReadonlySetting<bool>[0];
        var all = new IReadonlySetting<bool>[rest.Length + 1];
        all[0] = first;
        rest.CopyTo(all, 1);
        return all;
    }

    /// <summary>The negation of a bool setting.</summary>
    public static TranslatingSetting<bool, bool> Inverse(this IReadonlySetting<bool> setting)
    {
        return new TranslatingSetting<bool, bool>(setting, b => !b);
    }

    /// <summary>Flips a bool setting.</summary>
    public static void Toggle(this ISetting<bool> setting)
    {
        setting.Value = !setting.Value;
    }

    /// <summary>
    /// Follows the setting held in this setting's value; <paramref name="defaultValue"/> while
    /// <paramref name="select"/> gives null.
    /// </summary>
    public static IReadonlySetting<T> SubSettingReadonly<TOuter, T>(this IReadonlySetting<TOuter> setting, Func<TOuter, IReadonlySetting<T>> select, T defaultValue = default)
    {
        return new SubSettingReadonly<TOuter, T>(setting, select, defaultValue);
    }

    /// <summary>
    /// As <see cref="SubSettingReadonly{TOuter,T}"/>, writable: writes go to the inner setting
    /// <paramref name="select"/> gives for the current outer value.
    /// </summary>
    public static ISetting<T> SubSetting<TOuter, T>(this IReadonlySetting<TOuter> setting, Func<TOuter, ISetting<T>> select, T defaultValue = default)
    {
        return new SubSetting<TOuter, T>(setting, select, defaultValue);
    }

    /// <summary>
    /// The enum setting as its member name; writing a name stores that member (a name that is
    /// not a member throws).
    /// </summary>
    public static ISetting<string> EnumSettingToStringSetting<T>(this ISetting<T> setting) where T : struct, Enum
    {
        return new TranslatingBidirSetting<T, string>(setting, v => v.ToString(), s => (T)Enum.Parse(typeof(T), s));
    }

    /// <summary>The setting object itself, cast to <typeparamref name="TCast"/>.</summary>
    public static TCast As<TCast>(this IReadonlySetting setting)
    {
        return (TCast)setting;
    }

    /// <summary>Calls <paramref name="handler"/> on each change (not now).</summary>
    public static IHook Hook<T>(this IReadonlySetting<T> setting, SettingChangeEvent<T> handler)
    {
        setting.ChangedEvent += handler;
        return new ActionHook(() => setting.ChangedEvent -= handler);
    }

    /// <summary>Calls <paramref name="handler"/> with the new value on each change (not now).</summary>
    public static IHook Hook<T>(this IReadonlySetting<T> setting, Action<T> handler)
    {
        return setting.Hook((SettingChangeEvent<T>)((n, o) => handler(n)));
    }

    /// <summary>Calls <paramref name="handler"/> on each change (not now).</summary>
    public static IHook Hook<T>(this IReadonlySetting<T> setting, Action handler)
    {
        return setting.Hook((SettingChangeEvent<T>)((n, o) => handler()));
    }

    /// <summary>
    /// Calls <paramref name="handler"/> now, with the current value as new and the default as
    /// old, and then on each change.
    /// </summary>
    public static IHook Bind<T>(this IReadonlySetting<T> setting, SettingChangeEvent<T> handler)
    {
        var hook = setting.Hook(handler);
        handler(setting.Value, default);
        return hook;
    }

    /// <summary>Calls <paramref name="handler"/> with the current value now and on each change.</summary>
    public static IHook Bind<T>(this IReadonlySetting<T> setting, Action<T> handler)
    {
        return setting.Bind((SettingChangeEvent<T>)((n, o) => handler(n)));
    }

    /// <summary>Calls <paramref name="handler"/> now and on each change.</summary>
    public static IHook Bind<T>(this IReadonlySetting<T> setting, Action handler)
    {
        return setting.Bind((SettingChangeEvent<T>)((n, o) => handler()));
    }

    /// <summary>
    /// Calls <paramref name="handler"/> with the current value now and on each change until it
    /// returns true; then it is unhooked.
    /// </summary>
    public static IHook BindUntilTrue<T>(this IReadonlySetting<T> setting, Func<T, bool> handler)
    {
        var done = false;
        SettingChangeEvent<T> onChange = null;
        onChange = (n, o) =>
        {
            if (done || !handler(n))
                return;
            done = true;
            setting.ChangedEvent -= onChange;
        };
        var hook = setting.Hook(onChange);
        onChange(setting.Value, default);
        return hook;
    }

    /// <summary>Completes once <paramref name="predicate"/> holds for the value (at once if it already does).</summary>
    public static Task AwaitPredicate<T>(this IReadonlySetting<T> setting, Func<T, bool> predicate)
    {
        var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        setting.BindUntilTrue(v =>
        {
            if (!predicate(v))
                return false;
            tcs.TrySetResult(true);
            return true;
        });
        return tcs.Task;
    }

    /// <summary>
    /// Makes <paramref name="setting"/> copy <paramref name="source"/>'s value now and on each
    /// change. Binding the same setting again replaces its previous binding.
    /// </summary>
    public static IHook BindTo<T>(this ISetting<T> setting, IReadonlySetting<T> source)
    {
        lock (boundTo)
        {
            if (boundTo.TryGetValue(setting, out var previous))
            {
                previous.Dispose();
                boundTo.Remove(setting);
            }

            var hook = source.Bind(v => setting.Value = v);
            boundTo.Add(setting, hook);
            return hook;
        }
    }
}
