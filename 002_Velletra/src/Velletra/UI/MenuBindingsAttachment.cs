/*
 * Holds the named settings, lists and callbacks that a menu script publishes for the UI components
 * on its prefab, which look them up by string key in Start (for example FontSizeBinding in floats,
 * UiVisibilityHandler in bools, VelletraToggle in changeableBools). The first group is read
 * through read-only interfaces, while the changeable group and dropdownValues can be written back
 * by the UI. It also raises Disposed at most once when torn down, for anything that subscribes to
 * it.
 */
using Velletra.Base.Settings;
using System.Collections.Generic;
using UnityEngine;

namespace Velletra.UI
{
    /// <summary>
    /// Menu settings pushed by a script to be referenced by UI prefabs
    /// </summary>
    public class MenuBindingsAttachment : MonoBehaviour, IDisposedElement
    {
        /// <summary>
        /// Decides whether the menu may close; the default lambda allows it for any accessor.
        /// </summary>
        public System.Func<IContextAccessor, bool> CanCloseFunc = (IContextAccessor accessor) => true;

        #region Derived From Velletra Bindings

        /// <summary>
        /// Only the dictionary references are readonly; entries can still be added or replaced at
        /// any time.
        /// </summary>
        public readonly Dictionary<string, IReadonlySetting<bool>> bools = new Dictionary<string, IReadonlySetting<bool>>();
        public readonly Dictionary<string, IReadonlySetting<string>> strings = new Dictionary<string, IReadonlySetting<string>>();
        public readonly Dictionary<string, IReadonlySetting<float>> floats = new Dictionary<string, IReadonlySetting<float>>();
        public readonly Dictionary<string, IReadonlySetting<Texture>> textures = new Dictionary<string, IReadonlySetting<Texture>>();
        public readonly Dictionary<string, IReadonlySetting<int>> ints = new Dictionary<string, IReadonlySetting<int>>();
        public readonly Dictionary<string, IReadonlySetting<Color>> colors = new Dictionary<string, IReadonlySetting<Color>>();
        public readonly Dictionary<string, IReadonlySetting<Vector2>> vectors = new Dictionary<string, IReadonlySetting<Vector2>>();
        public readonly Dictionary<string, IReadonlySetting<Rect>> rects = new Dictionary<string, IReadonlySetting<Rect>>();

        public readonly Dictionary<string, IReadonlyNotifyList<DropdownOption>> dropdownItemLists = new Dictionary<string, IReadonlyNotifyList<DropdownOption>>();

        public readonly Dictionary<string, IReadonlyNotifyList<IVelletraElement>> elementLists = new Dictionary<string, IReadonlyNotifyList<IVelletraElement>>();

        public readonly Dictionary<string, System.Func<string, List<AutocompleteOption>>> autocompleteFuncs = new Dictionary<string, System.Func<string, List<AutocompleteOption>>>();

        public readonly Dictionary<string, System.Func<string, List<AutocompleteUserOption>>> autocompleteUsersFuncs = new Dictionary<string, System.Func<string, List<AutocompleteUserOption>>>();

        #endregion

        #region Local UI Settings

        /// <summary>
        /// These settings are writable, so UI such as VelletraToggle can write to them as well as
        /// read.
        /// </summary>
        public readonly Dictionary<string, ISetting<bool>> changeableBools = new Dictionary<string, ISetting<bool>>();
        public readonly Dictionary<string, ISetting<string>> changeableStrings = new Dictionary<string, ISetting<string>>();
        public readonly Dictionary<string, ISetting<float>> changeableFloats = new Dictionary<string, ISetting<float>>();
        public readonly Dictionary<string, ISetting<Vector2>> changeableVec2s = new Dictionary<string, ISetting<Vector2>>();

        public readonly Dictionary<string, ISetting<string>> dropdownValues = new Dictionary<string, ISetting<string>>(); // dropdown switch cases -> selected ids for said dropdowns

        #endregion

        /// <summary>
        /// Shared by InvokeDisposed and OnDestroy so Disposed fires once, whichever comes first.
        /// </summary>
        private bool disposed;

        public void InvokeDisposed()
        {
            if (disposed) return;
            disposed = true;
            Disposed?.Invoke();
        }

        public event System.Action Disposed;

        /// <summary>
        /// Same once-only guard as InvokeDisposed, so destroying the object after an explicit
        /// dispose raises nothing.
        /// </summary>
        protected void OnDestroy()
        {
            if (disposed) return;
            disposed = true;
            Disposed?.Invoke();
        }
    }
}
