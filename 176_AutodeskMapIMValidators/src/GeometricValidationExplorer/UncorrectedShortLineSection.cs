/*
 * Pairs a ValidationResult with the reason it could not be corrected, and turns each reason into a
 * localized message from the resources. Both values are set once in the constructor and exposed
 * only through getters.
 */
using System;
using Autodesk.Map.IM.Validators.Properties;

namespace Autodesk.Map.IM.Validators.GeometricValidationExplorer
{
    class UncorrectedShortLineSection
    {
        /// <summary>
        /// Values are numbered explicitly from 0 to 4, and LocalizedErrorMessage has a case for
        /// each of the five.
        /// </summary>
        internal enum ErrorType
        {
            FeatureClassReadOnly = 0,
            FeatureClassInsufficientPrivileges = 1,
            FeatureClassNotModifiable = 2,
            GeomCanNotBeCorrectedAutomatically = 3,
            FeatureUpdateFailed = 4
        }

        internal UncorrectedShortLineSection(ValidationResult validationResult, ErrorType errorType)
        {
            this.validationResult = validationResult;
            this.errorType = errorType;
        }

        public ValidationResult ValidationResult
        {
            get { return validationResult; }
        }


        public ErrorType ErrType
        {
            get { return errorType; }
        }

        /// <summary>
        /// Any value outside the five members, such as (ErrorType)7, falls to default and throws
        /// NotImplementedException.
        /// </summary>
        internal static string LocalizedErrorMessage(ErrorType type)
        {
            switch (type)
            {
                case ErrorType.FeatureClassNotModifiable:
                    return Resources.ssErrFeatureClassNotModifiable;

                case ErrorType.FeatureClassReadOnly:
                    return Resources.ssErrFeatureClassReadOnly;

                case ErrorType.FeatureClassInsufficientPrivileges:
                    return Resources.ssErrFeatureClassInsufficientPrivileges;

                // This reason reuses the message for a failed geometry cleanup.
                case ErrorType.GeomCanNotBeCorrectedAutomatically:
                    return Resources.ssErrGeomCleandUpFailed;

                case ErrorType.FeatureUpdateFailed:
                    return Resources.ssErrFeatureUpdateFailed;

                default:
                    throw new NotImplementedException("errorType");
            }

        }


        private ValidationResult validationResult;
        private ErrorType errorType;

    }
}
