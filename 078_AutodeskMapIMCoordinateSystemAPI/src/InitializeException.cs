using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Thrown if the initialization process of a coordinate system failed.
    /// </summary>
    [Serializable]
    public class InitializeException : CoordinateSystemException
    {
        /// <summary>Initializes a new instance of the <see cref="InitializeException">InitializeException</see> class.</summary>
        public InitializeException()
            : base()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="InitializeException">InitializeException</see> class.</summary>
        /// <param name="message">A message that describes the error that occurred.</param>
        public InitializeException( string message )
            : base( message )
        {
        }

        /// <summary>Initializes a new instance of the <see cref="InitializeException">InitializeException</see> class.</summary>
        /// <param name="message">A message that describes the error that occurred.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public InitializeException( string message, System.Exception innerException )
            : base( message, innerException )
        {
        }

        /// <summary>
        /// The response is fixed so that no unknown (maybe too technical) message is actually shown to the user.
        /// </summary>
        protected override Nullable<Response> FixedResponse
        {
            // Every InitializeException is reported with Response.Ignore, whatever message or
            // inner exception it carries.
            get { return Response.Ignore; }
        }
    }
}
