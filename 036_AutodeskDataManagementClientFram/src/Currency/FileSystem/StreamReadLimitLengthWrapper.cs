/*
 * Exposes a bounded, read-only, forward-only view of another stream, so a consumer reads no more
 * than a fixed number of bytes. Read trims each request to what is left of the limit and counts
 * the bytes actually returned. Seeking, writing and setting the length all throw.
 */
using System;
using System.IO;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem
{
    /// <summary>
    /// Reads at most a given number of bytes from the stream it wraps, from the stream's current
    /// position; the wrapped stream stays open and is positioned after the bytes read.
    /// </summary>
    public class StreamReadLimitLengthWrapper : Stream
    {
        private readonly Stream m_inner;
        private readonly long m_limit;
        /// <summary>
        /// Bytes handed out so far; Read keeps it from passing m_limit.
        /// </summary>
        private long m_read;

        public StreamReadLimitLengthWrapper(Stream inner, long limit)
        {
            m_inner = inner;
            m_limit = limit;
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Length
        {
            // Reports the limit even when the inner stream ends sooner.
            get { return m_limit; }
        }

        public override long Position
        {
            // Counts bytes read through the wrapper, not the inner stream's position.
            get { return m_read; }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // For example, with limit 100, 90 already read and count 50, min(50, 10) asks for 10
            // bytes; the cast cannot overflow because the result is at most count.
            int toRead = (int)Math.Min(count, m_limit - m_read);
            // Once the limit is reached, or count is 0, returns 0 as end of stream without
            // touching the inner stream.
            if (toRead <= 0)
            {
                return 0;
            }
            int read = m_inner.Read(buffer, offset, toRead);
            // Adds the bytes actually read, which may be fewer than asked for.
            m_read += read;
            return read;
        }

        /// <summary>
        /// Nothing to flush, since the wrapper never writes.
        /// </summary>
        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
