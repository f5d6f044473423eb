using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown when a wrong primary key type was found.
    /// </summary>
    [Serializable]
    [PublicAPI]
    public class WrongPrimaryKeyTypeException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WrongPrimaryKeyTypeException"/> class.
        /// </summary>
        /// <param name="type">The wrong type.</param>
        public WrongPrimaryKeyTypeException(string type) 
            : base(String.Format(Resources.ExceptionTextWrongPrimaryKeyType, type))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WrongPrimaryKeyTypeException"/> class with serialized data.
        /// </summary>
        /// <param name="info">A <see cref="SerializationInfo"/> object that stores the serialized object data about the
        /// thrown exception.</param>
        /// <param name="context">A <see cref="StreamingContext"/> object that stores the contextual information about
        /// the source or destination of the thrown exception.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the <paramref name="info"/> parameter is <c>null</c>.
        /// </exception>
        [PublicAPI]
        protected WrongPrimaryKeyTypeException([NotNull] SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
        }
    }
}
