/*
 * Evaluates a JavaScript expression with the Jint engine and keeps the result live. Each Evaluate
 * call creates a Run that owns one engine and evaluates once at once. The Run evaluates again
 * whenever a property the script read through prop(...) changes, or a missing one appears.
 * Subclasses only convert the script's result with FromJs. Dependencies are learned afresh on
 * every evaluation, so properties the script no longer reads are unsubscribed. Disposing the live
 * value calls Stop, which ends every subscription and turns later evaluations into no-ops.
 */
using System;
using System.Collections.Generic;
using Jint;
using Jint.Native;
using Jint.Runtime;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ExpressionEval
{
    /// <summary>A JS expression generator of values of type <typeparamref name="T"/>.</summary>
    public abstract class AExpressionEvaluator<T> : AExpressionEvaluator, IGenerator<T>
    {
        protected AExpressionEvaluator(string jsFunction) : base(jsFunction)
        {
        }

        /// <summary>Turns the expression's result into a value of the property's type; throws when it can't.</summary>
        protected abstract T FromJs(Engine engine, JsValue value);

        public ILiveGeneratorValue<T> Evaluate(GeneratorContext context)
        {
            return new Run(this, context).Live;
        }

        /// <summary>
        /// Two evaluators are equal when they have the same concrete type and the same script text,
        /// which matches the hash below.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && ((AExpressionEvaluator)obj).JsFunction == JsFunction;
        }

        public override int GetHashCode()
        {
            return JsFunction.GetHashCode();
        }

        /// <summary>One running evaluation: the engine, the properties read last time and their subscriptions.</summary>
        private class Run
        {
            private readonly AExpressionEvaluator<T> gen;
            private readonly GeneratorContext context;
            private readonly Engine engine;
            private readonly Dictionary<IUntypedPropertyValue, IDisposable> dependencies = new Dictionary<IUntypedPropertyValue, IDisposable>();
            private readonly Dictionary<string, IDisposable> waiting = new Dictionary<string, IDisposable>();
            private HashSet<IUntypedPropertyValue> readThisTime;
            private bool evaluating;
            private bool disposed;

            public Run(AExpressionEvaluator<T> gen, GeneratorContext context)
            {
                this.gen = gen;
                this.context = context;
                // Each run has its own engine, limited to 250 ms, a recursion depth of 64 and
                // 100000 statements. A script that passes a limit throws, and Evaluate turns that
                // into a failed value.
                engine = new Engine(o => o.TimeoutInterval(TimeSpan.FromMilliseconds(250)).LimitRecursion(64).MaxStatements(100000));
                // Scripts read properties by calling prop with a path string.
                engine.SetValue("prop", new Func<string, JsValue>(ReadProperty));
                // The live value starts out failed until the first evaluation below sets it;
                // disposing it runs Stop.
                Live = new LiveGeneratorValue<T>(Maybes.Fail<T>(new InvalidOperationException("Not evaluated")), Stop);
                Evaluate();
            }

            public LiveGeneratorValue<T> Live { get; }

            private JsValue ReadProperty(string path)
            {
                // With no container no property can be read; the thrown JavaScriptException
                // becomes the run's failure.
                if (context.Container == null)
                    throw new JavaScriptException($"prop(\"{path}\"): the expression has no property container");
                var prop = context.Container.FindProperty(new PropertyId(path)) as IUntypedPropertyValue;
                if (prop == null)
                {
                    // Evaluated again once the property comes into being.
                    if (!waiting.ContainsKey(path))
                    {
                        var appears = context.Container.SearchForGenericProperty(new PropertyId(path));
                        SettingChangeEvent<IProperty> onAppear = (n, o) => Evaluate();
                        appears.ChangedEvent += onAppear;
                        // Each missing path gets exactly one appearance subscription, which is
                        // kept until Stop even after the property appears.
                        waiting.Add(path, new ActionDisposable(() => appears.ChangedEvent -= onAppear));
                    }
                    throw new JavaScriptException($"prop(\"{path}\"): no such property");
                }
                // Recording the read keeps this subscription alive through DropUnusedDependencies
                // after the current evaluation.
                readThisTime.Add(prop);
                // A property is subscribed only once; later reads reuse the existing subscription.
                if (!dependencies.ContainsKey(prop))
                    dependencies.Add(prop, prop.SubscribeUntyped(Evaluate));
                var value = prop.CurrentObject(out var error);
                if (error != null)
                    throw new JavaScriptException($"prop(\"{path}\"): {error.Message}");
                return ToJs(engine, value);
            }

            private void Evaluate()
            {
                if (disposed)
                    return;
                // Re-entry while the script is still running, for example a subscription firing
                // during a read, counts as a self-dependency and fails the value instead of
                // recursing.
                if (evaluating)
                {
                    Live.Fail(new InvalidOperationException("The expression depends on its own value"));
                    return;
                }

                evaluating = true;
                // A fresh set for each evaluation, so only what this pass of the script reads
                // stays subscribed.
                readThisTime = new HashSet<IUntypedPropertyValue>();
                try
                {
                    var result = engine.Evaluate(gen.JsFunction);
                    Live.Set(gen.FromJs(engine, result));
                }
                catch (Exception ex)
                {
                    Live.Fail(ex);
                }
                finally
                {
                    evaluating = false;
                    // This runs even when the script threw, so a failed evaluation keeps only the
                    // subscriptions it reached before failing.
                    DropUnusedDependencies();
                }
            }

            private void DropUnusedDependencies()
            {
                // Unused keys are collected first because a dictionary can't be changed while it
                // is being enumerated.
                var unused = new List<IUntypedPropertyValue>();
                foreach (var dep in dependencies.Keys)
                {
                    if (!readThisTime.Contains(dep))
                        unused.Add(dep);
                }
                foreach (var dep in unused)
                {
                    dependencies[dep].Dispose();
                    dependencies.Remove(dep);
                }
            }

            private void Stop()
            {
                // Set first so that any notification arriving later returns early from Evaluate.
                disposed = true;
                foreach (var sub in dependencies.Values)
                    sub.Dispose();
                dependencies.Clear();
                foreach (var sub in waiting.Values)
                    sub.Dispose();
                waiting.Clear();
            }
        }
    }
}
