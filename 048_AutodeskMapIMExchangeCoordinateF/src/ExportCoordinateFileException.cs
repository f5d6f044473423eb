/*
 * Sealed exception for export failures; only code in this assembly can create one from a message,
 * and the private constructor rebuilds it from serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles
{
    [Serializable]
    public sealed class ExportCoordinateFileException : CoordinateFileException
    {
        private ExportCoordinateFileException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        internal ExportCoordinateFileException(string message) : base(message)
        {
        }

        internal ExportCoordinateFileException(string message, System.Exception innerException) :
            base(message, innerException)
        {
        }
    }
}
