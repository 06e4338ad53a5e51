/*
 * Binds one dependency row, showing the file name and running the supplied removal action.
 */
using System;
using System.IO;

namespace Velletra.UI.Content
{
    using Base.Settings;
    using UnityEngine;

    public class AddFileMenuEntryBindings : MenuBindingsAttachment
    {
        private Action onRemoveDependency;

        public void Setup(string dependency, Action removeDependency)
        {
            onRemoveDependency = removeDependency;
            strings["DependencyName"] = new Setting<string>(Path.GetFileName(dependency));
        }

        /// <summary>
        /// Does nothing until Setup supplies an action.
        /// </summary>
        public void RemoveDependency() => onRemoveDependency?.Invoke();
    }
}
