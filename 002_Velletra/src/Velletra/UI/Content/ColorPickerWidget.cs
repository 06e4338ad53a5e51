/*
 * Shows a color swatch bound to a color setting and offers two ways to change it: a color-picker
 * dialog and a transient eye-dropper mode. Setup must be called first. It binds the swatch image
 * and alpha fill to the setting, and registers cleanup that removes the picker dialog and returns
 * to explicit mode when the widget is destroyed. PickColor and EyeDropperMode record the dialog
 * placer and the context that this cleanup uses.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class ColorPickerWidget : MenuBindingsAttachment
    {
        [SerializeField] private Image colorImage;
        [SerializeField] private Image alphaFill;

        private ISetting<Color> color;
        private bool hasAlpha;
        private Action<Color> onColorPickerClose;
        private Action<Color> onEyeDropperClose;

        private IDialogPlacer dialogPlacer;
        private IContextAccessor context;
        
        public void Setup(ISetting<Color> color, bool hasAlpha, Action<Color> onColorPickerClose = null, Action<Color> onEyeDropperClose = null)
        {
            this.color = color;
            this.hasAlpha = hasAlpha;
            this.onColorPickerClose = onColorPickerClose;
            this.onEyeDropperClose = onEyeDropperClose;
            
            colors["Color"] = color;

            // The eye dropper is hidden only on devices that have spatial VR and no screen.
            var disableEyeDropper = !DeviceInfo.Info.HasScreen && DeviceInfo.Info.HasSpatialVr;
            bools["EyeDropperVisibility"] = new Setting<bool>(!disableEyeDropper);

            // OnColorChange copies each new value into the swatch color and uses its alpha as the
            // fill amount.
            color.Bind(OnColorChange);

            DisposableDestructionHelpers.ExecOnDestroy(this, () =>
            {
                dialogPlacer?.RemoveDialogById("colorPicker");
                context?.Get<ModeController>().ReturnToExplicitMode();
            });
        }

        private void OnColorChange(Color newValue, Color oldValue)
        {
            if (colorImage != null)
                colorImage.color = newValue;
            if (alphaFill != null)
                alphaFill.fillAmount = newValue.a;
        }

        public void PickColor(VelletraPointerEvent ev)
        {
            dialogPlacer = ev.Context.Get<IDialogPlacer>();
            DialogHelper.Create.ColorPicker(ev.Context, "colorPicker", color, hasAlpha, null,
                (c) =>
                {
                    onColorPickerClose?.Invoke(c);
                });
        }
        
        public void EyeDropperMode(VelletraPointerEvent ev)
        {
            context = ev.Context;
            ev.Context.Get<ModeController>().SetTransientMode(new EyeDropperMode(
                (c) =>
                {
                    // Without alpha, a sampled color is forced opaque before it is stored; a
                    // sample with a = 0.4 is saved with a = 1.
                    if (!hasAlpha) c.a = 1f;
                    
                    color.Value = c;
                }, 
                (c) =>
                {
                    if (!hasAlpha) c.a = 1f;
                    
                    color.Value = c;
                    // Clearing the context once sampling finishes means a later destroy no longer
                    // calls ReturnToExplicitMode.
                    context = null;
                    onEyeDropperClose?.Invoke(c);
                },
                ev.Context.IsVr(),
                color.Value));
        }
        
    }
}
