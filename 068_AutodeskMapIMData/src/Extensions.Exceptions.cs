using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <content>
    /// Extention methods for exceptions defined in Autodesk.Map.IM.Exception.dll. 
    /// </content>
    public static partial class Extensions
    {
        /// <summary>
        /// Indicates whether the <see cref="Exception"/> or one of the exceptions contained in
        /// <see cref="Exception.InnerException"/> is known to this connection object in the sense that the
        /// the same type was thrown by a connection with the same manager-ID.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Thrown if connection is <c>null</c>.
        /// </exception>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public static CanHandleExceptionResult CanHandleException([NotNull] this System.Exception ex, [NotNull] TBConnection connection)
        {
            // A single exception is wrapped in a one-element array and passed on with no extra
            // handlers before or after.
            return CanHandleException(new[] { ex }, connection, null, null);
        }

        /// <summary>
        /// Indicates whether the <see cref="exceptions"/> are known to this connection object in the sense that the
        /// the same type was thrown by a connection with the same manager-ID.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connection"/> is null.
        /// </exception>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public static CanHandleExceptionResult CanHandleException([NotNull] this System.Exception[] exceptions, [NotNull] TBConnection connection, CanHandleException handlersBefore, CanHandleException handlersAfter)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));
            // Handler order matters: the caller's handlersBefore run first, then the connection's
            // fixed examiner, and handlersAfter are passed on separately; adding delegates to a
            // null handlersBefore simply gives the connection's examiner alone.
            return exceptions.CanHandleException((CanHandleException)handlersBefore + connection.FixedExaminingException, handlersAfter);
        }

        /// <summary>
        /// Indicates whether the <see cref="Exception"/> or one of the exceptions contained in
        /// <see cref="Exception.InnerException"/> is known to any connection from this session in the sense that the
        /// the same type was thrown by a connection with the same manager-ID.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Thrown if connections is <c>null</c>.
        /// </exception>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public static CanHandleExceptionResult CanHandleException([NotNull] this System.Exception ex, [NotNull] IEnumerable<TBConnection> connections)
        {
            // Same single-exception wrapping as the one-connection overload.
            return CanHandleException(new[] { ex }, connections, null, null);
        }

        /// <summary>
        /// Indicates whether the <see cref="exceptions"/> are known to any connection from this session in the sense that the
        /// the same type was thrown by a connection with the same manager-ID.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connections"/> is null.
        /// </exception>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public static CanHandleExceptionResult CanHandleException([NotNull] this System.Exception[] exceptions, [NotNull] IEnumerable<TBConnection> connections, CanHandleException handlersBefore, CanHandleException handlersAfter)
        {
            if (connections == null)
                throw new ArgumentNullException(nameof(connections));
            CanHandleException handlers = handlersBefore;
            // Each non-null connection adds its examiner to the chain in enumeration order, after
            // handlersBefore; null entries are skipped rather than raising errors, and an empty
            // sequence leaves only handlersBefore.
            foreach (TBConnection connection in connections)
            {
                if (connection != null)
                    handlers += connection.FixedExaminingException;
            }
            return exceptions.CanHandleException(handlers, handlersAfter);
        }

        #region Attributes
        /// <summary>
        /// Gets an error message depending on the value validation.
        /// </summary>
        /// <param name="attribute">The attribute which value has been validated.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="localized">if set to <c>true</c> the error message will be localized.</param>
        /// <param name="displayAttributeCaption">if set to <c>true</c> the attribute caption will be added to the message.</param>
        /// <returns>An error message depending on the value validation.</returns>
        [NotNull]
        public static string GetValidationErrorMessage(this Attribute attribute, AttributeValidationResult validationResult, bool localized, bool displayAttributeCaption)
        {
            // Without a caption the message comes from the IAttribute overload, so the
            // caption-free texts live in one place.
            if (!displayAttributeCaption)
            {
                return attribute.IAttribute.GetValidationErrorMessage(validationResult, localized);
            }

            switch (validationResult)
            {
                case AttributeValidationResult.Succeed:
                    // A successful validation yields an empty string, never null, which matches
                    // the NotNull contract.
                    return string.Empty;
                case AttributeValidationResult.LengthError:
                    return string.Format(localized ? Autodesk.Map.IM.Data.Properties.Resources.ValidationTextLengthErrorWithCaption : "The value of '{0}' exceeds the maximal length.", attribute.Caption);
                case AttributeValidationResult.NullableError:
                    return string.Format(localized ? Autodesk.Map.IM.Data.Properties.Resources.ValidationTextNullableErrorWithCaption : "The value of '{0}' can't be null.", attribute.Caption);
                case AttributeValidationResult.NumericExpectedError:
                    return string.Format(localized ? Autodesk.Map.IM.Data.Properties.Resources.ValidationTextNumericExpectedErrorWithCaption : "The value of '{0}' is expected to be a number.", attribute.Caption);
                case AttributeValidationResult.NumericRangeError:
                    return string.Format(localized ? Autodesk.Map.IM.Data.Properties.Resources.ValidationTextNumericRangeErrorWithCaption : "The value of '{0}' is not in a valid range.", attribute.Caption);
                // Any enum value not listed, including one added later, throws instead of
                // returning a message, so new results need a case here and in the IAttribute
                // overload.
                default:
                    throw new NotImplementedException(String.Format("Case for enum {0} is not implemented", validationResult));
            }
        }

        /// <summary>
        /// Gets an error message depending on the value validation.
        /// </summary>
        /// <param name="attribute">The attribute which value has been validated.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="localized">if set to <c>true</c> the error message will be localized.</param>
        /// <returns>An error message depending on the value validation.</returns>
        [NotNull]
        public static string GetValidationErrorMessage(this IAttribute attribute, AttributeValidationResult validationResult, bool localized)
        {
            switch (validationResult)
            {
                case AttributeValidationResult.Succeed:
                    return string.Empty;
                case AttributeValidationResult.LengthError:
                    return localized ? Autodesk.Map.IM.Data.Properties.Resources.ValidationTextLengthError : "The value exceeds the maximal length.";
                case AttributeValidationResult.NullableError:
                    return localized ? Autodesk.Map.IM.Data.Properties.Resources.ValidationTextNullableError : "The value can't be null.";
                case AttributeValidationResult.NumericExpectedError:
                    return localized ? Autodesk.Map.IM.Data.Properties.Resources.ValidationTextNumericExpectedError : "The value is expected to be a number.";
                case AttributeValidationResult.NumericRangeError:
                    return localized ? Autodesk.Map.IM.Data.Properties.Resources.ValidationTextNumericRangeError : "The value is not in a valid range.";
                default:
                    throw new NotImplementedException(String.Format("Case for enum {0} is not implemented", validationResult));
            }
        }

        /// <summary>
        /// Get the max length of a string attribute.
        /// </summary>
        /// <param name="attribute">The attribute which max length should be returned.</param>
        /// <returns>The max length of the string, or <c>null</c> if the type of the attribute does not correnspond to a string.</returns>
        public static int? GetMaxLength([NotNull] this Attribute attribute)
        {
            IAttribute iAttribute = attribute.IAttribute;
            // A null IAttribute yields null, the same as a non-string attribute.
            return iAttribute?.GetMaxLength();
        }

        /// <summary>
        /// Get the max length of a string attribute.
        /// </summary>
        /// <param name="attribute">The attribute which max length should be returned.</param>
        /// <returns>The max length of the string, or <c>null</c> if the type of the attribute does not correnspond to a string.</returns>
        public static int? GetMaxLength([NotNull] this IAttribute attribute)
        {
            switch (attribute.TopobaseDataType)
            {
                case DataType.Char:
                case DataType.NChar:
                case DataType.NVarchar2:
                case DataType.Varchar2:
                    // Only character types with a known Size report a length; for example Varchar2
                    // with Size 50 gives 50, while a Clob or a sized Number gives null.
                    if (attribute.Size != null)
                    {
                        return attribute.Size.Value;
                    }
                    break;
            }

            return null;
        }
        #endregion

        #region Relations
        /// <summary>
        /// Built from every declared enum value, so IsValid is false only for numbers that are
        /// outside the declared members, such as casts from raw integers.
        /// </summary>
        private static readonly Autodesk.Map.IM.Collections.Generic.HashSet<RelationSplitMode> ValidSplitModes = Autodesk.Map.IM.Collections.Generic.HashSet<RelationSplitMode>.Items(EqualityComparers.DefaultEqualityComparer<RelationSplitMode>.Instance, (RelationSplitMode[])Enum.GetValues(typeof(RelationSplitMode)));

        private static readonly Autodesk.Map.IM.Collections.Generic.HashSet<RelationMergeMode> ValidMergeModes = Autodesk.Map.IM.Collections.Generic.HashSet<RelationMergeMode>.Items(EqualityComparers.DefaultEqualityComparer<RelationMergeMode>.Instance, (RelationMergeMode[])Enum.GetValues(typeof(RelationMergeMode)));

        /// <summary>
        /// Determines whether the specified mode is valid for this relation.
        /// </summary>
        /// <param name="splitMode">the mode to check for validity</param>
        /// <returns>True if the mode is valid</returns>
        public static bool IsValid(this RelationSplitMode splitMode)
        {
            return ValidSplitModes.Contains(splitMode);
        }

        /// <summary>
        /// Determines whether the specified mode is valid for this relation.
        /// </summary>
        /// <param name="mergeMode">the mode to check for validity</param>
        /// <returns>True if the mode is valid</returns>
        public static bool IsValid(this RelationMergeMode mergeMode)
        {
            return ValidMergeModes.Contains(mergeMode);
        }
        #endregion
    }
}
