using System;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    ///     Represents basic errors that happen due to space geometry.
    /// </summary>
    [Serializable]
    public abstract class SpaceGeometryException : IndustryModelException
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SpaceGeometryException"/> class.
        /// </summary>
        protected SpaceGeometryException()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SpaceGeometryException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        protected SpaceGeometryException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SpaceGeometryException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null if no inner exception is specified.</param>
        protected SpaceGeometryException([NotNull] string message, [CanBeNull] System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SpaceGeometryException"/> class with serialized data.
        /// </summary>
        /// <param name="info">
        ///     The System.Runtime.Serialization.SerializationInfo that holds the serialized
        ///     object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        ///     The System.Runtime.Serialization.StreamingContext that contains contextual information
        ///     about the source or destination.
        /// </param>
        protected SpaceGeometryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Every exception derived from this class reports the fixed response Unsupported, so
        /// callers see any invalid space geometry as an unsupported operation rather than a
        /// transient failure.
        /// </summary>
        protected override Response? FixedResponse
        {
            // Derived types cannot change this per instance; an exception needing a different
            // response would have to override this property again.
            get { return Response.Unsupported; }
        }
    }
}
