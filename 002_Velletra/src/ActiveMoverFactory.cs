/*
 * Turns a selection into movers that track an interactive transform edit. A multi-selection yields
 * one mover per contained item and a single selection yields at most one, with items that get no
 * mover dropped, so callers may receive an empty array. Node selections are moved through their
 * "transform" and "parent" child properties, game object selections are moved directly, and any
 * other selection type produces nothing.
 */
using System;
using System.Linq;
using Assets.Scripts.Misc;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;

public static class ActiveMoverFactory
{
    public static IActiveMover[] ConstructMoversFor(ISelection sel, TransformData initialPos, string batchid)
    {
        try
        {
            if (sel is MultiSelection msel)
            {
                return msel.Multi.Select(ssel => ConstructMoverFor(ssel, initialPos, batchid))
                    .Where(m => m != null)
                    .ToArray();
            }
            if (sel is ISingularSelection ssel)
            {
                // The single-item path drops a null mover as well, like the multi path.
                return new[] { ConstructMoverFor(ssel, initialPos, batchid) }
                    .Where(m => m != null)
                    .ToArray();
            }
        }
        catch (Exception)
        {
        }

        // Also returned when anything inside the try throws, so callers get an empty array instead
        // of an exception.
        return Array.Empty<IActiveMover>();
    }

    private static IActiveMover ConstructMoverFor(ISingularSelection ssel, TransformData initialPos, string batchid)
    {
        try
        {
            if (ssel is NodeSelection ens)
            {
                return new ActiveMoverTransformProperty(ens.PropertyNodeId.Push("transform"),
                    ens.PropertyNodeId.Push("parent"), initialPos, batchid);
            }
            else if (ssel is GameObjectSelection gos)
            {
                return new ActiveMoverUnityObject(gos.Object, initialPos);
            }
        }
        catch (Exception)
        {
            return null;
        }

        return null;
    }
}
