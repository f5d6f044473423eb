/*
 * Registers a length validator for table names on the shared ValidationFactory singleton and
 * checks that a name is judged only by the validators registered for the requested target. The
 * finally block unregisters the validator, so later tests see the singleton as it was.
 */
using System;
using Autodesk.Map.IM.Tools.Validation;
using Xunit;

namespace Autodesk.Map.IM.Tools.Tests
{
    public class ValidationFactoryTests
    {
        /// <summary>
        /// Adds an error for strings longer than 5 characters, after raising Validating so that
        /// subscribers see the arguments first. The result is whatever args.IsValid reports once
        /// the error has been added.
        /// </summary>
        private sealed class MaxLengthValidator : IBaseValidate
        {
            public event ValidatingEventHandler Validating;

            public Type ValidationType => typeof(string);

            public ValidationTarget ValidationTargets => ValidationTarget.TableName;

            public string Target => "length";

            public bool Validate(object value, ValidationTarget validationTarget, ValidationExceptions validationExceptions)
            {
                return Validate(new ValidatingEventArgs(value, validationTarget, validationExceptions), false);
            }

            /// <summary>
            /// This validator ignores throwException and never throws itself.
            /// </summary>
            public bool Validate(ValidatingEventArgs args, bool throwException) => OnValidate(args);

            public bool OnValidate(ValidatingEventArgs args)
            {
                Validating?.Invoke(this, args);
                if (((string)args.Value).Length > 5)
                    args.ValidationExceptions.Add(new ValidationException("too long", args.Value, args.ValidationTarget));
                return args.IsValid;
            }

            bool IEquatable<object>.Equals(object other) => ReferenceEquals(this, other);
        }

        [Fact]
        public void NameIsCheckedByTheValidatorsOfItsTargetOnly()
        {
            var validator = new MaxLengthValidator();
            ValidationFactory.Instance.Register(validator);
            try
            {
                // A 13-character table name fails and yields the collected errors.
                Assert.False(ValidationFactory.Instance.Validate("TOO_LONG_NAME", ValidationTarget.TableName, out ValidationExceptions errors));
                // With a single error, the message is just its text.
                Assert.Equal("too long", errors.GetExceptionsMessage());
                // FileName is not among this validator's targets, so the same long name passes.
                Assert.True(ValidationFactory.Instance.Validate("TOO_LONG_NAME", ValidationTarget.FileName, out errors));
                // With target Table and throwing enabled, the long name raises a
                // ValidationException, although the validator itself never throws.
                Assert.Throws<ValidationException>(() => ValidationFactory.Instance.Validate("TOO_LONG_NAME", ValidationTarget.Table, true, out errors));
            }
            finally
            {
                ValidationFactory.Instance.Unregister(validator);
            }
        }
    }
}
