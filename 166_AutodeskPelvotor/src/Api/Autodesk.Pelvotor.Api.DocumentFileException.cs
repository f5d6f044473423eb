/*
 * An IOException subtype with the four usual exception constructors, so callers can catch it as an
 * ordinary I/O failure or separately by type.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Pelvotor.Api
{
    [Serializable]
    public class DocumentFileException : IOException
    {
        /// <summary>
        /// The runtime calls this constructor to rebuild the exception from serialized data; the
        /// [Serializable] attribute relies on it.
        /// </summary>
        protected DocumentFileException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public DocumentFileException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public DocumentFileException(string message) : base(message)
        {
        }

        public DocumentFileException()
        {
        }
    }
}
