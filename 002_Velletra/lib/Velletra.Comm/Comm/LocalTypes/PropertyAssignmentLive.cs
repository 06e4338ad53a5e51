/*
 * Base of the typed property assignments. It also turns a PropertyAssignment message back into the
 * right subclass by its oneof case. Every subclass keeps its generator as the raw protobuf
 * message.
 */
using System;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A generator put on a property under an assignment id; of a property's assignments the one
    /// with the highest priority is in force.
    /// </summary>
    public abstract class PropertyAssignmentLive
    {
        /// <summary>
        /// A null id is written as an empty string by every subclass's ToPb.
        /// </summary>
        public string AssignmentId { get; set; }

        public int Priority { get; set; }

        public abstract PropertyAssignment ToPb();

        /// <summary>
        /// Each case copies the assignment id, the priority and the generator into the matching
        /// subclass. The Text case becomes StringPropertyAssignmentLive. The generator is stored by
        /// reference here, so the result shares it with the incoming message. Only ToPb clones it.
        /// </summary>
        public static PropertyAssignmentLive FromPb(PropertyAssignment pb)
        {
            switch (pb?.KindCase)
            {
                // A null message and a message with no case set both give null.
                case null:
                case PropertyAssignment.KindOneofCase.None:
                    return null;
                case PropertyAssignment.KindOneofCase.Scalar:
                    // Only the scalar kind also carries Method and OverridingPriority.
                    return new ScalarPropertyAssignmentLive
                    {
                        AssignmentId = pb.Scalar.AssignmentId,
                        Priority = pb.Scalar.Priority,
                        Method = pb.Scalar.Method,
                        OverridingPriority = pb.Scalar.OverridingPriority,
                        GeneratorPb = pb.Scalar.Generator,
                    };
                case PropertyAssignment.KindOneofCase.Boolean:
                    return new BooleanPropertyAssignmentLive { AssignmentId = pb.Boolean.AssignmentId, Priority = pb.Boolean.Priority, GeneratorPb = pb.Boolean.Generator };
                case PropertyAssignment.KindOneofCase.Color:
                    return new ColorPropertyAssignmentLive { AssignmentId = pb.Color.AssignmentId, Priority = pb.Color.Priority, GeneratorPb = pb.Color.Generator };
                case PropertyAssignment.KindOneofCase.Vector:
                    return new VectorPropertyAssignmentLive { AssignmentId = pb.Vector.AssignmentId, Priority = pb.Vector.Priority, GeneratorPb = pb.Vector.Generator };
                case PropertyAssignment.KindOneofCase.Text:
                    return new StringPropertyAssignmentLive { AssignmentId = pb.Text.AssignmentId, Priority = pb.Text.Priority, GeneratorPb = pb.Text.Generator };
                case PropertyAssignment.KindOneofCase.Link:
                    return new LinkPropertyAssignmentLive { AssignmentId = pb.Link.AssignmentId, Priority = pb.Link.Priority, GeneratorPb = pb.Link.Generator };
                case PropertyAssignment.KindOneofCase.Json:
                    return new JsonPropertyAssignmentLive { AssignmentId = pb.Json.AssignmentId, Priority = pb.Json.Priority, GeneratorPb = pb.Json.Generator };
                case PropertyAssignment.KindOneofCase.Transform:
                    // The transform kind's generator is a TransformSet and is kept in
                    // SetGeneratorPb rather than GeneratorPb.
                    return new TransformPropertyAssignmentLive { AssignmentId = pb.Transform.AssignmentId, Priority = pb.Transform.Priority, SetGeneratorPb = pb.Transform.Generator };
                default:
                    // An unlisted case throws ArgumentException naming it, so each new kind needs
                    // a branch here.
                    throw new ArgumentException($"Unknown property assignment {pb.KindCase}");
            }
        }
    }
}
