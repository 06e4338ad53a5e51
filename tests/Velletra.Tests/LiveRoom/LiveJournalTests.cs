/*
 * Tests journal behaviour with two clients whose sends go to an in-memory relay. The relay numbers
 * committed entries in send order and hands each one to every client, the sender included, so
 * every journal sees the same sequence. Transient events reach the other clients, and reach the
 * sender only when echo is asked for. Sending is synchronous, so when a post returns every journal
 * has already received it, and the tests assert straight away. The cases cover undoing a removal
 * and withdrawing a cancelled transient preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.WellKnownTypes;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Xunit;

namespace Velletra.Tests.LiveRoom
{
    /// <summary>The journal's rules, with two clients on an in-memory relay that orders entries as the server does.</summary>
    public class LiveJournalTests
    {
        private sealed class Relay
        {
            public readonly List<Client> Clients = new List<Client>();
            private int next;

            public void Commit(Client from, Operation op, string consumedId)
            {
                // Ids run e1, e2 and so on in commit order. ConsumedId falls back to an empty
                // string because protobuf string fields reject null.
                var entry = new JournalEntry
                {
                    Id = "e" + (++next), Op = op, ConnectionId = from.ConnId, UserId = from.ConnId,
                    Time = Timestamp.FromDateTime(DateTime.UtcNow), ConsumedId = consumedId ?? "",
                };
                foreach (var c in Clients)
                    c.Journal.RecvEntry(entry);
            }

            public void Transient(Client from, TransientEvent ev, bool echo)
            {
                var entry = new TransientEntry { ConnectionId = from.ConnId, Time = Timestamp.FromDateTime(DateTime.UtcNow), Ev = ev };
                foreach (var c in Clients.Where(c => echo || c != from))
                    c.Journal.RecvTransient(entry);
            }
        }

        private sealed class Client : ILiveOpsConnection
        {
            public readonly Relay Relay;
            public readonly string ConnId;
            public readonly LiveJournal Journal;
            public readonly LiveOpsSystem Ops;
            public readonly UndoRedoStack Undo;

            public Client(Relay relay, string connId)
            {
                Relay = relay;
                ConnId = connId;
                Journal = new LiveJournal(new PropertySetManager());
                Journal.LocalConnectionId.Value = connId;
                // Loads an empty history, so the client starts with no entries.
                Journal.Load(Enumerable.Empty<JournalEntry>());
                Ops = new LiveOpsSystem(Journal, this, () => connId);
                Undo = new UndoRedoStack(Journal);
                relay.Clients.Add(this);
            }

            /// <summary>
            /// A null reason lets every send through.
            /// </summary>
            public string CannotSendReason => null;
            public void SendJournalEntry(Operation op, string consumedId) => Relay.Commit(this, op, consumedId);
            public void SendTransientEvent(TransientEvent ev, bool store, bool echoToSender) => Relay.Transient(this, ev, echoToSender);
        }

        [Fact]
        public void UndoingADeleteBringsTheObjectBack()
        {
            var relay = new Relay();
            var a = new Client(relay, "a");
            var b = new Client(relay, "b");
            var id = new PropertyId("/objects/board");
            var seenByB = b.Journal.GetObjectCreationReciever().GetMultiEntryWatcher<PropertyId, OpCreateObjectLive>(op => op.ObjectContextPath).ActiveOps;
            // The entry id that the relay gave the creation is read from b's view, which holds the
            // active creation for each object path.
            a.Ops.Create(new OpCreateObjectLive(null, id, "a", null)).PostAndComplete();
            var createId = seenByB[id].Id;

            a.Ops.Create(new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.Undo) { OpsToRemove = { createId } }).PostAndComplete();
            Assert.False(seenByB.ContainsKey(id));

            // The removal went onto a's undo stack. Undoing it removes those op ids in turn, and
            // the creation is active again under its original entry id.
            var undo = a.Undo.PopNextUndo();
            a.Ops.Create(new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.Undo) { OpsToRemove = undo.OpIds }).PostAndComplete();
            Assert.Equal(createId, seenByB[id].Id);
        }

        [Fact]
        public void CancelledPreviewIsWithdrawnEverywhere()
        {
            var relay = new Relay();
            var a = new Client(relay, "a");
            var b = new Client(relay, "b");
            var board = new PropertyId("/objects/wb");
            var line = new OpLine2dLive(board, new PropertyId("/annotations/l1"), null, default, 2);
            var seenByB = b.Journal.GetMyJournalObject(board).GetMultiEntryWatcher<PropertyId, OpLine2dLive>(op => op.ObjectContextPath).ActiveOps;

            var handler = a.Ops.Create(line);
            handler.PostAsTransient();
            line.Points.Add(default);
            handler.PostAsTransient();
            // The second transient post replaces the first for the same path, so b holds one
            // entry, carrying the point added in between.
            Assert.Single(seenByB);
            Assert.Single(seenByB.Values.Single().Op.Points);

            handler.Cancel();
            Assert.Empty(seenByB);
            Assert.Equal(LiveOpHandler.OperationState.Cancelled, handler.State.Value);
            Assert.False(handler.IsOpPostAllowed(out _));
        }
    }
}
