/*
 * Carries a TransformSet generator under an assignment id and priority. ToPb writes it to the
 * Transform case, deep-copies the generator and sends a null id as empty.
 */
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    public class TransformPropertyAssignmentLive : PropertyAssignmentLive
    {
        public TransformSet SetGeneratorPb { get; set; }

        public override PropertyAssignment ToPb()
        {
            return new PropertyAssignment
            {
                Transform = new TransformPropertyAssignment { AssignmentId = AssignmentId ?? "", Priority = Priority, Generator = SetGeneratorPb?.Clone() },
            };
        }
    }
}
