using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown if there is missing internal unit.
    /// </summary>
    [Serializable]
    [PublicAPI]
    public class MissingInternalUnitException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingInternalUnitException"/> class. 
        /// </summary>
        /// <param name="unitType">The type of the unit.</param>
        public MissingInternalUnitException(UnitType unitType)
            :
                base(string.Format(Resources.ExceptionTextMissingInternalUnit, unitType.Name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingInternalUnitException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The Information object.</param>
        /// <param name="context">The Context.</param>
        /// <exception cref="ArgumentNullException"><paramref name="info"/> is <c>null</c>.</exception>
        [PublicAPI]
        protected MissingInternalUnitException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
