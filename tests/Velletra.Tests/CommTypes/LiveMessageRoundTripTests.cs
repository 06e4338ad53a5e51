/*
 * Checks that live operations survive protobuf serialization. A 2D line inside a journal entry, a
 * create-object operation and a batched name update are written to bytes, parsed back and turned
 * into their live types with every field intact.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Xunit;

namespace Velletra.Tests.CommTypes
{
    public class LiveMessageRoundTripTests
    {
        [Fact]
        public void JournalOperationSurvivesTheWire()
        {
            var line = new OpLine2dLive(new PropertyId("/objects/board1"), new PropertyId("annotations/a1"), new BoardStateStart(3), new Color4F(1, 0, 0, 0.5f), 12f)
            {
                Points = new List<Float2> { new Float2(0, 0.5f), new Float2(1.5f, 0.25f) },
            };
            var create = new OpCreateObjectLive(null, new PropertyId("/objects/o1"), "user1", new ContentTypeAsset("content9"));
            var name = new OpPropertyUpdateLive
            {
                Property = new PropertyId("/objects/o1/name"),
                Assignment = new StringPropertyAssignmentLive { AssignmentId = "init", Priority = 5, GeneratorPb = new StringPropertyValue { Constant = "Chair" } },
                ExecMode = Operation.Types.OperationExecutionModeEnum.Safe,
            };
            // Batching puts both operations in one execution batch, which must still match after
            // each is parsed back.
            OpLive.BatchOps(create, name);

            // The line becomes a protobuf Operation inside an entry with a fixed UTC time, so the
            // whole entry can be compared for equality after parsing.
            var entry = new JournalEntry { Id = "e1", UserId = "user1", Time = Timestamp.FromDateTime(new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc)), Op = line.ToOp() };
            var back = JournalEntry.Parser.ParseFrom(entry.ToByteArray());
            // FromOp picks the live type from the operation's content; IsType fails if the result
            // is not a line.
            var line2 = Assert.IsType<OpLine2dLive>(OpLive.FromOp(back.Op));

            Assert.Equal(entry, back);
            Assert.Equal("/objects/board1", line2.ContextualId.ToString());
            Assert.Equal("annotations/a1", line2.ObjectContextPath.ToString());
            Assert.Equal(new BoardStateStart(3), line2.BoardState);
            Assert.Equal(line.Color, line2.Color);
            Assert.Equal(line.Points, line2.Points);

            var create2 = Assert.IsType<OpCreateObjectLive>(OpLive.FromOp(Operation.Parser.ParseFrom(create.ToOp().ToByteArray())));
            // A null contextual id stays null after the round trip.
            Assert.Null(create2.ContextualId);
            Assert.Equal("content9", Assert.IsType<ContentTypeAsset>(create2.ObjectType).ContentId);
            Assert.Equal(create.ExecBatch, create2.ExecBatch);

            var name2 = Assert.IsType<OpPropertyUpdateLive>(OpLive.FromOp(Operation.Parser.ParseFrom(name.ToOp().ToByteArray())));
            var assignment = Assert.IsType<StringPropertyAssignmentLive>(name2.Assignment);
            Assert.Equal(create.ExecBatch, name2.ExecBatch);
            Assert.Equal(Operation.Types.OperationExecutionModeEnum.Safe, name2.ExecMode);
            // The assignment keeps its id, priority and constant string through the round trip.
            Assert.Equal(("init", 5, "Chair"), (assignment.AssignmentId, assignment.Priority, assignment.GeneratorPb.Constant));
        }

    }
}
