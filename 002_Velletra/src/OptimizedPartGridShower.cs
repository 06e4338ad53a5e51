/*
 * Shows or hides a grid overlay on this object's mesh. It does this by switching the shared
 * materials between the base material alone and the base plus the shared grid material. Setup must
 * run first: it stores both materials, subscribes to unit and visibility changes, and applies the
 * current visibility at once. The grid's spacing and sub-point count follow the user's grid unit
 * setting.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class OptimizedPartGridShower : MonoBehaviour
{
    IReadonlySetting<bool> showGrid;
    Material sharedMat;
    Material grid;

    public void Setup(IReadonlySetting<bool> shouldShowGrid, Material initSharedMat)
    {
        sharedMat = initSharedMat;
        // The grid material is a shared asset, so the spacing values set here apply to every
        // renderer that uses it.
        grid = Singletons.WellKnownAssets().gridMaterial;
        UserSettings.Instance.GridUnits.ChangedEvent += GridUnitsOnChangedEvent;
        showGrid = shouldShowGrid;
        showGrid.ChangedEvent += ShowGridOnChangedEvent;
        ShowGridOnChangedEvent(showGrid.Value, false);
    }

    void GridUnitsOnChangedEvent(ScaleUnits newvalue, ScaleUnits oldvalue)
    {
        // Spacing is the reciprocal of one unit converted into the chosen units; for example, if
        // that conversion gives 100, the spacing is 0.01.
        grid.SetFloat("_Spacing", 1 / UnitConversion.ConvertToUnits(1, newvalue));
        grid.SetFloat("_SubPtsCount", UnitConversion.GetSubUnitsToUnit(newvalue));
    }

    void ShowGridOnChangedEvent(bool newvalue, bool oldvalue)
    {
        if (newvalue)
        {
            // Spacing is set again before the grid is shown, so the first show after Setup already
            // uses the current units.
            grid.SetFloat("_Spacing", 1 / UnitConversion.ConvertToUnits(1, UserSettings.Instance.GridUnits.Value));
            grid.SetFloat("_SubPtsCount", UnitConversion.GetSubUnitsToUnit(UserSettings.Instance.GridUnits.Value));
            GetComponent<MeshRenderer>().sharedMaterials = new[] { sharedMat, grid };
        }
        else
            GetComponent<MeshRenderer>().sharedMaterials = new[] { sharedMat };
    }

    void OnDestroy()
    {
        UserSettings.Instance.GridUnits.ChangedEvent -= GridUnitsOnChangedEvent;
        showGrid.ChangedEvent -= ShowGridOnChangedEvent;
    }
}
