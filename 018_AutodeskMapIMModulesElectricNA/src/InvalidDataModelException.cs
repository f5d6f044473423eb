/*
 * Serializable electric exception for a data model that is missing a feature class or an
 * attribute. Each case builds its message from its own resource format.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public class InvalidDataModelException : ElectricException
    {
        protected InvalidDataModelException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info,context)
        { }

        /// <summary>
        /// Used when a whole feature class is missing; the class name is the only format argument.
        /// </summary>
        public InvalidDataModelException([NotNull]string missingFClassName)
            : base(string.Format(Resources.InvalidDMException_FClassMissing, missingFClassName))
        {}



        /// <summary>
        /// The format receives the attribute name first and the feature class name second, which is
        /// the reverse of the parameter order.
        /// </summary>
        public InvalidDataModelException([NotNull]string fClassName,[NotNull] string missingAttributeName)
            : base(string.Format(Resources.InvalidDMException_AttributeMissing, missingAttributeName, fClassName))
        {}

    }
}
