using System;
using System.Data.Common;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL
{
    /// <summary>
    /// An exception of this type is thrown if the direct path loading fails.
    /// </summary>
    [Serializable]
    public abstract class DirectLoadingFailedException : IndustryModelException
    {
        /// <summary>
        /// Constructs a non serializable instance of the <see cref="DirectLoadingFailedException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The exception which was the direct reason for the exception.</param>
        /// <remarks>The constructor call should be marked with <see cref="BlameCallerForExceptionAttribute"/>.</remarks>
        protected DirectLoadingFailedException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
        

        /// <summary>
        /// Constructs a serializable instance of the <see cref="DirectLoadingFailedException"/> class.
        /// </summary>
        /// <param name="info">The SerializationInfo.</param>
        /// <param name="context">The StreamingContext.</param>
        protected DirectLoadingFailedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

        /// <summary>
        /// Gets the name of the table where the items have not been inserted
        /// (or at least the name of one of the tables).
        /// </summary>
        [IndustryModelExceptionExtraInfo]
        public abstract string TableName { get; }

        /// <summary>
        /// Gets the count of rows that exist in the inernal copy
        /// but could not have been written into the industry model.
        /// </summary>
        /// <value>
        /// Count of rows that exist in the inernal copy
        /// but could not have been written into the industry model.
        /// </value>
        [IndustryModelExceptionExtraInfo]
        public abstract int FailedRowsCount { get; }

        /// <summary>
        /// Gets the count of rows that exist in the inernal copy
        /// (for better diagnosis).
        /// </summary>
        /// <value>
        /// Count of rows that exist in the inernal copy.
        /// </value>
        [IndustryModelExceptionExtraInfo]
        public abstract int OverAllRowsCount { get; }

        /// <summary>
        /// Determines that the <see cref="DirectLoadingFailedException"/>
        /// doesn't offer a recover() method.
        /// </summary>
        protected override Response? FixedResponse
        {
            // Always abort; a failed direct load offers no recovery step.
            get
            {
                // FailedRowsCount and OverAllRowsCount together describe how much of the internal
                // copy was lost, e.g. 3 of 120 rows.
                return Response.AbortAction;
            }
        }
    }

    /// <summary>
    /// An exception that is thrown if direct path loading is not possible for a certain reason.
    /// </summary>
    [Serializable]
    public class BadConditionException : IndustryModelException
    {
        /// <inheritdoc />
        public BadConditionException(string message)
            : base(message)
        {
        }

        /// <inheritdoc />
        protected BadConditionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
