/*
 * Signals a tbp file that cannot be read and keeps the file's FileInfo for the caller. The
 * constructors chain down to the four-argument one, which hands message and inner exception to the
 * base type and stores the file. When no message is given, one is built from the TbpFileIsInvalid
 * resource and the file's full path.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.TbpReader.Properties;

namespace Autodesk.Map.IM.TbpReader
{
    /// <summary>
    /// A tbp file that cannot be read, or a plug-in definition in it that cannot be used.
    /// </summary>
    [Serializable]
    public class InvalidTbpFileException : IndustryModelException
    {
        /// <summary>
        /// The file is not serialized, so an instance made by the protected deserialization
        /// constructor has a null File.
        /// </summary>
        [NonSerialized]
        private readonly FileInfo file;

        public InvalidTbpFileException([NotNull] FileInfo file)
            : this(file, (System.Exception)null)
        {
        }

        /// <summary>
        /// file.FullName is read while the message is built, before the base constructor runs.
        /// </summary>
        public InvalidTbpFileException([NotNull] FileInfo file, [CanBeNull] System.Exception innerException)
            : this(file, string.Format(Resources.TbpFileIsInvalid, file.FullName), innerException)
        {
        }

        public InvalidTbpFileException([NotNull] FileInfo file, [NotNull] string message)
            : this(file, message, null)
        {
        }

        public InvalidTbpFileException([NotNull] FileInfo file, [NotNull] string message, [CanBeNull] System.Exception innerException)
            : base(message, innerException)
        {
            this.file = file;
        }

        protected InvalidTbpFileException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The tbp file at fault.
        /// </summary>
        public FileInfo File
        {
            get { return file; }
        }
    }
}
