/*
 * Edits a constant colour generator through a Unity Color setting exposed as "Color", with
 * "HasAlpha" following the metadata. Changes to the setting, from the picker dialog or the eye
 * dropper, are converted to Color4F and sent through change as a ColorGeneratorConst. Here commit
 * is invoked when the picker reports back or the dropper finishes. Outside values are written in
 * with debounce raised, so they are not echoed. Dispose closes any open picker dialog and leaves
 * the eye dropper mode.
 */
using System;
using Assets.Scripts.Misc;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Base.Math;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class ColorConstEditor : AGeneratorEditor<Velletra.Base.Math.Color4F, ColorGeneratorMetadata>
    {
        [SerializeField] private Image alphaFill;

        private          ISetting<Color> color    = new Setting<Color>();
        private          ISetting<bool>  hasAlpha = new Setting<bool>(false);

        private bool          debounce;
        private IDialogPlacer dialogPlacer;

        private IContextAccessor context;


        public void PickColor(VelletraPointerEvent ev)
        {
            dialogPlacer = ev.Context.Get<IDialogPlacer>();
            DialogHelper.Create.ColorPicker(ev.Context, "colorPicker", color, bools["HasAlpha"].Value, 
                null, c =>
            {
                commit?.Invoke();
            });
        }
        
        public void EyeDropperMode(VelletraPointerEvent ev)
        {
            context = ev.Context;
            // The first callback previews each sampled colour and the second applies the final one
            // and commits; both force alpha to 1 when the edited colour has no alpha.
            context.Get<ModeController>().SetTransientMode(new EyeDropperMode(c => {
                if (!bools["HasAlpha"].Value)
                    c.a = 1;
                color.Value = c;
            }, c => {
                if (!bools["HasAlpha"].Value)
                    c.a = 1;
                color.Value = c;
                commit.Invoke();
                // Clearing context stops Dispose from ending a mode that has already finished.
                context = null;
            }, ev.Context.IsVr(), color.Value));
        }

        protected override void DoSetup()
        {
            color.Hook(ColorOnChangedEvent).DisposeOnDestroy(this);

            colors["Color"] = color;
            bools["HasAlpha"] = hasAlpha;

            // The eye dropper is hidden only on devices that have spatial VR and no screen.
            bool vrOnly = !DeviceInfo.Info.HasScreen && DeviceInfo.Info.HasSpatialVr;
            bools["EyeDropperVisibility"] = new Setting<bool>(!vrOnly);
        }

        private void ColorOnChangedEvent(Color newvalue, Color oldvalue)
        {
            if (debounce)
            {
                return;
            }

            change?.Invoke(new ColorGeneratorConst(TypeConverters.ToColor4F(newvalue)));
        }

        public override void MetaUpdated(ColorGeneratorMetadata meta)
        {
            hasAlpha.Value = meta?.Edit?.UsesAlpha ?? false;
        }

        public override void ValueUpdated(IGenerator<Velletra.Base.Math.Color4F> newvalue)
        {
            if (newvalue is ColorGeneratorConst col)
            {
                debounce    = true;
                color.Value = TypeConverters.ToColor(col.Value);
                
                if (alphaFill != null)
                    alphaFill.fillAmount = color.Value.a;

                debounce = false;
            } 
        }

        public override void Dispose()
        {
            base.Dispose();
            dialogPlacer?.RemoveDialogById("colorPicker");

            context?.Get<ModeController>().ReturnToExplicitMode();
        }
    }
}
