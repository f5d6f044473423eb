using System;
using System.Collections.Generic;
using Autodesk.IDM.Embedded.Schema;

namespace Autodesk.IDM.Embedded
{
    /// <summary>
    /// Reads embedded files and the schema listing them from a container file. Disposing it
    /// releases the container.
    /// </summary>
    public interface IEmbeddedFileReader : IDisposable
    {
        /// <summary>
        /// Reads an embedded file from an FDO-compatible file into a .NET Stream object. 
        /// </summary>
        /// <param name="key">The key identifier of the embedded file to read.</param>
        /// <param name="filename">The filename in which the embedded file will be read</param>
        /// <returns>A ReadStatus enumeration indicating the results of the read operation.</returns>
        /// <remarks>
        /// This method should be used to read text files, such as XML files, into memory as streams. 
        /// The stream is not seekable so it may not be used to read text files. It should be noted that files on disk, even if 
        /// embedded in an FDO-compatible file, are limited to reported maximum 2GB of data as the FDO-compatible formats (such as SQLite) are files and and bound 
        /// by that limitation. Also, reading embedded files limits you to using available memory.
        /// Pass the stream to the appropriate reader object, such as System.Xml.XmlTextReader, to deserialize the text file.
        /// </remarks>
        ReadStatus Read(string key, string filename);

        /// <summary>
        /// Reads an embedded into an open Stream object.
        /// </summary>
        /// <param name="key">The key identifier of the embedded file to read.</param>
        /// <param name="stream">A Stream object, such as a FileStream, in which the embedded file will be written.</param>
        /// <returns>A ReadStatus enumeration indicating the results of the read operation.</returns>
        ReadStatus Read(string key, System.IO.Stream stream);

        /// <summary>
        /// Returns a collection of all keys for all embedded files in the container file.
        /// </summary>
        /// <returns>A Collection<string> object where the strings are the key identifiers for each embedded file.</returns>
        ICollection<string> ReadAllKeys();

        /// <summary>
        /// Returns the IDM embedded schema.
        /// </summary>
        /// <returns>A Autodesk.IDM.Embedded.Schema.EmbeddedDrawingFiles object.</returns>
        EmbeddedDrawingFiles ReadEmbeddedSchema();
    }

    /// <summary>
    /// Outcome of a read. Only Ok means data was written to the target.
    /// </summary>
    public enum ReadStatus
    {
        /// <summary>
        /// Indicates a file get read successfully.
        /// </summary>
        Ok,

        /// <summary>
        /// Indicates the file specified in the read operation does not exist.
        /// </summary>
        KeyNotFound,

        /// <summary>
        /// Indicates the file specified in the database does not contain embedded files.
        /// </summary>
        NoIDMData
    }
}
