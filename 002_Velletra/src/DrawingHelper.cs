/*
 * Wraps one AnnotationDrawingController and turns pointer hits or free positions into begin,
 * continue and finish calls on its 2D or 3D line. A line begins only when none is active and the
 * hit passes the facing and view-angle check. Once begun, a line is continued on every call
 * regardless of angle. Hits on drawing surfaces drive the 2D line, hits on other session objects
 * drive the 3D line, and any other hit finishes both.
 */
using System;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using static Velletra.EngineConnector.HelperFunctions;
using static Velletra.EngineConnector.TypeConverters;
using UnityEngine;

public class DrawingHelper
{
    private AnnotationDrawingController drawingController = new AnnotationDrawingController();
    /// <summary>
    /// Its Draw2D pen mode is passed to each continued line, including 3D lines on objects.
    /// </summary>
    private PenStateData penData;
    
    public DrawingHelper(PenStateData pd)
    {
        penData = pd;
    }
    
    public void Cancel()
    {
        drawingController.Cancel();
    }
    
    public void EraseFromRaycast(SessionRayIntersection intersection, Camera cam, float currentDrawingWidth, bool isVr, string batch)
    {
        // Erasing reuses the 2D drawing path with a fully transparent color and the erase flag,
        // which only the continue call receives.
        DrawFromRaycast(intersection, cam, currentDrawingWidth, new Color(0,0,0,0), isVr, batch, true);
    }

    public void DrawFromRaycast(SessionRayIntersection intersection, Camera cam, float currentDrawingWidth, Color currentDrawingColor,
        bool isVr, string batch, bool isErasing = false)
    {
        // The drawing-surface test stays first because a drawing-surface intersection is also
        // accepted where a session-object intersection is expected.
        if (intersection is SessionRayIntersectionDrawingSurface)
        {
            float scaleMultiplier = 1;

            // In VR the width multiplier is the inverse of the root's x scale, so a root scaled to
            // 2 gives 0.5.
            if (isVr)
                scaleMultiplier = 1f / intersection.raycastResult.ObjectRaycastedTo.GetComponentInAllParents<RootObjectIdentifier>().transform.lossyScale.x;

            var interx = intersection as SessionRayIntersectionDrawingSurface;

            drawingController.SetCurrentTargetObject(interx.sessionObject);

            Velletra.Base.Math.Float2 clickPos = interx.pagePos;
            // A hit that fails the start check while no line is active is ignored, so a stroke can
            // only begin on a surface facing the camera.
            if (!drawingController.Line2dActive() && SurfaceValidToStartDrawing(interx, cam))
            {
                drawingController.Line2dBegin(clickPos, currentDrawingWidth, currentDrawingColor.ToColor4(), interx.sessionObject.objectId, scaleMultiplier, batch);
            }
            else if (drawingController.Line2dActive())
                drawingController.Line2dContinue(clickPos, currentDrawingWidth, currentDrawingColor.ToColor4(), penData.PenMode_Draw2D.Value, isErasing, scaleMultiplier);
        }
        else if (intersection is SessionRayIntersectionSessionObject)
        {
            var interx = intersection as SessionRayIntersectionSessionObject;

            drawingController.SetCurrentTargetObject(interx.sessionObject);

            Vector3 hitPoint = interx.positionRelativeObject;
            Vector3 hitNormal = interx.normalRelativeObject;

            var pagex = interx.sessionObject.obj;

            if (!drawingController.Line3dActive() && SurfaceValidToStartDrawing(interx, cam))
            {
                drawingController.Line3dBegin(hitPoint.ToFloat3(), hitNormal.ToFloat3(), currentDrawingWidth, currentDrawingColor.ToColor4(),
                    interx.objectId, pagex.transform.lossyScale.x, batch);
            }
            else if (drawingController.Line3dActive())
                drawingController.Line3dContinue(hitPoint.ToFloat3(), hitNormal.ToFloat3(), currentDrawingWidth, currentDrawingColor.ToColor4(), pagex.transform.lossyScale.x, penData.PenMode_Draw2D.Value);
        }
        else
        {
            drawingController.Line2dFinish();
            drawingController.Line3dFinish();
        }
    }
    
    public void DrawFromPosition(Vector3 pos, Vector3 norm, float currentDrawingWidth, Color currentDrawingColor, string batch, bool end=false)
    {
        // Free-space lines have no target object and a scale of 1.
        if (!drawingController.Line3dActive()&&!end)
        {
            drawingController.Line3dBegin(pos.ToFloat3(), norm.ToFloat3(), currentDrawingWidth, currentDrawingColor.ToColor4(), null, 1, batch);
        }
        else if (drawingController.Line3dActive()&&!end)
        {
            drawingController.Line3dContinue(pos.ToFloat3(), norm.ToFloat3(), currentDrawingWidth, currentDrawingColor.ToColor4(), 1, PenStateData.PenModeTypes_Draw2D.Draw);
        }
        else
        {
            // With end set the position is ignored and any open line is finished.
            TryEndDraw();
        }
    }
    
    private bool SurfaceValidToStartDrawing(SessionRayIntersectionSessionObject intersection, Camera cam)
    {
        bool isValidNormal = true;

        // A normal pointing the same way as the camera view means the back of the surface was hit.
        if (Vector3.Dot(intersection.raycastResult.HitNormal.normalized, cam.transform.forward.normalized) > 0)
            isValidNormal = false;

        if(isValidNormal)
        {
            var dirToHit = Velletra.EngineConnector.HelperFunctions.FromTo(cam.transform.position, intersection.raycastResult.HitPos).normalized;

            var dot = Vector3.Dot(dirToHit, cam.transform.forward.normalized);

            // Rejects hits more than 60 degrees off the view axis; a hit 70 degrees off gives a
            // dot of about 0.34, which is below 0.5.
            if (dot < .5f)
                return false;
        }
        
        return isValidNormal;
    }
    
    public void TryEndDraw()
    {
        if(drawingController.Line2dActive())
            drawingController.Line2dFinish();
        if(drawingController.Line3dActive())
            drawingController.Line3dFinish();
    }

    public bool DrawingInProgress()
    {
        return drawingController.Line2dActive() || drawingController.Line3dActive();
    }
}
