/*
 * Shows or hides a GameObject from one or more visibility sources: a bool setting in SrcBindings
 * (optionally inverted), a static white-label table entry, or a live room permission for
 * PermissionAction. Start sets up each configured source, binding VisSetting to it and subscribing
 * a callback that calls SetActive, and throws if none is configured. BlockAssignment suspends
 * those SetActive calls so a parent can be activated temporarily, and ReallowAssignment restores
 * the state held in VisSetting. Disposed is raised from OnDestroy for anything registered against
 * this object.
 */
using Velletra.Base.Settings;
using System.Collections.Generic;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI
{
    public class UiVisibilityHandler : MonoBehaviour, IDisposedElement, IVisHandler
    {
        public event System.Action Disposed;

        public MenuBindingsAttachment SrcBindings;
        public string VisibilitySetting;
        public bool Inverse;

        [Header("OR use a static White Label lookup:")]
        public string WhiteLabelElementId;

        [Header("OR base it on a live permission value:")]
        public string PermissionAction;

        /// <summary>
        /// Set by the white-label lookup or bound to a source in Start; DividerUIVisibilityHandler
        /// reads it through VisSetting.
        /// </summary>
        private ISetting<bool> visSetting = new Setting<bool>();

        public IReadonlySetting<bool> VisSetting => visSetting;

        private bool visSetUp;
        private bool blockAssignment; // If activating parent in order to mark off visibility, prevent overriding visibility (Causing loops of vis evaluation which never finishes)

        private void Start()
        {
            // Outside play mode nothing is bound and visSetUp stays false.
            if (!Application.isPlaying) return;
            if (SrcBindings == null && WhiteLabelElementId.IsNullOrWhitespace() && PermissionAction == null)
            {
                throw new KeyNotFoundException($"Null src bindings and no white label or permission action on {gameObject}");
            }


            // In the white label branch, changes to the bound setting only trigger a
            // re-evaluation. Visibility itself comes from the table lookup for
            // WhiteLabelElementId. Without source bindings the lookup is applied once and is also
            // what VisSetting reports.
            if (!WhiteLabelElementId.IsNullOrWhitespace() && SrcBindings == null)
            {
                visSetting.Value = CustomDataTable.GetUiElementVisible(WhiteLabelElementId);
                if (!blockAssignment)
                    gameObject.SetActive(visSetting.Value);
            }
            else if (!WhiteLabelElementId.IsNullOrWhitespace())
            {
                // Inverse is not applied to the value bound here.
                IReadonlySetting<bool> visSettingSrc = SrcBindings.bools[VisibilitySetting];
                visSetting.BindTo(visSettingSrc);
                visSettingSrc.Bind(v =>
                {
                    if (!blockAssignment)
                        gameObject.SetActive(CustomDataTable.GetUiElementVisible(WhiteLabelElementId));
                }).DisposeOnDestroy(this);
            }

            // Also runs when WhiteLabelElementId is set together with SrcBindings, so both
            // subscriptions react to the same setting.
            if (SrcBindings != null)
            {
                if (!SrcBindings.bools.ContainsKey(VisibilitySetting))
                {
                    throw new KeyNotFoundException($"Could not find key {VisibilitySetting} in {SrcBindings}'s bools (on object {name})");
                }


                IReadonlySetting<bool> visSettingSrc = SrcBindings.bools[VisibilitySetting];
                if (Inverse) visSettingSrc = visSettingSrc.Inverse();
                visSetting.BindTo(visSettingSrc);
                visSettingSrc.Bind(v =>
                {
                    if (!blockAssignment)
                        gameObject.SetActive(v);
                }).DisposeOnDestroy(this);
            }

            if (!PermissionAction.IsNullOrWhitespace())
            {
                // The handle's LiveValue is the source, and the handle itself is disposed along
                // with this object.
                var permHandle = RoleAndPermissionHelpers.EvaluateRoomPolicy(PermissionAction);
                permHandle.DisposeOnDestroy(this);

                IReadonlySetting<bool> permVis = permHandle.LiveValue;
                if (Inverse) permVis = permVis.Inverse();
                visSetting.BindTo(permVis);
                permHandle.LiveValue.Bind(v =>
                {
                    // Inverse applies to the active state here, matching the value bound to
                    // VisSetting.
                    var visTo = Inverse ? !v : v;

                    if (!blockAssignment)
                        gameObject.SetActive(visTo);
                }).DisposeOnDestroy(this);
            }

            // Marks setup as done, so ReallowAssignment restores VisSetting instead of forcing the
            // object on.
            visSetUp = true;
        }

        public void BlockAssignment()
        {
            blockAssignment = true;
        }

        public void ReallowAssignment()
        {
            blockAssignment = false;
            if (gameObject.NullOrDestroyed()) return;

            // For example, a handler that is blocked and then reallowed before Start has run ends
            // up active; after Start it takes VisSetting's value.
            if (!visSetUp) gameObject.SetActive(true);
            else gameObject.SetActive(VisSetting.Value);
        }

        private void OnDestroy()
        {
            Disposed?.Invoke();
        }
    }
}
