/*
 * Sets the edited object's transform to match the active camera, expressed in the object's own
 * space. SetTransformFromUserPosition finds the camera and the scene object for this property's
 * id, and returns without any change if either is missing. It then builds a
 * scale-rotation-translation generator from the camera's position, rotation and scale, converted
 * into the object's space, and emits it through change followed by commit.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Comm.Comm;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.EngineConnector;
using Velletra.HoloScript.RoomScriptingSystem;
using UnityEngine;

    namespace Velletra.UI.Content {
        public class SetTransformFromUserPositionEditor : AGeneratorEditor<TransformComplete, TransformGeneratorMetadata> {
            
            public void SetTransformFromUserPosition(VelletraPointerEvent ev)
            {
                var cam = Singletons.ActiveCameraTracker().ActiveCamera.Value;
                if (cam == null)
                    return;

                var camTransform = cam.transform;
                var objPropId = dnh.AbsoluteId;

                var obj = Singletons.SessionObjectTracker().FindGameObjectWithId(objPropId);
                if (obj == null)
                    return;

                // The camera's lossy scale is reduced to a single value in the object's space and
                // used as a uniform scale.
                var camScale = HelperFunctions.InverseTransformScale(obj.transform, camTransform.lossyScale);
                // Position comes from InverseTransformPoint, and rotation comes from the camera's
                // Euler angles converted by InverseTransformRotation.
                var newTransform = new TransformSetGeneratorSrt(
                    new VectorGeneratorConst(obj.transform.InverseTransformPoint(camTransform.position).ToFloat4()),
                    new VectorGeneratorConst(HelperFunctions.InverseTransformRotation(obj.transform, camTransform.rotation.eulerAngles).ToFloat4()),
                    new VectorGeneratorUniform(new ScalarGeneratorConst(camScale)));

                change?.Invoke(newTransform);
                commit?.Invoke();
            }

            protected override void DoSetup() { }
            public override void MetaUpdated(TransformGeneratorMetadata meta) { }
            public override void ValueUpdated(IGenerator<TransformComplete> newvalue) { }
        }
    }
