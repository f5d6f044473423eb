using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace Autodesk.IDM.Embedded
{
    /// <summary>
    /// Some extension methods
    /// </summary>
    public static class Extensions
    {
        #region Methods

        /// <summary>
        /// Reads and decompresses a sqlLite database with the given key from the underlying structured storage and stores it to the given file name
        /// </summary>
        /// <param name="reader">The structured storage object</param>
        /// <param name="key">The key to look up</param>
        /// <param name="filename">Name and path of the sql-file that gets stored</param>
        /// <returns>Status of the operation</returns>
        /// <exception cref="System.ArgumentNullException">reader or filename</exception>
        public static ReadStatus ReadAndDecompressSqLiteDatabase( this IEmbeddedFileReader reader, string key, string filename )
        {
            return ReadAndDecompressSqLiteDatabase( reader, key, filename, null );
        }

        /// <summary>
        /// Reads and decompresses a sqlLite database with the given key from the underlying structured storage and stores it to the given file name
        /// </summary>
        /// <param name="reader">The structured storage object</param>
        /// <param name="key">The key to look up</param>
        /// <param name="filename">Name and path of the sql-file that gets stored</param>
        /// <param name="progress">An optional progress action object.</param>
        /// <returns>Status of the operation</returns>
        /// <exception cref="System.ArgumentNullException">reader or filename</exception>
        public static ReadStatus ReadAndDecompressSqLiteDatabase( this IEmbeddedFileReader reader, string key, string filename, Action<double> progress )
        {
            if( reader is null )
                throw new ArgumentNullException( nameof( reader ) );

            if( string.IsNullOrEmpty( filename ) )
                throw new ArgumentNullException( nameof( filename ) );

            // FileMode.Create truncates an existing file, and the file is created before the key
            // is looked up, so a failed read still leaves an empty or partial file.
            using( var fileWriter = new FileStream( filename, FileMode.Create, FileAccess.Write, FileShare.ReadWrite ) )
            {
                return ReadAndDecompressSqLiteDatabase( reader, key, fileWriter, progress );
            }
        }

        /// <summary>
        /// Reads and decompresses a sqlLite database with the given key from the underlying structured storage and stores it to the given stream
        /// </summary>
        /// <param name="reader">The structured storage object</param>
        /// <param name="key">The key to look up</param>
        /// <param name="stream">The target stream object</param>
        /// <returns>Status of the operation</returns>
        /// <exception cref="System.ArgumentNullException">reader or stream</exception>
        public static ReadStatus ReadAndDecompressSqLiteDatabase( this IEmbeddedFileReader reader, string key, Stream stream )
        {
            return ReadAndDecompressSqLiteDatabase( reader, key, stream, null );
        }

        /// <summary>
        /// Reads and decompresses a sqlLite database with the given key from the underlying structured storage and stores it to the given stream
        /// </summary>
        /// <param name="reader">The structured storage object</param>
        /// <param name="key">The key to look up</param>
        /// <param name="stream">The target stream object</param>
        /// <param name="progress">An optional progress action object.</param>
        /// <returns>Status of the operation</returns>
        /// <exception cref="System.ArgumentNullException">reader or stream</exception>
        public static ReadStatus ReadAndDecompressSqLiteDatabase( this IEmbeddedFileReader reader, string key, Stream stream, Action<double> progress )
        {
            if( reader is null )
                throw new ArgumentNullException( nameof( reader ) );

            if( stream is null )
                throw new ArgumentNullException( nameof( stream ) );

            // The decompressing stream wraps the target; the true argument is passed so closing it
            // is expected to leave the caller's stream open.
            using( var compressStream = new SqLiteCompressStream( stream, true, CompressionMode.Decompress ) )
            {
                if( !(progress is null) )
                {
                    progress( 0.0 );
                    compressStream.DataProcessed += ( position, length ) =>
                    {
                        // Skips reports while the total length is zero, avoiding a division by
                        // zero.
                        if( length > 0L )
                            progress( position / ( double )length );
                    };
                }

                var result = reader.Read( key, compressStream );


                // Closed explicitly before the final progress so that any buffered data is flushed
                // before 1.0 is reported.
                compressStream.Close();
                // Completion is reported only on ReadStatus.Ok; on any other status the last
                // reported fraction stays.
                if( !(progress is null) && (result == ReadStatus.Ok) )
                    progress( 1.0 );

                return result;
            }
        }

        /// <summary>
        /// Compresses and write the given sql database with the given stream to the underlying structured storage by the given key
        /// </summary>
        /// <param name="writer">The structured storage object</param>
        /// <param name="key">The key</param>
        /// <param name="filename">The file name of the sql database</param>
        /// <exception cref="System.ArgumentNullException">writer or filename</exception>       
        public static void CompressAndWriteSqLiteDatabase( this IEmbeddedFileWriter writer, string key, string filename )
        {
            CompressAndWriteSqLiteDatabase( writer, null, key, filename, null );
        }

        /// <summary>
        /// Compresses and write the given sql database with the given stream to the underlying structured storage by the given key
        /// </summary>
        /// <param name="writer">The structured storage object</param>
        /// <param name="algorithm">Choosen compression algorithm</param>
        /// <param name="key">The key</param>
        /// <param name="filename">The file name of the sql database</param>
        /// <exception cref="System.ArgumentNullException">writer or filename</exception> 
        public static void CompressAndWriteSqLiteDatabase( this IEmbeddedFileWriter writer, SqLiteCompressStream.CompressionAlgorithm? algorithm, string key, string filename )
        {
            CompressAndWriteSqLiteDatabase( writer, algorithm, key, filename, null );
        }

        /// <summary>
        /// Compresses and write the given sql database with the given stream to the underlying structured storage by the given key
        /// </summary>
        /// <param name="writer">The structured storage object</param>
        /// <param name="key">The key</param>
        /// <param name="filename">The file name of the sql database</param>
        /// <param name="progress">An optional progress action object.</param>
        /// <exception cref="System.ArgumentNullException">writer or filename</exception> 
        public static void CompressAndWriteSqLiteDatabase( this IEmbeddedFileWriter writer, string key, string filename, Action<double> progress )
        {
            if( writer is null )
                throw new ArgumentNullException( nameof( writer ) );

            if( string.IsNullOrEmpty( filename ) )
                throw new ArgumentNullException( nameof( filename ) );

            // FileShare.ReadWrite lets the source database stay open elsewhere, e.g. by an open
            // SQLite connection, while it is read.
            using( var fileReader = new FileStream( filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
            {
                CompressAndWriteSqLiteDatabase( writer, null, key, fileReader, progress );
            }
        }

        /// <summary>
        /// Compresses and write the given sql database with the given stream to the underlying structured storage by the given key
        /// </summary>
        /// <param name="writer">The structured storage object</param>
        /// <param name="algorithm">Choosen compression algorithm</param>
        /// <param name="key">The key</param>
        /// <param name="filename">The file name of the sql database</param>
        /// <param name="progress">An optional progress action object.</param>
        /// <exception cref="System.ArgumentNullException">writer or filename</exception> 
        public static void CompressAndWriteSqLiteDatabase( this IEmbeddedFileWriter writer, SqLiteCompressStream.CompressionAlgorithm? algorithm, string key, string filename, Action<double> progress )
        {
            if( writer is null )
                throw new ArgumentNullException( nameof( writer ) );

            if( string.IsNullOrEmpty( filename ) )
                throw new ArgumentNullException( nameof( filename ) );

            using( var fileReader = new FileStream( filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
            {
                CompressAndWriteSqLiteDatabase( writer, algorithm, key, fileReader, progress );
            }
        }

        /// <summary>
        /// Compresses and write the given sql database with the given stream to the underlying structured storage by the given key
        /// </summary>
        /// <param name="writer">The structured storage object</param>
        /// <param name="key">The key</param>
        /// <param name="stream">The stream with the sql database</param>
        /// <exception cref="System.ArgumentNullException">writer or stream</exception>
        public static void CompressAndWriteSqLiteDatabase( this IEmbeddedFileWriter writer, string key, Stream stream )
        {
            CompressAndWriteSqLiteDatabase( writer, null, key, stream, null );
        }

        /// <summary>
        /// Compresses and write the given sql database with the given stream to the underlying structured storage by the given key
        /// </summary>
        /// <param name="writer">The structured storage object</param>
        /// <param name="algorithm">Choosen compression algorithm</param>
        /// <param name="key">The key</param>
        /// <param name="stream">The stream with the sql database</param>
        /// <exception cref="System.ArgumentNullException">writer or stream</exception>
        public static void CompressAndWriteSqLiteDatabase( this IEmbeddedFileWriter writer, SqLiteCompressStream.CompressionAlgorithm? algorithm, string key, Stream stream )
        {
            CompressAndWriteSqLiteDatabase( writer, algorithm, key, stream, null );
        }

        /// <summary>
        /// Compresses and write the given sql database with the given stream to the underlying structured storage by the given key
        /// </summary>
        /// <param name="writer">The structured storage object</param>
        /// <param name="key">The key</param>
        /// <param name="stream">The stream with the sql database</param>
        /// <param name="progress">An optional progress action object.</param>
        /// <exception cref="System.ArgumentNullException">writer or stream</exception>
        public static void CompressAndWriteSqLiteDatabase( this IEmbeddedFileWriter writer, string key, Stream stream, Action<double> progress )
        {
            CompressAndWriteSqLiteDatabase( writer, null, key, stream, progress );
        }

        /// <summary>
        /// Compresses and write the given sql database with the given stream to the underlying structured storage by the given key
        /// </summary>
        /// <param name="writer">The structured storage object</param>
        /// <param name="algorithm">Choosen compression algorithm</param>
        /// <param name="key">The key</param>
        /// <param name="stream">The stream with the sql database</param>
        /// <param name="progress">An optional progress action object.</param>
        /// <exception cref="System.ArgumentNullException">writer or stream</exception>
        public static void CompressAndWriteSqLiteDatabase( this IEmbeddedFileWriter writer, SqLiteCompressStream.CompressionAlgorithm? algorithm, string key, Stream stream, Action<double> progress )
        {
            if( writer is null )
                throw new ArgumentNullException( nameof( writer ) );

            if( stream is null )
                throw new ArgumentNullException( nameof( stream ) );

            using( var compressStream = new SqLiteCompressStream( stream, true, CompressionMode.Compress ) )
            {
                // Without an algorithm the stream keeps its own default.
                if( algorithm.HasValue )
                    compressStream.Algorithm = algorithm.Value;

                if( !(progress is null) )
                {
                    progress( 0.0 );
                    compressStream.DataProcessed += ( position, length ) =>
                    {
                        if( length > 0L )
                            progress( position / ( double )length );
                    };
                }

                writer.Write( key, compressStream );

                // Closing before the final progress flushes the remaining compressed data into the
                // writer; progress 1.0 follows unconditionally since Write reports no status.
                compressStream.Close();
                if( !(progress is null) )
                    progress( 1.0 );
            }
        }

        /// <summary>
        /// The database is created the first time, but it does not have key.
        /// Each database key must be unique. If it is duplicated, it will cause infinite loop while reading database.
        /// Therefore use this function to have a valid key.
        /// </summary>
        /// <param name="reader">The structured storage object</param>
        /// <param name="keyCandidate">The desired key</param>
        /// <returns>The valid unique key</returns>
        /// <exception cref="System.ArgumentNullException">reader</exception>
        public static string GetNewKeyFor( this IEmbeddedFileReader reader, string keyCandidate )
        {
            if( reader is null )
                throw new ArgumentNullException( nameof( reader ) );

            // An empty or null candidate falls back to "KEY".
            if( string.IsNullOrEmpty( keyCandidate ) )
                keyCandidate = "KEY";

            var existingKeys = reader.ReadAllKeys();
            string result = keyCandidate;
            int i = 2;
            // Retries with an increasing number until unused, e.g. "data.db" taken gives "data
            // (2).db", then "data (3).db"; without a dot the number is appended, as in "KEY (2)".
            while( existingKeys.Contains( result ) )
            {
                // The number is placed before the last dot so any extension stays at the end.
                int candidateIndex = keyCandidate.LastIndexOf( '.' );
                if( candidateIndex < 0 )
                    result = keyCandidate + " (" + i.ToString( CultureInfo.InvariantCulture ) + ')';
                else
                    result = keyCandidate.Substring( 0, candidateIndex ) + " (" + i.ToString( CultureInfo.InvariantCulture ) + ")" + keyCandidate.Substring( candidateIndex, keyCandidate.Length - candidateIndex );

                i++;
            }

            return result;
        }
        #endregion
    }
}
