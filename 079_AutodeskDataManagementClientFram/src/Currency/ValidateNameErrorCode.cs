using System;
using System.Xml.Serialization;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    /// <summary>
    /// The error code values associated with a ValidateNameExceptions
    /// </summary>
    public enum ValidateNameErrorCode
    {
        /// <summary>
        ///	No Error defined
        /// </summary>
        [XmlEnum(Name = "None")]
        None,
        /// <summary>
        ///	Object name provided is an empty string
        /// </summary>
        [XmlEnum(Name = "EmptyString")]
        EmptyString,
        /// <summary>
        ///	Object name provided is less than the minumum length
        /// </summary>
        [XmlEnum(Name = "LessThanMinLength")]
        LessThanMinLength,
        /// <summary>
        ///	Object name provided is greater than the maximum length
        /// </summary>
        [XmlEnum(Name = "GreaterThanMaxLength")]
        GreaterThanMaxLength,
        /// <summary>
        ///	Object name provided contains an invalid character
        /// </summary>
        [XmlEnum(Name = "InvalidChar")]
        InvalidChar,
        /// <summary>
        ///	Object name provided is not unique
        /// </summary>
        [XmlEnum(Name = "NameIsNotUnique")]
        NameIsNotUnique,
    }
}
