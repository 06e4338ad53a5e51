using Velletra.Base.Settings;

// In Velletra.Base.Math because that is the one namespace every caller imports (one caller does
// not import Velletra.Base.Settings); it lives here with the settings it is built on.
namespace Velletra.Base.Math
{
    /// <summary>
    /// A counter read as a bool: each <see cref="Set"/> must be matched by an <see cref="Unset"/>,
    /// and it is set while more Sets than Unsets were made. Unset never goes below zero.
    /// </summary>
    public class CountedBool
    {
        private readonly object sync = new object();
        private readonly Setting<bool> isSet = new Setting<bool>(false);
        private int count;

        public bool IsSet => isSet.Value;

        /// <summary>Whether it is set, as a setting.</summary>
        public IReadonlySetting<bool> IsSetSetting => isSet;

        public void Set()
        {
            lock (sync)
            {
                count++;
            }

            Update();
        }

        public void Unset()
        {
            lock (sync)
            {
                if (count > 0)
                    count--;
            }

            Update();
        }

        private void Update()
        {
            bool now;
            lock (sync)
            {
                now = count > 0;
            }

            isSet.Value = now;
        }
    }
}
