using System.Collections.Generic;

// In Velletra.Comm, where its callers (the session controller, the undo/redo buttons) look for it.
namespace Velletra.Comm
{
    /// <summary>One step of the local user's to undo or redo: the journal entries posted together.</summary>
    public class UndoRedoCommand
    {
        public UndoRedoCommand(string batch)
        {
            Batch = batch;
        }

        /// <summary>The batch id shared by the entries; null for a single entry.</summary>
        public string Batch { get; }

        public List<string> OpIds { get; } = new List<string>();
    }
}
