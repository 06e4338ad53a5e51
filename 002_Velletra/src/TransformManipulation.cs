/*
 * Composes pose edits. TransformManipulation runs a main list of ITransformManipulation steps over
 * a clone of the input and reports the pose after that list, then continues with the after list
 * and reports the final pose. Each step class shown returns a new TransformData that moves,
 * rotates or scales the input by, or to, a value held in its public fields. The rotate-around step
 * delegates to TransformCalculationHelpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TransformManipulation
{
    public List<ITransformManipulation> manips = new List<ITransformManipulation>();
    public List<ITransformManipulation> afterManips = new List<ITransformManipulation>();

    public void ApplyTo(TransformData td, out TransformData nextStep, out TransformData nextData)
    {
        // Each step's result is cloned, so later steps and the out values never share an instance
        // with what a step returned.
        var res = td.Clone();
        foreach (var manip in manips)
        {
            // Null entries are skipped, and a step that throws is ignored: res keeps its value
            // from before that step and the chain continues.
            if (manip != null)
            {
                try
                {
                    res = manip.ApplyTo(res).Clone();
                }
                catch { }
            }
        }

        // nextStep is cloned so the after steps cannot alter it. For example, manips [MoveBy
        // (1,0,0)] and afterManips [ScaleTo (2,2,2)] on position zero and scale one give nextStep
        // at (1,0,0) with scale one, and nextData with scale (2,2,2).
        nextStep = res.Clone();

        foreach (var manip in afterManips)
        {
            if (manip != null)
            {
                try
                {
                    res = manip.ApplyTo(res).Clone();
                }
                catch { }
            }
        }

        nextData = res;
    }

    public override string ToString()
    {
        return $"{string.Join(", ", manips.Select(m => m.ToString()))} " +
            $"then after, " +
            $"{string.Join(",", afterManips.Select(m => m.ToString()))}";
    }
}

public class TransformManipulationMoveBy : ITransformManipulation
{
    public Vector3 moveBy;

    public TransformData ApplyTo(TransformData td)
    {
        return new TransformData(td.Pos + moveBy, td.Rot, td.Scl);
    }

    public override string ToString()
    {
        return $"MoveBy {moveBy}";
    }
}

public class TransformManipulationMoveTo : ITransformManipulation
{
    public Vector3 moveTo;

    public TransformData ApplyTo(TransformData td)
    {
        return new TransformData(moveTo, td.Rot, td.Scl);
    }

    public override string ToString()
    {
        return $"MoveTo {moveTo}";
    }
}

public class TransformManipulationRotateAround : ITransformManipulation
{
    public Vector3 aroundPoint;
    public Vector3 axis;
    public float angle;

    public TransformData ApplyTo(TransformData td)
    {
        // Rotates both position and rotation around aroundPoint using the shared scratch
        // transforms; scale is kept.
        return TransformCalculationHelpers.Instance.RotateTransformAroundAxisAtPoint(td.Clone(), axis, angle, aroundPoint);
    }

    public override string ToString()
    {
        return $"RotateAround {aroundPoint} by {angle}degrees on {axis}";
    }
}

public class TransformManipulationRotateByEuler : ITransformManipulation
{
    public Vector3 eulers;

    public TransformData ApplyTo(TransformData td)
    {
        // Euler angles are added per component rather than composed as rotations, so (0,350,0)
        // plus (0,20,0) gives (0,370,0) without wrapping.
        return new TransformData(td.Pos, td.Rot + eulers, td.Scl);
    }

    public override string ToString()
    {
        return $"RotateByEulers {eulers}";
    }
}

public class TransformManipulationRotateToEuler : ITransformManipulation
{
    public Vector3 eulers;

    public TransformData ApplyTo(TransformData td)
    {
        return new TransformData(td.Pos, eulers, td.Scl);
    }

    public override string ToString()
    {
        return $"RotateToEulers {eulers}";
    }
}

public class TransformManipulationScaleBy : ITransformManipulation
{
    public Vector3 scaleBy;

    public TransformData ApplyTo(TransformData td)
    {
        // Per-axis product, so scale (2,1,1) with scaleBy (0.5,3,1) gives (1,3,1).
        return new TransformData(td.Pos, td.Rot, new Vector3(td.Scl.x * scaleBy.x, td.Scl.y * scaleBy.y, td.Scl.z * scaleBy.z));
    }

    public override string ToString()
    {
        return $"ScaleBy {scaleBy}";
    }
}

//Scales Pos and Scl multiplicatively from a point
public class TransformManipulationScaleByFrom : ITransformManipulation
{
    public Vector3 scaleBy;
    public Vector3 fromPt;

    /// <summary>
    /// This class has no ToString override, so TransformManipulation.ToString prints its type name.
    /// Example: fromPt (1,0,0), position (3,0,0) and scaleBy (2,2,2) give position (5,0,0) and
    /// double the scale.
    /// </summary>
    public TransformData ApplyTo(TransformData td)
    {
        return new TransformData(fromPt + Vector3.Scale(td.Pos - fromPt, scaleBy), td.Rot, Vector3.Scale(td.Scl, scaleBy));
    }
}

public class TransformManipulationMoveMultiplicativelyAwayFrom : ITransformManipulation
{
    public Vector3 scalePosBy;
    public Vector3 fromPt;

    public TransformData ApplyTo(TransformData td)
    {
        // Uses the same position rule as the scale-from-point step, but leaves scale unchanged.
        return new TransformData(fromPt + Vector3.Scale(td.Pos - fromPt, scalePosBy), td.Rot, td.Scl);
    }
}

public class TransformManipulationScaleTo : ITransformManipulation
{
    public Vector3 scaleTo;

    public TransformData ApplyTo(TransformData td)
    {
        return new TransformData(td.Pos, td.Rot, scaleTo);
    }

    public override string ToString()
    {
        return $"ScaleTo {scaleTo}";
    }
}
