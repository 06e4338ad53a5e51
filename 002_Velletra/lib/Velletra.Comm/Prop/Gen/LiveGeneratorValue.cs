using System;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>The plain running generator: a value holder and what to release when it stops.</summary>
    public class LiveGeneratorValue<T> : ILiveGeneratorValue<T>
    {
        private readonly Setting<Maybe<T>> value;
        private Action onDispose;

        public LiveGeneratorValue(Maybe<T> initial, Action onDispose = null)
        {
            value = new Setting<Maybe<T>>(initial);
            this.onDispose = onDispose;
        }

        public IReadonlySetting<Maybe<T>> Value => value;

        public void Set(T v)
        {
            value.Value = Maybes.Of(v);
        }

        public void Fail(Exception error)
        {
            value.Value = Maybes.Fail<T>(error);
        }

        public void Set(Maybe<T> v)
        {
            value.Value = v;
        }

        /// <summary>Adds something to release when this value stops.</summary>
        public void AlsoOnDispose(Action action)
        {
            onDispose += action;
        }

        public void Dispose()
        {
            var d = onDispose;
            onDispose = null;
            d?.Invoke();
        }
    }
}
