using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;

// In Velletra.Comm, where its callers (the session controller, the undo/redo buttons) look for it.
namespace Velletra.Comm
{
    /// <summary>
    /// The local user's undo and redo steps, gathered from the entries this client's connection posts to
    /// the journal. Undo posts the popped step's ids as an undo removal, which takes them out of effect for
    /// everyone; redo posts them as a redo removal, which brings them back. A new step empties the redo side.
    /// The counters drive the Undo and Redo buttons.
    /// </summary>
    public class UndoRedoStack
    {
        private readonly LiveJournal.LiveJournal journal;
        private readonly List<UndoRedoCommand> undo = new List<UndoRedoCommand>();
        private readonly List<UndoRedoCommand> redo = new List<UndoRedoCommand>();
        private readonly List<HashSet<string>> awaitedUndos = new List<HashSet<string>>();

        public UndoRedoStack(LiveJournal.LiveJournal journal)
        {
            this.journal = journal;
            journal.EntryReceived += OnEntryReceived;
        }

        /// <summary>Set while there is something to undo.</summary>
        public CountedBool UndoableCommandsCounter { get; } = new CountedBool();

        /// <summary>Set while there is something to redo.</summary>
        public CountedBool RedoableCommandsCounter { get; } = new CountedBool();

        /// <summary>Takes the latest step to undo (it becomes the next to redo); null when there is none.</summary>
        public UndoRedoCommand PopNextUndo()
        {
            var command = Pop(undo, UndoableCommandsCounter);
            if (command != null)
            {
                Push(redo, RedoableCommandsCounter, command);
                awaitedUndos.Add(new HashSet<string>(command.OpIds));
            }
            return command;
        }

        /// <summary>Takes the latest undone step (it becomes the next to undo again); null when there is none.</summary>
        public UndoRedoCommand PopNextRedo()
        {
            var command = Pop(redo, RedoableCommandsCounter);
            if (command != null)
                Push(undo, UndoableCommandsCounter, command);
            return command;
        }

        /// <summary>Forgets every step.</summary>
        public void Clear()
        {
            while (Pop(undo, UndoableCommandsCounter) != null) { }
            while (Pop(redo, RedoableCommandsCounter) != null) { }
            awaitedUndos.Clear();
        }

        public void Shutdown()
        {
            journal.EntryReceived -= OnEntryReceived;
            Clear();
        }

        private void OnEntryReceived(LiveJournalEntry entry, string consumedId)
        {
            var local = journal.LocalConnectionId.Value;
            if (string.IsNullOrEmpty(local) || entry.ConnId != local)
                return;

            if (entry.Op is OpRemoveOpsLive removal)
            {
                // Redos, and the undos this stack asked for, are the stack's own doing, not new steps.
                if (removal.RemovalType == OpRemoveOpsLive.RemovalTypes.Redo)
                    return;
                if (removal.RemovalType == OpRemoveOpsLive.RemovalTypes.Undo)
                {
                    var ids = new HashSet<string>(removal.OpsToRemove);
                    var awaited = awaitedUndos.FirstOrDefault(a => a.SetEquals(ids));
                    if (awaited != null)
                    {
                        awaitedUndos.Remove(awaited);
                        return;
                    }
                }
            }

            var batch = entry.Op.ExecBatch;
            var top = undo.Count > 0 ? undo[undo.Count - 1] : null;
            if (top != null && !string.IsNullOrEmpty(batch) && top.Batch == batch)
            {
                top.OpIds.Add(entry.Id);
            }
            else
            {
                var command = new UndoRedoCommand(batch);
                command.OpIds.Add(entry.Id);
                Push(undo, UndoableCommandsCounter, command);
            }

            while (Pop(redo, RedoableCommandsCounter) != null) { }
        }

        private static void Push(List<UndoRedoCommand> stack, CountedBool counter, UndoRedoCommand command)
        {
            stack.Add(command);
            counter.Set();
        }

        private static UndoRedoCommand Pop(List<UndoRedoCommand> stack, CountedBool counter)
        {
            if (stack.Count == 0)
                return null;
            var command = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            counter.Unset();
            return command;
        }
    }
}
