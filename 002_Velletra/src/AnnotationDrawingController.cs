/*
 * Streams pen strokes drawn on the current target object as live operations. There is one 2D line
 * op for board surfaces and one 3D line op for mesh surfaces. A Begin call creates the op with its
 * first point, and each Continue call edits the op's point list. Every change is posted as
 * transient, and Finish or Clear posts it as complete, while Cancel discards it. Continue reads
 * the op without a null check, so Begin must come first. Line2dBegin also needs
 * SetCurrentTargetObject to have set the target.
 */
using Velletra.Base.Collections;
using Velletra.Base.Logging;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop.JournalInterop;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Velletra.Base.Math.Interp;
using Velletra.EngineConnector;

public class AnnotationDrawingController
{
    /// <summary>
    /// Current target object. Clear and Cancel do nothing while it is null, and Line2dBegin reads
    /// the annotation surface under its game object for the board state.
    /// </summary>
    SessionObject pageInfo;

    /// <summary>
    /// In-progress 2D stroke, or null between strokes. Line2dFinish, Clear and Cancel reset it to
    /// null.
    /// </summary>
    LiveOpHandler<OpLine2dLive> liveLine2dOp;
    /// <summary>
    /// Freehand smoothing state for the 2D stroke. V0 is the last committed point and Tangent0 is
    /// its tangent. V1 is a pending point that is kept back until the next input shows where the
    /// curve goes.
    /// </summary>
    Float2 smoothingV0;
    Float2 smoothingTangent0;
    Float2 smoothingV1;
    Float2 smoothingTangent1;

    /// <summary>
    /// In-progress 3D stroke, or null between strokes. Its Points and Normals lists are kept the
    /// same length.
    /// </summary>
    LiveOpHandler<OpLine3dLive> liveLine3dOp;

    /// <summary>
    /// Passing the same object returns early, so a stroke in progress keeps going. A different
    /// object first completes the old object's strokes and only then switches.
    /// </summary>
    public void SetCurrentTargetObject(SessionObject obj)
    {
        if (pageInfo == obj)
            return;

        Clear();

        pageInfo = obj;
    }

    /// <summary>
    /// Completes both strokes rather than discarding them, then drops them so the Active checks
    /// return false. Nothing happens while no target is set.
    /// </summary>
    public void Clear()
    {
        if (pageInfo == null) return;

        liveLine2dOp?.PostAndComplete();
        liveLine2dOp = null;

        liveLine3dOp?.PostAndComplete();
        liveLine3dOp = null;
    }

    /// <summary>
    /// Same as Clear, but the strokes are cancelled instead of posted as complete.
    /// </summary>
    public void Cancel()
    {
        if (pageInfo == null) return;

        liveLine2dOp?.Cancel();
        liveLine2dOp = null;

        liveLine3dOp?.Cancel();
        liveLine3dOp = null;
    }

    public bool Line2dActive()
    {
        return liveLine2dOp != null && !liveLine2dOp.IsFinishedOrCancelled();
    }

    /// <summary>
    /// Creates a new 2D op under a freshly allocated unique id in the annotation container, tied to
    /// the surface's current board state. The width is multiplied by scaleFactor. The op is posted
    /// right away with its single starting point.
    /// </summary>
    public void Line2dBegin(Float2 pt, float width, Color4 color, Velletra.Comm.Prop.PropertyId objId, float scaleFactor, string batch)
    {
        var liveOpData = new OpLine2dLive(objId
                                    , PropertyDefs.AnnotationContainer.Push(Singletons.SessionController().conn.CreateNewUniqueObjectId())
                                    , pageInfo.obj.GetComponentInChildren<AnnotationSurfaceController>().CurrentBoardState.Value
                                    , color.ToColor4F(), width * scaleFactor);

        liveLine2dOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(liveOpData);
        liveLine2dOp.OpData.ExecBatch = batch;
        liveLine2dOp.OpData.ExecMode = Velletra.Comm.Comm.LiveTypes.Operation.Types.OperationExecutionModeEnum.StatelessGlobal;

        liveLine2dOp.OpData.Points.Add(pt);

        liveLine2dOp.PostAsTransient();
    }

    /// <summary>
    /// Each call rebuilds or extends the point list for the chosen pen mode and then reposts the
    /// op. Shape modes rebuild the whole list from the anchor point and the new point, so the shape
    /// follows the pointer until Finish.
    /// </summary>
    public void Line2dContinue(Float2 pt, float width, Color4 color, PenStateData.PenModeTypes_Draw2D method, bool isErasing, float scaleFactor)
    {
        // Erasing always uses freehand points, whatever shape mode is selected.
        if (isErasing)
            method = PenStateData.PenModeTypes_Draw2D.Draw;

        //No need to add a new point if it's really close to the last one
        if (Float2.Distance(pt, liveLine2dOp.OpData.Points.Last()) < 0.0005f)
            return;

        liveLine2dOp.OpData.Width = width * scaleFactor;
        liveLine2dOp.OpData.Color = color.ToColor4F();

        // The stroke's first point is the anchor for the linear and oval shapes. Other shapes
        // re-read it from index 1 below.
        var pt0 = liveLine2dOp.OpData.Points[0];
        var pt1 = pt;

        switch (method)
        {
            // Only the start and the current point are kept, so the straight line is redrawn on
            // every move.
            case PenStateData.PenModeTypes_Draw2D.Linear:
                liveLine2dOp.OpData.Points.Clear();
                liveLine2dOp.OpData.Points.Add(pt0);
                liveLine2dOp.OpData.Points.Add(pt1);
                break;
            case PenStateData.PenModeTypes_Draw2D.Draw:
            case PenStateData.PenModeTypes_Draw2D.Arrow:
                // On the previous Continue, Arrow appended five head points (tip, barb, tip, barb,
                // tip). These are stripped so the shaft can be extended before a new head is
                // drawn.
                if (method == PenStateData.PenModeTypes_Draw2D.Arrow && liveLine2dOp.OpData.Points.Count > 5)
                    liveLine2dOp.OpData.Points.RemoveRange(liveLine2dOp.OpData.Points.Count - 5, 5);

                // On the first Continue after Begin the list holds one point. The new point is
                // added and the smoothing state is seeded with V0 = V1 = pt1 and a zero tangent.
                // Because dist is then zero, the branch below only replaces V1.
                if (liveLine2dOp.OpData.Points.Count < 2)
                {
                    liveLine2dOp.OpData.Points.Add(pt1);
                    smoothingV0 = pt1;
                    smoothingTangent0 = Float2.Origin;
                    smoothingV1 = pt1;
                }

                // t runs from the pending point to the new input. The tangent at the pending point
                // is the average of t and the previous tangent.
                var t = pt1 - smoothingV1;
                var tangent = (t + smoothingTangent0) * 0.5f;

                var dist = Float2.Distance(smoothingV0, smoothingV1);

                // While the pending point is still on top of the committed one, it is just moved
                // to the new input and nothing is committed.
                if (dist < 0.0005f)
                {
                    smoothingV1 = pt1;
                }
                else
                {
                    //Determine points to add
                    var divisionSize = 0.035f;

                    // Integer truncation gives the count of in-between points. For example, dist
                    // 0.1 / 0.035 gives 2, so Hermite points at fractions 1/3 and 2/3 are inserted
                    // between V0 and V1 before V1 itself is committed.
                    var numDivs = (int)(dist / divisionSize);

                    if(numDivs > 0)
                    {
                        for (int i = 0; i < numDivs; i++)
                        {
                            var frac = (i + 1f) / ((float)numDivs + 1f);
                            var newPt = Interp.HermiteLerp(smoothingV0, smoothingV1, smoothingTangent0 * 1f, tangent * 1f, frac);
                            liveLine2dOp.OpData.Points.Add(newPt);
                        }
                    }

                    liveLine2dOp.OpData.Points.Add(smoothingV1);

                    // The committed pending point becomes the new segment start, and the latest
                    // input becomes the new pending point.
                    smoothingV0 = smoothingV1;
                    smoothingTangent0 = tangent;

                    smoothingV1 = pt1;
                    smoothingTangent1 = t;

                    if (method == PenStateData.PenModeTypes_Draw2D.Arrow)
                    {
                        // Head size scales with width relative to 12. At width 12, each barb
                        // reaches 0.02 sideways and 0.03 back from the tip.
                        var widthFactor = liveLine2dOp.OpData.Width / 12f;
                        var lineEndVelocity = Line2dEndVector(liveLine2dOp.OpData.Points);
                        var lineEndVelocityTangent = lineEndVelocity.Rotate90().Normalize();

                        var tangent_sz = 0.02f * widthFactor;
                        lineEndVelocityTangent = lineEndVelocityTangent.Normalize() * tangent_sz;

                        var velocity_sz = -0.03f * widthFactor;
                        lineEndVelocity = lineEndVelocity.Normalize() * velocity_sz;

                        // Each barb is set back along the stroke's end direction and offset to one
                        // side. The path goes tip, barb, tip, other barb, tip, so both barbs are
                        // drawn from one polyline.
                        var startPt = pt1 + lineEndVelocity - lineEndVelocityTangent;
                        liveLine2dOp.OpData.Points.Add(pt1);
                        liveLine2dOp.OpData.Points.Add(startPt);
                        liveLine2dOp.OpData.Points.Add(pt1);

                        var endPt = pt1 + lineEndVelocity + lineEndVelocityTangent;
                        liveLine2dOp.OpData.Points.Add(endPt);
                        liveLine2dOp.OpData.Points.Add(pt1);
                    }
                }
                break;
            case PenStateData.PenModeTypes_Draw2D.Rectangle:
                // After the first rebuild, index 0 holds the edge midpoint and index 1 holds the
                // original corner. Reading index 1 keeps the anchor fixed across calls. On the
                // first call, with one point, the Begin point at index 0 is used.
                if (liveLine2dOp.OpData.Points.Count > 1)
                {
                    pt0 = liveLine2dOp.OpData.Points[1];
                }

                // The closed outline starts and ends at the middle of the edge at pt0.y. For
                // example, pt0 (0,0) and pt1 (2,1) give (1,0), (0,0), (0,1), (2,1), (2,0), (1,0).
                liveLine2dOp.OpData.Points.Clear();

                var straightLinePoint0 = new Float2((pt0.x + pt1.x) / 2, pt0.y);
                liveLine2dOp.OpData.Points.Add(straightLinePoint0);
                liveLine2dOp.OpData.Points.Add(pt0);

                var leftPointrRectangle = new Float2(pt0.x, pt1.y);
                liveLine2dOp.OpData.Points.Add(leftPointrRectangle);

                liveLine2dOp.OpData.Points.Add(pt1);

                var rightPointRectangle = new Float2(pt1.x, pt0.y);
                liveLine2dOp.OpData.Points.Add(rightPointRectangle);

                liveLine2dOp.OpData.Points.Add(straightLinePoint0);
                break;

            case PenStateData.PenModeTypes_Draw2D.Diamond:
                var lineExaggeration = 1.4f;
                if (liveLine2dOp.OpData.Points.Count > 1)
                {
                    pt0 = liveLine2dOp.OpData.Points[1];
                }

                liveLine2dOp.OpData.Points.Clear();
                // pt0 and pt1 are opposite vertices and start2 is their midpoint. The other two
                // vertices lie along the perpendicular, at 1.4 times the half-diagonal, so the
                // second diagonal is 1.4 times the first.
                var diamondDrawCenter = (pt1 - pt0) / 2;
                var start2 = pt0 + diamondDrawCenter;
                var diamondMove = (diamondDrawCenter * lineExaggeration).Rotate90();
                var diamondRelTop = start2 + diamondMove;
                var diamondRelBot = start2 - diamondMove;

                // The path starts at the midpoint of the edge from pt0 to the top vertex. It runs
                // pt0, bottom, pt1, top, and back to that midpoint, which closes the outline.
                var straightDiamondPoint0 = new Float2((pt0.x + diamondRelTop.x) / 2.0f,
                                                    (pt0.y + diamondRelTop.y) / 2.0f);
                liveLine2dOp.OpData.Points.Add(straightDiamondPoint0);
                liveLine2dOp.OpData.Points.Add(pt0);

                var leftDiamondPoint0 = new Float2(diamondRelBot.x, diamondRelBot.y);
                liveLine2dOp.OpData.Points.Add(leftDiamondPoint0);
                liveLine2dOp.OpData.Points.Add(pt1);

                var rightDiamondPoint0 = new Float2(diamondRelTop.x, diamondRelTop.y);
                liveLine2dOp.OpData.Points.Add(rightDiamondPoint0);
                liveLine2dOp.OpData.Points.Add(straightDiamondPoint0);

                break;

            case PenStateData.PenModeTypes_Draw2D.Grid:
                // Same index-1 anchor rule as the rectangle, because index 0 is rebuilt as the
                // midpoint of the left edge.
                if (liveLine2dOp.OpData.Points.Count > 1)
                {
                    pt0 = liveLine2dOp.OpData.Points[1];
                }

                liveLine2dOp.OpData.Points.Clear();
                var gridStart = new Float2(pt0.x, (pt0.y + pt1.y) / 2);
                liveLine2dOp.OpData.Points.Add(gridStart);
                liveLine2dOp.OpData.Points.Add(pt0);

                // this determines the dimensions of the grid corners
                var widthMaxGridSize = 0.16f;
                var heightMaxGridSize = 0.06f;

                // Note that this is capped at 6 and 16
                // I have capped this measure to limit how large the grid can get
                var numGridSpacesWidth = Interp.Clamp((int)(System.Math.Abs(pt0.x - pt1.x) / widthMaxGridSize), min:0, max:6);
                var numGridSpacesHeight = Interp.Clamp((int)(System.Math.Abs(pt0.y - pt1.y) / heightMaxGridSize), min:0, max:16);
                // Each inner vertical line is drawn out and back (edge, opposite edge, edge) along
                // the pt0.y side, so the whole grid stays one connected polyline.
                for (int i = 1; i < numGridSpacesWidth; i++)
                {
                    Float2 pt1GridLinear = new Float2(pt0.x + (pt1.x - pt0.x) * (((float)i)/ ((float)numGridSpacesWidth)), pt0.y);
                    Float2 pt2GridLinear = new Float2(pt0.x + (pt1.x - pt0.x) * (((float)i)/ ((float)numGridSpacesWidth)), pt1.y);

                    liveLine2dOp.OpData.Points.Add(pt1GridLinear);
                    liveLine2dOp.OpData.Points.Add(pt2GridLinear);
                    liveLine2dOp.OpData.Points.Add(pt1GridLinear);
                }
                
                var gridPointBottomRight = new Float2(pt1.x, pt0.y);
                liveLine2dOp.OpData.Points.Add(gridPointBottomRight);

                // Inner horizontal lines are drawn the same out-and-back way, this time along the
                // pt1.x side.
                for (int i = 1; i < numGridSpacesHeight; i++)
                {
                    Float2 pt1GridLinear = new Float2(pt1.x, pt0.y + (pt1.y - pt0.y) * (((float)i)/ ((float)numGridSpacesHeight)));
                    Float2 pt2GridLinear = new Float2(pt0.x, pt0.y + (pt1.y - pt0.y) * (((float)i)/ ((float)numGridSpacesHeight)));

                    liveLine2dOp.OpData.Points.Add(pt1GridLinear);
                    liveLine2dOp.OpData.Points.Add(pt2GridLinear);
                    liveLine2dOp.OpData.Points.Add(pt1GridLinear);
                }

                // The path finishes the outer border through pt1 and the pt0.x/pt1.y corner, then
                // returns to gridStart.
                liveLine2dOp.OpData.Points.Add(pt1);

                var gridPointTopLeft = new Float2(pt0.x, pt1.y);
                liveLine2dOp.OpData.Points.Add(gridPointTopLeft);

                liveLine2dOp.OpData.Points.Add(gridStart);
                break;
            case PenStateData.PenModeTypes_Draw2D.Oval:
                // The shape drawn is a circle whose diameter runs from pt0 to pt1. The 37 samples
                // cover a full turn starting at pt0's angle, and multiplying by (1,1) leaves the
                // values unchanged.
                liveLine2dOp.OpData.Points.Clear();
                liveLine2dOp.OpData.Points.Add(pt0);

                var center = (pt0 + pt1) * .5f;
                var tCenterToStart = Float2.FromTo(center, pt0);
                var startAngle = tCenterToStart.GetAngle();
                var magStartToEnd = (tCenterToStart * new Float2(1f, 1f)).Magnitude();
                Float2 firstCirclePoint = new Float2(), secondCirclePoint = new Float2();
                for (int i = 0; i <= 36; ++i)
                {
                    var angle = Lerp(startAngle, startAngle + 6.28318548f, i / 36f);
                    var circlePt = center + Float2.FromAngle(angle) * magStartToEnd * new Float2(1f, 1f);
                    liveLine2dOp.OpData.Points.Add(circlePt);
                    if (i == 0)
                    {
                        firstCirclePoint = circlePt;
                    }
                    if (i == 1)
                    {
                        secondCirclePoint = circlePt;
                    }
                }
                // The first two circle points are appended again so the end of the loop overlaps
                // its start.
                liveLine2dOp.OpData.Points.Add(firstCirclePoint);
                liveLine2dOp.OpData.Points.Add(secondCirclePoint);

                break;
        }

        liveLine2dOp.PostAsTransient();
    }

    /// <summary>
    /// Walks back from the stroke's end over pairs of neighbouring points in the reversed list.
    /// Pairs whose projection onto their segment direction is negative are skipped, so backtracking
    /// points are ignored. It stops once the projected length passes 0.015 and returns the vector
    /// from the reached point to the end. This gives a travel direction less sensitive to the last
    /// tiny jitter.
    /// </summary>
    Float2 Line2dEndVector(List<Float2> line)
    {
        Float2 pt0 = line[line.Count - 1];

        float lastPointAge = 0f;

        foreach (var pair in line.ReverseEnumerate().PairwiseNoSkip())
        {
            var ptToEnd = Float2.FromTo(pair.A, pt0);
            var lineSegmentDir = Float2.FromTo(pair.B, pair.A);

            var dot = Float2.Dot(ptToEnd, lineSegmentDir.SafeNormalize(Float2.Origin));

            if (dot < 0f)
                continue;

            lastPointAge += dot;
            pt0 = pair.A;

            if (lastPointAge > 0.015f)
                break;
        }

        return Float2.FromTo(pt0, line[line.Count - 1]);
    }

    /// <summary>
    /// 3D version of Line2dEndVector. It skips the first pair and uses a threshold of 0.1 / scale,
    /// so scale 2 gives 0.05. If no pair is accepted it returns the zero vector, which
    /// Line3dContinue checks for.
    /// </summary>
    Float3 Line3dEndVector(List<Float3> line, float scale)
    {
        Float3 pt0 = line[line.Count - 1];

        float lastPointAge = 0f;

        foreach (var pair in line.ReverseEnumerate().PairwiseNoSkip().Skip(1))
        {
            var ptToEnd = Float3.FromTo(pair.A, pt0);

            var lineSegmentDir = Float3.FromTo(pair.B, pair.A);

            var dot = Float3.Dot(ptToEnd, lineSegmentDir.SafeNormalize(Float3.Origin));

            if (dot < 0f)
                continue;

            lastPointAge += dot;
            pt0 = pair.A;

            if (lastPointAge > 0.1f / scale)
                break;
        }

        return Float3.FromTo(pt0, line[line.Count - 1]);
    }

    /// <summary>
    /// Does nothing when no stroke is active. Otherwise it completes the op and drops it, so the
    /// next Begin creates a new op.
    /// </summary>
    public void Line2dFinish()
    {
        if (liveLine2dOp == null) return;

        liveLine2dOp.PostAndComplete();
        liveLine2dOp = null;
    }

    public bool Line3dActive()
    {
        return liveLine3dOp != null && !liveLine3dOp.IsFinishedOrCancelled();
    }

    /// <summary>
    /// The start point is lifted 0.001 / scaleFactor along the surface normal. The stored width is
    /// width / scaleFactor / 2048. A normal is stored with every point.
    /// </summary>
    public void Line3dBegin(Float3 pt, Float3 nrm, float width, Color4 color, Velletra.Comm.Prop.PropertyId objId, float scaleFactor, string batch)
    {
        var pt2 = pt + nrm * (0.001f / scaleFactor);

        var liveOpData = new OpLine3dLive(objId
                                    , PropertyDefs.AnnotationContainer.Push(Singletons.SessionController().conn.CreateNewUniqueObjectId())
                                    , color.ToColor4F(), width / scaleFactor / 2048f);

        liveLine3dOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(liveOpData);
        liveLine3dOp.OpData.ExecBatch = batch;
        liveLine3dOp.OpData.ExecMode = Velletra.Comm.Comm.LiveTypes.Operation.Types.OperationExecutionModeEnum.StatelessGlobal;

        liveLine3dOp.OpData.Points.Add(pt2);
        liveLine3dOp.OpData.Normals.Add(nrm);

        liveLine3dOp.PostAsTransient();
    }

    public void Line3dContinue(Float3 pt, Float3 nrm, float width, Color4 color, float scaleFactor, PenStateData.PenModeTypes_Draw2D method)
    {
        // Uses the same normal offset as Line3dBegin. Inputs closer than 0.004 / scaleFactor to
        // the last stored point are ignored.
        var pt2 = pt + nrm * 0.001f / scaleFactor;

        //No need to add a new point if it's really close to the last one
        if (Float3.Distance(pt2, liveLine3dOp.OpData.Points[liveLine3dOp.OpData.Points.Count - 1]) < 0.004f / scaleFactor)
            return;

        var pt0 = liveLine3dOp.OpData.Points[0];
        var pt1 = pt2;

        liveLine3dOp.OpData.Width = width / scaleFactor / 2048f;
        liveLine3dOp.OpData.Color = color.ToColor4F();

        switch (method)
        {
            case PenStateData.PenModeTypes_Draw2D.Linear:
                // A dot product above 0.99 means the last normal and the new one are almost
                // parallel. In that case only the endpoint is moved. Otherwise the helper may
                // supply a connector point and normal, which is inserted before the new point so
                // the line can cross onto the new face.
                if (liveLine3dOp.OpData.Points.Count > 1 && Float3.Dot(liveLine3dOp.OpData.Normals[liveLine3dOp.OpData.Normals.Count - 1], nrm) > 0.99f)
                {
                    //When on a flat surface, don't add points
                    liveLine3dOp.OpData.Points[liveLine3dOp.OpData.Points.Count - 1] = pt2;
                    liveLine3dOp.OpData.Normals[liveLine3dOp.OpData.Normals.Count - 1] = nrm;
                }
                else
                {
                    //These are not planar so add connectors
                    var connector = Line3dHelper.CalculateCoPlanarConnectorPointIfNeeded(liveLine3dOp.OpData.Points[liveLine3dOp.OpData.Points.Count - 1],
                                                                                        pt2,
                                                                                        liveLine3dOp.OpData.Normals[liveLine3dOp.OpData.Normals.Count - 1],
                                                                                        nrm);
                    if (connector != null)
                    {
                        liveLine3dOp.OpData.Points.Add(connector.A);
                        liveLine3dOp.OpData.Normals.Add(connector.B);
                    }

                    liveLine3dOp.OpData.Points.Add(pt2);
                    liveLine3dOp.OpData.Normals.Add(nrm);
                }
                break;
            case PenStateData.PenModeTypes_Draw2D.Draw:
            case PenStateData.PenModeTypes_Draw2D.Arrow:
                // Removes the seven head points appended by the previous Arrow call from both
                // lists, which keeps them the same length.
                if (method == PenStateData.PenModeTypes_Draw2D.Arrow && liveLine3dOp.OpData.Points.Count > 7)
                {
                    liveLine3dOp.OpData.Points.RemoveRange(liveLine3dOp.OpData.Points.Count - 7, 7);
                    liveLine3dOp.OpData.Normals.RemoveRange(liveLine3dOp.OpData.Normals.Count - 7, 7);
                }

                liveLine3dOp.OpData.Points.Add(pt2);
                liveLine3dOp.OpData.Normals.Add(nrm);

                if (method == PenStateData.PenModeTypes_Draw2D.Arrow)
                {
                    // The 3D head's size is twice the stored stroke width.
                    var width2 = liveLine3dOp.OpData.Width * 2f;
                    var lineEndVelocity = Line3dEndVector(liveLine3dOp.OpData.Points, scaleFactor);
                    // The side direction is the end direction turned 90° about the surface normal,
                    // so the barbs lie in the surface plane.
                    var lineEndVelocityTangent = lineEndVelocity.Rotate(nrm, Mathf.PI / 2f).Normalize();
                    // With no usable direction, a collapsed head of 7 tip points is appended, so the
                    // next call's removal of 7 points still leaves the shaft intact.
                    if (lineEndVelocity != Float3.Origin)
                    {
                        lineEndVelocityTangent = lineEndVelocityTangent.Normalize() * width2;
                        lineEndVelocity = -lineEndVelocity.Normalize() * width2;

                        var startPt = pt2 + lineEndVelocity - lineEndVelocityTangent;
                        var endPt = pt2 + lineEndVelocity + lineEndVelocityTangent;

                        // Seven points are added (tip, barb, barb, tip, other barb, other barb,
                        // tip), matching the seven points removed on the next call.
                        liveLine3dOp.OpData.Points.Add(pt2);
                        liveLine3dOp.OpData.Points.Add(startPt);
                        liveLine3dOp.OpData.Points.Add(startPt);
                        liveLine3dOp.OpData.Points.Add(pt2);
                        liveLine3dOp.OpData.Points.Add(endPt);
                        liveLine3dOp.OpData.Points.Add(endPt);
                        liveLine3dOp.OpData.Points.Add(pt2);

                        liveLine3dOp.OpData.Normals.AddRange(new Float3[] { nrm, nrm, nrm, nrm, nrm, nrm, nrm });
                    }
                    else
                    {
                        liveLine3dOp.OpData.Points.AddRange(new Float3[] { pt2, pt2, pt2, pt2, pt2, pt2, pt2 });
                        liveLine3dOp.OpData.Normals.AddRange(new Float3[] { nrm, nrm, nrm, nrm, nrm, nrm, nrm });
                    }
                }
                break;
            default:
                // Other shape modes have no 3D shape and just append the point, as in freehand
                // drawing.
                liveLine3dOp.OpData.Points.Add(pt2);
                liveLine3dOp.OpData.Normals.Add(nrm);
                break;
        }

        liveLine3dOp.PostAsTransient();
    }

    /// <summary>
    /// Same as Line2dFinish, for the 3D stroke.
    /// </summary>
    public void Line3dFinish()
    {
        if (liveLine3dOp == null) return;

        liveLine3dOp.PostAndComplete();
        liveLine3dOp = null;
    }
}
