using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Exception
{
    /// <remarks>
    /// Exception which signals that an operation was canceled. Its fixed response is always <c>Response.AbortAction</c>.
    /// </remarks>
    [Serializable]
    public class OperationCanceledException : IndustryModelException
    {
        /// <summary>
        /// Always returns <c>Response.AbortAction</c>.
        /// </summary>
        protected internal override Response? FixedResponse
        {
            get
            {
                // Because the response is AbortAction, IsDatabaseOperationException treats a
                // cancellation as a database failure only when it derives from DatabaseException.
                // This base type alone does not qualify.
                return Response.AbortAction;
            }
        }

        /// <summary>
        /// Creates a new instance. For internal use only.
        /// </summary>
        protected OperationCanceledException()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="message">Diagnostic message for the developer</param>
        /// <remarks>
        /// Inner exceptions will be set to <c>null</c>
        /// </remarks>
        public OperationCanceledException(
            string message
           )
            : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="message">Diagnostic message for the developer</param>
        /// <param name="innerException">The exeption which caused this exception</param>
        public OperationCanceledException(
            string message,
            System.Exception innerException
           )
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="info">For internal use by the serialization framework</param>
        /// <param name="context">For internal use by the serialization framework</param>
        protected OperationCanceledException(
            [NotNull] SerializationInfo info,
            StreamingContext context
           )
            : base(info, context)
        {
        }
    }
}
