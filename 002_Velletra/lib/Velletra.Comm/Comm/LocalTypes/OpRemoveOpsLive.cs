using System.Collections.Generic;
using System.Linq;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Takes operations out of effect: by operation id (undo, redo), or all assignments of the given
    /// properties, or the objects with the given ids.
    /// </summary>
    public class OpRemoveOpsLive : OpLive
    {
        public enum RemovalTypes
        {
            /// <summary>Undoes the operations with the given ids.</summary>
            Undo = 0,

            /// <summary>Undoes an undo: brings back the operations with the given ids.</summary>
            Redo = 1,

            /// <summary>Removes every assignment of the given properties (resets them).</summary>
            Property = 2,

            /// <summary>Removes the given property update operations.</summary>
            PropertyUpdate = 3,

            /// <summary>Removes the creation of the objects with the given ids.</summary>
            ObjectIds = 4,

            /// <summary>Hides the given property updates from their owner while they are pending.</summary>
            HidePropertyUpdatesForOwner = 5,
        }

        public OpRemoveOpsLive(RemovalTypes removalType)
        {
            RemovalType = removalType;
        }

        public RemovalTypes RemovalType { get; set; }

        /// <summary>Operation ids, or property or object ids, depending on the removal type.</summary>
        public List<string> OpsToRemove { get; set; } = new List<string>();

        public OpRemoveOps ToPb()
        {
            var pb = new OpRemoveOps { RemovalType = (OpRemoveOps.Types.RemovalType)RemovalType };
            if (OpsToRemove != null)
                pb.OpsToRemove.AddRange(OpsToRemove);
            return pb;
        }

        public static OpRemoveOpsLive FromPb(OpRemoveOps pb)
        {
            return new OpRemoveOpsLive((RemovalTypes)pb.RemovalType) { OpsToRemove = pb.OpsToRemove.ToList() };
        }

        protected override void WriteTo(Operation op) => op.RemoveOps = ToPb();
    }
}
