using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.CIP.API.Properties;

namespace Autodesk.Map.IM.CIP.API
{
    /// <summary>
    /// An exception which is thrown if we create duplicate states from a NetworkElement
    /// </summary>
    [Serializable]
    public class DuplicateStateException : WaypointException
    {
        /// <summary>
        /// Initializes a new instance of the DuplicateStateException class
        /// </summary>
        public DuplicateStateException()
            : base(Resources.Exception_DuplicateStateFound )
        {
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateStateException class with 
        /// a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DuplicateStateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateStateException class with 
        /// a specified error message and arguments.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="parameters">The arguments associated with the error</param>
        public DuplicateStateException( string message, params string[] parameters )
            : base( message, parameters )
        {
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateStateException class with 
        /// a specified error message and a reference to the inner exception that 
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the 
        /// current exception. If the innerException parameter is not null, 
        /// the current exception is raised in a catch block that handles the inner exception</param>
        public DuplicateStateException(string message, System.Exception innerException)
            : base(message,innerException)
        { 
        }
        
        /// <summary>
        /// Initializes a new instance of the DuplicateStateException class with 
        /// a specified error message and arguments and a reference to the inner
        /// exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the 
        /// current exception. If the innerException parameter is not null, 
        /// the current exception is raised in a catch block that handles the inner exception</param>
        /// <param name="parameters">The arguments associated with the error</param>
        public DuplicateStateException( string message, System.Exception innerException, params string[] parameters )
            : base( message, innerException, parameters )
        {
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateStateException class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the
        /// serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains
        /// contextual information about the source or destination.</param>
        protected DuplicateStateException( SerializationInfo info, StreamingContext context )
            : base(info, context)
        {
        }
    }
}
