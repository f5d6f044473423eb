using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown if any value of a database information item is invalid.
    /// </summary>
    [Serializable]
    [PublicAPI]
    public class InvalidInfoValueException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidInfoValueException"/> class.
        /// </summary>
        public InvalidInfoValueException() 
            : base(Resources.ExceptionTextInvalidInfoValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidInfoValueException"/> class with serialized data.
        /// </summary>
        /// <param name="info">A <see cref="SerializationInfo"/> object that stores the serialized object data about the
        /// thrown exception.</param>
        /// <param name="context">A <see cref="StreamingContext"/> object that stores the contextual information about
        /// the source or destination of the thrown exception.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the <paramref name="info"/> parameter is <c>null</c>.
        /// </exception>
        [PublicAPI]
        protected InvalidInfoValueException([NotNull] SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
        }
    }
}
