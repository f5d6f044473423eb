using System;
using System.IO;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Vault = Autodesk.DataManagement.Client.Framework.Vault;
using FileSystem = Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    /// <summary>
    /// Provides file transfer utility methods.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public static class FileManagerUtil
    {
        public static Compression CompressionSupported
        {
            get
            {
                return Services.Implementation.VaultConnectionManagerService.CompressionSupported;
            }
        }

        /// <summary>
        /// Uploads the contents of a stream to the server in parts
        /// </summary>
        /// <param name="conn">The connection to upload through</param>
        /// <param name="inputStream">The stream to upload</param>
        /// <param name="fileName">The file name, used for its extension</param>
        /// <param name="partSize">The size of each uploaded part in bytes</param>
        /// <param name="compressStreamFunc">Compresses a part of the stream</param>
        /// <returns>The transfer bytes returned by the last uploaded part</returns>
        public static ByteArray UploadFile(Vault.Currency.Connections.Connection conn, Stream inputStream, String fileName, int partSize, Func<Stream, Int32, MemoryStream> compressStreamFunc)
        {
            var transferBytes = new ByteArray();

            var fs = conn.GetWebServiceManagerOrThrow().FilestoreService;
            var fth = new FileTransferHeader() { Identity = Guid.NewGuid(), Extension = Path.GetExtension(fileName), Vault = conn.Vault }; // create a file transfer header and set the file identity field for the upload
            fs.FileTransferHeaderValue = fth; // apply the file transfer header
            var compression = CompressionSupported;
            var longLen = inputStream.Length;

            bool complete = false;

            do
            {
                // Computed from the current position, so a stream that is not at zero uploads only
                // its unread tail.
                var remaining = longLen - inputStream.Position;
                // The last part is the one that fits in what is left; a stream of exactly partSize
                // bytes goes in a single part, and an empty one still sends one zero-length part
                // marked complete.
                if (remaining <= partSize)
                {
                    complete = true;
                    partSize = (int)remaining;
                }
                // Reset on every part because GetStreamToUpload can clear it for one part, and the
                // next part should try compression again.
                bool compress = (compression == Compression.Standard);
                    
                // GetStreamToUpload must run before the header is set, since it decides through
                // the ref argument whether this part really went out compressed.
                using (var stream = GetStreamToUpload(inputStream, partSize, ref compress, compressStreamFunc))
                {
                    // UncompressedSize is the part length before compression, not the size of the
                    // stream sent.
                    SetFileTransferHeaderForUpload(fth, compress, compression, partSize, complete);
                    // Each call overwrites the bytes, so only the reply to the final part is
                    // returned.
                    transferBytes.Bytes = fs.UploadFilePart(stream); // upload the next partition
                }
            }
            while (!complete);

            return transferBytes;
        }


        /// <summary>
        /// Returns a compressed copy, or a wrapper that reads at most size bytes from the input.
        /// When it falls back to the wrapper it sets compress to false so the header does not claim
        /// compression.
        /// </summary>
        private static Stream GetStreamToUpload(Stream inputStream, int size, ref bool compress, Func<Stream, Int32, MemoryStream> compressStreamFunc)
        {
            MemoryStream stream = GetCompressedStreamIfAppropriate(inputStream, size, compress, compressStreamFunc);
            if (stream != null) return stream;
            compress = false;
            return new FileSystem.StreamReadLimitLengthWrapper(inputStream, size);
        }


        /// <summary>
        /// If compression is appropriate, writes deflated contents of input stream to MemoryStream and
        /// returns the stream.  Returns null if compression is not appropriate.
        /// </summary>
        /// <param name="inputStream">The stream to be compressed</param>
        /// <param name="size">The size of the input stream in bytes</param>
        /// <param name="compress">Whether compression is requested</param>
        /// <param name="compressStreamFunc">Compresses the given number of bytes of the stream</param>
        /// <returns>Compressed memory stream.  Null if compression is not appropriate.</returns>
        private static MemoryStream GetCompressedStreamIfAppropriate(Stream inputStream, Int32 size, bool compress, Func<Stream, Int32, MemoryStream> compressStreamFunc)
        {
            // A zero-length part is never passed to the compressor.
            if (size <= 0 || !compress)
            {
                return null;
            }
            return compressStreamFunc(inputStream, size);
        }


        private static void SetFileTransferHeaderForUpload(FileTransferHeader fth, bool compress, Compression compression, int uncompressedSize, bool complete)
        {
            fth.Compression = compress ? compression : Compression.None;
            fth.UncompressedSize = uncompressedSize;
            fth.IsComplete = complete;
        }
    }
}
