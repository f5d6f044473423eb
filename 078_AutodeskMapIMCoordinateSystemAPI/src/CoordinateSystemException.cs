using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Base class for all exceptions that are thrown within the Coordinate System API.
    /// </summary>
    [Serializable]
    public class CoordinateSystemException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinateSystemException">CoordinateSystemException</see> class.
        /// </summary>
        public CoordinateSystemException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinateSystemException">CoordinateSystemException</see> class.
        /// </summary>
        /// <param name="message">A message that describes the error that occurred.</param>
        public CoordinateSystemException( string message )
            : base( message )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinateSystemException">CoordinateSystemException</see> class.
        /// </summary>
        /// <param name="message">A message that describes the error that occurred.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public CoordinateSystemException( string message, System.Exception innerException )
            : base( message, innerException )
        {
        }
    }
}
