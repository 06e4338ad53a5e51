/*
 * Provides ten fixed colour swatches and the current colour to the menu's bindings. Setup takes
 * the shared colour setting, looks up each swatch colour by key in LegacyColors, and registers the
 * swatches, the current colour and one "...Picked" flag per swatch. Each flag is true while the
 * current colour equals that swatch. The Select methods copy a swatch into the shared setting, and
 * ColorPicker opens a full picker dialog on the same setting. Setup must run before any Select or
 * ColorPicker call, since the fields are empty until then.
 */
using Velletra.Base.Settings;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;

namespace Velletra.UI.Content.ToolsMenu
{

    public class ColorPickerCommonBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// The caller's setting itself is kept here, so every write below changes the caller's
        /// colour.
        /// </summary>
        private ISetting<Color> currentColor;
        private ISetting<Color> white;
        private ISetting<Color> black;
        private ISetting<Color> grey;
        private ISetting<Color> red;
        private ISetting<Color> orange;
        private ISetting<Color> lightOrange;
        private ISetting<Color> yellow;
        private ISetting<Color> green;
        private ISetting<Color> blue;
        private ISetting<Color> purple;

        public void Setup(
            ISetting<Color> color)
        {
            currentColor = color;

            //these are chosen intentionally, were the original legacy colors
            white = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("white"));
            black = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("black"));
            grey = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("grey"));
            red = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("red"));
            orange = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("orange"));
            // The lookup key "light_orange" differs from the "LightOrange" binding name.
            lightOrange = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("light_orange"));
            yellow = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("yellow"));
            green = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("green"));
            blue = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("blue"));
            purple = new Setting<Color>(AssetsAccessor.LegacyColors.GetColor("purple"));

            colors["White"] = white;
            colors["Black"] = black;
            colors["Grey"] = grey;
            colors["Red"] = red;
            colors["Orange"] = orange;
            colors["LightOrange"] = lightOrange;
            colors["Yellow"] = yellow;
            colors["Green"] = green;
            colors["Blue"] = blue;
            colors["Purple"] = purple;
            // The current colour is exposed together with the swatches so the UI can show it.
            colors["CurrentColor"] = currentColor;

            // Color.Equals compares the four channels exactly. A colour that differs from a swatch
            // in any channel, such as one chosen in the full picker, lights no flag.
            bools["WhitePicked"] = currentColor.Translating(c =>
                c.Equals(white.Value));

            bools["BlackPicked"] = currentColor.Translating(c =>
                c.Equals(black.Value));

            bools["GreyPicked"] = currentColor.Translating(c =>
                c.Equals(grey.Value));

            bools["RedPicked"] = currentColor.Translating(c =>
                            c.Equals(red.Value));

            bools["OrangePicked"] = currentColor.Translating(c =>
                            c.Equals(orange.Value));

            bools["LightOrangePicked"] = currentColor.Translating(c =>
                            c.Equals(lightOrange.Value));

            bools["YellowPicked"] = currentColor.Translating(c =>
                            c.Equals(yellow.Value));

            bools["GreenPicked"] = currentColor.Translating(c =>
                            c.Equals(green.Value));

            bools["BluePicked"] = currentColor.Translating(c =>
                            c.Equals(blue.Value));

            bools["PurplePicked"] = currentColor.Translating(c =>
                            c.Equals(purple.Value));
        }

        public void SelectWhite()
        {
            // Writing the swatch value makes the matching "Picked" flag true and the previous one
            // false.
            currentColor.Value = white.Value;
        }

        public void SelectBlack()
        {
            currentColor.Value = black.Value;
        }

        public void SelectGrey()
        {
            currentColor.Value = grey.Value;
        }

        public void SelectRed()
        {
            currentColor.Value = red.Value;
        }

        public void SelectOrange()
        {
            currentColor.Value = orange.Value;
        }

        public void SelectLightOrange()
        {
            currentColor.Value = lightOrange.Value;
        }

        public void SelectYellow()
        {
            currentColor.Value = yellow.Value;
        }

        public void SelectGreen()
        {
            currentColor.Value = green.Value;
        }

        public void SelectBlue()
        {
            currentColor.Value = blue.Value;
        }

        public void SelectPurple()
        {
            currentColor.Value = purple.Value;
        }

        public void ColorPicker(VelletraPointerEvent ev)
        {
            // The dialog edits the same setting, so a colour chosen there updates the current
            // colour and the "Picked" flags.
            DialogHelper.Create.ColorPicker(ev.Context, "colorPicker", currentColor, false, null, null);
        }
    }
}
