using System;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>
    /// Runs a generator outside of any property (for instance a metadata visibility rule) and exposes its
    /// current value; an error or a missing value reads as default(T).
    /// </summary>
    public class GeneratorLiveValueEvaluator<T> : IDisposable
    {
        private readonly ILiveGeneratorValue<T> live;
        private readonly Setting<T> current = new Setting<T>();
        private readonly SettingChangeEvent<Maybe<T>> handler;

        public GeneratorLiveValueEvaluator(IGenerator<T> generator, GeneratorContext context)
        {
            if (generator == null)
                return;
            live = generator.Evaluate(context);
            handler = (n, o) => current.Value = n == null || n.Error != null ? default : n.Value;
            live.Value.ChangedEvent += handler;
            handler(live.Value.Value, null);
        }

        public IReadonlySetting<T> CurrentValue => current;

        public void Dispose()
        {
            if (live == null)
                return;
            live.Value.ChangedEvent -= handler;
            live.Dispose();
        }
    }
}
