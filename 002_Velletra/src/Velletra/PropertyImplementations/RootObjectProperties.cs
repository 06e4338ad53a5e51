/*
 * Defines the base properties every root object carries: lock state, importance, type tags and
 * reflection-probe visibility. It also keeps a derived lock-state view and lazily evaluates a
 * non-uniform-scale policy for the object. Changes to visibility, or to the transform while
 * visible, queue a reflection-probe refresh. Shutdown releases the cached policy handle after the
 * base cleanup.
 */
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Comm.LocalTypes;
using UnityEngine;

namespace Velletra.PropertyImplementations
{
    public class RootObjectProperties : APropertyBoundComponent
    {
        public IReadonlySetting<bool> CurrLockState;

        
        /// <summary>
        /// Returns null before Setup. After Setup it evaluates once and caches the handle. Shutdown
        /// disposes and clears the cache, so a later read evaluates again.
        /// </summary>
        public IEvaluatedPolicyHandle CanNonUniformScalePolicyHandle
        {
            get
            {
                if (ourPropertyContainer == null)
                {
                    return null;
                }

                return canNonUniformScalePolicyHandle ??= RoleAndPermissionHelpers.EvaluateContentPolicy("object:nonUniformScale", ourPropertyContainer.AbsoluteId);
            }
        }
        
        
        private PropertySetManager ourPropertyContainer;
        
        private IEvaluatedPolicyHandle canNonUniformScalePolicyHandle;

        public override void Setup(PropertySetManager container)
        {
            ourPropertyContainer = container;
            
            var lockState = container.DefineBooleanProperty("lockedState", false,PropertyDefs.Objects_LockedState_Meta);
            Reg(lockState);

            //Track our lockstate
            CurrLockState = container.GetBooleanProperty("lockedState").Current.Translating(c => c.Value);
            
            var impt = container.DefineScalarProperty("importance", 0, PropertyDefs.Objects_Importance_Meta);
            Reg(impt);
            
            Reg(container.DefineStringProperty("type", "object", PropertyDefs.PropertyContext_Type_Meta));
            
            Reg(container.DefineStringProperty("objecttype", "unknown", PropertyDefs.PropertyContext_ObjectType_Meta));
            
            Reg(container.DefineBooleanProperty("reflectionVisible", false, PropertyDefs.Objects_ReflectionProbeVisible_Meta));

            var reflectionProbeVisible = container.GetBooleanProperty("reflectionVisible");
            Reg(reflectionProbeVisible.Bind(UpdateReflectionProbeVis));
            
            // Transform changes refresh the probes only while the object is visible to them,
            // avoiding a refresh on every move of hidden objects.
            Reg(container.GetTransformProperty("transform").Bind(_ =>
            {
                if (reflectionProbeVisible.Current.Value.Value)
                {
                    Singletons.EnvironmentController().QueueUpdateReflectionProbes();
                }
            }));
            

            Reg(container.AddContext(new RootObjectPropertyContainerContext(container.AbsoluteId)));
        }

        public void UpdateReflectionProbeVis(bool v)
        {
            // Passing true includes inactive children, so hidden parts also pick up the new
            // visibility.
            foreach(var component in GetComponentsInChildren<LayerOverride>(true))
            {
                component.ReflectionProbeVisible(v);
            }
            Singletons.EnvironmentController().QueueUpdateReflectionProbes();
        }

        public override void Shutdown()
        {
            base.Shutdown();
            canNonUniformScalePolicyHandle?.Dispose();
            canNonUniformScalePolicyHandle = null;
        }
    }
}
