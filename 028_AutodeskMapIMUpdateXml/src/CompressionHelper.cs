/*
 * Detects gzip input from its first two bytes and returns either a decompressing wrapper or the
 * same stream, rewound to position zero.
 */
using JetBrains.Annotations;
using System;
using System.IO;
using System.IO.Compression;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Provides methods for handling compressed XML updates.
    /// </summary>
    public static class CompressionHelper
    {
        [NotNull]
        public static Stream DecompressStream([NotNull] this Stream stream)
        {
            if (ReferenceEquals(null, stream)) throw new ArgumentNullException("stream");
            if (!stream.CanRead) throw new ArgumentException("Compressed stream must be able to read.", "stream");
            // Seeking is required because detection uses up two bytes that must be put back.
            if (!stream.CanSeek) throw new ArgumentException("Compressed stream must be able to seek.", "stream");

            var b0 = stream.ReadByte();
            // A stream shorter than two bytes gives -1 here and is returned unchanged.
            var b1 = stream.ReadByte();

            //with GZipStream, the first 2 bytes should be 31 and 139
            if (b0 == 31 && b1 == 139)
            {
                stream.Seek(0, SeekOrigin.Begin);
                // Passing false lets the GZipStream close the source stream when it is disposed.
                return new CachedReadingStream(new GZipStream(stream, CompressionMode.Decompress, false));
            }

            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }
    }
}
