using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.SpaceGeometry.Properties;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    ///     Represents errors that happen due to space geometry.
    /// </summary>
    [Serializable]
    public class InvalidGeometryException : SpaceGeometryException
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidGeometryException"/> class with a default error message.
        /// </summary>
        internal InvalidGeometryException()
            : this(Resources.GeometryIsInvalid)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidGeometryException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        protected internal InvalidGeometryException(string message)
            : base(message)
            {
            }

        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidGeometryException"/> class with serialized data.
        /// </summary>
        /// <param name="info">
        ///     The System.Runtime.Serialization.SerializationInfo that holds the serialized
        ///     object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        ///     The System.Runtime.Serialization.StreamingContext that contains contextual information
        ///     about the source or destination.
        /// </param>
        protected InvalidGeometryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
