using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A plain stored value. Setting an equal value does nothing; a different one raises
    /// <see cref="ChangedEvent"/> once, after the value is stored.
    /// </summary>
    public class Setting<T> : ISetting<T>
    {
        private readonly object sync = new object();
        private T value;
        private SettingChangeEvent<T> changed;

        public Setting()
        {
        }

        public Setting(T initVal)
        {
            value = initVal;
        }

        public T Value
        {
            get
            {
                lock (sync)
                {
                    return value;
                }
            }
            set
            {
                T old;
                SettingChangeEvent<T> handlers;
                lock (sync)
                {
                    if (EqualityComparer<T>.Default.Equals(this.value, value))
                        return;
                    old = this.value;
                    this.value = value;
                    handlers = changed;
                }

                handlers?.Invoke(value, old);
            }
        }

        public event SettingChangeEvent<T> ChangedEvent
        {
            add
            {
                lock (sync)
                {
                    changed += value;
                }
            }
            remove
            {
                lock (sync)
                {
                    changed -= value;
                }
            }
        }

        /// <summary>Reads the setting as its value (the default for a null setting).</summary>
        public static implicit operator T(Setting<T> setting)
        {
            return setting == null ? default : setting.Value;
        }

        public override string ToString()
        {
            return Value?.ToString() ?? "null";
        }
    }
}
