using System.Collections.Generic;
using System.Linq;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// Shows the first child whose condition (by child index) holds for the camera.
    /// </summary>
    public class SwitchTransformData : ComponentData
    {
        public List<VisibilityCondition> Conditions = new List<VisibilityCondition>();

        public override ComponentData Clone()
        {
            var c = (SwitchTransformData)base.Clone();
            c.Conditions = Conditions.Select(v => new VisibilityCondition
            {
                VisibilityMethod = v.VisibilityMethod,
                GeometricObject = v.GeometricObject,
                DistanceThreshold = v.DistanceThreshold
            }).ToList();
            return c;
        }
    }
}
