namespace Velletra.Base.Settings
{
    /// <summary>
    /// A setting whose value is fixed when it is made; its ChangedEvent never fires.
    /// </summary>
    public class ConstantSetting<T> : IReadonlySetting<T>
    {
        public ConstantSetting(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public event SettingChangeEvent<T> ChangedEvent
        {
            add { }
            remove { }
        }
    }
}
