/*
 * Connects a writer thread and a reader thread through a bounded queue of byte chunks. Write
 * copies each chunk into the queue. Read drains the current chunk and then blocks for the next.
 * CompleteWriting, StopStreamWithError or Dispose end the stream: the reader then gets 0, or an
 * IOException once an error is set.
 */
using System;
using System.Collections.Concurrent;
using System.IO;

namespace Velletra.Comm.Comm
{
    /// <summary>
    /// A pipe: one thread writes chunks, another reads them in order, blocking until data comes.
    /// Holds at most <c>boundedChunks</c> unread chunks; the writer waits when it is full.
    /// </summary>
    public class ProducerConsumerStream : Stream
    {
        /// <summary>
        /// Each entry is a private copy made by Write, so callers may reuse their buffer at once.
        /// </summary>
        private readonly BlockingCollection<byte[]> chunks;
        /// <summary>
        /// The chunk being read and the offset of its next unread byte. Only the reader touches
        /// these.
        /// </summary>
        private byte[] current;
        private int currentPos;
        /// <summary>
        /// Set by StopStreamWithError and checked by Read whenever it needs a new chunk.
        /// </summary>
        private Exception error;
        /// <summary>
        /// Bytes handed out so far, reported as Position.
        /// </summary>
        private long readTotal;

        public ProducerConsumerStream(int boundedChunks)
        {
            // The bound is at least 1, so zero or negative sizes still give a working queue of one
            // chunk.
            chunks = new BlockingCollection<byte[]>(Math.Max(1, boundedChunks));
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => readTotal; set => throw new NotSupportedException(); }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Empty writes add no chunk, so a zero-length chunk never reaches the reader.
            if (count <= 0)
                return;
            var copy = new byte[count];
            Buffer.BlockCopy(buffer, offset, copy, 0, count);
            // Blocks while the queue is full. Once writing is completed, BlockingCollection.Add
            // throws InvalidOperationException.
            chunks.Add(copy);
        }

        /// <summary>No more data: the reader sees end-of-stream once the queued chunks are read.</summary>
        public void CompleteWriting()
        {
            // The check lets the stream be ended more than once, for example by an error and later
            // by Dispose.
            if (!chunks.IsAddingCompleted)
                chunks.CompleteAdding();
        }

        /// <summary>Ends the stream; the reader's next read throws <paramref name="e"/>.</summary>
        public void StopStreamWithError(Exception e)
        {
            // The error is stored before adding is completed, so a reader woken by completion
            // already sees it.
            error = e;
            CompleteWriting();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Loops until a chunk with unread bytes is held. Once an error is set, the reader
            // throws at its next chunk boundary even while chunks are still queued.
            while (current == null || currentPos >= current.Length)
            {
                if (error != null)
                    throw new IOException("Stream stopped with error.", error);
                // With an infinite timeout, TryTake returns false only when adding is completed
                // and the queue is empty.
                if (!chunks.TryTake(out current, System.Threading.Timeout.Infinite))
                {
                    if (error != null)
                        throw new IOException("Stream stopped with error.", error);
                    // Returning 0 tells the caller the stream has ended.
                    return 0;
                }
                currentPos = 0;
            }

            // A read never spans two chunks. A 10-byte chunk read with count 4 gives 4, then 4,
            // then 2 bytes.
            int n = Math.Min(count, current.Length - currentPos);
            Buffer.BlockCopy(current, currentPos, buffer, offset, n);
            currentPos += n;
            readTotal += n;
            return n;
        }

        protected override void Dispose(bool disposing)
        {
            // Completing writing on dispose wakes a reader blocked in TryTake, which then sees end
            // of stream.
            CompleteWriting();
            base.Dispose(disposing);
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
