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
    /// Validation rule that accepts only char with a max length
    /// </summary>
    [Serializable]
    [Obsolete("This validation rule is obsolete, please use Autodesk.Map.IM.Data.DataValidation.AttributeValidationRuleAttribute instead", true)]
    public class TableColumnCharValidationRule : ValidationRule
    {
        #region Fields

        /// <summary>
        /// The type handle of the validated type.
        /// </summary>
        private static RuntimeTypeHandle handle = typeof(string).TypeHandle;

        /// <summary>
        /// The maximum length.
        /// </summary>
        private readonly int length;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TableColumnCharValidationRule class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="length">The length.</param>
		public TableColumnCharValidationRule(string errorMessage, int length)
			: base(handle, errorMessage)
        {
            // A zero or negative maximum would reject every non-empty string, so it is refused
            // here.
            if (length <= 0)
            {
                throw new ArgumentException(ResourcesBaseLayers.ExceptionMsgLengthMustBeGreaterThan0, "length");
            }

            this.length = length;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the length that we validate.
        /// </summary>
        /// <value>The length.</value>
        public int Length
        {
            get
            {
                return this.length;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// When overridden in a derived class, performs validation checks on a value.
        /// </summary>
        /// <param name="value">The value from the binding target to check.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.ValidationResult"/> object.
        /// </returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            bool resultIsValid = true;
            if (value != null)
            {
                // The direct cast throws an InvalidCastException for any non-string value.
                String charValue = (String)value;
                // The limit is inclusive: with length 10, a string of 10 characters passes and one
                // of 11 fails.
                if (charValue.Length > this.length)
                {
                    resultIsValid = false;
                }
            }

            // Null is always valid; only the length is checked.
            if (resultIsValid)
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return new ValidationResult(false, this.ErrorMessage);
            }
        }

        protected String GetComputedErrorMessage(String tokenizedMemberName)
        {
            return String.Format(ResourcesBaseLayers.ErrorMsgTheMemberMustBeLessOrEqualsThanCharactersInLength, tokenizedMemberName, this.Length);
        }

        /// <summary>
        /// Determines whether two validators are equivalent.
        /// </summary>
        /// <param name="validationRule">The validation rule to compare.</param>
        /// <returns>true if both rules have the same length; otherwise, false.</returns>
        public override bool IsEquivalent(ValidationRule validationRule)
        {
            // The direct cast throws if the other rule is of a different type.
            TableColumnCharValidationRule toCompare = (TableColumnCharValidationRule)validationRule;
            return (toCompare.Length == this.length);
        }
        #endregion Methods
    }
}
