namespace Velletra.Base.Settings
{
    /// <summary>
    /// Any setting, whatever its value type; lets a setting be cast with <c>As&lt;T&gt;()</c>.
    /// </summary>
    public interface IReadonlySetting
    {
    }

    /// <summary>
    /// A value that can be read and watched. <see cref="ChangedEvent"/> fires only when the value
    /// really changes.
    /// </summary>
    public interface IReadonlySetting<out T> : IReadonlySetting
    {
        T Value { get; }

        event SettingChangeEvent<T> ChangedEvent;
    }
}
