using System;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.FormatProviders;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Xml.Properties;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This exception class contains a <see cref="ValidationResult"/> which can be
    /// retrieved through <see cref="ValidationResult"/> property.<br/>
    /// <br/>
    /// <c>Example</c><br/>
    /// <br/>
    /// ValidationResult result = XmlUpdateNode.RegistrationValidator.Validate(...);<br/>
    /// 
    /// if (result.ValidationFailed)<br/>
    /// &#160;&#160;&#160;&#160;throw new ValidationException(result);
    /// </summary>
    public partial class ValidationException : IndustryModelException
    {
        private ValidationResult result;

        /// <summary>
        /// Formatter class for <see cref="ValidationResult"/> instances.
        /// Not used because all relevant information is in the base message.
        /// </summary>
        private class ValidationResultFormatter : IFormatProvider, ICustomFormatter
        {
            private ValidationResult result;

            /// <summary>
            /// Returns an object that provides formatting services for the specified type.
            /// </summary>
            /// <param name="formatType">Represents the type of the requested formatting object.</param>
            /// <returns>
            /// Returns the current instance if requested type is <see cref="ICustomFormatter"/>; otherwise, <c>null</c>.
            /// </returns>
            [CanBeNull]
            public object GetFormat([CanBeNull] Type formatType)
            {
                // Returns this only for ICustomFormatter, so String.Format routes arguments to
                // Format below.
                if (typeof(ICustomFormatter).Equals(formatType))
                {
                    return this;
                }
                return null;
            }

            /// <summary>
            /// Converts the value of a specified object to an equivalent string representation using specified format and culture-specific formatting information.
            /// </summary>
            /// <param name="format">The format for the argument.</param>
            /// <param name="arg">The object to format.</param>
            /// <param name="formatProvider">An <see cref="IFormatProvider"/> implementation.</param>
            /// <returns>
            /// A string representation of the <paramref name="arg"/> formatted with the specified format.
            /// </returns>
            [NotNull]
            public string Format([NotNull] string format, [CanBeNull] object arg, [CanBeNull] IFormatProvider formatProvider)
            {
                if (arg == null)
                {
                    return string.Empty;
                }

                if (!(arg is ValidationResult))
                {
                    // Values other than ValidationResult are formatted the default way.
                    return new DefaultFormatProvider().Format(format, arg, formatProvider);
                }

                var validationObject = (ValidationResult) arg;
                var stringBuilder = new StringBuilder();
                stringBuilder.Append(validationObject.Error.ToString());

                if (validationObject.AdditionalObject != null)
                {
                    // Appends the full ToString text of the result, not only the additional
                    // object.
                    string additionalObject = validationObject.ToString();
                    if (!string.IsNullOrEmpty(additionalObject))
                    {
                        stringBuilder.Append(' ');
                        stringBuilder.Append(additionalObject);
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationException"/> class.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <exception cref="ArgumentException"><c>result.ValidationFailed</c> is <c>false</c>.</exception>
        public ValidationException(ValidationResult result)
            : base(GetMessage(result))
        {
            // The message is built in the base call before this check, so GetMessage also runs for
            // results that then throw.
            if (!result.ValidationFailed)
            {
                throw new ArgumentException("The result doesn't contain an error.", "result");
            }

            this.result = result;
        }

        /// <summary>Gets the localized message for an error code.</summary>
        /// <param name="result">The result.</param>
        /// <returns>The localized message.</returns>
        [NotNull]
        private static string GetMessage(ValidationResult result)
        {
            string message = result.Error.GetEnumDescription();
            if (result.AdditionalObject == null)
            {
                return message;
            }

            // The enum description serves as a composite format string, with the additional object
            // as {0}.
            return string.Format(CultureInfo.CurrentCulture, message, result.AdditionalObject);
        }

        /// <summary>
        /// Gets the <see cref="ValidationResult"/> which describes the validation error for which this <see cref="ValidationException"/> was created.
        /// The result includes a detailed description of the error.
        /// </summary>
        /// <value>
        /// The validation result.
        /// </value>
        public ValidationResult ValidationResult
        {
            get { return result; }
        }
    }
}
