/*
 * Drives a spinning ball on a controller while 3D drawing. Its size follows the pen's marker
 * width, or the eraser width when the eraser is the active 3D pen mode. When the Draw3D mode is
 * actively drawing with the eraser, every frame deletes the built 3D line annotations whose
 * hierarchy bounds intersect the ball. All deletions in one continuous erase share a single batch
 * id. The removals list keeps each id from being deleted twice, and setting it to null marks the
 * end of an erase.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Collections;
using UnityEngine;

public class Local3DDrawModeVisualizer : ControllerAttachment
{
    private MeshRenderer mr;
    PenStateData data;
    /// <summary>
    /// Holds the property ids already sent for deletion in the current erase. A null value means no
    /// erase is in progress.
    /// </summary>
    List<PropertyId> removals = new List<PropertyId>();
    Transform ballChild;
    /// <summary>
    /// Holds the x component of the ball's starting scale, used as a uniform base size.
    /// </summary>
    float originalScale;

    public Bounds ThisBounds => ballChild.gameObject.GetHierarchyBounds();

    string batch;

    void Start()
    {
        mr = GetComponentInChildren<MeshRenderer>();
        mr.material.shader = InternalShaderAccess.UnlitShader;
        ballChild = transform.GetChild(0);
        originalScale = ballChild.transform.localScale.x;

        // The context is built from the ControllerRoot ancestor and its ControllerPointingParent
        // child, so Context.Get resolves this controller's ModeController and data.
        var controllerRootObject = gameObject.GetComponentInAllParents<ControllerRoot>().gameObject;
        Context = new ControllerContextAccessor(Singletons.SpatialContext(),
            controllerRootObject,
            controllerRootObject.GetComponentInChildren<ControllerPointingParent>().gameObject, true);

        Context.Get<ModeController>().ModeChangeEvent += HandleVisChange;
        // Sets the initial visibility at startup. Because data is still null here, the renderer
        // starts hidden.
        HandleVisChange(Context.Get<ModeController>().CurrentMode, Context.Get<ModeController>().CurrentMode);
    }

    void Update()
    {
        // Spins the ball by one degree each frame.
        ballChild.Rotate(transform.up, 1);

        if (data == null)
        {
            // The data is fetched lazily on the first Update. The sizing below multiplies
            // originalScale by the width divided by 50, so a width of 50 keeps the base size and a
            // width of 25 halves it.
            data = Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>();
        }

        // Hard-coded relationship between line creation and sphere size for now
        if (data.PenMode_Draw3D.Value == PenStateData.PenModeTypes_Draw3D.Eraser && Context.Get<ModeController>().CurrentMode is Draw3DMode)
            ballChild.transform.localScale = new Vector3(originalScale, originalScale, originalScale) * Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw3D.EraserWidth.Value / 50;
        else
            ballChild.transform.localScale = new Vector3(originalScale, originalScale, originalScale) * Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw3D.MarkerWidth.Value / 50;

        //What if we see it in this method AND click on it (it won't have been deleted yet)
        if(data.PenMode_Draw3D.Value == PenStateData.PenModeTypes_Draw3D.Eraser && Context.Get<ModeController>().CurrentMode is Draw3DMode &&
            (Context.Get<ModeController>().CurrentMode as Draw3DMode).inDrawMode)
        {
            // A null list means a new erase has begun. A fresh list and a new GUID batch group
            // this erase's deletions.
            if (removals == null)
            {
                removals = new List<PropertyId>();
                batch = Guid.NewGuid().ToString();
            }

            // Every built 3D annotation is tested against the ball's bounds on each frame of the
            // erase.
            Singletons.SessionController().Draw3DLineController.built3dAnnos.Where(s =>
            s.Value.GetHierarchyBounds().Intersects(ThisBounds)).ForEach(obj =>
            {
                // The type identifier is searched for first in the object's children and then in
                // its parents.
                var annoType = obj.Value.GetComponentInChildren<ObjectTypeIdentifier>() ??
                               obj.Value.GetComponentInAllParents<ObjectTypeIdentifier>();
                var propertyId = Singletons.SessionObjectTracker().FindIdWithGameObject(annoType?.gameObject);
                // Only tracked objects of type line3d that were not already removed in this erase
                // are deleted.
                if (annoType != null && propertyId != null && annoType.ObjectType.Value ==
                    ObjectTypeIdentifier.MenuType.line3d && !removals.Contains(propertyId))
                {
                    ObjectActions.ConfirmDelete(propertyId, batch);
                    removals.Add(propertyId);
                }
            });
        }
        else
        {
            // Leaving the erase state clears the list, so the next erase gets a new batch id.
            if(removals != null)
                removals = null;
        }
    }

    private void HandleVisChange(IMode newMode, IMode oldMode)
    {
        // The ball is shown only in Draw3DMode when pen data exists and the 3D pen mode is Eraser
        // or Draw.
        mr.gameObject.SetActive(newMode is Draw3DMode &&
            data != null && (data.PenMode_Draw3D.Value == PenStateData.PenModeTypes_Draw3D.Eraser || data.PenMode_Draw3D.Value == PenStateData.PenModeTypes_Draw3D.Draw));
    }
}
