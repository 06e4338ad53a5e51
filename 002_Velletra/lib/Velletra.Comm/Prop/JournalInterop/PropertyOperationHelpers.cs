/*
 * Builds journal operations for property edits and applies or reverts them on a property tree.
 * Each typed builder wraps its value in the matching assignment class and hands it to Op, which
 * checks that the id is absolute and marks the operation reliable. ApplyPropertyUpdate dispatches
 * on the assignment's runtime class, looks up the property of that type from the root, converts
 * the generator out of its operation form and stores it under the assignment id and priority.
 * RevertPropertyUpdate removes the assignment with the same id. Both map an empty assignment id to
 * the User id, so an operation that is applied and later reverted touches the same assignment.
 */
using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;

namespace Velletra.Comm.Prop.JournalInterop
{
    /// <summary>
    /// The bridge between property edits and the room journal. An edit never changes a property directly:
    /// the editor builds an operation here (a generator in its operation form, put on the property's absolute
    /// id under an assignment id and a priority) and posts it; every client, the sender included, applies the
    /// operation when the journal hands it on (<see cref="ApplyPropertyUpdate"/>), in journal order, so all
    /// of them end with the same assignments and the same values.
    /// </summary>
    public static class PropertyOperationHelpers
    {
        /// <summary>
        /// The scalar builder is the only one that also sets OverridingPriority and a method. It
        /// copies the priority into both fields, so ApplyPropertyUpdate, which prefers a nonzero
        /// OverridingPriority, ends with the same number either way: priority 5 gives 5 and 5 and
        /// is applied at 5, while priority 0 leaves OverridingPriority at 0 and falls back to
        /// Priority 0.
        /// </summary>
        public static OpPropertyUpdateLive BuildScalarPropertyOp(PropertyId id, ScalarPropertyValue value,
            string assignmentId = WellKnownAssignmentIds.User, int priority = WellKnownAssignmentIds.UserPriority)
        {
            return Op(id, new ScalarPropertyAssignmentLive
            {
                AssignmentId = assignmentId,
                Priority = priority,
                OverridingPriority = priority,
                Method = ScalarPropertyAssignment.Types.ScalarPropertyMethod.Write,
                GeneratorPb = value,
            });
        }

        /// <summary>
        /// Like the other non-scalar builders, this sets only AssignmentId, Priority and the
        /// generator; leaving the optional arguments out files the edit under the User assignment
        /// at the user priority.
        /// </summary>
        public static OpPropertyUpdateLive BuildBoolPropertyOp(PropertyId id, BooleanPropertyValue value,
            string assignmentId = WellKnownAssignmentIds.User, int priority = WellKnownAssignmentIds.UserPriority)
        {
            return Op(id, new BooleanPropertyAssignmentLive { AssignmentId = assignmentId, Priority = priority, GeneratorPb = value });
        }

        public static OpPropertyUpdateLive BuildColorPropertyOp(PropertyId id, ColorPropertyValue value,
            string assignmentId = WellKnownAssignmentIds.User, int priority = WellKnownAssignmentIds.UserPriority)
        {
            return Op(id, new ColorPropertyAssignmentLive { AssignmentId = assignmentId, Priority = priority, GeneratorPb = value });
        }

        public static OpPropertyUpdateLive BuildVectorPropertyOp(PropertyId id, VectorPropertyValue value,
            string assignmentId = WellKnownAssignmentIds.User, int priority = WellKnownAssignmentIds.UserPriority)
        {
            return Op(id, new VectorPropertyAssignmentLive { AssignmentId = assignmentId, Priority = priority, GeneratorPb = value });
        }

        public static OpPropertyUpdateLive BuildStringPropertyOp(PropertyId id, StringPropertyValue value,
            string assignmentId = WellKnownAssignmentIds.User, int priority = WellKnownAssignmentIds.UserPriority)
        {
            return Op(id, new StringPropertyAssignmentLive { AssignmentId = assignmentId, Priority = priority, GeneratorPb = value });
        }

        public static OpPropertyUpdateLive BuildLinkPropertyOp(PropertyId id, LinkPropertyValue value,
            string assignmentId = WellKnownAssignmentIds.User, int priority = WellKnownAssignmentIds.UserPriority)
        {
            return Op(id, new LinkPropertyAssignmentLive { AssignmentId = assignmentId, Priority = priority, GeneratorPb = value });
        }

        public static OpPropertyUpdateLive BuildJsonPropertyOp(PropertyId id, JsonPropertyValue value,
            string assignmentId = WellKnownAssignmentIds.User, int priority = WellKnownAssignmentIds.UserPriority)
        {
            return Op(id, new JsonPropertyAssignmentLive { AssignmentId = assignmentId, Priority = priority, GeneratorPb = value });
        }

        /// <summary>
        /// Transform assignments carry their generator in SetGeneratorPb rather than GeneratorPb,
        /// and ApplyPropertyUpdate reads it back from that same field through
        /// TransformSetGeneratorTranslator.
        /// </summary>
        public static OpPropertyUpdateLive BuildTransformPropertyOp(PropertyId id, TransformSet value,
            string assignmentId = WellKnownAssignmentIds.User, int priority = WellKnownAssignmentIds.UserPriority)
        {
            return Op(id, new TransformPropertyAssignmentLive { AssignmentId = assignmentId, Priority = priority, SetGeneratorPb = value });
        }

        /// <summary>A constant position / Euler rotation (degrees) / scale transform in its operation form.</summary>
        public static TransformSet BuildTransformSet(Float3Pb translation, Float3Pb rotationEuler, Float3Pb scale)
        {
            // Each component goes through Vector, so each becomes a constant vector generator and
            // a null argument becomes the zero vector; a null scale therefore yields scale (0, 0,
            // 0), not (1, 1, 1).
            return new TransformSet
            {
                Srt = new TransformSetSRT
                {
                    TransformPos = Vector(translation),
                    RotationEuler = Vector(rotationEuler),
                    Scale = Vector(scale),
                }
            };
        }

        private static VectorPropertyValue Vector(Float3Pb v)
        {
            // Widens the three components into a Float4 with W fixed at 0, so (1, 2, 3) becomes
            // (1, 2, 3, 0); the null-conditional reads turn a null input into (0, 0, 0, 0) instead
            // of throwing.
            return new VectorPropertyValue { Constant = new Float4Pb { X = v?.X ?? 0, Y = v?.Y ?? 0, Z = v?.Z ?? 0, W = 0 } };
        }

        private static OpPropertyUpdateLive Op(PropertyId id, PropertyAssignmentLive assignment)
        {
            // A null or non-absolute id is rejected before any operation exists, because
            // ApplyPropertyUpdate looks the id up from the root of the tree it is given; a null id
            // shows as empty quotes in the message.
            if (id == null || !id.IsAbsolute)
                throw new ArgumentException($"A property operation needs the property's absolute id, got '{id}'");
            return new OpPropertyUpdateLive
            {
                Property = id,
                Assignment = assignment,
                ExecMode = Operation.Types.OperationExecutionModeEnum.Reliable,
            };
        }

        /// <summary>
        /// Applies an incoming (or locally previewed) property operation to the property tree: the property at
        /// the operation's id gets the operation's generator under its assignment id and priority. Returns the
        /// property.
        /// </summary>
        public static IProperty ApplyPropertyUpdate(PropertySetManager root, OpPropertyUpdateLive op)
        {
            // Unlike RevertPropertyUpdate, which returns false, this treats a null operation, or
            // one without a property or an assignment, as an error.
            if (op?.Property == null || op.Assignment == null)
                throw new ArgumentException("The property operation has no property or no assignment");
            var id = op.Property;
            var a = op.Assignment;
            // A null or empty assignment id falls back to the User id, the same rule
            // RevertPropertyUpdate uses, so a later revert finds the assignment this call created.
            var assignmentId = string.IsNullOrEmpty(a.AssignmentId) ? WellKnownAssignmentIds.User : a.AssignmentId;
            // The assignment's runtime class picks both the typed lookup on the root and the
            // converter that turns the operation-form generator back into a live generator.
            switch (a)
            {
                case ScalarPropertyAssignmentLive s:
                {
                    var p = root.SearchForScalarProperty(id);
                    // Only scalar assignments have an overriding priority, and a nonzero one wins:
                    // OverridingPriority 7 with Priority 3 applies at 7, and only an
                    // OverridingPriority of 0 falls back to Priority.
                    p.UpdateValue(assignmentId, s.OverridingPriority != 0 ? s.OverridingPriority : s.Priority, ScalarPropertyConverter.FromPb(s.GeneratorPb));
                    return p;
                }
                case BooleanPropertyAssignmentLive b:
                {
                    var p = root.SearchForBooleanProperty(id);
                    p.UpdateValue(assignmentId, b.Priority, BooleanPropertyConverter.FromPb(b.GeneratorPb));
                    return p;
                }
                case ColorPropertyAssignmentLive c:
                {
                    var p = root.SearchForColorProperty(id);
                    p.UpdateValue(assignmentId, c.Priority, ColorPropertyConverter.FromPb(c.GeneratorPb));
                    return p;
                }
                case VectorPropertyAssignmentLive v:
                {
                    var p = root.SearchForVectorProperty(id);
                    p.UpdateValue(assignmentId, v.Priority, VectorPropertyConverter.FromPb(v.GeneratorPb));
                    return p;
                }
                case StringPropertyAssignmentLive st:
                {
                    var p = root.SearchForStringProperty(id);
                    p.UpdateValue(assignmentId, st.Priority, StringPropertyConverter.FromPb(st.GeneratorPb));
                    return p;
                }
                case LinkPropertyAssignmentLive l:
                {
                    var p = root.SearchForLinkProperty(id);
                    p.UpdateValue(assignmentId, l.Priority, LinkPropertyConverter.FromPb(l.GeneratorPb));
                    return p;
                }
                case JsonPropertyAssignmentLive j:
                {
                    var p = root.SearchForJsonProperty(id);
                    p.UpdateValue(assignmentId, j.Priority, JsonPropertyConverter.FromPb(j.GeneratorPb));
                    return p;
                }
                case TransformPropertyAssignmentLive t:
                {
                    var p = root.SearchForTransformProperty(id);
                    p.UpdateValue(assignmentId, t.Priority, TransformSetGeneratorTranslator.FromPb(t.SetGeneratorPb));
                    return p;
                }
                default:
                    // Any other assignment class throws, so a new property kind needs a case here
                    // next to its builder, or its operations fail when applied.
                    throw new NotSupportedException($"Unknown property assignment {a.GetType().Name}");
            }
        }

        /// <summary>Takes an operation's assignment off its property again (the operation was removed or undone).</summary>
        public static bool RevertPropertyUpdate(PropertySetManager root, OpPropertyUpdateLive op)
        {
            if (op?.Property == null || op.Assignment == null)
                return false;
            // An untyped lookup is enough here, because removing an assignment needs only its id
            // and not the generator's type.
            var prop = root.FindProperty(op.Property);
            var assignmentId = string.IsNullOrEmpty(op.Assignment.AssignmentId) ? WellKnownAssignmentIds.User : op.Assignment.AssignmentId;
            // The null check short-circuits, so a missing property returns false without calling
            // RemoveAssignment; otherwise the result is whatever RemoveAssignment reports.
            return prop != null && prop.RemoveAssignment(assignmentId);
        }
    }
}
