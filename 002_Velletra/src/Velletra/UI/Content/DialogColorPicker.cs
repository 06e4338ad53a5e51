/*
 * Binds a color picker dialog to a color setting owned by the caller. Setup registers the channel
 * text fields, the hex field, the hue and alpha sliders and a saturation/value pad. Each is a
 * two-way translation of that one setting, so editing any of them writes the setting and every
 * other view reads the new value back. A remembered hue keeps the hue slider and the pad stable
 * when the color turns gray and its hue reads as zero. The eye-dropper mode writes the same
 * setting. OnDestroy removes the change subscription made in Setup and reports the final color to
 * onClose.
 */
using System;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI.Content
{
    public class DialogColorPicker : MenuBindingsAttachment, IDialog
    {
        /// <summary>
        /// Setup replaces this with the caller's setting. Edits go straight into that shared
        /// setting, so the caller sees each change as it happens and Cancel does not undo them.
        /// </summary>
        ISetting<Color> currentColor = new Setting<Color>();
        /// <summary>
        /// The CurrentHueColor binding is derived from this hue. It is refreshed from the hue
        /// binding on every color change and set directly when the hue slider moves.
        /// </summary>
        ISetting<float> cachedHValue = new Setting<float>();

        Action<Color> onClose;
        Action<Color> onProgress;
        bool hasAlpha;
        IContextAccessor context;

        Action onCloseDialog;
        Action unsubscribeColorChanged;

        public void Setup(ISetting<Color> currentColor, bool hasAlpha, Action<Color> onProgress = null, Action<Color> onClose = null)
        {
            this.onClose = onClose;
            this.currentColor = currentColor;
            this.hasAlpha = hasAlpha;
            this.onProgress = onProgress;

            bools["HasAlpha"] = new Setting<bool>(hasAlpha);
            colors["CurrentColor"] = currentColor;

            // The eye dropper is hidden only on devices that report spatial VR and no screen.
            bool disableEyeDropper = !DeviceInfo.Info.HasScreen && DeviceInfo.Info.HasSpatialVr;
            bools["EyeDropperVisibility"] = new Setting<bool>(!disableEyeDropper);


            // Shows the red channel multiplied by 256 and truncated, so 0.5 becomes "128", and
            // turns typed text back into a channel by dividing by 256. Text that does not parse
            // returns the current color unchanged, so the field falls back to the old value. Green
            // and blue below follow the same steps.
            ISetting<string> redValue = new TranslatingBidirSetting<Color, string>(currentColor, c => ((int)(c.r * 256)).ToString(), r =>
            {
                if (!float.TryParse(r, out var result))
                {
                    return currentColor.Value;
                }
                var newColor = currentColor.Value;
                newColor.r = result / 256f;
                return newColor;
            });
            
            ISetting<string> greenValue = new TranslatingBidirSetting<Color, string>(currentColor, c => ((int)(c.g * 256)).ToString(), g =>
            {
                if (!float.TryParse(g, out var result))
                {
                    return currentColor.Value;
                }
                var newColor = currentColor.Value;
                newColor.g = result / 256f;
                return newColor;
            });
            
            ISetting<string> blueValue = new TranslatingBidirSetting<Color, string>(currentColor, c => ((int)(c.b * 256)).ToString(), b =>
            {
                if (!float.TryParse(b, out var result))
                {
                    return currentColor.Value;
                }
                var newColor = currentColor.Value;
                newColor.b = result / 256f;
                return newColor;
            });

            
            // Alpha is shown as a whole percent: 0.75 reads "75", and typing "75" stores 0.75.
            ISetting<string> alphaValue = new TranslatingBidirSetting<Color, string>(currentColor, c => ((int)(c.a * 100)).ToString(), a =>
            {
                if (!float.TryParse(a, out var result))
                {
                    return currentColor.Value;;
                }
                var newColor = currentColor.Value;
                newColor.a = result / 100;
                return newColor;
            });

            changeableStrings["RValue"] = redValue;
            changeableStrings["GValue"] = greenValue;
            changeableStrings["BValue"] = blueValue;
            changeableStrings["AValue"] = alphaValue;

            
            // The hex field shows the web-color string without its first character. An entry that
            // does not parse leaves the color as it was.
            ISetting<string> colorHexValue = new TranslatingBidirSetting<Color, string>(currentColor, c => TypeConverters.ToColor4F(c).ToWebColor().Remove(0, 1),
                hex =>
            {
                var tryParse = Color4.TryParseWebColor(hex);
                if (!tryParse.HasValue)
                {
                    return currentColor.Value;
                }
                return TypeConverters.ToColor(tryParse.Value);

            });
            changeableStrings["HexValue"] = colorHexValue;

            // Hue remembered across edits. The hue binding and the saturation/value binding below
            // both use it.
            var lastHValue = TypeConverters.ToHSV(currentColor.Value).x;
            // A color whose hue reads as 0, for instance a gray, reports the remembered hue
            // instead, so the slider does not jump to zero when saturation is dragged down.
            // Setting the hue keeps the current saturation and value and records the new hue in
            // both the cache and the remembered value.
            ISetting<float> ColorHValue = new TranslatingBidirSetting<Color, float>(currentColor, c =>
            {
                var valueR = TypeConverters.ToHSV(c).x;
                if (valueR != 0)
                {
                    return valueR;
                }

                return lastHValue;
            }, h =>
            {
                cachedHValue.Value = h;
                var hsv = TypeConverters.ToHSV(currentColor.Value);
                hsv.x = h;
                lastHValue = h;
                return Color.HSVToRGB(hsv.x, hsv.y, hsv.z);
            });
            changeableFloats["ColorH"] = ColorHValue;
            // Seeds the cached hue so CurrentHueColor is correct before the first color change.
            cachedHValue.Value = ColorHValue.Value;

            ISetting<float> ColorAValue = new TranslatingBidirSetting<Color, float>(currentColor, c => c.a, a =>
            {
                var newColor = currentColor.Value;
                newColor.a = a;
                return newColor;
            });
            changeableFloats["ColorA"] = ColorAValue;



            // The pad's x is saturation and y is value. When the current hue reads 0, the
            // remembered hue is used instead. For example, after choosing hue 0.6 and dragging
            // saturation to 0, dragging it back to 0.5 restores a color of hue 0.6.
            ISetting<Vector2> ColorSVValue = new TranslatingBidirSetting<Color, Vector2>(currentColor, c =>
            {
                var hsv = TypeConverters.ToHSV(c);
                return new Vector2(hsv.y, hsv.z);
            }, sv =>
            {
                var hsv = TypeConverters.ToHSV(currentColor.Value);
                if (hsv.x == 0)
                {
                    hsv.x = lastHValue;
                }
                hsv.y = sv.x;
                hsv.z = sv.y;
                return Color.HSVToRGB(hsv.x, hsv.y, hsv.z);
            });
            changeableVec2s["ColorSV"] = ColorSVValue;

            // Pure color of the cached hue at full saturation and value.
            colors["CurrentHueColor"] = cachedHValue.Translating(h => Color.HSVToRGB(h, 1, 1));

            // Runs for changes from any source, including the eye dropper and the caller, so the
            // hue swatch follows them and onProgress sees each intermediate color.
            void OnColorChanged(Color value, Color oldValue)
            {
                cachedHValue.Value = ColorHValue.Value;
                onProgress?.Invoke(value);
            }
            currentColor.ChangedEvent += OnColorChanged;
            // Kept so OnDestroy can detach the handler, because the setting belongs to the caller
            // and may outlive the dialog.
            unsubscribeColorChanged = () => currentColor.ChangedEvent -= OnColorChanged;
        }

        /// <summary>
        /// Hands control to a transient eye-dropper mode that starts from the current color. Both
        /// callbacks write the picked color into the setting and force alpha to 1 when the dialog
        /// has no alpha. The context is kept so OnDestroy can leave the mode.
        /// </summary>
        public void EyeDropperMode(VelletraPointerEvent ev)
        {
            context = ev.Context;
            context.Get<ModeController>().SetTransientMode(new EyeDropperMode(c =>
            {
                if (!hasAlpha)
                {
                    c.a = 1;
                }
                currentColor.Value = c;
            }, c =>
            {
                if (!hasAlpha)
                {
                    c.a = 1;
                }
                currentColor.Value = c;
            }, ev.Context.IsVr(), currentColor.Value));
        }

        /// <summary>
        /// Only requests closing. The color is not restored, and onClose still receives the current
        /// value from OnDestroy.
        /// </summary>
        public void Cancel(VelletraPointerEvent ev)
        {
            onCloseDialog?.Invoke();
        }

        /// <summary>
        /// Leaves any eye-dropper mode and detaches the change handler before passing the final
        /// color to onClose, so later changes no longer reach onProgress.
        /// </summary>
        void OnDestroy()
        {
            base.OnDestroy();
            context?.Get<ModeController>().ReturnToExplicitMode();
            unsubscribeColorChanged?.Invoke();
            onClose?.Invoke(currentColor.Value);
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
