using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown if the database is serialized using a different data model which is not compatible with the Software.
    /// </summary>
    [Serializable]
    [PublicAPI]
    public sealed class IncompatibleDataModelException : OpenTBConnectionFailedException
    {
        /// <summary>
        /// Stored per instance so that each IncompatibleDataModelException can report its own
        /// response instead of the fixed Retry of the base class.
        /// </summary>
        private readonly Response response;

        /// <summary>
        /// Initializes a new instance of the <see cref="IncompatibleDataModelException"/> class. 
        /// </summary>
        public IncompatibleDataModelException() 
        {
            // The parameterless constructor keeps the base behaviour of Retry and records
            // UnknownError for the connection state.
            response = Response.Recalculate;
            TBConnectionState = TBConnectionState.UnknownError;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncompatibleDataModelException"/> class. 
        /// </summary>
        /// <param name="message">The localized description of the exception occurred.</param>
        /// <param name="additionalInfo">The additional info.</param>
        /// <param name="response">The response.</param>
        /// <param name="tbConnectionState">State of the connection.</param>
        public IncompatibleDataModelException(
            [NotNull] string message,
            [CanBeNull] string additionalInfo,
            Response response,
            TBConnectionState tbConnectionState) : base(message)
        {
            // AdditionalInfo may be null; the message passed to the base is the one that is shown.
            AdditionalInfo = additionalInfo;
            this.response = response;
            TBConnectionState = tbConnectionState;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncompatibleDataModelException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The Information object.</param>
        /// <param name="context">The Context.</param>
        /// <exception cref="ArgumentNullException"><paramref name="info"/> is <c>null</c>.</exception>
        private IncompatibleDataModelException(
            [NotNull] SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the additional info.
        /// </summary>
        [CanBeNull]
        public string AdditionalInfo { get; private set; }

        /// <summary>
        /// Gets the fixed response.
        /// </summary>
        protected override Response? FixedResponse
        {
            get
            {
                // The deserialization constructor does not set this field, so after
                // deserialization it holds the default Response value.
                return this.response;
            }
        }

        /// <summary>
        /// Gets the state of the connection.
        /// </summary>
        [Obsolete("TBConnectionState is not supported anymore. Show the user the message of this exception.")]
        public TBConnectionState TBConnectionState { get; private set; }
    }
}
