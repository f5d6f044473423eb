using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown if an unknown feature class type is specified.
    /// </summary>
    [Serializable]
    [PublicAPI]
    public class UnknownFeatureClassTypeException : IndustryModelException, IConfigurationRelatedException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownFeatureClassTypeException"/> class.
        /// </summary>
        /// <param name="fcType">The unknown feature class type.</param>
        public UnknownFeatureClassTypeException(string fcType) 
            : base(String.Format(Resources.ExceptionTextUnknownFeatureClassType, fcType))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownFeatureClassTypeException"/> class.
        /// </summary>
        /// <param name="fcType">The unknown feature class type.</param>
        /// <param name="fcName">The name of the feature class this exception is related to.</param>
        public UnknownFeatureClassTypeException(string fcType, string fcName)
            : base(String.Format(Resources.ExceptionTextUnknownFeatureClassTypeForFc, fcType, fcName))
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownFeatureClassTypeException"/> class with serialized data.
        /// </summary>
        /// <param name="info">A <see cref="SerializationInfo"/> object that stores the serialized object data about the
        /// thrown exception.</param>
        /// <param name="context">A <see cref="StreamingContext"/> object that stores the contextual information about
        /// the source or destination of the thrown exception.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the <paramref name="info"/> parameter is <c>null</c>.
        /// </exception>
        [PublicAPI]
        protected UnknownFeatureClassTypeException([NotNull] SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
        }
    }
}
