/*
 * Carries a colour generator message under an assignment id and priority. ToPb deep-copies the
 * generator, so the built message shares no instance with this object, and sends a null id as
 * empty.
 */
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    public class ColorPropertyAssignmentLive : PropertyAssignmentLive
    {
        public ColorPropertyValue GeneratorPb { get; set; }

        public override PropertyAssignment ToPb()
        {
            return new PropertyAssignment
            {
                Color = new ColorPropertyAssignment { AssignmentId = AssignmentId ?? "", Priority = Priority, Generator = GeneratorPb?.Clone() },
            };
        }
    }
}
