/*
 * A mutable triple of position, euler rotation and scale, with equality over all three. The
 * two-argument constructor sets scale to one, Clone copies the vectors into a new instance, and
 * ToString prints position and rotation only.
 */
using System;
using UnityEngine;

public class TransformData
{
    public Vector3 Pos;
    public Vector3 Rot;
    public Vector3 Scl;

    public TransformData(Vector3 p, Vector3 r)
    {
        Pos = p;
        Rot = r;
        Scl = Vector3.one;
    }

    public TransformData(Vector3 p, Vector3 r, Vector3 s)
    {
        Pos = p;
        Rot = r;
        Scl = s;
    }

    public TransformData Clone()
    {
        return new TransformData(Pos, Rot, Scl);
    }

    public override bool Equals(object obj)
    {
        if (obj is TransformData transform)
        {
            // Vector3.Equals compares components exactly, unlike Vector3 ==, which allows a small
            // tolerance.
            return Pos.Equals(transform.Pos)
                && Rot.Equals(transform.Rot)
                && Scl.Equals(transform.Scl);
        }

        return false;
    }

    public override int GetHashCode()
    {
        var hashCode = -1199614908;
        hashCode = hashCode * -1521134295 + Pos.GetHashCode();
        hashCode = hashCode * -1521134295 + Rot.GetHashCode();
        hashCode = hashCode * -1521134295 + Scl.GetHashCode();
        return hashCode;
    }

    public override string ToString()
    {
        return $"pos {Pos} wrot {Rot}";
    }
}
