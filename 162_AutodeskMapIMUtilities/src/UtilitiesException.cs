/*
 * Exceptions this library raises for utility-model errors: an abstract base over
 * IndustryModelException and two sealed subclasses whose messages come from resource format
 * strings filled in with the current culture. Each type is marked serializable and has a
 * serialization constructor that passes the stored data to the base type.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Utilities
{
    /// <summary>
    /// Abstract, so callers catch this type but always receive one of its subclasses.
    /// </summary>
    [Serializable]
    public abstract class UtilitiesException : IndustryModelException
    {
        internal UtilitiesException()
        {
        }

        internal UtilitiesException(string message)
            : base(message)
        {
        }

        internal UtilitiesException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <inheritdoc />
#pragma warning disable S4455
        protected UtilitiesException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
#pragma warning restore S4455
    }

    [Serializable]
    public sealed class WrongFeatureClassException : UtilitiesException
    {
        /// <summary>
        /// The message takes the Caption of both classes, expected first and actual second; both
        /// are read before the base constructor runs.
        /// </summary>
        internal WrongFeatureClassException([NotNull] FeatureClass expected, [NotNull] FeatureClass actual)
            : base(string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                Autodesk.Map.IM.Utilities.Properties.Resources.ExceptionWrongFeatureClass,
                expected.Caption,
                actual.Caption))
        {
            // Do nothing
        }

        /// <summary>
        /// Used when only class ids are known; the ids fill the format string in the same
        /// expected-then-actual order.
        /// </summary>
        internal WrongFeatureClassException(long expectedFClassId, long actualFClassId)
            : base(string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                Autodesk.Map.IM.Utilities.Properties.Resources.ExceptionWrongFeatureClassId,
                expectedFClassId,
                actualFClassId))
        {
            // Do nothing
        }

        /// <inheritdoc />
        private WrongFeatureClassException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Do nothing
        }
    }

    [Serializable]
    public sealed class InvalidFeatureClassTypeException : UtilitiesException
    {
        private FeatureClassType _featureClassType;

        /// <summary>
        /// Public, unlike the sibling constructors; Maintainance throws it when the point class is
        /// not Point or the line class is not LineString.
        /// </summary>
        public InvalidFeatureClassTypeException(FeatureClassType type)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture, Autodesk.Map.IM.Utilities.Properties.Resources.ExceptionInvalidFeatureClassType, type.ToString()))
        {
            // The type goes into the message as its ToString text and is also kept in this field.
            _featureClassType = type;
        }

        /// <inheritdoc />
        private InvalidFeatureClassTypeException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
