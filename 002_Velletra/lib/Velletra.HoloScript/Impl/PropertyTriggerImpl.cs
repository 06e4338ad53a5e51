using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.Runtime.Values;

namespace Velletra.HoloScript.Impl
{
    /// <summary>
    /// Fires with the property's new value whenever the property at the id changes (an error or an
    /// undefined property gives null). A property that does not exist yet is waited for.
    /// <typeparamref name="T"/> is the value type expected; object accepts any property.
    /// </summary>
    public class PropertyTriggerImpl<T> : BuiltInTrigger
    {
        private readonly PropertyId propId;
        private readonly bool immediatelyFire;
        private IReadonlySetting<IProperty> found;
        private IDisposable subscription;

        public PropertyTriggerImpl(ScriptingSystem sys, PropertyId propId, bool immediatelyFire) : base(sys)
        {
            this.propId = propId;
            this.immediatelyFire = immediatelyFire;
        }

        protected override void OnActivate()
        {
            found = Sys.PropertiesRoot.SearchForGenericProperty(propId);
            found.ChangedEvent += OnFound;
            OnFound(found.Value, null);
        }

        private void OnFound(IProperty prop, IProperty old)
        {
            if (!(prop is IUntypedPropertyValue value) || subscription != null)
                return;
            if (typeof(T) != typeof(object) && !(prop is IPropertyValue<T>))
                return;
            subscription = value.SubscribeUntyped(() => FireValue(value));
            if (immediatelyFire)
                FireValue(value);
        }

        private void FireValue(IUntypedPropertyValue prop)
        {
            Fire(() => JsConvert.ToJs(Sys.Engine, prop.CurrentObject(out _)));
        }

        protected override void OnDeactivate()
        {
            if (found != null)
                found.ChangedEvent -= OnFound;
            found = null;
            subscription?.Dispose();
            subscription = null;
        }
    }
}
