/*
 * Carries a string generator under an assignment id and priority. ToPb writes it to the Text case,
 * deep-copies the generator and sends a null id as empty.
 */
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    public class StringPropertyAssignmentLive : PropertyAssignmentLive
    {
        public StringPropertyValue GeneratorPb { get; set; }

        public override PropertyAssignment ToPb()
        {
            return new PropertyAssignment
            {
                Text = new StringPropertyAssignment { AssignmentId = AssignmentId ?? "", Priority = Priority, Generator = GeneratorPb?.Clone() },
            };
        }
    }
}
