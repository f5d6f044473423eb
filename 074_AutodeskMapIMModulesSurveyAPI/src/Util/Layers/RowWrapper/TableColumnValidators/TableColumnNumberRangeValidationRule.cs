using System;
using System.Globalization;
using System.Windows.Controls;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Tools.DataValidation;
using ValidationResult = System.Windows.Controls.ValidationResult;
using ValidationRule = Autodesk.Map.IM.Tools.DataValidation.ValidationRule;

namespace Autodesk.Map.IM.Modules.Survey.API.Util.Layers.RowWrapper.TableColumnValidators
{
    /// <summary>
    /// Validation rule that accepts only numbers in a range.
    /// </summary>
    /// <typeparam name="T">The number type.</typeparam>
    [Serializable]
    [Obsolete("This validation rule is obsolete, please use Autodesk.Map.IM.Data.DataValidation.AttributeValidationRuleAttribute instead", true)]
    public class TableColumnNumberRangeValidationRule<T> : ValidationRule
        where T : IComparable<T>
    {
        #region Fields

        /// <summary>
        /// Values for which no range check is done.
        /// </summary>
        private readonly T[] noCheckValue;

        /// <summary>
        /// The type handle of the validated type.
        /// </summary>
        private static RuntimeTypeHandle runtimeTypeHandle = typeof(T).TypeHandle;

        /// <summary>
        /// The minimum.
        /// </summary>
        private readonly T minimum;

        /// <summary>
        /// The maximum.
        /// </summary>
        private readonly T maximum;

        /// <summary>
        /// The format of the error message.
        /// </summary>
        private readonly string errorMessageFormat = ResourcesBaseLayers.ErrorMsgValueMustBeGreatherThanAndLessThan;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TableColumnNumberRangeValidationRule class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="minimum">The minimum.</param>
        /// <param name="maximum">The maximum.</param>
        /// <param name="noCheckValue">Specifies a value for which no check is required</param>
        public TableColumnNumberRangeValidationRule(String errorMessage, T minimum, T maximum, T[] noCheckValue)
            : base(runtimeTypeHandle, errorMessage)
        {
            this.minimum = minimum;
            this.maximum = maximum;
            this.noCheckValue = noCheckValue;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the minimum.
        /// </summary>
        /// <value>The minimum.</value>
        public T Minimum
        {
            get { return this.minimum; }
        }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <value>The maximum.</value>
        public T Maximum
        {
            get { return this.maximum; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the error message with the range filled in.
        /// </summary>
        /// <param name="tokenizedMemberName">The tokenized member name.</param>
        /// <returns>The error message.</returns>
        protected String GetComputedErrorMessage(String tokenizedMemberName)
        {
            // Only the range is formatted into the message; the member name is not used.
            return String.Format(this.errorMessageFormat, this.minimum, this.maximum);
        }

        /// <summary>
        /// When overridden in a derived class, performs validation checks on a value.
        /// </summary>
        /// <param name="value">The value from the binding target to check.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.ValidationResult"/> object.
        /// </returns>
        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            bool resultIsValid = true;
            if (value != null)
            {
                try
                {
                    // Any conversion failure is reported as the normal error message rather than
                    // thrown.
                    value = this.ConvertValidateValue(value, cultureInfo);
                }
                catch
                {
                    return new ValidationResult(false, this.ErrorMessage);
                }

                if (!this.IsRangeValid((T)value, this.Minimum, this.Maximum))
                {
                    resultIsValid = false;
                }
            }

            if (resultIsValid)
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return new ValidationResult(false, this.ErrorMessage);
            }
        }

        /// <summary>
        /// Determines whether two validators are equivalent.
        /// </summary>
        /// <param name="validationRule">The validation rule to compare.</param>
        /// <returns>true if both rules have the same range; otherwise, false.</returns>
        public override bool IsEquivalent(ValidationRule validationRule)
        {
            TableColumnNumberRangeValidationRule<T> toCompare = (TableColumnNumberRangeValidationRule<T>)validationRule;
            // The values that skip the check are not compared, so rules that differ only in them
            // count as equivalent.
            return
                CompareT(this.minimum, toCompare.minimum) &&
                CompareT(this.maximum, toCompare.maximum);
        }

        /// <summary>
        /// Compares two values, allowing null.
        /// </summary>
        /// <param name="left">The first value.</param>
        /// <param name="right">The second value.</param>
        /// <returns>true if both values are equal; otherwise, false.</returns>
        private static bool CompareT(T left, T right)
        {
            // Casting to object lets null be tested for any T, including value types, which are
            // never null.
            if ((Object)left == null && (Object)right != null)
            {
                return false;
            }

            if ((Object)left != null && (Object)right == null)
            {
                return false;
            }

            if ((Object)left == null && (Object)right == null)
            {
                return true;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether the value lies strictly between minimum and maximum or is one of the unchecked values.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="minimum">The minimum.</param>
        /// <param name="maximum">The maximum.</param>
        /// <returns>true if the value is valid; otherwise, false.</returns>
        private bool IsRangeValid(T value, T minimum, T maximum)
        {
            if (this.noCheckValue != null)
            {
                for (int i = 0; i < this.noCheckValue.Length; i++)
                {
                    T noCheckValue = value;
                    // Values listed as unchecked pass even when they lie outside the range.
                    if (noCheckValue.CompareTo(this.noCheckValue[i]) == 0)
                    {
                        return true;
                    }
                }
            }

            // Both bounds are exclusive: with a range of 0 to 10, the values 0 and 10 are
            // rejected, while 1 and 9 pass.
            return (value.CompareTo(minimum) > 0) && (value.CompareTo(maximum) < 0);
        }

        #endregion Methods
    }
}
