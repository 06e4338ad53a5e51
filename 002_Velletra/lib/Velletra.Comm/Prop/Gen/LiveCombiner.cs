/*
 * Combines several part generators into one live value. Each part is evaluated once, and the
 * result is rebuilt from all part values whenever any part changes. The result fails if a part has
 * no generator, has no value or has an error, or if make throws. Disposing the result unsubscribes
 * from every part's live value and disposes it.
 */
using System;
using System.Linq;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>Runs several part generators and gives a value built from all of their values.</summary>
    public static class LiveCombiner
    {
        public static ILiveGeneratorValue<TOut> Combine<TIn, TOut>(GeneratorContext context, IGenerator<TIn>[] parts, Func<TIn[], TOut> make)
        {
            var lives = parts.Select(p => p?.Evaluate(context)).ToArray();
            var result = new LiveGeneratorValue<TOut>(Maybes.Fail<TOut>(new InvalidOperationException("Not evaluated")));

            void Update()
            {
                var values = new TIn[lives.Length];
                for (int i = 0; i < lives.Length; i++)
                {
                    // The first missing or failed part decides the error; later parts are not
                    // checked.
                    var v = lives[i]?.Value.Value;
                    if (lives[i] == null)
                    {
                        result.Fail(new InvalidOperationException($"Part {i} has no generator"));
                        return;
                    }
                    if (v == null || v.Error != null)
                    {
                        result.Fail(v?.Error ?? new InvalidOperationException($"Part {i} has no value"));
                        return;
                    }
                    values[i] = v.Value;
                }
                try
                {
                    result.Set(make(values));
                }
                catch (Exception ex)
                {
                    result.Fail(ex);
                }
            }

            SettingChangeEvent<Maybe<TIn>> handler = (n, o) => Update();
            foreach (var l in lives)
            {
                if (l != null)
                    l.Value.ChangedEvent += handler;
            }
            // Disposal of the parts is tied to the result, so callers only dispose what they get
            // back.
            result.AlsoOnDispose(() =>
            {
                foreach (var l in lives)
                {
                    if (l == null)
                        continue;
                    l.Value.ChangedEvent -= handler;
                    l.Dispose();
                }
            });
            // The first computation replaces the placeholder failure Not evaluated.
            Update();
            return result;
        }
    }
}
