/*
 * Wraps a base stream so deflate compression or decompression can be applied in either direction:
 * callers may pull transformed bytes out with Read or push bytes in with Write. The constructor
 * records only the mode; the first Read or Write builds the pipeline and locks the direction, so
 * calling the other one afterwards throws. In the two inverted pairings, compress-while-reading
 * and decompress-while-writing, a DeflateStream is pointed at the nested BufferStream. That stream
 * copies output straight into the caller's array and parks any excess in an OverspillBuffer, which
 * later calls drain first. Dispose flushes the pipeline, disposes the DeflateStream and closes the
 * base stream unless leaveOpen was set.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace Autodesk.IDM.Embedded
{
    /// <summary>
    /// Compress-plus-Write and Decompress-plus-Read simply delegate to a DeflateStream over the
    /// base stream. Compress-plus-Read and Decompress-plus-Write invert the data flow through
    /// BufferStream.
    /// </summary>
    sealed class BidirectionalDeflateStream : Stream
    {
        /// <summary>
        /// Chunk size for raw input pulled from the base stream when compressing on Read, and for
        /// decompressed output pulled from DeflateStream when decompressing on Write.
        /// </summary>
        const int FIXED_BUFFER_SIZE = 4096;

        /// <summary>
        /// Not readonly because Dispose swaps it to null; a null value is how every other member
        /// detects disposal.
        /// </summary>
        Stream stream;
        readonly bool compress;
        readonly bool leaveOpen;

        /// <summary>
        /// Stays false until the first Read or Write and returns to false after Dispose; reading is
        /// meaningful only while this is true.
        /// </summary>
        bool initialized;
        bool reading;
        DeflateStream deflateStream;
        byte[] fixedBuffer;
        OverspillBuffer overspillBuffer;
        BufferStream bufferStream;

        public BidirectionalDeflateStream(Stream stream, CompressionMode mode, bool leaveOpen)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            if (mode == CompressionMode.Compress)
                compress = true;
            else if (mode != CompressionMode.Decompress)
                throw new ArgumentOutOfRangeException("mode", mode, "The specified CompressionMode is not valid.");

            this.stream = stream;
            this.leaveOpen = leaveOpen;
        }

        public override bool CanRead
        {
            // Before the first call either direction is open; afterwards only the chosen direction
            // reports the base stream's capability, and a disposed stream reports false.
            get { return ((stream != null) && (!initialized || reading) ? stream.CanRead : false); }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return ((stream != null) && (!initialized || !reading) ? stream.CanWrite : false); }
        }

        public override long Length
        {
            get { throw new NotSupportedException("BidirectionalDeflateStream does not support seeking."); }
        }

        public override long Position
        {
            get
            {
                throw new NotSupportedException("BidirectionalDeflateStream does not support seeking.");
            }
            set { throw new NotSupportedException("BidirectionalDeflateStream does not support seeking."); }
        }

        public override int Read(byte[] array, int offset, int count)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset is less than zero");
            if (count < 0)
                throw new ArgumentOutOfRangeException("count is less than zero");
            if (offset + count > array.Length)
            {
                if (offset > array.Length)
                    throw new ArgumentOutOfRangeException("offset is more than array length");
                else
                    throw new ArgumentOutOfRangeException("count is too large for specified offset");
            }

            if (!initialized)
            {
                if (stream == null)
                    throw new ObjectDisposedException("BidirectionalDeflateStream");

                // The direction is fixed here, before any data moves, so the check below rejects
                // later Write-then-Read mixing.
                reading = true;
                if (compress)
                {
                    // For compressing on Read, raw base bytes go into the DeflateStream, whose
                    // compressed output lands in BufferStream rather than in the base stream.
                    fixedBuffer = new byte[FIXED_BUFFER_SIZE];
                    overspillBuffer = new OverspillBuffer();
                    bufferStream = new BufferStream(overspillBuffer);
                    deflateStream = new DeflateStream(bufferStream, CompressionMode.Compress, true);
                }
                else
                    deflateStream = new DeflateStream(stream, CompressionMode.Decompress, true);

                initialized = true;
            }

            // Reached when Write initialized the stream first; the write-side pipeline cannot
            // serve reads.
            if (!reading)
                throw new NotSupportedException("Read() must not be used after calling Write().");

            if (compress)
            {
                // Compressed bytes left over from an earlier call are owed to the caller before
                // any new base data is compressed.
                int bytesReadFromOverspill = overspillBuffer.Read(array, offset, count);
                offset += bytesReadFromOverspill;
                count -= bytesReadFromOverspill;

                // deflateStream is null once the base stream has been exhausted and the final
                // block emitted; from then on only the overspill remains, and an empty overspill
                // yields a return of 0.
                if ((count != 0) && (deflateStream != null))
                {
                    // Every compressed byte the DeflateStream writes now goes directly into the
                    // caller's array at the current position, and only the bytes past count spill
                    // over.
                    bufferStream.FixedBuffer = array;
                    bufferStream.FixedBufferOffset = offset;
                    bufferStream.FixedBufferCount = count;
                    // The loop repeats until the caller's request is filled, because DeflateStream
                    // may buffer several input chunks before writing anything.
                    do
                    {
                        int fixedBufferOffset = 0;
                        bool baseStreamReadFinished = false;
                        do
                        {
                            // The inner loop fills all 4096 bytes unless the base stream ends,
                            // since a single base Read may return fewer bytes than requested.
                            int bytesReadFromBase = stream.Read(fixedBuffer, fixedBufferOffset, FIXED_BUFFER_SIZE - fixedBufferOffset);
                            if (bytesReadFromBase == 0)
                            {
                                baseStreamReadFinished = true;
                                break;
                            }
                            fixedBufferOffset += bytesReadFromBase;
                        } while (fixedBufferOffset < FIXED_BUFFER_SIZE);

                        if (fixedBufferOffset != 0)
                            deflateStream.Write(fixedBuffer, 0, fixedBufferOffset);

                        // At end of input, disposing the DeflateStream writes its final block into
                        // BufferStream, so it must happen here while the caller's array is still
                        // attached.
                        if (baseStreamReadFinished)
                        {
                            deflateStream.Flush();
                            deflateStream.Dispose();
                            deflateStream = null;
                            break;
                        }
                    } while (bufferStream.FixedBufferCount != 0);

                    // Example: a request of 100 bytes with 30 left in overspill moves offset up by
                    // 30 and leaves a count of 70. If deflate emits 500 bytes, 70 advance
                    // FixedBufferOffset and 430 go to overspill, so the call returns 30 + 70 =
                    // 100.
                    int bytesReadFromStream = bufferStream.FixedBufferOffset - offset;
                    // The caller's array is detached so no later write can reach it.
                    bufferStream.FixedBuffer = null;
                    bytesReadFromOverspill += bytesReadFromStream;
                }
                return bytesReadFromOverspill;
            }

            // Decompressing on Read is a plain pass-through to DeflateStream over the base stream.
            return deflateStream.Read(array, offset, count);
        }

        public override void Write(byte[] array, int offset, int count)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset is less than zero");
            if (count < 0)
                throw new ArgumentOutOfRangeException("count is less than zero");
            if (offset + count > array.Length)
            {
                if (offset > array.Length)
                    throw new ArgumentOutOfRangeException("offset is more than array length");
                else
                    throw new ArgumentOutOfRangeException("count is too large for specified offset");
            }

            if (!initialized)
            {
                if (stream == null)
                    throw new ObjectDisposedException("BidirectionalDeflateStream");

                reading = false;
                // Compressing on Write writes straight through to a DeflateStream on the base
                // stream. Decompressing on Write makes DeflateStream pull its compressed input
                // from BufferStream.
                if (compress)
                    deflateStream = new DeflateStream(stream, CompressionMode.Compress, true);
                else
                {
                    fixedBuffer = new byte[FIXED_BUFFER_SIZE];
                    overspillBuffer = new OverspillBuffer();
                    bufferStream = new BufferStream(overspillBuffer);
                    deflateStream = new DeflateStream(bufferStream, CompressionMode.Decompress, true);
                }

                initialized = true;
            }

            if (reading)
                throw new NotSupportedException("Write() must not be used after calling Read().");

            if (compress)
            {
                if (count != 0)
                    deflateStream.Write(array, offset, count);
            }
            else
            {
                // The caller's bytes become the compressed input that DeflateStream reads through
                // BufferStream, after any leftover overspill.
                bufferStream.FixedBuffer = array;
                bufferStream.FixedBufferOffset = offset;
                bufferStream.FixedBufferCount = count;
                while (bufferStream.FixedBufferCount != 0)
                {
                    // Each decompressed chunk is written to the base stream at once, and pulling
                    // continues until the caller's input has been consumed.
                    int bytesRead = deflateStream.Read(fixedBuffer, 0, FIXED_BUFFER_SIZE);
                    if (bytesRead == 0)
                    {
                        // When DeflateStream yields nothing while input remains, the unconsumed
                        // bytes are copied to overspill, because the caller's array is detached
                        // below.
                        overspillBuffer.Write(array, bufferStream.FixedBufferOffset, bufferStream.FixedBufferCount);
                        break;
                    }
                    stream.Write(fixedBuffer, 0, bytesRead);
                }
                bufferStream.FixedBuffer = null;
            }
        }

        public override void Flush()
        {
            InternalFlush(stream);
        }

        /// <summary>
        /// Takes the base stream as a parameter because Dispose has already cleared the field
        /// before calling this.
        /// </summary>
        void InternalFlush(Stream baseStream)
        {
            if (baseStream == null)
                throw new ObjectDisposedException("BidirectionalDeflateStream");

            if (initialized)
            {
                if (reading)
                {
                    // On the read side only the compress path has nothing internal to push, so the
                    // base stream is flushed instead.
                    if (compress)
                        baseStream.Flush();
                    else
                        deflateStream.Flush();
                }
                else
                {
                    if (compress)
                        deflateStream.Flush();
                    else
                    {
                        // A count of zero makes BufferStream serve only bytes still held in
                        // overspill while the decompressor is drained.
                        bufferStream.FixedBufferCount = 0;
                        // Decompressed output is drained until Read returns 0, DeflateStream is
                        // flushed once, and the drain repeats in case the flush released more; the
                        // second 0 ends the loop.
                        for (bool done = false; ; )
                        {
                            int bytesRead = deflateStream.Read(fixedBuffer, 0, FIXED_BUFFER_SIZE);
                            if (bytesRead == 0)
                            {
                                if (done)
                                    break;

                                deflateStream.Flush();
                                done = true;
                            }
                            else
                                baseStream.Write(fixedBuffer, 0, bytesRead);
                        }
                        baseStream.Flush();
                    }
                }
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException("BidirectionalDeflateStream does not support seeking.");
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException("BidirectionalDeflateStream does not support seeking.");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The exchange clears the field exactly once, so a repeated Dispose finds null and
                // skips all cleanup.
                Stream baseStream = Interlocked.Exchange(ref this.stream, null);

                if (baseStream != null)
                {
                    if (initialized)
                    {
                        // Flushing must precede disposing the DeflateStream so buffered output
                        // reaches the base stream through the still-valid pipeline.
                        InternalFlush(baseStream);

                        DeflateStream baseDeflateStream = this.deflateStream;
                        if (baseDeflateStream != null)
                        {
                            // deflateStream may already be null when compress-on-Read reached end
                            // of input; disposing a compressing DeflateStream emits its final
                            // block into its target.
                            baseDeflateStream.Dispose();
                            this.deflateStream = null;
                        }

                        fixedBuffer = null;
                        overspillBuffer = null;
                        bufferStream = null;

                        initialized = false;
                    }
                    // The DeflateStream was built with leaveOpen set to true, so the base stream
                    // is closed here only when this wrapper does not leave it open.
                    if (!leaveOpen)
                    {
                        baseStream.Close();
                        baseStream.Dispose();
                    }
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// FIFO byte queue: unread data occupies buffer[index .. index+length), and the capacity
        /// grows in powers of two.
        /// </summary>
        sealed class OverspillBuffer
        {
            byte[] buffer;
            int index;
            int length;

            public void Write(byte[] array, int offset, int count)
            {
                if (count == 0)
                    return;

                // The first write allocates the smallest power of two, with a minimum of 4, that
                // holds count.
                if (buffer == null)
                {
                    int bufferSize = CalculateBufferSize(count);
                    buffer = new byte[bufferSize];
                }
                else if (length == 0)
                {
                    // An empty queue reuses its buffer from the start and reallocates only when
                    // count does not fit.
                    int bufferSize = buffer.Length;
                    if (bufferSize < count)
                    {
                        bufferSize = CalculateBufferSize(count);
                        buffer = new byte[bufferSize];
                    }
                    index = 0;
                }
                else
                {
                    int bufferSize = buffer.Length;
                    // New data is appended after the unread bytes; when the tail lacks room, the
                    // unread bytes are compacted to the front and the buffer grows if the total
                    // exceeds capacity.
                    if (index + length + count > bufferSize)
                    {
                        if (length + count > bufferSize)
                        {
                            bufferSize = CalculateBufferSize(length + count);
                            byte[] newBuffer = new byte[bufferSize];
                            Buffer.BlockCopy(buffer, index, newBuffer, 0, length);
                            buffer = newBuffer;
                            index = 0;
                        }
                        else
                        {
                            Buffer.BlockCopy(buffer, index, buffer, 0, length);
                            index = 0;
                        }
                    }
                }

                Buffer.BlockCopy(array, offset, buffer, index + length, count);
                length += count;
            }

            public int Read(byte[] array, int offset, int count)
            {
                // Copies up to count bytes, so the result is 0 when the queue is empty. index is
                // not reset here; the next Write does that once length reaches 0.
                int bytesCopied = Math.Min(count, length);
                if (bytesCopied != 0)
                {
                    Buffer.BlockCopy(buffer, index, array, offset, bytesCopied);
                    index += bytesCopied;
                    length -= bytesCopied;
                }
                return bytesCopied;
            }

            /// <summary>
            /// Rounds up to the next power of two by smearing the highest set bit of minCapacity -
            /// 1 into all lower bits. For 4097, 4096 becomes 8191, and adding 1 gives 8192; 8 stays
            /// 8, and 5 becomes 8.
            /// </summary>
            static int CalculateBufferSize(int minCapacity)
            {
                const int MIN_BUFFER_SIZE = 4;

                if (minCapacity <= MIN_BUFFER_SIZE)
                    return MIN_BUFFER_SIZE;

                int bufferSize = minCapacity - 1;
                bufferSize |= (bufferSize >> 1);
                bufferSize |= (bufferSize >> 2);
                bufferSize |= (bufferSize >> 4);
                bufferSize |= (bufferSize >> 8);
                bufferSize |= (bufferSize >> 16);
                return (bufferSize + 1);
            }
        }


        /// <summary>
        /// Adapter that DeflateStream reads from or writes to: the outer class points it at a
        /// caller's array via the public fields, and it falls back to the shared OverspillBuffer
        /// for anything outside that window.
        /// </summary>
        class BufferStream : Stream
        {
            readonly OverspillBuffer overspillBuffer;

            /// <summary>
            /// Set by the outer class before each use and reset to null afterwards;
            /// FixedBufferOffset and FixedBufferCount advance as bytes are consumed or filled.
            /// </summary>
            public byte[] FixedBuffer;
            public int FixedBufferOffset;
            public int FixedBufferCount;

            public BufferStream(OverspillBuffer overspillBuffer)
            { this.overspillBuffer = overspillBuffer; }

            public override bool CanRead
            { get { return true; } }

            public override bool CanSeek
            { get { return false; } }

            public override bool CanWrite
            { get { return true; } }

            /// <summary>
            /// Writes fill the caller's window first, and any remainder spills into overspill in
            /// order, so no output is dropped.
            /// </summary>
            public override void Write(byte[] buffer, int offset, int count)
            {
                int bytesWrittenToFixedBuffer = Math.Min(count, FixedBufferCount);
                if (bytesWrittenToFixedBuffer != 0)
                {
                    Buffer.BlockCopy(buffer, offset, FixedBuffer, FixedBufferOffset, bytesWrittenToFixedBuffer);
                    FixedBufferOffset += bytesWrittenToFixedBuffer;
                    FixedBufferCount -= bytesWrittenToFixedBuffer;
                    offset += bytesWrittenToFixedBuffer;
                    count -= bytesWrittenToFixedBuffer;
                }
                if (count != 0)
                    overspillBuffer.Write(buffer, offset, count);
            }

            /// <summary>
            /// Reads serve older overspill bytes before the caller's window, which keeps the input
            /// in its original order.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                int bytesReadFromOverspill = overspillBuffer.Read(buffer, offset, count);
                count -= bytesReadFromOverspill;
                int bytesReadFromFixedBuffer = Math.Min(count, FixedBufferCount);
                if (bytesReadFromFixedBuffer != 0)
                {
                    offset += bytesReadFromOverspill;
                    Buffer.BlockCopy(FixedBuffer, FixedBufferOffset, buffer, offset, bytesReadFromFixedBuffer);
                    FixedBufferOffset += bytesReadFromFixedBuffer;
                    FixedBufferCount -= bytesReadFromFixedBuffer;
                    bytesReadFromOverspill += bytesReadFromFixedBuffer;
                }
                return bytesReadFromOverspill;
            }

            /// <summary>
            /// No-op because all data is passed on immediately, either into the window or into
            /// overspill.
            /// </summary>
            public override void Flush() { }

            public override long Length
            { get { throw new NotSupportedException(); } }

            public override long Position
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public override long Seek(long offset, SeekOrigin origin)
            { throw new NotSupportedException(); }

            public override void SetLength(long value)
            { throw new NotSupportedException(); }
        }
    }
}
