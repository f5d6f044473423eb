using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Utilities.Properties;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// This exception is thrown when a second instance of a particular application is created.
    /// </summary>
    [Serializable()]
    public class AlreadyRunningException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlreadyRunningException"/> class. 
        /// </summary>
        public AlreadyRunningException()
            :
            base(Resources.STR_ALREADYRUNNING) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="AlreadyRunningException"/> class with serialized data.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> object that holds the serialized object data.
        /// </param>
        /// <param name="context">
        /// The contextual information about the source or destination.
        /// </param>
        protected AlreadyRunningException(SerializationInfo info,
            StreamingContext context)
            :
            base(info, context) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlreadyRunningException"/> class. 
        /// </summary>
        public AlreadyRunningException(string message) : 
            base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlreadyRunningException"/>
        /// class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerMessage">
        /// The exception that is the cause of the current exception, or a null reference 
        /// (Nothing in Visual Basic) if no inner exception is specified.
        /// </param>
        public AlreadyRunningException(string message, Exception innerMessage) : 
            base(message, innerMessage){}
    }
}
