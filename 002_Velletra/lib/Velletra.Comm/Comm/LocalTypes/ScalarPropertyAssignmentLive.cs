/*
 * Carries a scalar generator together with a method and an overriding priority besides the base id
 * and priority. ToPb deep-copies the generator into a ScalarPropertyAssignment and sends a null id
 * as empty.
 */
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    public class ScalarPropertyAssignmentLive : PropertyAssignmentLive
    {
        public ScalarPropertyAssignment.Types.ScalarPropertyMethod Method { get; set; }

        public int OverridingPriority { get; set; }

        public ScalarPropertyValue GeneratorPb { get; set; }

        public override PropertyAssignment ToPb()
        {
            return new PropertyAssignment
            {
                Scalar = new ScalarPropertyAssignment
                {
                    AssignmentId = AssignmentId ?? "",
                    Priority = Priority,
                    Method = Method,
                    OverridingPriority = OverridingPriority,
                    Generator = GeneratorPb?.Clone(),
                },
            };
        }
    }
}
