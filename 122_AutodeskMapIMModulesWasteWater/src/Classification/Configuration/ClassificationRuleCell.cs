using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Globalization;
using Autodesk.Map.IM.Data.UnitSupport;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using DataType = Autodesk.Map.IM.Data.DataType;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>A rule cell applies a value of a certain attribute. If the attribute conditions are valid the assigned damage class can be extracted.</para>
    /// </summary>
    /// <seealso cref="ClassificationRuleRow"/>
    [DebuggerDisplay("Rule cell: damage class {DamageClass,nq}")] 
    public abstract class ClassificationRuleCell
    {
        /// <summary>
        /// Values a rule cell under a given value.
        /// </summary>
        /// <param name="observationValues">The observation values.</param>
        /// <param name="errorMessage">If the cell does not match the observation value an error message is returned for debugging purposes.</param>
        /// <returns>
        /// True if the cell is applicable to the given metadata.
        /// </returns>
        public abstract bool IsApplicableForValues([NotNull] VerifiedObservationValues observationValues, [CanBeNull] out string errorMessage);

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassificationRuleCell" /> class.
        /// </summary>
        /// <param name="damageClass">The damage class.</param>
        protected ClassificationRuleCell(int? damageClass)
        {
            DamageClass = damageClass;
        }

        /// <summary>
        /// The damage class returned by this rule cell if the cell is applicable for the given metadata according to <see cref="IsApplicableForValues"/>.
        /// </summary>
        public int? DamageClass { get; private set; }

        /// <summary>
        /// Utility method that converts any input object to the given type.
        /// </summary>
        /// <typeparam name="TOutput">The output type.</typeparam>
        /// <param name="input">The input object.</param>
        /// <param name="output">The output object.</param>
        /// <returns><c>true</c> if the conversion was successful, <c>false</c> if not.</returns>
        [System.CLSCompliant(false)]
        protected static bool ConvertValue<TOutput>([NotNull] object input, out TOutput output) where TOutput : struct, IConvertible
        {
            if (input == null)
                throw new ArgumentNullException("input");
            // Non-IConvertible inputs are rejected without throwing, leaving output at default.
            if (!(input is IConvertible))
            {
                // input is not convertible
                output = default(TOutput);
                return false;
            }
            TOutput convertedValue;
            try
            {
                convertedValue = (TOutput)Convert.ChangeType(input, typeof(TOutput));
                // The converted value is converted back and compared, so a lossy conversion such
                // as 0.5 to int, which Convert rounds to 0, counts as failure.
                if (!input.Equals(Convert.ChangeType(convertedValue, input.GetType())))
                {
                    // input is not equal to converted value (0.5 != 1)
                    output = default(TOutput);
                    return false;
                }
            }
            catch (InvalidCastException)
            {
                // cannot convert input
                output = default(TOutput);
                return false;
            }
            // operation successful
            output = convertedValue;
            return true;
        }

        /// <summary>
        /// Utility method that checks whether a value is within the given range.
        /// </summary>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <typeparam name="TRange">The type of the range.</typeparam>
        /// <param name="value">The quantification value.</param>
        /// <param name="range">The range.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="errorMessage">The error message (if any).</param>
        /// <returns><c>true</c> if the value is in the range, <c>false</c> otherwise.</returns>
        [System.CLSCompliant(false)]
        protected static bool IsWithinRange<TValue, TRange>([CanBeNull]TValue? value, [NotNull]Range<TRange> range, [NotNull]string attributeName, [CanBeNull]out string errorMessage)
            where TValue : struct, IConvertible
            where TRange : struct, IConvertible, IComparable<TRange>
        {
            // A missing value fails with a message naming the attribute instead of matching.
            if (value == null)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyNoValueFoundForAttribute, attributeName);
                return false;
            }
            TRange attributeValue;
            if (!ConvertValue<TRange>(value.Value, out attributeValue))
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyCantConvertValueToRequiredFormat, attributeName);
                return false;
            }
            // The message is cleared before the range test, so a value outside the range returns
            // false with a null message.
            errorMessage = null;
            return range.WithinRange(attributeValue);
        }
    }
}
