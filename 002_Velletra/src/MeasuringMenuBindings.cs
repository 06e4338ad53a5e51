/*
 * Feeds the measuring menu from the MeasuringDataHandler found through the parent camera's mode
 * controller. Each displayed distance is built in two stages: the raw world or local value is
 * combined with DisplayedUnits to convert it, then the converted value is combined with a flag
 * that picks between a three-decimal string with unit letters and "- -". World strings depend on
 * IsMeasuring and local strings on HasRelativeObject.
 */
using UnityEngine;
using Velletra.UI;
using Velletra.Base.Settings;
using Velletra.EngineConnector;

public class MeasuringMenuBindings : MenuBindingsAttachment
{
    private MeasuringDataHandler data;
    protected IContextAccessor context;

    /// <summary>
    /// Virtual, with context protected, so subclasses can extend the setup; an override that skips
    /// this base call leaves every binding below unset.
    /// </summary>
    protected virtual void Awake()
    {
        ModeController mc = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
        context = mc.GetContext();

        // Clear current measurements
        data = context.Get<DisplaySpaceDataContainer>().Get<MeasuringDataHandler>();
        data.ClearPoints();

        bools["IsMeasuring"] = data.IsMeasuring;
        // Clearing is offered under exactly the same condition as measuring, since both share the
        // one IsMeasuring setting.
        bools["CanClearPoints"] = data.IsMeasuring;
        strings["MeasureState"] = data.RelativeObjectString.Translating(s => "Measure " + s);

        // World Space 
        IReadonlySetting<float> TranlatedUnitDistance = new MultiTranslatingSetting<float, Velletra.EngineConnector.ScaleUnits , float>(
           data.CurrentWorldSpaceDistance,
           data.DisplayedUnits,
           UnitConversion.ConvertToUnits
        );

        // Each axis is converted separately with the same units, so the X, Y and Z strings share
        // one converted vector.
        IReadonlySetting<Vector3> TranlatedUnitDistanceCoordinates = new MultiTranslatingSetting<Vector3, Velletra.EngineConnector.ScaleUnits, Vector3>(
           data.CurrentWorldSpaceDistanceCoordinates,
           data.DisplayedUnits,
           (dist, units) => new Vector3(
               UnitConversion.ConvertToUnits(dist.x, units),
               UnitConversion.ConvertToUnits(dist.y, units),
               UnitConversion.ConvertToUnits(dist.z, units)
           )
        );

        // With IsMeasuring true and a converted distance of 1.23456 the text is "1.235" followed
        // by the unit letters; with it false the text is "- -" whatever the distance.
        strings["WorldDistance"] = new MultiTranslatingSetting<float, bool, string>(
            TranlatedUnitDistance,
            data.IsMeasuring,
            (dist, hasLocal) => hasLocal ? $"{dist:f3} {data.GetUnitLetters()}" : "- -");

        strings["WorldDistanceX"] = new MultiTranslatingSetting<Vector3, bool, string>(
          TranlatedUnitDistanceCoordinates,
            data.IsMeasuring,
            (dist, hasLocal) => hasLocal ? $"{dist.x:f3} {data.GetUnitLetters()}" : "- -");

        strings["WorldDistanceY"] = new MultiTranslatingSetting<Vector3, bool, string>(
            TranlatedUnitDistanceCoordinates,
            data.IsMeasuring,
            (dist, hasLocal) => hasLocal? $"{dist.y:f3} {data.GetUnitLetters()}" : "- -");

        strings["WorldDistanceZ"] = new MultiTranslatingSetting<Vector3, bool, string>(
            TranlatedUnitDistanceCoordinates,
            data.IsMeasuring,
            (dist, hasLocal) => hasLocal? $"{dist.z:f3} {data.GetUnitLetters()}" : "- -");

        // Relative Object Measurements
        bools["HasRelativeObject"] = data.HasRelativeObject;

        // Same pipeline as world space, but fed from the local-space values and later gated by
        // HasRelativeObject.
        IReadonlySetting<float> TranlatedUnitLocalDistance = new MultiTranslatingSetting<float, Velletra.EngineConnector.ScaleUnits, float>(
            data.CurrentLocalSpaceDistance,
            data.DisplayedUnits,
            UnitConversion.ConvertToUnits
        );

        IReadonlySetting<Vector3> TranlatedUnitLocalDistanceCoordinates = new MultiTranslatingSetting<Vector3, Velletra.EngineConnector.ScaleUnits, Vector3>(
           data.CurrentLocalSpaceDistanceCoordinates,
           data.DisplayedUnits,
           (dist, units) => new Vector3(
               UnitConversion.ConvertToUnits(dist.x, units),
               UnitConversion.ConvertToUnits(dist.y, units),
               UnitConversion.ConvertToUnits(dist.z, units)
           )
        );

        // Unlike the per-axis strings, this one is prefixed with a space, in the "- -" case too.
        strings["LocalDistance"] = new MultiTranslatingSetting<float, bool, string>(
            TranlatedUnitLocalDistance,
            data.HasRelativeObject,
            (dist, hasLocal) => " " + (hasLocal ? $"{dist:f3} {data.GetUnitLetters()}" : "- -"));

        strings["LocalDistanceX"] = new MultiTranslatingSetting<Vector3, bool, string>(
            TranlatedUnitLocalDistanceCoordinates,
            data.HasRelativeObject,
            (dist, hasLocal) => hasLocal ? $"{dist.x:f3} {data.GetUnitLetters()}" : "- -");
        strings["LocalDistanceY"] = new MultiTranslatingSetting<Vector3, bool, string>(
            TranlatedUnitLocalDistanceCoordinates,
            data.HasRelativeObject,
            (dist, hasLocal) => hasLocal? $"{dist.y:f3} {data.GetUnitLetters()}" : "- -");
        strings["LocalDistanceZ"] = new MultiTranslatingSetting<Vector3, bool, string>(
            TranlatedUnitLocalDistanceCoordinates,
            data.HasRelativeObject,
            (dist, hasLocal) => hasLocal? $"{dist.z:f3} {data.GetUnitLetters()}" : "- -");
    }

    // Button Callbacks
    public void ClearPoints()
    {
        // Button entry point; it uses the handler resolved in Awake, so it relies on Awake having
        // run.
        data.ClearPoints();
    }
}
