namespace Velletra.Base.Settings
{
    /// <summary>
    /// Raised after a setting's value changed, with the value it has now and the one it had.
    /// </summary>
    public delegate void SettingChangeEvent<in T>(T newValue, T oldValue);
}
