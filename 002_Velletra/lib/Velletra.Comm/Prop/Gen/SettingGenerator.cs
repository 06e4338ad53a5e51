using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>
    /// Follows a value this client computes itself (a "dynamic" property default). It is never sent to
    /// other clients: they compute their own.
    /// </summary>
    public class SettingGenerator<T> : IGenerator<T>
    {
        public SettingGenerator(IReadonlySetting<T> source)
        {
            Source = source;
        }

        public IReadonlySetting<T> Source { get; }

        public ILiveGeneratorValue<T> Evaluate(GeneratorContext context)
        {
            var live = new LiveGeneratorValue<T>(Maybes.Of(Source.Value));
            SettingChangeEvent<T> handler = (n, o) => live.Set(n);
            Source.ChangedEvent += handler;
            live.AlsoOnDispose(() => Source.ChangedEvent -= handler);
            return live;
        }
    }
}
