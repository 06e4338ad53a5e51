/*
 * Colors a UI element from the shared color tables according to the user's color scheme and an
 * optional selected flag. Start subscribes to scheme changes and, when SelectedBinding is set, to
 * a bool from SrcBindings; both events lead into SetScheme, which picks the ColorBlock for
 * colorType or selectedColorType and writes it to the first of Selectable, Graphic or TMP_Text
 * found on the object. ForceSchemeType can pin the element to Dark or Light regardless of the
 * user's scheme. TransitionState lets a parent drive state colors on elements that have no
 * Selectable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

using Velletra.EngineConnector;
using Velletra.Base.Settings;

using TMPro;

namespace Velletra.UI
{
    /// <summary>
    /// Handle color scheme + selection state changes and update Graphic/Text/Selectable elements
    /// </summary>
    public class UiColorSchemeHandler : MonoBehaviour
    {
        public ElementColorType colorType;

        public bool ignoreParentStageChanges; // true if this handler is a child of a handler that should handle cases of states that may only apply if on the colorType

        /// <summary>
        /// Starts as a standalone false setting so selected.Value can be read even when no
        /// selection binding is configured.
        /// </summary>
        IReadonlySetting<bool> selected = new Setting<bool>(false);

        [Header("Optional Selection Bindings:")]
        public MenuBindingsAttachment SrcBindings;
        public string SelectedBinding;
        public bool SelectedBindingInverse;
        public ElementColorType selectedColorType;

        /// <summary>
        /// Will skip notion of menu scheme in order to force this element to a given color scheme color set specified by dropdown value
        /// </summary>
        [FormerlySerializedAs("ForceThemeType")]
        [Header("Force theme to stay in selected scheme regardless of active theme")]
        public ForceSchemeEnum ForceSchemeType = ForceSchemeEnum.Default;

        public enum ForceSchemeEnum { Default, Dark, Light }

        public enum ButtonStateTransition { Normal, Highlighted, Pressed, Selected, Disabled }

        private void Start()
        {
            // A Selectable's color tint is multiplied with the Graphic's own color, so white
            // leaves the ColorBlock colors as they are.
            if (GetComponent<Graphic>() != null)
            {
                //leave as standard color
                GetComponent<Graphic>().color = Color.white;
            }

            if (SrcBindings != null && !string.IsNullOrEmpty(SelectedBinding))
            {
                if (!SrcBindings.bools.ContainsKey(SelectedBinding))
                {
                    throw new System.Collections.Generic.KeyNotFoundException($"Could not find key {SelectedBinding} in {SrcBindings}'s bools");
                }

                if (SelectedBindingInverse)
                {
                    // With the inverse, the selected colors apply while the bound value is false.
                    selected = SrcBindings.bools[SelectedBinding].Inverse();
                }
                else
                {
                    selected = SrcBindings.bools[SelectedBinding];
                }

                selected.ChangedEvent += Selected_ChangedEvent;
            }

            UserSettings.Instance.Scheme.ChangedEvent += SchemeOnChangedEvent;
            // Applies colors once at startup; later updates arrive through the two subscriptions.
            SetScheme(UserSettings.Instance.Scheme.Value, selected.Value);
        }

        private void Selected_ChangedEvent(bool newValue, bool oldValue)
        {
            SetScheme(UserSettings.Instance.Scheme.Value, newValue);
        }

        private void SchemeOnChangedEvent(ColorScheme newvalue, ColorScheme oldvalue)
        {
            SetScheme(newvalue, selected.Value);
        }

        private void SetScheme(ColorScheme scheme, bool selected)
        {
            // For example, ForceSchemeType Dark with the user on Light still uses the Dark table.
            if (ForceSchemeType == ForceSchemeEnum.Dark) scheme = ColorScheme.Dark;
            else if (ForceSchemeType == ForceSchemeEnum.Light) scheme = ColorScheme.Light;

            var stateColorBlock = GetColorBlockFromType(colorType, scheme);
            if (selected)
            {
                // A selected element uses selectedColorType's block in place of colorType's.
                stateColorBlock = GetColorBlockFromType(selectedColorType, scheme);

                //Selectable takes these into account, which is undesirable when parent isn't appropriately handling selection states
                stateColorBlock.highlightedColor = stateColorBlock.normalColor; ;
                stateColorBlock.pressedColor = stateColorBlock.normalColor;
                stateColorBlock.selectedColor = stateColorBlock.normalColor;
                stateColorBlock.disabledColor = stateColorBlock.disabledColor;
            }

            // Only the first matching component is colored: a Selectable gets the whole block,
            // otherwise a Graphic or TMP_Text gets just normalColor.
            if (GetComponent<Selectable>() != null)
            {
                GetComponent<Selectable>().colors = stateColorBlock;
            }
            else if (GetComponent<Graphic>() != null)
            {
                GetComponent<Graphic>().color = stateColorBlock.normalColor;
            }
            else if (GetComponent<TMP_Text>() != null)
            {
                GetComponent<TMP_Text>().color = stateColorBlock.normalColor;
            }
        }

        /// <summary>
        /// Takes colors from a caller-supplied SerializableColorContent instead of the shared
        /// lookup; selection state and ForceSchemeType are not considered here.
        /// </summary>
        public void SetScheme(SerializableColorContent content, ColorScheme scheme)
        {
            var stateColorBlock = content.GetColors(colorType, scheme);

            if (GetComponent<Selectable>() != null)
            {
                GetComponent<Selectable>().colors = stateColorBlock;
            }
            else if (GetComponent<Graphic>() != null)
            {
                GetComponent<Graphic>().color = stateColorBlock.normalColor;
            }
            else if (GetComponent<TMP_Text>() != null)
            {
                GetComponent<TMP_Text>().color = stateColorBlock.normalColor;
            }
        }

        private ColorBlock GetColorBlockFromType(ElementColorType color, ColorScheme scheme)
        {
            // Repeats the forced-scheme override so GetStateColor, which passes the user's scheme
            // directly, also respects it.
            if (ForceSchemeType == ForceSchemeEnum.Dark) scheme = ColorScheme.Dark;
            else if (ForceSchemeType == ForceSchemeEnum.Light) scheme = ColorScheme.Light;

            return Singletons.UiPrefabLookup().GetColors(color, scheme);
        }

        public void TransitionState(ButtonStateTransition transition)
        {
            //Hijacked to make component act as non-useless if not a Selectable, albeit with missing support for transition interaction states (highlighted, selected, disabled)
            if (ignoreParentStageChanges || selected.Value) return;

            // A Selectable animates its own ColorBlock, so colors are written directly only when
            // there is none.
            if (GetComponent<Selectable>() == null)
            {
                if (GetComponent<Graphic>() != null)
                {
                    GetComponent<Graphic>().color = GetStateColor(transition);
                }
                else if (GetComponent<TMP_Text>() != null)
                {
                    GetComponent<TMP_Text>().color = GetStateColor(transition);
                }
            }
        }

        private Color GetStateColor(ButtonStateTransition transition)
        {
            // Uses colorType, never selectedColorType, because selected elements return from
            // TransitionState before reaching here.
            var c = GetColorBlockFromType(colorType, UserSettings.Instance.Scheme.Value);

            if (transition == ButtonStateTransition.Normal)
            {
                return c.normalColor;
            }
            else if (transition == ButtonStateTransition.Highlighted)
            {
                return c.highlightedColor;
            }
            else if (transition == ButtonStateTransition.Pressed)
            {
                return c.pressedColor;
            }
            else if (transition == ButtonStateTransition.Selected)
            {
                return c.selectedColor;
            }
            else if (transition == ButtonStateTransition.Disabled)
            {
                return c.disabledColor;
            }
            else
            {
                // Any other enum value falls back to the normal color.
                return c.normalColor;
            }
        }

        private void OnDestroy()
        {
            if (selected != null) //doing null out of paranoia, unsure if event subscribe was cleared, but clear appears to not have happened on Unity shutdown leading to "not set object ref" exceptions
                selected.ChangedEvent -= Selected_ChangedEvent;

            // Removes the handler from the shared scheme setting, whose event would otherwise keep
            // a reference to this component's method.
            UserSettings.Instance.Scheme.ChangedEvent -= SchemeOnChangedEvent;
        }
    }
}
