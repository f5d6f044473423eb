using System;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Enumeration of all validation Errors
    /// </summary>
    public enum ValidationError
    {      
        /// <summary>
        /// No Error
        /// </summary>
        NoErrors = 0,

        /// <summary>
        /// The value is null
        /// </summary>
        [LRKeyDescription("VE_ValueIsNull")]
        ValueIsNull,

        /// <summary>
        /// Too long
        /// </summary>
        [LRKeyDescription("VE_StringTooLong")]
        StringTooLong,

        /// <summary>
        /// Exception related to an ODM conflict. Occurs when a row tries to be that, when saving, would violate a unique-index constraint.
        /// Usually caused by updating row values in such a way that there would be more than 1 row in a unique constraint (works for enforced & not enforced by the DB indexes)
        /// </summary>
        [LRKeyDescription("VE_UniqueConstraint")]
        UniqueConstraint,

        /// <summary>
        /// This error is obsolete because too generic
        /// </summary>
        [Obsolete("This error is obsolete because too generic", true)]
        [LRKeyDescription("VE_TypeDoesNotMatchName")]
        TypeDoesNotMatchName,

        /// <summary>
        /// Label can not be added to a topic
        /// </summary>
        [LRKeyDescription("VE_LabelFCCannotBeAddedToATopic")]
        LabelFCCannotBeAddedToATopic,

        /// <summary>
        /// Label can not be a secondary/sub part of another object
        /// </summary>
        [LRKeyDescription("VE_LabelFCCannotBeASubFC")]
        LabelFCCannotBeASubFC,

        /// <summary>
        /// Feature Class is not Label
        /// </summary>
        [LRKeyDescription("VE_FCIsNotALabelFC")]
        FCIsNotALabelFC,

        /// <summary>
        /// Domain names have to end with &quot;_TBD&quot;
        /// </summary>
        [LRKeyDescription("VE_DomainNameMustEndWithTBD")]
        DomainNameMustEndWithTBD,

        /// <summary>
        /// Labelfeatureclass have to end with &quot;_TBL&quot;
        /// </summary>
        [LRKeyDescription("VE_LabelFeatureClassNameMustEndWithTBL")]
        LabelFeatureClassNameMustEndWithTBL,

        /// <summary>
        /// SQL Views have to start with "Select"
        /// </summary>
        [LRKeyDescription("VE_ViewHasToStartWithSelect")]
        ViewHasToStartWithSelect,

        /// <summary>
        /// String is an Keyword
        /// </summary>
        [LRKeyDescription("VE_StringIsAKeyWord")]
        IsKeyWord,

        /// <summary>
        /// String contains invalid characters
        /// </summary>
        [LRKeyDescription("VE_StringHasAnInvalidCharacters")]
        InvalidCharacter,

        /// <summary>
        /// String is empty
        /// </summary>
        [Obsolete("Please use ValueIsNull instead", true)]
        [LRKeyDescription("VE_StringCannotBeEmpty")]
        EmptyString,

        /// <summary>
        /// The string has an insufficient length (Min: {0})
        /// </summary>
        [LRKeyDescription("VE_TheStringHasAnInsufficientLengthMin")]
        StringTooSmall,

        /// <summary>
        /// The number is too big (Max: {0})
        /// </summary>
        [LRKeyDescription("VE_TheNumberIsTooBigMax0")]
        NumberTooBig,

        /// <summary>
        /// The number is too small (Min: {0})
        /// </summary>
        [LRKeyDescription("VE_TheNumberIsTooSmallMin0")]
        NumberTooSmall,

        /// <summary>
        /// The object belongs to an external data model
        /// </summary>
        [LRKeyDescription("VE_BelongsToExternalDataModel")]
        BelongsToExternalDataModel,

        /// <summary>
        /// The object is locked by &lt;owner&gt;
        /// </summary>
        [LRKeyDescription("VE_LockedByOwner")]
        LockedByOwner
    }
}
