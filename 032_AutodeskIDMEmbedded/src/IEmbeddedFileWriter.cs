using System;
using Autodesk.IDM.Embedded.Schema;

namespace Autodesk.IDM.Embedded
{
    /// <summary>
    /// Adds, removes and lists embedded files in a container file. Disposing it releases the
    /// container.
    /// </summary>
    public interface IEmbeddedFileWriter : IDisposable
    {
        /// <summary>
        /// Writes an external file to embedded file area within an FDO-compatible file format.
        /// </summary>
        /// <param name="key">The key identifier to associate with the file that is serialized in the embedded files area.</param>
        /// <param name="filename">The path to a file that contains data to be serialized to the embedded area of the file.</param>
        /// <remarks>
        /// This method should be used to store text files, such as XML files, that can be opened as streams in memory. The stream
        /// is not seekable so it should not be used to store text files. It should also be noted that the maximum size of the files
        /// that are present on disk and are stored, even in an FDO-compatible file format, are still bound by the maximum size
        /// of those formats, and those formats are files, with reported maximuum limitation of 2GB. Also, storing embedded files
        /// limits you to using available memory.
        /// </remarks>
        void Write(string key, string filename);

        /// <summary>
        /// Writes an external file to embedded file area within an FDO-compatible file format.
        /// </summary>
        /// <param name="key">The key identifier to associate with the data that is serialized in the embedded files area.</param>
        /// <param name="stream">A stream of data to be serialized into the FDO-compatible file. For example, an XmlTextWriter wrapped around 
        /// an open FileStream in which the XmlTextWriter writes to the FileStream.</param>
        void Write(string key, System.IO.Stream stream);

        /// <summary>
        /// Removes the indicated embedded file from the FDO-compatible file.
        /// </summary>
        /// <param name="key">The key identifier of the embedded file to remove from the embedded area.</param>
        void Delete(string key);

        /// <summary>
        /// Removes all embedded file data, including the IDM embedded schema from the FDO-compatible file.
        /// </summary>
        void Drop();

        /// <summary>
        /// Serializes the XML schema in EmbeddedDrawingFiles to the specified file.
        /// </summary>
        /// <param name="metadata">Schema for embedded drawing files.</param>
        void WriteEmbeddedSchema(EmbeddedDrawingFiles metadata);
    }
}
