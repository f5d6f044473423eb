using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.CIP.API.Properties;

namespace Autodesk.Map.IM.CIP.API
{
    /// <summary>
    /// An exception which is thrown if we try to insert duplicate attribute key 
    /// </summary>
    [Serializable]
    public class DuplicateAttributeKeyException : WaypointException
    {
        /// <summary>
        /// Initializes a new instance of the DuplicateAttributeKeyException class
        /// </summary>
        public DuplicateAttributeKeyException()
            : base(Resources.Exception_DuplicateAttrKeyFound)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateAttributeKeyException class with 
        /// a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DuplicateAttributeKeyException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateAttributeKeyException class with 
        /// a specified error message and parameters.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="parameters">The arguments associated with the error.</param>
        public DuplicateAttributeKeyException( string message, params string[] parameters )
            : base( message, parameters )
        {
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateAttributeKeyException class with 
        /// a specified error message and a reference to the inner exception that 
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the
        /// innerException parameter is not null, the current exception is raised in a catch
        /// block that handles the inner exception.</param>
        public DuplicateAttributeKeyException(string message, System.Exception innerException)
            : base(message,innerException)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateAttributeKeyException class with 
        /// a specified error message and a reference to the inner exception that 
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the
        /// innerException parameter is not null, the current exception is raised in a catch
        /// block that handles the inner exception.</param>
        /// <param name="parameters">The arguments associated with the error.</param>
        public DuplicateAttributeKeyException( string message, System.Exception innerException, params string[] parameters )
            : base( message, innerException, parameters )
        {
        }

        /// <summary>
        /// Initializes a new instance of the DuplicateAttributeKeyException class with 
        /// serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the
        /// serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains
        /// contextual information about the source or destination.</param>
        protected DuplicateAttributeKeyException( SerializationInfo info, StreamingContext context )
            : base(info, context)
        {
        }
    }
}
