using System;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Validation
{
    /// <summary>
    /// A non-generic version of IValidate - base instance for validation
    /// </summary>
    public interface IBaseValidate : IEquatable<object>
    {
        /// <summary>
        /// Base Event signature for <see cref="IValidate{T}" /> instances
        /// </summary>
        event ValidatingEventHandler Validating;

        /// <summary>
        /// the type of the generic parameter for IValidate{T} - internal use only to avoid need to cast when calling non-generic validate
        /// </summary>
        [NotNull]
        Type ValidationType { get; }

        /// <summary>
        /// Defines what this validation target of the validation
        /// </summary>
        ValidationTarget ValidationTargets { get; }

        /// <summary>
        /// Returns a text representation of the <see cref="ValidationTargets" /> list
        /// </summary>
        [NotNull]
        string Target { get; }

        /// <summary>
        /// non-generic base version
        /// </summary>
        bool Validate([CanBeNull] object value, ValidationTarget validationTarget, [NotNull] ValidationExceptions validationExceptions);

        /// <summary>
        /// non-generic base version
        /// </summary>
        bool Validate([NotNull] ValidatingEventArgs args, bool throwException);


        /// <summary>
        /// Default handler for Validating Events.
        /// </summary>
        bool OnValidate([NotNull] ValidatingEventArgs args);
    }

    /// <summary>
    /// IValidate, but including the value type in the name
    /// </summary>
    public interface IBaseValidate<T> : IBaseValidate, IEquatable<object>
    {
        /// <summary>
        /// generic version. Value is required, otherwise call the non-generic validator
        /// </summary>
        bool Validate([NotNull] T value, ValidationTarget validationTarget, [NotNull] ValidationExceptions validationExceptions);
    }
}
