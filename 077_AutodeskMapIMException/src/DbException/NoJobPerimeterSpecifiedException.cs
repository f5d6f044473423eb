using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that an operation cannot be performed because no job boundaries are defined. 
    /// </summary>
    [Serializable]
    public class NoJobPerimeterSpecifiedException : DatabaseException, IDatabaseOperationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoJobPerimeterSpecifiedException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerEx">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public NoJobPerimeterSpecifiedException(System.Exception innerEx) : this(innerEx, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoJobPerimeterSpecifiedException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public NoJobPerimeterSpecifiedException(System.Exception innerException, string commandText) : base(Resources.NoJobPerimeterSpecified, innerException, commandText) { }

        /// <summary>
        /// Lets subclasses supply their own message while still keeping the perimeter-specific
        /// response behaviour.
        /// </summary>
        protected NoJobPerimeterSpecifiedException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoJobPerimeterSpecifiedException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected NoJobPerimeterSpecifiedException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Uses the caller-supplied ResponseFlags when set and otherwise aborts the action, so
        /// callers can request a different follow-up.
        /// </summary>
        protected internal override Response? FixedResponse => ResponseFlags ?? Response.AbortAction;
    }
}
