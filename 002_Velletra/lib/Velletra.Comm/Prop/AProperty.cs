/*
 * Resolves a property's value from competing generator assignments and keeps it live. UpdateValue
 * and RemoveAssignment change the list under a lock and then call Reselect. Reselect picks the
 * winner, disposes the previous evaluation, evaluates the new generator against the container, and
 * forwards its value changes into Current. Define installs the default generator and metadata and
 * counts nested definitions; its handle undoes them when the last one is disposed. Selection never
 * throws: a missing generator or a failed evaluation is stored as a failed Maybe, and the error is
 * mirrored into CurrentErrorState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop
{
    /// <summary>
    /// The shared implementation of every typed property. It holds the assignments made to the property
    /// (journal operations, content and animation) and, apart from them, the definition default; it runs
    /// the generator of the winning assignment (highest priority, the later one on a tie), or the default
    /// when no assignment applies, and publishes its value as <see cref="Current"/>. A property object
    /// exists as soon as someone looks it up, so references and journal operations can reach it before
    /// the code that defines it has run.
    /// </summary>
    public abstract class AProperty<T> : IProperty<T>, IPropertyDiagnostics, IUntypedPropertyValue
    {
        /// <summary>
        /// Static and shared by every property of every type. It stamps each assignment with a
        /// rising order, so the later assignment wins a priority tie.
        /// </summary>
        private static long assignmentCounter;

        private readonly List<GeneratorAssignment<T>> assignments = new List<GeneratorAssignment<T>>();
        /// <summary>
        /// Kept out of the assignment list and used only when no assignment exists.
        /// </summary>
        private IGenerator<T> defaultGenerator;
        private readonly Setting<GeneratorAssignment<T>> liveAssignment = new Setting<GeneratorAssignment<T>>();
        private readonly Setting<IGenerator> liveGeneratorUntyped = new Setting<IGenerator>();
        private readonly Setting<Maybe<T>> current;
        private readonly Setting<PropertyMetadata> meta = new Setting<PropertyMetadata>();
        private readonly Setting<bool> defined = new Setting<bool>(false);
        private readonly Setting<Exception> errorState = new Setting<Exception>();
        private readonly Setting<int> currPriority = new Setting<int>(WellKnownAssignmentIds.DefaultPriority);
        private readonly Setting<string> currAssignmentId = new Setting<string>();

        private ILiveGeneratorValue<T> liveValue;
        private GeneratorContextOptionals optionals;
        private int definitionCount;

        protected AProperty(PropertySetManager container, string identifier)
        {
            Container = container;
            Identifier = identifier;
            // Until a generator is chosen, the value is a failure saying the property is not
            // defined.
            current = new Setting<Maybe<T>>(Maybes.Fail<T>(NotDefinedError()));
            // Every later change to Current copies its error, or null, into errorState. The next
            // line sets the initial error, because the handler only sees changes.
            current.ChangedEvent += (n, o) => errorState.Value = n?.Error;
            errorState.Value = current.Value.Error;
        }

        public string Identifier { get; }
        public PropertySetManager Container { get; }
        public PropertyId AbsoluteId => Container.AbsoluteId.Push(Identifier);

        public IReadonlySetting<Maybe<T>> Current => current;
        public IReadonlySetting<PropertyMetadata> BaseMeta => meta;
        public IReadonlySetting<bool> DefinedSetting => defined;
        public IReadonlySetting<GeneratorAssignment<T>> LiveGeneratorAssignment => liveAssignment;

        /// <summary>The generator that gives the current value.</summary>
        public IReadonlySetting<IGenerator> LiveGeneratorUntyped => liveGeneratorUntyped;

        public IReadonlySetting<Exception> CurrentErrorState => errorState;
        public IReadonlySetting<int> CurrPriority => currPriority;
        public IReadonlySetting<string> CurrAssignmentId => currAssignmentId;

        /// <summary>The current value; throws the generator's error when there is none.</summary>
        public T ValueOrThrow()
        {
            var v = current.Value;
            // A null Maybe is reported the same way as an undefined property.
            if (v == null)
                throw NotDefinedError();
            if (v.Error != null)
                throw v.Error;
            return v.Value;
        }

        public object CurrentObject(out Exception error)
        {
            var v = current.Value;
            error = v?.Error;
            return v == null || v.Error != null ? null : (object)v.Value;
        }

        public IDisposable SubscribeUntyped(Action onChange)
        {
            // The handler is kept in a local so the returned disposable removes exactly that
            // delegate.
            SettingChangeEvent<Maybe<T>> handler = (n, o) => onChange();
            current.ChangedEvent += handler;
            return new ActionDisposable(() => current.ChangedEvent -= handler);
        }

        public abstract GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories);

        public void UpdateValue(string assignmentId, int priority, IGenerator<T> generator)
        {
            if (assignmentId == null)
                throw new ArgumentNullException(nameof(assignmentId));
            // A null generator means removal, so UpdateValue with null behaves like
            // RemoveAssignment.
            if (generator == null)
            {
                RemoveAssignment(assignmentId);
                return;
            }

            lock (assignments)
            {
                // The Default id replaces the default generator instead of adding an assignment,
                // so the priority argument is ignored for it.
                if (assignmentId == WellKnownAssignmentIds.Default)
                    defaultGenerator = generator;
                else
                {
                    // An id holds at most one assignment. Reassigning drops the old entry and
                    // gives the new one a fresh order, so it now wins ties against assignments
                    // made before it.
                    assignments.RemoveAll(a => a.identifier == assignmentId);
                    assignments.Add(new GeneratorAssignment<T>(assignmentId, priority, generator, ++assignmentCounter));
                }
            }
            // Reselect runs outside the lock, so evaluating a generator and raising change events
            // never happen while the list is locked.
            Reselect();
        }

        public bool RemoveAssignment(string assignmentId)
        {
            int removed;
            lock (assignments)
            {
                if (assignmentId == WellKnownAssignmentIds.Default)
                {
                    // Removing the default counts only if one was set, so Reselect runs only on a
                    // real change.
                    removed = defaultGenerator == null ? 0 : 1;
                    defaultGenerator = null;
                }
                else
                    removed = assignments.RemoveAll(a => a.identifier == assignmentId);
            }
            if (removed > 0)
                Reselect();
            return removed > 0;
        }

        /// <summary>Drops the value that <paramref name="assignmentId"/> assigned, if any.</summary>
        public void ClearValue(string assignmentId) => RemoveAssignment(assignmentId);

        /// <summary>
        /// Gives the property its metadata and default generator. The default is kept apart from the
        /// assignments: it gives the value only while no assignment applies, and then
        /// <see cref="LiveGeneratorAssignment"/> is null. Definitions nest: the property stays defined
        /// until every returned handle is disposed.
        /// </summary>
        internal IDisposable Define(IGenerator<T> defaultGenerator, PropertyMetadata metadata, GeneratorContextOptionals contextOptionals)
        {
            // A null options argument keeps the options from an earlier definition.
            if (contextOptionals != null)
                optionals = contextOptionals;
            meta.Value = metadata;
            // Example: two Define calls raise the count to 2, and the second one's default
            // generator replaces the first. Disposing one handle lowers the count to 1 and changes
            // nothing. Disposing the other clears the default and marks the property undefined.
            definitionCount++;
            defined.Value = true;
            UpdateValue(WellKnownAssignmentIds.Default, WellKnownAssignmentIds.DefaultPriority, defaultGenerator);
            Container.NotifyDefinitionChanged(this, true);

            var done = false;
            return new ActionDisposable(() =>
            {
                // done makes each handle count once, however often it is disposed.
                if (done)
                    return;
                done = true;
                if (--definitionCount > 0)
                    return;
                defined.Value = false;
                meta.Value = null;
                RemoveAssignment(WellKnownAssignmentIds.Default);
                Container.NotifyDefinitionChanged(this, false);
            });
        }

        private void Reselect()
        {
            GeneratorAssignment<T> winner;
            IGenerator<T> generator;
            lock (assignments)
            {
                // Example: A at priority 5 with order 3 and B at priority 5 with order 7 give B,
                // the later one. A C at priority 6 would beat both.
                winner = assignments.OrderByDescending(a => a.priority).ThenByDescending(a => a.order).FirstOrDefault();
                generator = winner?.data ?? defaultGenerator;
            }

            // When neither the winner nor the generator has changed, the running evaluation is
            // kept and nothing is raised. Comparing the generator as well catches a replaced
            // default while no assignment applies.
            if (ReferenceEquals(winner, liveAssignment.Value) && ReferenceEquals(generator, liveGeneratorUntyped.Value))
                return;

            // The old evaluation is unsubscribed before it is disposed, so it cannot write into
            // Current after the switch.
            if (liveValue != null)
            {
                liveValue.Value.ChangedEvent -= OnLiveValueChanged;
                liveValue.Dispose();
            }
            liveValue = null;

            currPriority.Value = winner?.priority ?? WellKnownAssignmentIds.DefaultPriority;
            // The id is the winner's; otherwise it is the Default id when the default generator is
            // in use; otherwise it is null.
            currAssignmentId.Value = winner?.identifier ?? (generator == null ? null : WellKnownAssignmentIds.Default);
            liveGeneratorUntyped.Value = generator;
            liveAssignment.Value = winner;

            if (generator == null)
            {
                current.Value = Maybes.Fail<T>(NotDefinedError());
                return;
            }

            try
            {
                // Evaluated against this property's own container, so references resolve from
                // there.
                liveValue = generator.Evaluate(new GeneratorContext(Container, optionals));
                liveValue.Value.ChangedEvent += OnLiveValueChanged;
                current.Value = liveValue.Value.Value;
            }
            catch (Exception ex)
            {
                // An Evaluate that throws is stored as a failed value instead of propagating.
                current.Value = Maybes.Fail<T>(ex);
            }
        }

        private void OnLiveValueChanged(Maybe<T> newValue, Maybe<T> oldValue)
        {
            current.Value = newValue;
        }

        private Exception NotDefinedError()
        {
            return new InvalidOperationException($"Property '{Identifier}' has no value (it is not defined)");
        }

        public override string ToString()
        {
            return $"{GetType().Name} {AbsoluteId}";
        }
    }
}
