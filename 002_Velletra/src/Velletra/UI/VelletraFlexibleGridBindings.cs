/*
 * Drives the FlexibleGridLayout on the same object from a bound vector setting, using x as the row
 * count and y as the column count. Start binds only in play mode and throws if the key is missing,
 * and OnDestroy disposes the binding.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI
{
public class VelletraFlexibleGridBindings : MonoBehaviour
    {
        public MenuBindingsAttachment SrcBindings;
        public string RowColumnSetting;

        List<IDisposable> disp = new List<IDisposable>();

        protected void Start()
        {
            if (!Application.isPlaying) return;

            if (!SrcBindings.vectors.ContainsKey(RowColumnSetting))
                throw new KeyNotFoundException(
                    $"Could not find key {RowColumnSetting} in {SrcBindings}'s textures");
            else
            {
                disp.Add(SrcBindings.vectors[RowColumnSetting].Bind(SetConstraints));
            }
        }

        private void SetConstraints(Vector2 newValue, Vector2 oldValue)
        {
            // Each component is truncated toward zero, so (2.9, 3.1) gives 2 rows and 3 columns.
            GetComponent<FlexibleGridLayout>().RowCount = (int)newValue.x;
            GetComponent<FlexibleGridLayout>().ColumnCount = (int)newValue.y;
        }

        void OnDestroy()
        {
            foreach (var d in disp)
            {
                d.Dispose();
            }
        }
    }
}
