/*
 * Backs the context menu of an imported object. It exposes one flag per length unit showing which
 * unit the object's current scale matches, plus actions that rescale or rotate the object. `Setup`
 * must run before any action, because every action uses the stored id. The flags come from a
 * setting that polls the tracked object's local X scale and is disposed together with this
 * component.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.UI;
using UnityEngine;

namespace Velletra.UI
{
    public class ContextMenuFixImportBindings : MenuBindingsAttachment
    {
        private PropertyId id;
        
        public void Setup(PropertyId id)
        {
            this.id = id;

            // The setting is polled rather than event-driven, with a 0.1 interval. When the object
            // cannot be found, the scale falls back to 1.
            var scale = new PolledSetting<float>(Singletons.Scheduler().BaseScheduler, 0.1f, () => Singletons.SessionObjectTracker().FindGameObjectWithId(HelperFunctions.ImportTransform(id))?.transform.localScale.x ?? 1);

            // The unit is inferred from 1/scale, which must match that unit's units-per-meter.
            // Each unit allows a 0.1 tolerance.
            bools["UsingMillimeters"] = scale.Translating(scl => HelperFunctions.AlmostEquals(1/scl, UnitConversion.UnitsPerMeter(ScaleUnits.Millimeters), 0.1f));
            bools["UsingCentimeters"] = scale.Translating(scl => HelperFunctions.AlmostEquals(1/scl, UnitConversion.UnitsPerMeter(ScaleUnits.Centimeters), 0.1f));
            bools["UsingInches"] = scale.Translating(scl => HelperFunctions.AlmostEquals(1/scl, UnitConversion.UnitsPerMeter(ScaleUnits.Inches), 0.1f));
            bools["UsingFeet"] = scale.Translating(scl => HelperFunctions.AlmostEquals(1/scl, UnitConversion.UnitsPerMeter(ScaleUnits.Feet), 0.1f));
            bools["UsingMeters"] = scale.Translating(scl => HelperFunctions.AlmostEquals(1/scl, UnitConversion.UnitsPerMeter(ScaleUnits.Meters), 0.1f));

            // The polling stops when this component is destroyed, so the unit flags stop updating
            // after that.
            scale.DisposeOnDestroy(this);
        }
        
        /// <summary>
        /// These unit buttons change the object's scale, and the unit flags then follow it on the
        /// next poll.
        /// </summary>
        public void UseMillimeters() => ObjectActions.ScaleObjectToUnits(id, ScaleUnits.Millimeters);
        public void UseCentimeters() => ObjectActions.ScaleObjectToUnits(id, ScaleUnits.Centimeters);
        public void UseInches() => ObjectActions.ScaleObjectToUnits(id, ScaleUnits.Inches);
        public void UseFeet() => ObjectActions.ScaleObjectToUnits(id, ScaleUnits.Feet);
        public void UseMeters() => ObjectActions.ScaleObjectToUnits(id, ScaleUnits.Meters);

        /// <summary>
        /// Each rotate button passes a unit vector along one axis.
        /// </summary>
        public void RotateX() => ObjectActions.RotateObjectButton(id, new Vector3(1, 0, 0));
        public void RotateY() => ObjectActions.RotateObjectButton(id, new Vector3(0, 1, 0));
        public void RotateZ() => ObjectActions.RotateObjectButton(id, new Vector3(0, 0, 1));
    }
}
