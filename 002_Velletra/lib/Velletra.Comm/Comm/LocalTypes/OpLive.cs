using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A journal operation in its local, editable form. Each kind converts to and from the
    /// <see cref="Operation"/> message that is posted to the room's journal.
    /// Operations compare by reference: two posts of the same content are different operations.
    /// </summary>
    public abstract class OpLive
    {
        /// <summary>Operations with the same batch id are applied together; null for none.</summary>
        public string ExecBatch { get; set; }

        public Operation.Types.OperationExecutionModeEnum ExecMode { get; set; }

        public Operation ToOp()
        {
            var op = new Operation
            {
                ExecBatch = ExecBatch ?? "",
                ExecMode = ExecMode,
            };
            WriteTo(op);
            return op;
        }

        /// <summary>Puts this operation's own message into the operation's oneof.</summary>
        protected abstract void WriteTo(Operation op);

        public static OpLive FromOp(Operation op)
        {
            if (op == null)
                return null;

            OpLive live;
            switch (op.OpCase)
            {
                case Operation.OpOneofCase.CreateObject: live = OpCreateObjectLive.FromPb(op.CreateObject); break;
                case Operation.OpOneofCase.PropertyUpdate: live = OpPropertyUpdateLive.FromPb(op.PropertyUpdate); break;
                case Operation.OpOneofCase.RemoveOps: live = OpRemoveOpsLive.FromPb(op.RemoveOps); break;
                case Operation.OpOneofCase.Text2D: live = OpText2dLive.FromPb(op.Text2D); break;
                case Operation.OpOneofCase.Text3D: live = OpText3dLive.FromPb(op.Text3D); break;
                case Operation.OpOneofCase.Text2DModify: live = OpText2dModifyLive.FromPb(op.Text2DModify); break;
                case Operation.OpOneofCase.Text3DModify: live = OpText3dModifyLive.FromPb(op.Text3DModify); break;
                case Operation.OpOneofCase.Line2D: live = OpLine2dLive.FromPb(op.Line2D); break;
                case Operation.OpOneofCase.Line3D: live = OpLine3dLive.FromPb(op.Line3D); break;
                case Operation.OpOneofCase.Image2D: live = OpImage2dLive.FromPb(op.Image2D); break;
                case Operation.OpOneofCase.Image3D: live = OpImage3dLive.FromPb(op.Image3D); break;
                case Operation.OpOneofCase.SetPartHighlight: live = OpSetPartHighlightLive.FromPb(op.SetPartHighlight); break;
                default:
                    throw new ArgumentException($"Operation without a known kind: {op.OpCase}");
            }

            live.ExecBatch = LiveIds.FromPbText(op.ExecBatch);
            live.ExecMode = op.ExecMode;
            return live;
        }

        /// <summary>A deep copy, made through the message form.</summary>
        public OpLive Clone() => FromOp(ToOp());

        /// <summary>Gives the operations one new, shared batch id, so they are applied together.</summary>
        public static void BatchOps(params OpLive[] ops)
        {
            var batch = Guid.NewGuid().ToString();
            foreach (var op in ops)
            {
                if (op != null)
                    op.ExecBatch = batch;
            }
        }

        /// <summary>This operation followed by the others, in order.</summary>
        public IEnumerable<OpLive> And(params OpLive[] others)
        {
            return new[] { this }.Concat(others);
        }
    }
}
