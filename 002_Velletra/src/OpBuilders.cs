/*
 * Converts a Unity position, rotation and scale into a live transform-set operation by turning
 * each vector into its wire form.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using UnityEngine;

public static class OpBuilders
{
    public static OpLive BuildMoveOp(PropertyId id, Vector3 pos, Vector3 rot, Vector3 scl, float interpTime)
    {
        var set = PropertyOperationHelpers.BuildTransformSet(pos.ToFloat3().ToPb(),
                                                             rot.ToFloat3().ToPb(), 
                                                             scl.ToFloat3().ToPb());


        // The op is aimed at the id with "transform" pushed onto it, not at the object id itself.
        return PropertyOperationHelpers.BuildTransformPropertyOp(id.Push("transform"), set);
    }
}
