/*
 * Lets the shared reference editor read and build scalar reference generators, mapping each one to
 * and from the PropertyId it points at.
 */
using System;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Collections;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.EngineConnector;
using Velletra.HoloScript.RoomScriptingSystem;
using UnityEngine;

namespace Velletra.UI.Content {
    public class ScalarRefEditor : ARefEditor<System.Double, ScalarGeneratorMetadata> {
        protected override bool IsApplicableGenerator(IGenerator<double> newvalue, out PropertyId val) {
            var dat = newvalue as ScalarGeneratorRef;
            // Any other generator type is rejected, with the Empty id and false.
            if (dat == null) {
                val = PropertyId.Empty;
                return false;
            }
            
            val = dat.Ref;
            return true;
        }

        protected override IGenerator<double> ConstructTypedRefGenerator(PropertyId inputValue) => 
            new ScalarGeneratorRef(inputValue);
    }
}
