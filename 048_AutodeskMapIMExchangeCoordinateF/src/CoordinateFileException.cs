/*
 * Abstract base for the coordinate-file exceptions; its three protected constructors pass a
 * message, an inner exception or serialization data straight to IndustryModelException.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles
{
    [Serializable]
    public abstract class CoordinateFileException : IndustryModelException
    {
        protected CoordinateFileException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected CoordinateFileException(string message) : base(message)
        {
        }

        protected CoordinateFileException(string message, System.Exception innerException) :
            base(message, innerException)
        {
        }
    }
}
