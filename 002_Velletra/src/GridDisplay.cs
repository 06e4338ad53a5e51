/*
 * Adds or removes a private grid material on this object's renderer as the user's grid toggle
 * changes, and sets the grid spacing from the chosen scale units. Start makes the material copy
 * and binds both settings. The bindings are registered with DisposeOnDestroy(this), and this
 * component raises Disposed from OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class GridDisplay : MonoBehaviour, IDisposedElement
{
    private Material grid;

    private void Start()
    {
        // This is a copy, so the SetFloat calls below leave the shared asset untouched.
        grid = new Material(Singletons.WellKnownAssets().gridMaterial);
        UserSettings.Instance.GridUnits.Bind(UpdateGridUnits).DisposeOnDestroy(this);

        var gDataContainer = Singletons.GlobalDataContainer().Get<GridBehaviorData>();
        gDataContainer.GridEnabledByUser.Bind(UpdateGridEnabled).DisposeOnDestroy(this);
    }

    private void UpdateGridUnits(ScaleUnits newvalue)
    {
        // Spacing is the reciprocal of one converted unit, so a conversion result of 100 gives
        // 0.01.
        grid.SetFloat("_Spacing", 1f / UnitConversion.ConvertToUnits(1, newvalue));
        grid.SetFloat("_SubPtsCount", UnitConversion.GetSubUnitsToUnit(newvalue));
    }

    private void UpdateGridEnabled(bool newvalue)
    {
        if (this.NullOrDestroyed())
        {
            return;
        }
        Renderer rendr = GetComponent<Renderer>();
        if (rendr == null)
        {
            return;
        }
        List<Material> materials = rendr.sharedMaterials.ToList();

        if (newvalue)
        {
            materials.Add(grid);
        }
        else
        {
            materials.Remove(grid);
        }

        rendr.sharedMaterials = materials.ToArray();
    }
    
    public event Action Disposed;
    private void OnDestroy()
    {
        Disposed?.Invoke();
    }
}
