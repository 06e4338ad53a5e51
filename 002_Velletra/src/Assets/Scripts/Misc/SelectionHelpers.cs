/*
 * Static helpers that answer questions about any ISelection by switching on its concrete kind. A
 * space selection is resolved to a scene object through the session object tracker by its node id.
 * A GameObject selection uses its object directly. A MultiSelection is handled by going through
 * its members, and for bounds and position its GameObject members are skipped.
 */
using Velletra.Comm.Prop;
using Velletra.Qonvert.Type;
using Velletra.Base;
using Velletra.EngineConnector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public static class SelectionHelpers
    {
        public static Bounds? GetSelectionBounds(ISelection sel)
        {
            if (sel is MultiSelection m)
                return m.Multi.Aggregate<ISelection, Bounds?>(null, (cur, b) =>
                {
                    if (b is GameObjectSelection) return cur; //Skip game object selection; they can only be selected when no other selections are selected

                    var b1 = GetSelectionBounds(b);

                    if (!b1.HasValue) return cur;
                    // The first member with bounds seeds the union. For example, min (0,0,0) max
                    // (1,1,1) merged with min (-1,0.5,0) max (0.5,2,1) gives min (-1,0,0) max
                    // (1,2,1).
                    if (!cur.HasValue) return b1;

                    var retB = new Bounds();
                    retB.SetMinMax(Vector3.Min(cur.Value.min, b1.Value.min),
                        Vector3.Max(cur.Value.max, b1.Value.max));

                    return retB;
                });

            if (sel is ISpaceSelection s)
            {
                var ob = Singletons.SessionObjectTracker().FindGameObjectWithId(s.PropertyNodeId);
                // An id the tracker cannot find yields no bounds rather than an empty box.
                if (ob is null) return null;

                return ob.GetHierarchyBounds();
            }

            if (sel is GameObjectSelection go)
                return go.Object.GetHierarchyBounds();

            return null;
        }

        public static Vector3? GetSelectionPosition(ISelection sel)
        {
            if (sel is MultiSelection m)
            {
                var totalPos = Vector3.zero;
                var num = 0f;

                foreach (var sSel in m.Multi)
                {
                    if (sSel is GameObjectSelection) continue;

                    var res = GetSelectionPosition(sSel);
                    if (!res.HasValue) continue;

                    totalPos += res.Value;
                    num += 1f;
                }

                // Averages the members that gave a position, so (2,0,0) and (4,0,0) give (3,0,0).
                // If no member gave a position, the result is null.
                if (num > 0f)
                    return totalPos / num;

                return null;
            }

            // An object the tracker cannot find gives Vector3.zero, not null, so inside a multi
            // selection it still counts toward the average.
            if (sel is ISpaceSelection s)
                return Singletons.SessionObjectTracker().FindGameObjectWithId(s.PropertyNodeId)?.transform.position ?? Vector3.zero;

            if (sel is GameObjectSelection go)
                return go.Object.transform.position;

            return null;
        }

        /// <summary>
        /// Multi selections have no single object and return null.
        /// </summary>
        public static GameObject GetSelectionSingularObject(ISelection sel)
        {
            if (sel is ISpaceSelection s)
                return Singletons.SessionObjectTracker().FindGameObjectWithId(s.PropertyNodeId);

            if (sel is GameObjectSelection go)
                return go.Object;

            return null;
        }

        /// <summary>
        /// For a given select, get any game objects represented within it
        /// </summary>
        public static IEnumerable<Tuple<PropertyId, GameObject>> GetSelectedGameObjects(this ISelection sel)
        {
            // Evaluated lazily. The GameObject is null when the tracker has no match, and the id
            // is null for plain GameObject selections.
            if (sel is ISpaceSelection s)
                yield return Tuple.Create(s.PropertyNodeId, Singletons.SessionObjectTracker().FindGameObjectWithId(s.PropertyNodeId));
            else if (sel is GameObjectSelection ob)
                yield return Tuple.Create<PropertyId, GameObject>(null, ob.Object);
            else if (sel is MultiSelection m)
                foreach (var sSel in m.Multi)
                {
                    if (sSel is ISpaceSelection s2)
                        yield return Tuple.Create(s2.PropertyNodeId, Singletons.SessionObjectTracker().FindGameObjectWithId(s2.PropertyNodeId));
                    else if (sSel is GameObjectSelection ob2)
                        yield return Tuple.Create<PropertyId, GameObject>(null, ob2.Object);
                }
        }

        public static bool SelectionContains(ISelection sel, PropertyId id)
        {
            // Matches either the node id or the selected id. GameObject selections never match an
            // id.
            if (sel is ISpaceSelection s)
                return s.PropertyNodeId == id || s.PropertySelectedId == id;

            if (sel is MultiSelection m)
                return m.Multi.Any(ssel => ssel is ISpaceSelection s && (s.PropertyNodeId == id || s.PropertySelectedId == id));

            return false;
        }

        public static bool SelectionContains(ISelection sel, GameObject ob)
        {
            // Only a bare GameObjectSelection matches; one inside a multi selection does not.
            return sel is GameObjectSelection o && o.Object == ob;
        }

        public static ISelection Map(ISelection sel, System.Func<ISingularSelection, ISingularSelection> mapper)
        {
            if (sel is MultiSelection m)
            {
                // Mapped members are reduced by dropping nulls and repeats, with Distinct using
                // the equality of the returned selections. The result is then collapsed: none
                // gives null, one gives that singular selection, and more give a new
                // MultiSelection.
                var singulars = m.Multi
                    .Select(ssel => mapper(ssel))
                    .Where(s => s != null)
                    .Distinct()
                    .ToList();

                if (singulars.Count == 0) return null;
                if (singulars.Count == 1) return singulars[0];

                return new MultiSelection(singulars);
            }

            if (sel is ISingularSelection s)
                return mapper(s);

            // Selections that are neither multi nor singular pass through unmapped.
            return sel;
        }
    }
}
