using System;
using System.IO;
using System.IO.Compression;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// A part of a file as the file store sends it, zlib-compressed or plain, read back as its
    /// uncompressed content.
    /// </summary>
    public sealed class CompressedStream : IDisposable
    {
        private readonly Stream m_content;
        private readonly bool m_isCompressed;
        private Stream m_decompressed;

        public CompressedStream(Stream content, bool isCompressed, long uncompressedSize)
        {
            m_content = content;
            m_isCompressed = isCompressed;
            UncompressedSize = uncompressedSize;
        }

        public long UncompressedSize { get; private set; }

        /// <summary>
        /// The content after decompression: a zlib stream is read past its two-byte header as
        /// deflate data; a plain one is the content itself.
        /// </summary>
        public Stream DecompressedStream
        {
            get
            {
                if (m_decompressed == null)
                {
                    if (m_isCompressed)
                    {
                        m_content.ReadByte();
                        m_content.ReadByte();
                        m_decompressed = new DeflateStream(m_content, CompressionMode.Decompress, true);
                    }
                    else
                    {
                        m_decompressed = m_content;
                    }
                }
                return m_decompressed;
            }
        }

        public void Dispose()
        {
            if (m_decompressed != null && m_decompressed != m_content)
            {
                m_decompressed.Dispose();
            }
            m_content.Dispose();
        }
    }
}
