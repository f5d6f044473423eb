using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.IDM.Embedded
{
    /// <summary>
    /// Helper class for creating chunks of 127 bytes
    /// </summary>
    public static class ChunkCreator
    {
        #region Methods

        /// <summary>
        /// Converts the given stream (sqlLite compressed database) to a IEnumerator of byte-Arrays (chunks of 127 bytes)
        /// </summary>
        /// <param name="stream">The stream with the sqlLite compressed database</param>
        /// <returns>The created enumerable</returns>
        public static Enumerable GetChunks( this Stream stream )
        {
            // The check runs here, when GetChunks is called, not when enumeration starts.
            if( stream is null )
                throw new ArgumentNullException( nameof( stream ) );

            return new Enumerable( stream );
        }
        #endregion

        #region Nested Types

        #region Enumerable

        /// <summary>
        /// Enumerator implementation for using IEnumerator of byte-Arrays
        /// </summary>
        public sealed class Enumerable : IEnumerable<byte[]>
        {
            /// <summary>
            /// The underlying stream
            /// </summary>
            private readonly Stream stream;

            /// <summary>
            /// Internal constructor for initializing with the stream with the sqlLite database
            /// </summary>
            /// <param name="stream">The stream with the sqlLite database</param>
            internal Enumerable( Stream stream )
            {
                this.stream = stream;
            }

            /// <inheritdoc/> 
            public IEnumerator<byte[]> GetEnumerator()
            {
                // Every enumerator shares the one stream and starts at its current position, so
                // enumerating twice does not repeat the data.
                return new Enumerator( this.stream );
            }

            /// <inheritdoc/> 
            IEnumerator<byte[]> IEnumerable<byte[]>.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            /// <inheritdoc/> 
            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }
        #endregion

        #region Enumerator

        /// <summary>
        /// Internal used implementation of IEnumerator of byte-Array
        /// </summary>
        public sealed class Enumerator : IEnumerator<byte[]>
        {
            #region Fields

            /// <summary>
            /// The underlying stream
            /// </summary>
            private readonly Stream stream;

            /// <summary>
            /// The actual chunk
            /// </summary>
            private byte[] current;

            #endregion

            #region Constructor

            /// <summary>
            /// Internal constructor for initializing with the stream with the sqlLite database
            /// </summary>
            /// <param name="stream">The stream with the sqlLite database</param>
            internal Enumerator( Stream stream )
            {
                this.stream = stream;
            }
            #endregion

            #region IEnumerator<byte[]> Members

            /// <inheritdoc/> 
            public bool MoveNext()
            {
                // A new buffer is allocated for every chunk so that arrays already handed out
                // through Current are never overwritten by a later read.
                var buffer = new byte[ EmbeddedConstants.MaxChunkLength ];
                var length = this.stream.Read( buffer, 0, EmbeddedConstants.MaxChunkLength );
                // Stream.Read may return fewer bytes than asked even before the end, so a short
                // read alone does not end the chunk; only a read of zero does.
                if( length != EmbeddedConstants.MaxChunkLength )
                {
                    // Zero bytes on the first read means the stream is exhausted; Current is
                    // cleared so that reading it afterwards throws.
                    if( length == 0 )
                    {
                        this.current = null;
                        return false;
                    }

                    // Keeps reading into the same buffer until it holds exactly 127 bytes or the
                    // stream ends, so only the last chunk can be shorter than 127.
                    do
                    {
                        var count = this.stream.Read( buffer, length, EmbeddedConstants.MaxChunkLength - length );
                        if( count == 0 )
                        {
                            // The final partial chunk is trimmed to its real length, e.g. a
                            // 300-byte stream gives chunks of 127, 127 and 46 bytes.
                            var buffer2 = new byte[ length ];
                            Buffer.BlockCopy( buffer, 0, buffer2, 0, length );
                            this.current = buffer2;
                            return true;
                        }

                        length += count;
                    }
                    while( length != EmbeddedConstants.MaxChunkLength );
                }

                this.current = buffer;

                return true;
            }

            /// <summary>
            /// The actual chunk
            /// </summary>
            public byte[] Current
            {
                get
                {
                    var result = this.current;
                    // Null means MoveNext has not yet returned true or has already returned false;
                    // both are invalid states for Current.
                    if( result is null )
                        throw new InvalidOperationException();

                    return result;
                }
            }
            #endregion

            #region IEnumerator Members

            object IEnumerator.Current => this.Current;

            /// <summary>
            /// Not implemented method
            /// </summary>
            /// <exception cref="NotSupportedException">Always, this method is not implemented.</exception> 
            public void Reset()
            {
                throw new NotSupportedException();
            }
            #endregion

            #region IDisposable Members

            /// <summary>
            /// This enumerator does not dispose resources
            /// </summary>
            public void Dispose()
            {
            }
            #endregion
        }
        #endregion

        #endregion
    }
}
