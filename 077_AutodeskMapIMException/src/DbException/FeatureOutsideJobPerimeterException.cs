/*
 * Reports a feature lying outside the job perimeter. Both public constructors call the base
 * directly with the same resource message and differ only in command text; the protected one
 * accepts a subclass's own message.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public class FeatureOutsideJobPerimeterException : DatabaseException, IDatabaseOperationException
    {
        public FeatureOutsideJobPerimeterException(Exception innerEx) : base(
            Resources.FeatureOutsideJobPerimeter, innerEx, string.Empty)
        {
        }

        public FeatureOutsideJobPerimeterException(Exception innerException, string commandText)
            : base(
            Resources.FeatureOutsideJobPerimeter, innerException,
            commandText)
        {
        }

        protected FeatureOutsideJobPerimeterException(string message, Exception innerException,
            string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected FeatureOutsideJobPerimeterException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Flags parsed from the message prefix take priority, and when there are none the response
        /// is AbortAction.
        /// </summary>
        protected internal override Response? FixedResponse => this.ResponseFlags ?? Response.AbortAction;
    }
}
