/*
 * Tests SQLite database compression in Autodesk.IDM.Embedded. Database() builds a small
 * valid-looking database, and Storage keeps entries in memory, passing data in 100-byte pieces.
 * Round trips run for every algorithm, both through the storage extension methods with progress
 * reporting and through SqLiteCompressStream directly. Further tests check rejection of bad
 * headers, splitting of the compressed stream into 127-byte chunks, numbering of new keys, and the
 * session temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Autodesk.IDM.Embedded;
using Autodesk.IDM.Embedded.Schema;
using Xunit;
using Algorithm = Autodesk.IDM.Embedded.SqLiteCompressStream.CompressionAlgorithm;

namespace Autodesk.IDM.Embedded.Tests
{
    public class EmbeddedTests
    {
        /// <summary>A three-page SQLite file (page size 1024): header, data with runs of zeros between.</summary>
        private static byte[] Database()
        {
            // Three pages of 1024 zero bytes. Only the listed ranges get data, so the zero runs
            // between them can be removed.
            var db = new byte[3 * 1024];
            var random = new Random(5);
            // Next(1, 256) gives 1..255, so no data byte is zero. Seed 5 makes the content
            // repeatable. The range (900, 124) ends exactly at the page boundary 1024, and (3000,
            // 72) ends at the end of the file.
            foreach (var (start, length) in new[] { (100, 40), (300, 10), (900, 124), (1024, 600), (2048 + 200, 100), (3000, 72) })
                for (var i = start; i < start + length; i++)
                    db[i] = (byte)random.Next(1, 256);
            // Written after the random fill. The first data range starts at 100, so the header
            // string is not overwritten.
            System.Text.Encoding.ASCII.GetBytes("SQLite format 3\0").CopyTo(db, 0);
            db[16] = 4; // page size 0x0400
            db[27] = db[95] = 1; // change counter = version-valid-for, so the header's page count is used
            // The in-header page count sits big-endian in bytes 28 to 31, so this sets it to 3.
            db[31] = 3;
            return db;
        }

        /// <summary>
        /// In-memory reader and writer that moves data in 100-byte pieces, so callers must cope
        /// with partial reads and writes. Members the tests do not use throw NotSupportedException.
        /// </summary>
        private sealed class Storage : IEmbeddedFileReader, IEmbeddedFileWriter
        {
            public readonly Dictionary<string, byte[]> Entries = new Dictionary<string, byte[]>();

            public void Write(string key, Stream stream)
            {
                var target = new MemoryStream();
                stream.CopyTo(target, 100);
                Entries[key] = target.ToArray();
            }

            /// <summary>
            /// A missing key returns KeyNotFound without writing anything to the target stream.
            /// </summary>
            public ReadStatus Read(string key, Stream stream)
            {
                if (!Entries.TryGetValue(key, out var data))
                    return ReadStatus.KeyNotFound;
                for (var i = 0; i < data.Length; i += 100)
                    stream.Write(data, i, Math.Min(100, data.Length - i));
                return ReadStatus.Ok;
            }

            /// <summary>
            /// Returns the live key collection that GetNewKeyFor checks names against.
            /// </summary>
            public ICollection<string> ReadAllKeys() => Entries.Keys;
            public ReadStatus Read(string key, string filename) => throw new NotSupportedException();
            public EmbeddedDrawingFiles ReadEmbeddedSchema() => throw new NotSupportedException();
            public void Write(string key, string filename) => throw new NotSupportedException();
            public void Delete(string key) => throw new NotSupportedException();
            public void Drop() => throw new NotSupportedException();
            public void WriteEmbeddedSchema(EmbeddedDrawingFiles metadata) => throw new NotSupportedException();
            public void Dispose() { }
        }

        [Theory]
        [InlineData(Algorithm.NotCompressed)]
        [InlineData(Algorithm.RemoveZeros)]
        [InlineData(Algorithm.RemoveZerosAndDeflate)]
        public void ADatabaseIsStoredCompressedAndReadBackWhole(Algorithm algorithm)
        {
            byte[] db = Database();
            var storage = new Storage();
            var progress = new List<double>();

            // Progress from both writing and reading goes into the same list.
            storage.CompressAndWriteSqLiteDatabase(algorithm, "db", new MemoryStream(db), progress.Add);
            var read = new MemoryStream();
            Assert.Equal(ReadStatus.Ok, storage.ReadAndDecompressSqLiteDatabase("db", read, progress.Add));

            Assert.Equal(db, read.ToArray());
            // Every stored entry, even NotCompressed, begins with a four-byte marker followed by
            // the algorithm's enum value as one byte.
            Assert.Equal(new byte[] { 0x43, 0x53, 0x4C, 0x54, (byte)algorithm }, storage.Entries["db"].Take(5));
            // The non-zero data is 40+10+124+600+100+72 = 946 bytes plus the header, so removing
            // zeros must bring 3072 bytes below 1536.
            Assert.True(algorithm == Algorithm.NotCompressed || storage.Entries["db"].Length < db.Length / 2);
            // One third appears in the progress, consistent with progress counted over the three
            // pages.
            Assert.Contains(1 / 3.0, progress);
            // No progress callback is passed here, so the last progress value still comes from
            // reading "db", which must end at 1.0.
            Assert.Equal(ReadStatus.KeyNotFound, storage.ReadAndDecompressSqLiteDatabase("other", new MemoryStream()));
            Assert.Equal(1.0, progress.Last());
        }

        [Theory]
        [InlineData(Algorithm.NotCompressed)]
        [InlineData(Algorithm.RemoveZeros)]
        [InlineData(Algorithm.RemoveZerosAndDeflate)]
        public void CompressingByWritingAndDecompressingByReadingRoundTrip(Algorithm algorithm)
        {
            byte[] db = Database();
            var compressed = new MemoryStream();
            // Position is reset after the compress stream is disposed, which works only if the
            // true argument leaves the MemoryStream open. Writes of 70 bytes cut across 1024-byte
            // pages, so the stream must buffer partial pages and flush the rest on dispose.
            using (var compress = new SqLiteCompressStream(compressed, true, CompressionMode.Compress) { Algorithm = algorithm })
                for (var i = 0; i < db.Length; i += 70)
                    compress.Write(db, i, Math.Min(70, db.Length - i));

            compressed.Position = 0;
            var read = new MemoryStream();
            using (var decompress = new SqLiteCompressStream(compressed, false, CompressionMode.Decompress))
                decompress.CopyTo(read, 50);

            Assert.Equal(db, read.ToArray());
        }
        [Fact]
        public void APlainDatabasePassesThroughDecompression()
        {
            byte[] db = Database();
            var read = new MemoryStream();
            // Data without the compressed marker comes back byte for byte unchanged.
            new SqLiteCompressStream(new MemoryStream(db), false, CompressionMode.Decompress).CopyTo(read);

            Assert.Equal(db, read.ToArray());
        }

        [Theory]
        [InlineData(CompressionMode.Compress, new byte[] { 83, 81, 76, 105, 116, 101, 32, 50, 0, 0, 0, 0, 0, 0, 0, 0 }, "Data not sqlite database")]
        [InlineData(CompressionMode.Decompress, new byte[] { 83, 81 }, "Data not compressed sqlite database")]
        [InlineData(CompressionMode.Decompress, new byte[] { 67, 83, 76, 84, 9 }, "Unknown algorithm 9")]
        [InlineData(CompressionMode.Decompress, new byte[] { 67, 83, 76, 84, 1, 0x81, 0 }, "Invalid page size 128")]
        [InlineData(CompressionMode.Decompress, new byte[] { 67, 83, 76, 84, 1, 0x88, 0, 9 }, "Unknown block type 9")]
        [InlineData(CompressionMode.Decompress, new byte[] { 67, 83, 76, 84, 1, 0x88, 0, 2, 0x10, 0 }, "Indicated number of zero bytes too large: 4096")]
        [InlineData(CompressionMode.Decompress, new byte[] { 67, 83, 76, 84, 1, 0x88, 0, 0, 1, 2, 3 }, "Unexpected end of stream")]
        public void DataThatIsNoDatabaseIsRejected(CompressionMode mode, byte[] data, string message)
        {
            // Nothing is checked at construction; the first Read raises the error. Each data row
            // breaks the input at a later point, and the message names the first thing found
            // wrong.
            var stream = new SqLiteCompressStream(new MemoryStream(data), false, mode);

            Assert.Equal(message, Assert.Throws<InvalidDataException>(() => stream.Read(new byte[2048], 0, 2048)).Message);
        }

        [Fact]
        public void TheCompressedStreamIsCutInto127ByteChunks()
        {
            byte[] db = Database();
            // GetChunks on a compressing stream yields the compressed bytes. All chunks but the
            // last are 127 bytes long, and joined together they must decompress back to the
            // database.
            var chunks = new SqLiteCompressStream(new MemoryStream(db), false, CompressionMode.Compress).GetChunks().ToList();

            Assert.All(chunks.Take(chunks.Count - 1), chunk => Assert.Equal(127, chunk.Length));
            Assert.InRange(chunks.Last().Length, 1, 127);
            var read = new MemoryStream();
            new SqLiteCompressStream(new MemoryStream(chunks.SelectMany(c => c).ToArray()), false, CompressionMode.Decompress).CopyTo(read);
            Assert.Equal(db, read.ToArray());

            // An empty stream yields no chunk, and Current after a failed MoveNext throws.
            var end = new MemoryStream().GetChunks().GetEnumerator();
            Assert.False(end.MoveNext());
            Assert.Throws<InvalidOperationException>(() => end.Current);
            // The null check fails at the call itself, since the lambda never enumerates the
            // result.
            Assert.Throws<ArgumentNullException>(() => ((Stream)null).GetChunks());
        }

        [Fact]
        public void ANewKeyIsNumberedBeforeTheExtensionUntilUnused()
        {
            var storage = new Storage();
            // The three entries that already exist before the new names are chosen.
            storage.Entries["data.db"] = storage.Entries["data (2).db"] = storage.Entries["KEY"] = new byte[0];

            // "data.db" and "data (2).db" are taken, so the number 3 goes before the extension.
            Assert.Equal("data (3).db", storage.GetNewKeyFor("data.db"));
            // An empty name falls back to "KEY", which is taken, so it becomes "KEY (2)".
            Assert.Equal("KEY (2)", storage.GetNewKeyFor(""));
            Assert.Equal("new.db", storage.GetNewKeyFor("new.db"));
        }

        [Fact]
        public void TempFilesGoToASessionFolderThatIsDeletedOnce()
        {
            // The first name is free. Once a file with that name exists, the next call appends "1"
            // to the whole name, after the extension.
            string first = EmbeddedConstants.GetTempSqliteFileName("x.sqlite");
            File.WriteAllText(first, "");

            Assert.Equal(first + "1", EmbeddedConstants.GetTempSqliteFileName("x.sqlite"));
            // The file lies two folders below the temp path: the extraction subfolder, then a
            // session folder.
            Assert.Equal(Path.Combine(Path.GetTempPath(), EmbeddedConstants.ExtractionSubFolderName), Path.GetDirectoryName(Path.GetDirectoryName(first)));
            // The first delete reports true and removes the file. The second returns null, as
            // there is nothing left to delete.
            Assert.True(EmbeddedConstants.TryDeleteSessionTempPath());
            Assert.False(File.Exists(first));
            Assert.Null(EmbeddedConstants.TryDeleteSessionTempPath());
        }
    }
}
