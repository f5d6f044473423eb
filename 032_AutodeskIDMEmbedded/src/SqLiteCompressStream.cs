/*
 * Converts between an SQLite database image and a compact encoding made of a 4-byte signature, the
 * algorithm and page size as variable-length integers, and one encoded block per database page.
 * CompressionMode sets which way the data is converted, and the first Read or Write decides
 * whether this object pulls from the inner stream or pushes into it. All four combinations are
 * handled inside Read and Write, each set up lazily on that first call. Pages are encoded by
 * replacing zero runs of 32 bytes or more with short block headers, optionally passed through a
 * deflate stream, and decoded by the reverse walk in TryAddZerosToPage. pageBuffer, position,
 * memoryStream and deflateStream carry partial pages and pending bytes between calls, and Close
 * decodes what is left in the decompressing write path. The DataProcessed event reports database
 * bytes handled against the size taken from the database header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Autodesk.IDM.Embedded
{
    /// <summary>
    /// Forward-only stream: Length, Position, Seek and SetLength all throw NotSupportedException,
    /// so data moves through it one page at a time.
    /// </summary>
    public class SqLiteCompressStream : Stream
    {
        /// <summary>
        /// Sixteen-byte signature that a plain database input must start with; in the decompressing
        /// paths, finding it instead of CompressedSqLiteMagic makes the input pass through as an
        /// uncompressed database.
        /// </summary>
        private static readonly byte[] SqLiteMagic = { 0x53, 0x51, 0x4C, 0x69, 0x74, 0x65, 0x20, 0x66, 0x6F,
                                                       0x72, 0x6D, 0x61, 0x74, 0x20, 0x33, 0x00 };

        /// <summary>
        /// Four-byte signature written at the start of every compressed output and checked first
        /// when decompressing; the algorithm and page size follow it as variable-length integers.
        /// </summary>
        private static readonly byte[] CompressedSqLiteMagic = { 0x43, 0x53, 0x4C, 0x54 };

        /// <summary>
        /// Written as a variable-length integer after the signature, so each defined value takes
        /// one byte; decoding rejects any value the enum doesn't define.
        /// </summary>
        public enum CompressionAlgorithm : byte
        {
            NotCompressed         = 0,
            RemoveZeros           = 1,
            RemoveZerosAndDeflate = 2
        }

        /// <summary>
        /// Applied at the first Read or Write in Compress mode when Algorithm is still null.
        /// </summary>
        private const CompressionAlgorithm DefaultAlgorithm = CompressionAlgorithm.RemoveZeros;

        private readonly Stream              stream;
        private          bool                leaveOpen;
        private readonly CompressionMode     mode;
        /// <summary>
        /// Null until the first Read or Write, then true for reading and false for writing; after
        /// that, the other direction throws NotSupportedException and CanRead/CanWrite report only
        /// the chosen one.
        /// </summary>
        private          bool?               read;
        /// <summary>
        /// In Compress mode, set by the caller or defaulted on first use; in Decompress mode, null
        /// until the header has been parsed and then taken from the data.
        /// </summary>
        private          CompressionAlgorithm? algorithm;
        /// <summary>
        /// Holds one database page, or the 100-byte header while it is being gathered; Read sets it
        /// to null to mark end of data, and the uncompressed decompress-write path replaces it with
        /// an empty array once the header has been analysed.
        /// </summary>
        private          byte[]              pageBuffer;
        /// <summary>
        /// Offset in pageBuffer, or in memoryStream in the decompress-write path, of the next byte
        /// to fill or hand out; Close sets it to int.MinValue so later calls throw
        /// ObjectDisposedException.
        /// </summary>
        private          int                 position;
        private          BidirectionalDeflateStream deflateStream;
        /// <summary>
        /// Staging buffer: compressed output waiting to be read in the compress-read path, and
        /// encoded blocks waiting for a full page in the decompress-write path.
        /// </summary>
        private          MemoryStream        memoryStream;
        /// <summary>
        /// 0 until a header has been analysed, then the database size from the header, or -1 when
        /// that size is unknown; several paths call AnalyzeHeader only while it is still 0.
        /// </summary>
        private          long                dbLength;
        /// <summary>
        /// Plain database bytes handled so far; advances by whole pages no matter how large the
        /// encoded form is.
        /// </summary>
        private          long                dbPosition;

        public delegate void Progress(long dbPosition, long dbLength);
        /// <summary>
        /// Raised after each page, or each pass-through chunk, with the bytes handled and the
        /// expected total (-1 when unknown); handlers run synchronously inside Read, Write or
        /// Close.
        /// </summary>
        public event Progress DataProcessed;

        /// <summary>
        /// Only validates arguments; nothing is read or written until the first Read or Write. With
        /// leaveOpen false, Close also closes the inner stream.
        /// </summary>
        public SqLiteCompressStream(Stream stream, bool leaveOpen, CompressionMode mode)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            this.stream    = stream;
            this.leaveOpen = leaveOpen;
            // Rejects integers cast to CompressionMode that are neither of the two defined modes.
            if ((mode != CompressionMode.Compress) && (mode != CompressionMode.Decompress))
                throw new ArgumentOutOfRangeException(nameof(mode));
            this.mode      = mode;
        }

        /// <summary>
        /// Can be set only in Compress mode, and only before the first Read or Write allocates
        /// pageBuffer; null leaves the choice to DefaultAlgorithm. In Decompress mode it reports
        /// the algorithm found in the data once the header has been parsed.
        /// </summary>
        public CompressionAlgorithm? Algorithm {
            get {
                return this.algorithm;
            }
            set {
                if ((mode != CompressionMode.Compress) || (pageBuffer != null))
                    throw new InvalidOperationException();
                // Enum.IsDefined rejects integers cast to CompressionAlgorithm that match none of
                // its three values.
                if (value != null && !Enum.IsDefined(typeof(CompressionAlgorithm), value))
                    throw new ArgumentOutOfRangeException(nameof(value));
                algorithm = value;
            }
        }

        /// <summary>
        /// Before the first call, both CanRead and CanWrite are true because no direction has been
        /// chosen yet.
        /// </summary>
        public override bool CanRead => !read.HasValue || read.Value;

        public override bool CanSeek => false;

        public override bool CanWrite => !read.HasValue || !read.Value;

        /// <summary>
        /// Flushes the inner stream only in the writing direction; pageBuffer, memoryStream and
        /// deflateStream are left alone, and decoded pages still pending in the decompress-write
        /// path are written by Close.
        /// </summary>
        public override void Flush()
        {
            if (read.HasValue && !read.Value)
                stream.Flush();
        }

        public override long Length => throw new NotSupportedException();

        public override long Position { get => throw new NotSupportedException();
                                        set => throw new NotSupportedException();
                                      }

        /// <summary>
        /// Compress mode pulls a plain database from the inner stream and returns its compressed
        /// form; Decompress mode pulls compressed data, or a plain database passed through
        /// unchanged, and returns database bytes. Fewer than count bytes come back only at end of
        /// data.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // The first call fixes the direction and reads the header; later calls only check that
            // the direction matches.
            if (!read.HasValue)
            {
                read = true;
                if (mode == CompressionMode.Compress)
                {
                    // The full 100-byte header is needed because AnalyzeHeader reads fields up to
                    // offset 95. The signature is read and checked first, so a non-database input
                    // fails before more bytes are consumed.
                    var header = new byte[SqLiteHeaderSize];
                    ReadBytes(stream, header, 0, SqLiteMagic.Length);
                    for (var i = 0; i < SqLiteMagic.Length; i++)
                    {
                        if (header[i] != SqLiteMagic[i])
                            throw new InvalidDataException(Properties.Resources.DataNotSqliteDatabase);
                    }
                    ReadBytes(stream, header, SqLiteMagic.Length, header.Length - SqLiteMagic.Length);
                    // Bytes 16 and 17 hold the page size big-endian, and the value 1 there means
                    // 65536. Shifting the sum left by 8 covers both cases: bytes 0x10,0x00 give
                    // 0x10 << 8 = 4096, and bytes 0x00,0x01 give 0x100 << 8 = 65536.
                    var pageSize = ((header[16] + (header[17] << 8)) << 8);
                    if (pageSize < 512 || pageSize > 65536)
                        throw new InvalidDataException(string.Format(Properties.Resources.InvalidPageSize, pageSize));

                    AnalyzeHeader(header);

                    // Fixes the algorithm; from here on the Algorithm setter throws because
                    // pageBuffer is set.
                    algorithm ??= DefaultAlgorithm;
                    pageBuffer = new byte[pageSize];
                    Buffer.BlockCopy(header, 0, pageBuffer, 0, header.Length);
                    ReadBytes(stream, pageBuffer, header.Length, pageSize - header.Length);

                    // The output prefix is the signature, then the algorithm and page size as
                    // variable-length integers. For example, algorithm 1 with page size 4096 gives
                    // the bytes 01 A0 00 after the signature.
                    memoryStream = new MemoryStream();
                    memoryStream.Write(CompressedSqLiteMagic, 0, CompressedSqLiteMagic.Length);
                    WriteVariableLengtInteger(memoryStream, (byte)algorithm.Value);
                    WriteVariableLengtInteger(memoryStream, pageSize);
                
                    switch (algorithm.Value)
                    {
                        case CompressionAlgorithm.NotCompressed:
                            memoryStream.Write(pageBuffer, 0, pageSize);
                            break;
                        case CompressionAlgorithm.RemoveZeros:
                            RemoveZerosFromPage(pageBuffer, 0, pageSize, memoryStream);
                            break;
                        case CompressionAlgorithm.RemoveZerosAndDeflate:
                            // The read loop below copes with memoryStream holding no bytes after a
                            // page by simply encoding the next page.
                            deflateStream = new BidirectionalDeflateStream(memoryStream, CompressionMode.Compress, true);
                            RemoveZerosFromPage(pageBuffer, 0, pageSize, deflateStream);
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    dbPosition = pageSize;
                    OnDataProcessed();

                    // Rewound so the loop below hands out the prefix and first page from the
                    // start.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                }
                else
                {
                    // magic becomes true when the first four bytes differ from
                    // CompressedSqLiteMagic, which sends the input down the plain-database path.
                    var magic = false;
                    var magicBuffer = new byte[CompressedSqLiteMagic.Length];
                    if (!TryReadBytes(stream, magicBuffer, 0, CompressedSqLiteMagic.Length))
                        throw new InvalidDataException(Properties.Resources.DataNotCompressedSqliteDatabase);
                    for (var i = 0; i < CompressedSqLiteMagic.Length; i++)
                    {
                        if (magicBuffer[i] != CompressedSqLiteMagic[i])
                        {
                            magic = true;
                            break;
                        }
                    }
                    if (magic)
                    {
                        for (var i = 0; i < SqLiteMagic.Length; i++)
                        {
                            // The four bytes already read serve as the start of the sixteen-byte
                            // signature; the rest are read one at a time from the stream.
                            var v = (i < magicBuffer.Length) ? magicBuffer[i] : stream.ReadByte();
                            if (v != SqLiteMagic[i])
                                throw new InvalidDataException(Properties.Resources.DataNotCompressedSqliteDatabase);
                        }
                        var pageSizeLsb = stream.ReadByte();
                        if (pageSizeLsb == -1)
                            throw new InvalidDataException(Properties.Resources.DataNotCompressedSqliteDatabase);
                        var pageSizeMsb = stream.ReadByte();
                        if (pageSizeMsb == -1)
                            throw new InvalidDataException(Properties.Resources.DataNotCompressedSqliteDatabase);
                        // Same page-size formula as for the header, applied to the two bytes that
                        // follow the signature.
                        var pageSize = ((pageSizeLsb + (pageSizeMsb << 8)) << 8);
                        if (pageSize < 512 || pageSize > 65536)
                            throw new InvalidDataException(string.Format(Properties.Resources.InvalidPageSize, pageSize));
                        // Plain input is treated as NotCompressed. The first page is rebuilt in
                        // pageBuffer from the signature, the two page-size bytes and the rest read
                        // from the stream, so the caller gets the database unchanged from its
                        // first byte.
                        algorithm = CompressionAlgorithm.NotCompressed;
                        pageBuffer = new byte[pageSize];
                        Buffer.BlockCopy(SqLiteMagic, 0, pageBuffer, 0, SqLiteMagic.Length);
                        position = SqLiteMagic.Length;
                        pageBuffer[position++] = (byte)pageSizeLsb;
                        pageBuffer[position++] = (byte)pageSizeMsb;
                        ReadBytes(stream, pageBuffer, position, pageBuffer.Length - position);
                        AnalyzeHeader(pageBuffer);
                        dbPosition = pageBuffer.Length;
                        OnDataProcessed();
                        position = 0;
                    }
                    else
                    {
                        // The signature is followed by the algorithm and the page size as
                        // variable-length integers. An algorithm outside 0–255 or not defined in
                        // the enum, or a page size outside 512–65536, is rejected before any page
                        // is decoded.
                        var value = ReadVariableLengtInteger(stream);
                        if ((value < 0) || (value > 255))
                            throw new InvalidDataException(string.Format(Properties.Resources.UnknownAlgorithm, value));
                        algorithm = (CompressionAlgorithm)value;
                        if (!Enum.IsDefined(typeof(CompressionAlgorithm), algorithm))
                            throw new InvalidDataException(string.Format(Properties.Resources.UnknownAlgorithm, algorithm));

                        var ps = ReadVariableLengtInteger(stream);
                        if ((ps < 512) || (ps > 65536))
                            throw new InvalidDataException(string.Format(Properties.Resources.InvalidPageSize, ps));
                        var pageSize = (int)ps;
                        pageBuffer = new byte[pageSize];
                        // Setting position to the page length marks pageBuffer as already
                        // consumed, so the first loop pass copies nothing and decodes the first
                        // page straight away.
                        position = pageSize;
                        switch (algorithm.Value)
                        {
                            case CompressionAlgorithm.NotCompressed:
                                break;
                            case CompressionAlgorithm.RemoveZeros:
                                break;
                            case CompressionAlgorithm.RemoveZerosAndDeflate:
                                // With deflate, pages are decoded through deflateStream over the
                                // inner stream; the other two algorithms read directly from the
                                // inner stream.
                                deflateStream = new BidirectionalDeflateStream(stream, CompressionMode.Decompress, true);
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                    }
                }
            }
            else
            {
                if (!read.Value)
                    throw new NotSupportedException();
            }

            if (mode == CompressionMode.Compress)
            {
                // memoryStream is null here only after Close.
                if (memoryStream == null)
                    throw new ObjectDisposedException(GetType().Name);
                // Each pass drains memoryStream into the caller's buffer; when it runs dry before
                // count is met, it is emptied and refilled with the next encoded page. A short
                // read from memoryStream always means it is exhausted, which is why resetting it
                // loses nothing.
                var totalRead = 0;
                for ( ; ; )
                {
                    var actuallyRead = memoryStream.Read(buffer, offset, count);
                    totalRead += actuallyRead;
                    offset    += actuallyRead;
                    count     -= actuallyRead;
                    if (count == 0)
                        return totalRead;
                    // A null pageBuffer means the last page was already read and anything left in
                    // memoryStream was returned above.
                    if (pageBuffer == null) // end of stream reached
                        return totalRead;
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    memoryStream.SetLength(0);
                    // Input ending anywhere, including partway through a page, sets pageBuffer to
                    // null and ends the output.
                    if (!TryReadBytes(stream, pageBuffer, 0, pageBuffer.Length))
                    {
                        pageBuffer = null;
                        // With deflate, closing deflateStream can add final bytes to memoryStream.
                        // The loop rewinds it and continues so those bytes are returned, and the
                        // next pass sees pageBuffer null and returns.
                        if (deflateStream != null) {
                            deflateStream.Close();
                            deflateStream.Dispose();
                            deflateStream = null;
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            continue;
                        }
                        return totalRead;
                    }
                    switch (algorithm.Value)
                    {
                        case CompressionAlgorithm.NotCompressed:
                            memoryStream.Write(pageBuffer, 0, pageBuffer.Length);
                            break;
                        case CompressionAlgorithm.RemoveZeros:
                            RemoveZerosFromPage(pageBuffer, 0, pageBuffer.Length, memoryStream);
                            break;
                        case CompressionAlgorithm.RemoveZerosAndDeflate:
                            RemoveZerosFromPage(pageBuffer, 0, pageBuffer.Length, deflateStream);
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    dbPosition += pageBuffer.Length;
                    OnDataProcessed();
                }        
            }
            else
            {
                // int.MinValue is set only by Close.
                if (position == int.MinValue)
                    throw new ObjectDisposedException(GetType().Name);
                var totalRead = 0;
                // Each pass hands out what is left of the current decoded page, then decodes the
                // next page into pageBuffer. Running out of input where a new block would start
                // ends the data by setting pageBuffer to null.
                for (; ; )
                {
                    if (pageBuffer == null) // end of stream reached
                        return totalRead; 
                    var nowCount = Math.Min(pageBuffer.Length - position, count);
                    Buffer.BlockCopy(pageBuffer, position, buffer, offset, nowCount);
                    position  += nowCount;
                    totalRead += nowCount;
                    offset    += nowCount;
                    count     -= nowCount;
                    if (count == 0)
                        return totalRead;
                    switch (algorithm.Value)
                    {
                        case CompressionAlgorithm.NotCompressed:
                            // Raw pages are read whole; input ending partway through a page ends
                            // the output there.
                            if (!TryReadBytes(stream, pageBuffer, 0, pageBuffer.Length))
                                pageBuffer = null;
                            break;
                        case CompressionAlgorithm.RemoveZeros:
                            if (!TryAddZerosToPage(stream, pageBuffer, 0, pageBuffer.Length))
                                pageBuffer = null;
                            break;
                        case CompressionAlgorithm.RemoveZerosAndDeflate:
                            // At the end of the deflated data, the deflate stream is closed and
                            // dropped.
                            if (!TryAddZerosToPage(deflateStream, pageBuffer, 0, pageBuffer.Length)) {
                                pageBuffer = null;
                                deflateStream.Close();
                                deflateStream.Dispose();
                                deflateStream = null;
                            }
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    position = 0;
                    if (pageBuffer != null) {
                        // For compressed input the database header is first seen here, in the
                        // first decoded page; a dbLength of 0 means it hasn't been analysed yet.
                        if (dbLength == 0)
                            AnalyzeHeader(pageBuffer);
                        dbPosition += pageBuffer.Length;
                        OnDataProcessed();
                    }
                }
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Compress mode takes a plain database and writes its compressed form to the inner stream;
        /// Decompress mode takes compressed data, or a plain database passed through unchanged, and
        /// writes the database. Partial pages and partial blocks are kept between calls.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!read.HasValue)
            {
                read = false;
                if (mode == CompressionMode.Compress)
                {
                    // Compressing starts by gathering the 100-byte header in pageBuffer. Its
                    // length of 100 also tells later calls that the header hasn't been processed,
                    // since a real page is at least 512 bytes.
                    algorithm ??= DefaultAlgorithm;
                    pageBuffer = new byte[SqLiteHeaderSize];
                    position = 0;
                }
                else
                {
                    // Decompressing first gathers the encoded header in memoryStream; pageBuffer
                    // stays null until that header has been parsed.
                    memoryStream = new MemoryStream();
                }
           }
            else
            {
                if (read.Value)
                    throw new NotSupportedException();
            }
            if (mode == CompressionMode.Compress)
            {
                if (position == int.MinValue)
                    throw new ObjectDisposedException(GetType().Name);
                if (pageBuffer.Length == SqLiteHeaderSize)
                {
                    var nowCount = Math.Min(pageBuffer.Length - position, count);
                    Buffer.BlockCopy(buffer, offset, pageBuffer, position, nowCount);
                    offset += nowCount;
                    count  -= nowCount;
                    position += nowCount;
                    if (position != pageBuffer.Length)
                        return;
                    // we have enough data to analyze the header
                    for (var i = 0; i <  SqLiteMagic.Length; i++)
                    {
                        if (pageBuffer[i] != SqLiteMagic[i])
                            throw new InvalidDataException(Properties.Resources.DataNotSqliteDatabase);
                    }
                    var pageSize = ((pageBuffer[16] + (pageBuffer[17] << 8)) << 8);
                    if (pageSize < 512 || pageSize > 65536)
                        throw new InvalidDataException(Properties.Resources.DataNotSqliteDatabase);

                    // A page size outside 512–65536 is reported with the same not-a-database
                    // message as a bad signature.
                    AnalyzeHeader(pageBuffer);

                    var newBuffer = new byte[pageSize];
                    // If this call alone supplied the whole header plus at least a full page, the
                    // header copy is dropped and offset and count are wound back so the first page
                    // is encoded straight from the caller's buffer. For example, with page size
                    // 4096, a first Write of 10000 bytes rewinds to offset 0 and count 10000,
                    // encodes two pages directly and keeps the last 1808 bytes in pageBuffer.
                    // Otherwise the header is copied into the new page buffer and position stays
                    // after it.
                    if ((nowCount == pageBuffer.Length) && ((nowCount + count) >= pageSize))
                    {
                        count  += nowCount;
                        offset -= nowCount;
                        position = 0;
                    }
                    else
                    {
                        Buffer.BlockCopy(pageBuffer, 0, newBuffer, 0, pageBuffer.Length);
                    }
                    pageBuffer = newBuffer;

                    // The compressed prefix is written as soon as the header has been checked,
                    // before any page.
                    stream.Write(CompressedSqLiteMagic, 0, CompressedSqLiteMagic.Length);
                    WriteVariableLengtInteger(stream, (byte)algorithm.Value);
                    WriteVariableLengtInteger(stream,       pageSize);

                    switch (algorithm.Value)
                    {
                        case CompressionAlgorithm.RemoveZeros:
                            break;
                        case CompressionAlgorithm.NotCompressed:
                            // NotCompressed output needs no page alignment, so the bytes already
                            // buffered are written at once and position returns to 0; after that,
                            // later data passes straight through.
                            if (position != 0)
                            {
                                stream.Write(pageBuffer, 0, position);
                                dbPosition = position;
                                position = 0;
                                OnDataProcessed();
                            }
                            break;
                        case CompressionAlgorithm.RemoveZerosAndDeflate:
                            // Created after the prefix was written directly to the inner stream,
                            // so only the page blocks go through deflate.
                            deflateStream = new BidirectionalDeflateStream(stream, CompressionMode.Compress, true);
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
                // When no partial page is pending, whole pages are encoded directly from the
                // caller's buffer. Leftover bytes are copied into pageBuffer, and a page completed
                // that way is encoded and position reset. A call that ends mid-page returns with
                // the partial page kept for the next Write.
                for (; ; )
                {
                    if (count == 0)
                        return;
                    if (position == 0)
                    {
                        switch (algorithm.Value)
                        {
                            // With nothing pending, NotCompressed passes all remaining bytes
                            // through in one write.
                            case CompressionAlgorithm.NotCompressed:
                                stream.Write(buffer, offset, count);
                                dbPosition += count; 
                                OnDataProcessed();
                                return;
                            case CompressionAlgorithm.RemoveZeros:
                                // The count check returns before offset is advanced past the last
                                // whole page.
                                while (count >= pageBuffer.Length)
                                {
                                    RemoveZerosFromPage(buffer, offset, pageBuffer.Length, stream);
                                    dbPosition += pageBuffer.Length;
                                    OnDataProcessed();
                                    count -= pageBuffer.Length;
                                    if (count == 0)
                                        return;
                                    offset += pageBuffer.Length;
                                }
                                break;
                            case CompressionAlgorithm.RemoveZerosAndDeflate:
                                while (count >= pageBuffer.Length)
                                {
                                    RemoveZerosFromPage(buffer, offset, pageBuffer.Length, deflateStream);
                                    dbPosition += pageBuffer.Length;
                                    OnDataProcessed();
                                    count -= pageBuffer.Length;
                                    if (count == 0)
                                        return;
                                    offset += pageBuffer.Length;
                                }
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                    }
                    // Leftover bytes fill pageBuffer; if the page isn't full yet, the call returns
                    // and the rest comes with the next Write.
                    var nowCount = Math.Min(pageBuffer.Length - position, count);
                    Buffer.BlockCopy(buffer, offset, pageBuffer, position, nowCount);
                    offset += nowCount;
                    count  -= nowCount;
                    position += nowCount;
                    if (position != pageBuffer.Length)
                        return;
                    switch (algorithm.Value)
                    {
                        case CompressionAlgorithm.NotCompressed:
                            stream.Write(pageBuffer, 0, position);
                            dbPosition += position;
                            OnDataProcessed();
                            break;
                        case CompressionAlgorithm.RemoveZeros:
                            RemoveZerosFromPage(pageBuffer, 0, position, stream);
                            dbPosition += pageBuffer.Length;
                            OnDataProcessed();
                            break;
                        case CompressionAlgorithm.RemoveZerosAndDeflate:
                            RemoveZerosFromPage(pageBuffer, 0, position, deflateStream);
                            dbPosition += pageBuffer.Length;
                            OnDataProcessed();
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    position = 0;
                }
            }
            else
            {
                // memoryStream is null here only after Close.
                if (memoryStream == null)
                    throw new ObjectDisposedException(GetType().Name);
                if (pageBuffer == null)
                {
                    // 22 bytes cover the longest header: 4 signature bytes plus two
                    // variable-length integers of at most 9 bytes each. A plain database's 16-byte
                    // signature and two page-size bytes also fit. Until 22 bytes have arrived,
                    // nothing is parsed or written.
                    var nowCount = Math.Min(count, NeededHeaderSize - (int)memoryStream.Length);
                    memoryStream.Write(buffer, offset, nowCount);
                    offset += nowCount;
                    count  -= nowCount;
                    if (memoryStream.Length < NeededHeaderSize)
                        return;
                    // As in Read, magic becomes true when the buffered bytes don't start with
                    // CompressedSqLiteMagic.
                    var magic = false;
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    for (var i = 0; i < CompressedSqLiteMagic.Length; i++)
                    {
                        if (memoryStream.ReadByte() != CompressedSqLiteMagic[i])
                        {
                            magic = true;
                            break;
                        }
                    }
                    int pageSize;
                    if (magic)
                    {
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        for (var i = 0; i < SqLiteMagic.Length; i++)
                        {
                            if (memoryStream.ReadByte() != SqLiteMagic[i])
                                throw new InvalidDataException(Properties.Resources.DataNotCompressedSqliteDatabase);
                        }
                        var pageSizeLsb = memoryStream.ReadByte();
                        if (pageSizeLsb == -1)
                            throw new InvalidDataException(Properties.Resources.DataNotCompressedSqliteDatabase);
                        var pageSizeMsb = memoryStream.ReadByte();
                        if (pageSizeMsb == -1)
                            throw new InvalidDataException(Properties.Resources.DataNotCompressedSqliteDatabase);
                        pageSize = ((pageSizeLsb + (pageSizeMsb << 8)) << 8);
                        if (pageSize < 512 || pageSize > 65536)
                            throw new InvalidDataException(string.Format(Properties.Resources.InvalidPageSize, pageSize));
                        algorithm = CompressionAlgorithm.NotCompressed;
                        // Rewound to 0 so all 22 buffered bytes are passed through below as
                        // database data.
                        memoryStream.Seek(0, SeekOrigin.Begin);
                    }
                    else
                    {
                        // On this branch the read position is left just after the parsed header,
                        // so the bytes from there on are the first data bytes.
                        var value = ReadVariableLengtInteger(memoryStream);
                        if ((value < 0) || (value > 255))
                            throw new InvalidDataException(string.Format(Properties.Resources.UnknownAlgorithm, value));
                        algorithm = (CompressionAlgorithm)value;
                        if (!Enum.IsDefined(typeof(CompressionAlgorithm), algorithm))
                            throw new InvalidDataException(string.Format(Properties.Resources.UnknownAlgorithm, algorithm));

                        var ps = ReadVariableLengtInteger(memoryStream);
                        if ((ps < 512) || (ps > 65536))
                            throw new InvalidDataException(string.Format(Properties.Resources.InvalidPageSize, ps));
                        pageSize = (int)ps;
                    }
                    switch (algorithm.Value)
                    {
                        case CompressionAlgorithm.NotCompressed:
                            // NotCompressed output is a straight copy. pageBuffer only collects
                            // the first 100 bytes so AnalyzeHeader can run, and dbLength -1
                            // reports an unknown size until then.
                            pageBuffer = new byte[SqLiteHeaderSize];
                            dbLength   = -1;
                            var remaining = (int)(memoryStream.Length - memoryStream.Position);
                            if (remaining != 0)
                            {
                                position = Math.Min(pageBuffer.Length, remaining);
                                ReadBytes(memoryStream, pageBuffer, 0, position); 
                                stream.Write(pageBuffer, 0, position);
                                dbPosition += position;
                                remaining -= position;
                                if (remaining != 0)
                                {
                                    var moreData = new byte[remaining];
                                    ReadBytes(memoryStream, moreData, 0, remaining);
                                    stream.Write(moreData, 0, remaining);
                                    dbPosition += remaining;
                                }
                                if (position == pageBuffer.Length)
                                {
                                    AnalyzeHeader(pageBuffer);

                                    // An empty pageBuffer marks the header as analysed, so later
                                    // calls skip the copy below.
                                    pageBuffer = new byte[0];
                                    position = 0;
                                }
                                OnDataProcessed();
                            }
                            // Emptied because everything in it has now been passed through.
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            memoryStream.SetLength(0);
                            break;
                        case CompressionAlgorithm.RemoveZeros:
                            // The encoded bytes stay in memoryStream. position marks where page
                            // data begins, just after the header, and the stream is moved to its
                            // end so later writes append.
                            pageBuffer = new byte[pageSize];
                            position = (int)memoryStream.Position;
                            memoryStream.Seek(0, SeekOrigin.End);
                            break;
                        case CompressionAlgorithm.RemoveZerosAndDeflate:
                            // The bytes after the header are deflated, so a fresh memoryStream
                            // becomes deflateStream's target and the loop below decodes blocks
                            // from it. The undecoded bytes left in the old buffer are fed to
                            // deflateStream first.
                            pageBuffer = new byte[pageSize];
                            var oldStream = memoryStream;
                            memoryStream = new MemoryStream();
                            position = 0;
                            deflateStream = new BidirectionalDeflateStream(memoryStream, CompressionMode.Decompress, true);
                            var oldRemaining = (int)(oldStream.Length - oldStream.Position);
                            if (oldRemaining != 0)
                            {
                                var oldData = new byte[oldRemaining];
                                ReadBytes(oldStream, oldData, 0, oldRemaining);
                                deflateStream.Write(oldData, 0, oldRemaining);
                            }
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
                switch (algorithm.Value)
                {
                    case CompressionAlgorithm.NotCompressed:
                        // Until the header is complete, bytes are also copied into pageBuffer for
                        // AnalyzeHeader. offset isn't advanced, because all count bytes are then
                        // written through.
                        if (pageBuffer.Length != 0)
                        {
                            var nowCount = Math.Min(count, pageBuffer.Length - position);
                            Buffer.BlockCopy(buffer, offset, pageBuffer, position, nowCount);
                            position += nowCount;
                            if (position == pageBuffer.Length)
                            {
                                AnalyzeHeader(pageBuffer);
                                pageBuffer = new byte[0];
                                position = 0;
                            }
                        }
                        stream.Write(buffer, offset, count);
                        dbPosition += count;
                        OnDataProcessed();
                        break;
                    case CompressionAlgorithm.RemoveZeros:
                    case CompressionAlgorithm.RemoveZerosAndDeflate:
                        // memoryStream holds encoded blocks from position onward, with its write
                        // position at the end. Bytes are added until at least page length + 1 are
                        // buffered, the size of a page stored as block type 0 (one type byte plus
                        // the raw page). Whole pages are then decoded from position and written
                        // out.
                        var deflate = algorithm.Value == CompressionAlgorithm.RemoveZerosAndDeflate;
                        for ( ; ; )
                        {
                            if (count == 0)
                                return;
                            var remaining = (int)(memoryStream.Length - position);
                            while (remaining < (pageBuffer.Length + 1))
                            {
                                int nowCount;
                                if (deflate)
                                {
                                    // With deflate, the decoded size of a write isn't known
                                    // beforehand, so input goes in quarter-page chunks and
                                    // remaining is rechecked after each; a 4096-byte page feeds at
                                    // most 1024 bytes at a time.
                                    nowCount = Math.Min(pageBuffer.Length >> 2, count);
                                    deflateStream.Write(buffer, offset, nowCount);
                                } 
                                else
                                {
                                    // Without deflate, exactly the shortfall is copied; for
                                    // example, page 4096 with 1000 bytes buffered takes 3097 more.
                                    var needed = pageBuffer.Length + 1 - remaining;
                                    nowCount = Math.Min(needed, count);
                                    memoryStream.Write(buffer, offset, nowCount);
                                }
                                offset += nowCount;
                                count -= nowCount;
                                remaining = (int)(memoryStream.Length - position);
                                if (count == 0)
                                    break;
                            }  
                            if (remaining >= (pageBuffer.Length + 1))
                            {
                                memoryStream.Seek(position, SeekOrigin.Begin);
                                do
                                {
                                    // The return value can be ignored here because at least page
                                    // length + 1 bytes are buffered, so a block type byte is
                                    // always present.
                                    TryAddZerosToPage(memoryStream, pageBuffer, 0, pageBuffer.Length);
                                    // A dbLength of 0 means no header has been seen yet, so the
                                    // first decoded page supplies it.
                                    if (dbLength == 0)
                                        AnalyzeHeader(pageBuffer);
                                    stream.Write(pageBuffer, 0, pageBuffer.Length);
                                    dbPosition += pageBuffer.Length;
                                    OnDataProcessed();
                                    remaining = (int)(memoryStream.Length - memoryStream.Position);
                                } 
                                while (remaining >= (pageBuffer.Length + 1));
                                // position records where undecoded bytes start, and the stream
                                // returns to its end for appending.
                                position = (int)memoryStream.Position;
                                memoryStream.Seek(0, SeekOrigin.End);
                            }
                            // Once memoryStream exceeds 31 pages (126976 bytes for 4096-byte
                            // pages), the undecoded tail is moved to the front and position reset,
                            // which bounds how large the buffer grows.
                            if (memoryStream.Length > 31 * pageBuffer.Length)
                            {
                                remaining = (int)(memoryStream.Length - position);
                                if (remaining > 0)
                                {
                                    memoryStream.Seek(position, SeekOrigin.Begin);
                                    var rest = new byte[remaining];
                                    memoryStream.Read(rest, 0, remaining);
                                    memoryStream.Seek(0, SeekOrigin.Begin);
                                    memoryStream.SetLength(0);
                                    memoryStream.Write(rest, 0, remaining);
                                    position = 0;
                                }
                            }
                        }
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public override bool CanTimeout => stream.CanTimeout;

        /// <summary>
        /// In the decompress-write path, Close decodes every block still buffered in memoryStream
        /// and throws InvalidDataException if the data ends inside a block. It then releases the
        /// helper streams and marks the object closed.
        /// </summary>
        public override void Close()
        {
            if (read.HasValue && !read.Value && (mode == CompressionMode.Decompress))
            {
                // deflateStream is flushed before memoryStream is inspected, so the decoding below
                // sees whatever the flush adds.
                if (deflateStream != null)
                    deflateStream.Flush();
                if ((memoryStream != null) && (pageBuffer != null))
                {
                    var remaining = (int)(memoryStream.Length - position);
                    if (remaining > 0)
                    {
                        memoryStream.Seek(position, SeekOrigin.Begin);
                        do
                        {
                            // Unlike Write, which keeps at least page length + 1 bytes back, this
                            // loop decodes down to the last buffered byte; a block cut short
                            // throws.
                            if (!TryAddZerosToPage(memoryStream, pageBuffer, 0, pageBuffer.Length))
                                throw new InvalidDataException(Properties.Resources.UnexpectedEndOfStream);
                            stream.Write(pageBuffer, 0, pageBuffer.Length);
                            dbPosition += pageBuffer.Length;
                            OnDataProcessed();
                            remaining = (int)(memoryStream.Length - memoryStream.Position);
                        }
                        while (remaining > 0);
                    }
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    memoryStream.SetLength(0);
                    position = 0;
                }
            }
            // Each helper is nulled after release, so a second Close skips it.
            if (deflateStream != null)
            {
                deflateStream.Close();
                deflateStream.Dispose();
                deflateStream = null;
            }
            if (memoryStream != null)
            {
                memoryStream.Close();
                memoryStream.Dispose();
                memoryStream = null;
            }
            pageBuffer = null;
            // Read and Write check for this marker; Read in Compress mode checks for a null
            // memoryStream instead.
            position = int.MinValue;
            if (!leaveOpen)
            {
                stream.Close();
                stream.Dispose();
                // Set to true after closing the inner stream so a repeated Close doesn't close it
                // again.
                leaveOpen = true;
            }
        }

        /// <summary>
        /// Reads the big-endian header fields at 24–27 and 92–95. As the SQLite format specifies,
        /// the page count at 28–31 is trusted only when those two match, and dbLength then becomes
        /// page count times page size; for example, 25 pages of 4096 bytes give 102400. Otherwise
        /// dbLength is -1. The uint-by-int product is computed as long.
        /// </summary>
        private void AnalyzeHeader(byte[] header) {
            var pageSize = ((header[16] + (header[17] << 8)) << 8);
            var fileChangeCounter = (((uint)header[24] << 24) + ((uint)header[25] << 16) + ((uint)header[26] << 8) + header[27]);
            var versionValidFor = (((uint)header[92] << 24) + ((uint)header[93] << 16) + ((uint)header[94] << 8) + header[95]);
            if (fileChangeCounter == versionValidFor) {
                var databaseSize = (uint)((header[28] << 24) + (header[29] << 16) + (header[30] << 8) + header[31]);
                dbLength = databaseSize * pageSize;
            } else
                dbLength = -1;
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed on another
        /// thread between the check and the call can't cause a NullReferenceException.
        /// </summary>
        private void OnDataProcessed() {
            var local = DataProcessed;
            if (local != null)
                local(dbPosition, dbLength);
        }

        /// <summary>
        /// 4 + 9 + 9: the signature plus two variable-length integers at their longest.
        /// </summary>
        private const int NeededHeaderSize = 22;
        /// <summary>
        /// Length of the fixed SQLite database header; AnalyzeHeader reads up to offset 95.
        /// </summary>
        private const int SqLiteHeaderSize = 100;
        private const int MaxOverheadPerZeroRemovedBlock = 1;

        /// <summary>
        /// Encodes one page as a tree of blocks. Zero runs of at least 32 bytes are dropped and
        /// described by a type byte and lengths; a page with no such run becomes type 0 followed by
        /// the raw bytes, one byte longer than the page.
        /// </summary>
        private static void RemoveZerosFromPage(byte[] data, int offset, int length, Stream output)
        {
            var gaps = FindZeroBlocks(data, offset, length);
            if (gaps == null)
                RecursiveRemoveZerosFromPage(data, offset, length, null, 0, -1, output);
            else
                RecursiveRemoveZerosFromPage(data, offset, length, gaps, 0, gaps.Count - 1, output);
        }

        /// <summary>
        /// Returns (start, length) pairs for zero runs of 32 bytes or more, in ascending order,
        /// with start as an absolute index into data; returns null when there are none. Shorter
        /// runs stay in the data. For a 4096-byte page that is zero from offset 100 on, the result
        /// is the single pair (100, 3996).
        /// </summary>
        private static List<KeyValuePair<int, int>> FindZeroBlocks(byte[] data, int offset, int length)
        {
            List<KeyValuePair<int, int>> ret = null;
            var p = offset;
            var pe = offset + length;
            while (p < pe)
            {
                var v = data[p++];
                if (v == 0)
                {
                    var start = p - 1;
                    while ((p < pe) && (data[p] == 0))
                        ++p;
                    var len = p - start;
                    if (len >= 8 * 4)
                    {
                        if (ret == null)
                            ret = new List<KeyValuePair<int, int>>();
                        ret.Add(new KeyValuePair<int, int>(start, len));
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes the block for data[offset, offset+length) using gaps startGapIndex..endGapIndex,
        /// all of which lie inside that range. Type 0 is the raw range; types 1–2 cover a range
        /// whose only gap runs to its end; types 3–6 cover one inner gap, with prefix and suffix
        /// lengths in 1 or 2 bytes (3: 1,1; 4: 1,2; 5: 2,1; 6: 2,2); type 7 splits several gaps
        /// into two sub-blocks. Every type byte is below 128, so it reads back as a one-byte
        /// variable-length integer.
        /// </summary>
        private static void RecursiveRemoveZerosFromPage(byte[] data, int offset, int length, List<KeyValuePair<int, int>> gaps, int startGapIndex, int endGapIndex, Stream output)
        {
            if (startGapIndex > endGapIndex)
            {
                output.WriteByte(0);
                output.Write(data, offset, length);
                return;
            }
            if (startGapIndex == endGapIndex)
            {
                var gap = gaps[startGapIndex];
                // For example, a 4096-byte page that is zero from offset 100 on becomes type 1, a
                // length byte of 100, then the 100 kept bytes: 102 bytes in all.
                if (gap.Key + gap.Value == offset + length)
                {
                    var length2 = length - gap.Value;
                    if (length2 < 256)
                    {
                        output.WriteByte(1);
                        WriteFixedLengthInteger(output, length2, 1);
                    }
                    else
                    {
                        output.WriteByte(2);
                        WriteFixedLengthInteger(output, length2, 2);
                    }
                    output.Write(data, offset, length2);
                    return;
                }
                else
                {
                    var prefix = gap.Key - offset;
                    var suffix = length - prefix - gap.Value;
                    // Two-byte fields always suffice: a gap is at least 32 bytes and a page at
                    // most 65536, so the prefix and suffix each stay below 65536.
                    if (prefix < 256)
                    {
                        if (suffix < 256)
                        {
                            output.WriteByte(3);
                            WriteFixedLengthInteger(output, prefix, 1);
                            WriteFixedLengthInteger(output, suffix, 1);
                        }
                        else
                        {
                            output.WriteByte(4);
                            WriteFixedLengthInteger(output, prefix, 1);
                            WriteFixedLengthInteger(output, suffix, 2);
                        }
                    }
                    else
                    {
                        if (suffix < 256)
                        {
                            output.WriteByte(5);
                            WriteFixedLengthInteger(output, prefix, 2);
                            WriteFixedLengthInteger(output, suffix, 1);
                        }
                        else
                        {
                            output.WriteByte(6);
                            WriteFixedLengthInteger(output, prefix, 2);
                            WriteFixedLengthInteger(output, suffix, 2);
                        }
                    }
                    output.Write(data, offset, prefix);
                    output.Write(data, gap.Key + gap.Value, suffix);
                    return;
                }
            }
            else
            {
                // Splits after the middle gap. The first part ends where that gap's zeros end, so
                // it holds gaps startGapIndex..mid with the last one at its very end, and the
                // second part holds the rest. The first part's length is written as a
                // variable-length integer so the decoder can split at the same point. For example,
                // gaps 0..4 split at mid 2 into 0..2 and 3..4.
                var mid = (startGapIndex + endGapIndex) >> 1;
                var gap = gaps[mid];
                var lastZero = gap.Key + gap.Value;
                output.WriteByte(7);
                WriteVariableLengtInteger(output, lastZero - offset);
                RecursiveRemoveZerosFromPage(data, offset, lastZero - offset, gaps, startGapIndex, mid, output);
                RecursiveRemoveZerosFromPage(data, lastZero, offset + length - lastZero, gaps, mid + 1, endGapIndex, output);
            }
        }

        /// <summary>
        /// Decodes one block written by RecursiveRemoveZerosFromPage into data[offset,
        /// offset+length), where length must equal the length used when encoding. Returns false
        /// only when the input ends before the block's type byte, which callers treat as end of
        /// data. Input ending inside a block, lengths that don't fit, or an unknown type throw
        /// InvalidDataException.
        /// </summary>
        private static bool TryAddZerosToPage(Stream input, byte[] data, int offset, int length)
        {
            if (!TryReadVariableLengtInteger(input, out var method))
                return false;
            switch (method)
            {
                case 0:
                    ReadBytes(input, data, offset, length);
                    break;
                case 1:
                case 2:
                    // Types 1 and 2 store the kept-prefix length in as many bytes as the type
                    // number. The rest of the range is cleared because pageBuffer is reused from
                    // page to page.
                    var numberOfNonZeroBytes = (int)ReadFixedLengthInteger(input, (int)method);
                    if (numberOfNonZeroBytes > length)
                        throw new InvalidDataException(string.Format(Properties.Resources.IndicatedNumberOfZeroBytesTooLarge, numberOfNonZeroBytes));
                    if (numberOfNonZeroBytes < 0)
                        throw new InvalidDataException(string.Format(Properties.Resources.BadArgumentForBlockType, 1));
                    ReadBytes(input, data, offset, numberOfNonZeroBytes);
                    Array.Clear(data, offset + numberOfNonZeroBytes, length - numberOfNonZeroBytes);
                    break;
                case 3:
                case 4:
                case 5:
                case 6:
                    // Types 3 and 4 give the prefix length in one byte, 5 and 6 in two; types 3
                    // and 5 give the suffix length in one byte, 4 and 6 in two. The zeros between
                    // are restored with Array.Clear.
                    var offsetAfterZeros = (int)ReadFixedLengthInteger(input, ((method == 3) || (method == 4)) ? 1 : 2);
                    var numberOfNonZeroBytesAtEnd = (int)ReadFixedLengthInteger(input, ((method == 3) || (method == 5)) ? 1 : 2);
                    if ((offsetAfterZeros + numberOfNonZeroBytesAtEnd) > length)
                        throw new InvalidDataException(Properties.Resources.IndicatedNumberOfZeroBytesTooLarge);
                    if ((offsetAfterZeros < 0) || (numberOfNonZeroBytesAtEnd < 0))
                        throw new InvalidDataException(string.Format(Properties.Resources.BadArgumentForBlockType, 1));
                    ReadBytes(input, data, offset, offsetAfterZeros);
                    Array.Clear(data, offset + offsetAfterZeros, length - offsetAfterZeros - numberOfNonZeroBytesAtEnd);
                    ReadBytes(input, data, offset + length - numberOfNonZeroBytesAtEnd, numberOfNonZeroBytesAtEnd);
                    break;
                case 7:
                    // Both sub-blocks are decoded recursively; a missing sub-block is an error
                    // here rather than end of data.
                    var prefix = (int)ReadVariableLengtInteger(input);
                    if (prefix > length)
                        throw new InvalidDataException(Properties.Resources.IndicatedNumberOfZeroBytesTooLarge);
                    if (prefix < 0)
                        throw new InvalidDataException(string.Format(Properties.Resources.BadArgumentForBlockType, 1));
                    if (!TryAddZerosToPage(input, data, offset, prefix) || !TryAddZerosToPage(input, data, offset + prefix, length - prefix))
                        throw new InvalidDataException(Properties.Resources.UnexpectedEndOfStream);
                    break;
                default:
                    throw new InvalidDataException(string.Format(Properties.Resources.UnknownBlockType, method));
            }
            return true;
        }

        /// <summary>
        /// Same as TryReadVariableLengtInteger, but a stream already at its end is an error.
        /// </summary>
        private static long ReadVariableLengtInteger(Stream stream)
        {
            if (!TryReadVariableLengtInteger(stream, out var value))
                throw new InvalidDataException(Properties.Resources.UnexpectedEndOfStream);
            return value;
        }

        /// <summary>
        /// Big-endian groups of 7 bits, with the high bit set on every byte except the last. After
        /// 8 continuation bytes, a ninth byte adds a full 8 bits, covering 64 bits. For example, A0
        /// 00 decodes as 0x20 &lt;&lt; 7 = 4096. Returns false only when the stream ends before the
        /// first byte; ending later throws.
        /// </summary>
        private static bool TryReadVariableLengtInteger(Stream stream, out long value)
        {
            ulong v = 0;
            for (var i = 0; i < 8; i++) 
            {
                v <<= 7;
                var b = stream.ReadByte();
                if (b == -1)
                {
                    if (i == 0)
                    {
                        value = 0;
                        return false;
                    }
                    throw new InvalidDataException(Properties.Resources.UnexpectedEndOfStream);
                }
                var m = (byte)b;
                v |= (byte)(m & 0x7F);
                if ((m & 0x80) == 0)
                {
                    value = (long)v;
                    return true;
                }
            }
            v <<= 8;
            var b2 = stream.ReadByte();
            if (b2 == -1)
                throw new InvalidDataException(Properties.Resources.UnexpectedEndOfStream);
            v |= (byte)b2;
            value = (long)v;
            return true;
        }

        /// <summary>
        /// Writes the shortest form for values below 2^56 (up to 8 bytes of 7 bits each) and the
        /// 9-byte form otherwise; a negative value cast to ulong always takes 9 bytes. For example,
        /// 65536 is written as 84 80 00 and 1 as 01.
        /// </summary>
        private static void WriteVariableLengtInteger(Stream stream, long value)
        {
            var v = (ulong)value;
            if ((v & 0xFF00000000000000) != 0)
            {
                var data2 = new byte[9];
                data2[8] = (byte)v;
                for (var i = 7; i >= 0; i--)
                {
                    v >>= 7;
                    data2[i] = (byte)((byte)v | 0x80);
                }
                stream.Write(data2, 0, 9);
            }
            else
            {
                var data2 = new byte[8];
                // Only the last byte lacks the continuation bit. data2 is filled from its end
                // backwards, and the write starts at the first filled index.
                data2[7] = (byte)((byte)v & 0x7F);
                v >>= 7;
                var i = 7;
                while (v != 0)
                {
                    data2[--i] = (byte)((byte)v | 0x80);
                    v >>= 7;
                }
                stream.Write(data2, i, 8 - i);
            }
        }

        /// <summary>
        /// Big-endian over numberOfBytes bytes; callers here use 1 or 2, so the result is never
        /// negative.
        /// </summary>
        private static long ReadFixedLengthInteger(Stream stream, int numberOfBytes)
        {
            var data = new byte[numberOfBytes];
            ReadBytes(stream, data, 0, numberOfBytes);
            ulong ret = 0;
            var index = 0;
            for ( ; ; )
            {
                ret |= data[index];
                if (++index == numberOfBytes)
                    break;
                ret <<= 8;
            }
            return (long)ret;
        }

        /// <summary>
        /// Big-endian counterpart of ReadFixedLengthInteger. Bits above numberOfBytes*8 are
        /// dropped, so callers choose the width from the value: under 256 takes one byte.
        /// </summary>
        private static void WriteFixedLengthInteger(Stream stream, long value, int numberOfBytes)
        {
            var v = (ulong)value;
            var data = new byte[numberOfBytes];
            for (var i = numberOfBytes - 1; i >= 0; i--)
            {
                data[i] = (byte)(v & 0xFF);
                v >>= 8;
            }
            stream.Write(data, 0, numberOfBytes);
        }

        /// <summary>
        /// Throws InvalidDataException if the stream ends before count bytes have been read.
        /// </summary>
        private static void ReadBytes(Stream stream, byte[] buffer, int offset, int count)
        {
            if (!TryReadBytes(stream, buffer, offset, count))
                throw new InvalidDataException(Properties.Resources.UnexpectedEndOfStream);
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked. Returns false when the
        /// stream ends first, even if part of buffer was already filled, and returns true at once
        /// for a count of 0.
        /// </summary>
        private static bool TryReadBytes(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count != 0)
            {
                var actuallyRead = stream.Read(buffer, offset, count);
                if (actuallyRead <= 0)
                {
                    if (actuallyRead == 0)
                        return false;
                    throw new InvalidDataException(Properties.Resources.UnexpectedEndOfStream);
                }
                offset += actuallyRead;
                count  -= actuallyRead;
            }
            return true;
        }
    }
}
