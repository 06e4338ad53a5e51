/*
 * Draws one 2D stroke onto a LineRenderer. Each point is placed in the board plane at z 0, and one
 * colour and one width are used for both ends.
 */
using UnityEngine;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.EngineConnector
{
    /// <summary>Shows the 2D strokes drawn on a board (points in the board's plane).</summary>
    public class Line2DVisualizer : ALineVisualizer<OpLine2dLive>
    {
        protected override void Apply(LineRenderer line, OpLine2dLive op)
        {
            var pts = new Vector3[op.Points.Count];
            for (int i = 0; i < pts.Length; i++)
                pts[i] = new Vector3(op.Points[i].x, op.Points[i].y, 0f);
            // The count is set before the positions, so the renderer holds exactly this stroke's
            // points; an op with no points gives an empty line.
            line.positionCount = pts.Length;
            line.SetPositions(pts);
            line.startColor = line.endColor = op.Color.ToColor();
            line.startWidth = line.endWidth = op.Width;
        }
    }
}
