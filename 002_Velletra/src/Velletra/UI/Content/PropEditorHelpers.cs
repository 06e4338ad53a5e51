/*
 * Builds operations that clear a property's live journal entries, and unwraps wrapped generators.
 * Both reset methods gather the id of each live entry that the session's journal properties
 * binding finds for the property's absolute id, and put those ids into a property-type removal
 * operation. ResetProp posts the operation to the session at once, and GetResetProp returns it to
 * the caller.
 */
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.Gen;
using System.Collections.Generic;
using Velletra.EngineConnector;
using Velletra.LiveRoomSystem;

namespace Velletra.UI.Content
{
    public static class PropEditorHelpers
    {
        public static void ResetProp(IProperty prop)
        {
            var jsPconn = Singletons.SessionController().LiveJournal.PropertiesBinding;
            List<string> assignments = new List<string>();
            // Each live entry found for the absolute id adds its id, and with no entries the
            // operation carries an empty list.
            foreach(var op in jsPconn.FindLiveEntriesFor(prop.AbsoluteId, "-"))
            {
                assignments.Add(op.Id);
            }
            OpRemoveOpsLive resetting = new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.Property)
            {
                OpsToRemove = assignments
            };
            Singletons.SessionController().PostOperation(resetting);
        }
        
        /// <summary>
        /// Gathers the same ids as ResetProp but does not post the operation, so the caller decides
        /// when or whether to send it.
        /// </summary>
        public static OpRemoveOpsLive GetResetProp(IProperty prop)
        {
            var jsPconn = Singletons.SessionController().LiveJournal.PropertiesBinding;
            List<string> assignments = new List<string>();
            foreach (var op in jsPconn.FindLiveEntriesFor(prop.AbsoluteId, "-"))
            {
                assignments.Add(op.Id);
            }
            OpRemoveOpsLive resetting = new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.Property)
            {
                OpsToRemove = assignments
            };
            return resetting;
        }

        public static T TryUnwrapGenerator<T>(T assignment) where T : class, IGenerator
        {
            //Unwrap the internal generator
            if (assignment is IWrappedGenerator wrap)
                assignment = wrap.InternalGenerator as T;
            return assignment;
        }
    }   
}
