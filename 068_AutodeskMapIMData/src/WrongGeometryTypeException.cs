using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown if a wrong the wrong geometry format is used with a database.
    /// </summary>
    [Serializable]
    [PublicAPI]
    public class WrongGeometryTypeException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WrongGeometryTypeException"/> class.
        /// </summary>
        public WrongGeometryTypeException()
            : base(Resources.ExceptionTextWrongGeometryType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WrongGeometryTypeException"/> class.
        /// </summary>
        /// <param name="message">The localized description of the exception occurred.</param>
        public WrongGeometryTypeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WrongGeometryTypeException"/> class with serialized data.
        /// </summary>
        /// <param name="info">A <see cref="SerializationInfo"/> object that stores the serialized object data about the
        /// thrown exception.</param>
        /// <param name="context">A <see cref="StreamingContext"/> object that stores the contextual information about
        /// the source or destination of the thrown exception.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the <paramref name="info"/> parameter is <c>null</c>.
        /// </exception>
        [PublicAPI]
        protected WrongGeometryTypeException([NotNull] SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
        }
    }
}
