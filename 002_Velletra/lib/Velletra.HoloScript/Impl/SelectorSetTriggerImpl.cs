/*
 * Watches the containers a selector matches and fires a {change, id} object when one joins or
 * leaves that set, filtered by setChange. OnActivate builds the resolver and binds to its result
 * list. OnDeactivate unbinds and then shuts the resolver down.
 */
using Jint.Native;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Selectors;

namespace Velletra.HoloScript.Impl
{
    /// <summary>
    /// Fires with {change: "added" | "removed", id} when a container joins or leaves the selector's set.
    /// Containers already in the set at activation do not fire.
    /// </summary>
    public class SelectorSetTriggerImpl : BuiltInTrigger
    {
        private readonly SelectorSetTrigger data;
        private readonly ViewSelector selector;
        private readonly PropertySetManager origin;
        private ViewSelectorDynamicResolver resolver;
        private IHook hook;
        /// <summary>
        /// True only while BindAll runs inside OnActivate. Changed ignores every callback made in
        /// that window, which keeps containers already matched at activation silent.
        /// </summary>
        private bool binding;

        public SelectorSetTriggerImpl(ScriptingSystem sys, SelectorSetTrigger data, ViewSelector selector) : base(sys)
        {
            this.data = data;
            this.selector = selector;
            origin = sys.RuntimeImpl.ContextualContext?.ContextScript.ScriptInitiatorContext.OriginatingPropertyContainer;
        }

        protected override void OnActivate()
        {
            resolver = new ViewSelectorDynamicResolver(Sys, origin, selector);
            binding = true;
            hook = resolver.Result.BindAll(c => Changed("added", c), c => Changed("removed", c));
            binding = false;
        }

        private void Changed(string change, PropertySetManager container)
        {
            // setChange "both" passes every change; any other value passes only the equal change.
            if (binding || (data.setChange != "both" && data.setChange != change))
                return;
            // The id is taken as a string now, so the lambda for Fire does not hold the container.
            var id = container.AbsoluteId.ToString();
            Fire(() =>
            {
                var o = new JsObject(Sys.Engine);
                o.Set("change", change);
                o.Set("id", id);
                return o;
            });
        }

        protected override void OnDeactivate()
        {
            // The hook is disposed before the resolver is shut down. Shutdown empties the result,
            // and with the hook still bound that would fire "removed" for every matched container.
            hook?.Dispose();
            hook = null;
            resolver?.Shutdown();
            resolver = null;
        }
    }
}
