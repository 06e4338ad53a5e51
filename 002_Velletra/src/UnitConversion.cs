/*
 * Maps unit systems to default units and converts meter values into display units.
 */
using System;
using Velletra.EngineConnector;
using UnityEngine;

public static class UnitConversion
{
    public static ScaleUnits ToSpaceDefaultUnits(this UnitSpaces space)
    {
        return space switch
        {
            UnitSpaces.Imperial => ScaleUnits.Feet,
            _ => ScaleUnits.Meters
        };
    }

    /// <summary>
    /// Gives how many of the unit fit in one meter; unlisted units throw.
    /// </summary>
    public static float UnitsPerMeter(ScaleUnits units)
    {
        return units switch
        {
            ScaleUnits.Meters => 1,
            ScaleUnits.Centimeters => 100,
            ScaleUnits.Millimeters => 1000,
            ScaleUnits.Feet => 3.28084f,
            ScaleUnits.Inches => 39.37008f,
            _ => throw new ArgumentOutOfRangeException(nameof(units), units, null)
        };
    }

    /// <summary>
    /// Scales a meter value; for example, 2 m in Feet gives 2 × 3.28084 = 6.56168.
    /// </summary>
    public static float ConvertToUnits(float scale, ScaleUnits units) { return scale * UnitsPerMeter(units); }

    /// <summary>
    /// Number of sub-divisions per unit: 10 per meter, 12 per foot and 0 for the rest; unlisted
    /// units throw.
    /// </summary>
    public static float GetSubUnitsToUnit(ScaleUnits unit)
    {
        return unit switch
        {
            ScaleUnits.Meters => 10,
            ScaleUnits.Centimeters => 0,
            ScaleUnits.Millimeters => 0,
            ScaleUnits.Feet => 12,
            ScaleUnits.Inches => 0,
            _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, null)
        };
    }
}
