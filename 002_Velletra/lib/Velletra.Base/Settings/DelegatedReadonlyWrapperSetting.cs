using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A writable face on a read-only setting: reads and change events come from the source, and a
    /// write is handed to the setter delegate instead of being stored. The value changes only
    /// when the source does.
    /// </summary>
    public class DelegatedReadonlyWrapperSetting<T> : ISetting<T>
    {
        private readonly IReadonlySetting<T> source;
        private readonly Action<T> setter;

        public DelegatedReadonlyWrapperSetting(IReadonlySetting<T> source, Action<T> setter)
        {
            this.source = source;
            this.setter = setter;
        }

        public T Value
        {
            get => source.Value;
            set => setter(value);
        }

        public event SettingChangeEvent<T> ChangedEvent
        {
            add => source.ChangedEvent += value;
            remove => source.ChangedEvent -= value;
        }
    }
}
