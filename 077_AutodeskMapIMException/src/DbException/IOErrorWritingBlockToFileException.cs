using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error when an I/O error is encountered while writing a block to a file.
    /// </summary>
    [Serializable]
    public class IOErrorWritingBlockToFileException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IOErrorWritingBlockToFileException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public IOErrorWritingBlockToFileException(System.Exception innerException) : base(Resources.IOErrorWritingBlockToFileExceptionText, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="IOErrorWritingBlockToFileException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected IOErrorWritingBlockToFileException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
