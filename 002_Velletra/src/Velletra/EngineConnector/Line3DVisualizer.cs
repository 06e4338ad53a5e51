/*
 * Copies a live 3D stroke onto a LineRenderer: each point is pushed SurfaceOffset along its
 * normal, then the positions, one colour and one width are set for the whole line.
 */
using UnityEngine;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.EngineConnector
{
    /// <summary>Shows the 3D strokes drawn on an object's surfaces, lifted a little off them along their normals.</summary>
    public class Line3DVisualizer : ALineVisualizer<OpLine3dLive>
    {
        public float SurfaceOffset = 0.001f;

        protected override void Apply(LineRenderer line, OpLine3dLive op)
        {
            var pts = new Vector3[op.Points.Count];
            for (int i = 0; i < pts.Length; i++)
            {
                var p = op.Points[i];
                // Points beyond the end of Normals stay where they are, so a shorter normals list
                // is allowed. With normal (0,1,0), a point gains 0.001 in y.
                if (i < op.Normals.Count)
                    p = p + op.Normals[i] * SurfaceOffset;
                pts[i] = p.ToVec3();
            }
            line.positionCount = pts.Length;
            line.SetPositions(pts);
            line.startColor = line.endColor = op.Color.ToColor();
            line.startWidth = line.endWidth = op.Width;
        }
    }
}
