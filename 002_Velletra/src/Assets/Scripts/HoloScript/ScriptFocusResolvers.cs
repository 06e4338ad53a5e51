/*
 * Maps a script's focused property view to the tracked scene object with the same absolute id,
 * returning null for a null view or when no tracked object matches.
 */
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Refactor.ScriptContainer;
using Velletra.HoloScript.Runtime.Selectors;
using UnityEngine;

namespace Assets.Scripts.HoloScript
{
    public static class ScriptFocusResolvers
    {
        /// <summary>
        /// Pairs the resolved GameObject with the absolute id it was found under.
        /// </summary>
        public class ResolvedObjectOrPartFocus
        {
            public GameObject go;
            public PropertyId propId;
        }

        public static ResolvedObjectOrPartFocus ResolveFocusedObjectOrPart(PropertySetManager pview)
        {
            if (pview == null) return null;

            var go = Singletons.SessionObjectTracker().FindGameObjectWithId(pview.AbsoluteId);

            if (go != null)
                return new ResolvedObjectOrPartFocus()
                {
                    go = go,
                    propId = pview.AbsoluteId
                };

            return null;
        }
    }
}
