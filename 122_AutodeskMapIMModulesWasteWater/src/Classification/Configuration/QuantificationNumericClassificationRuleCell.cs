using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// </summary>
    /// <typeparam name="TRange">Range type, i.e. double or int.</typeparam>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder",
        Justification = "I cannot repair that without stressing the file too much. I don't want to."
        )]
    [System.CLSCompliant(false)]
    public class QuantificationNumericClassificationRuleCell<TRange> : ClassificationRuleCell where TRange : struct, IComparable<TRange>, IConvertible
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuantificationNumericClassificationRuleCell{TRange}"/> class.
        /// </summary>
        /// <param name="numericRange">The numeric range.</param>
        /// <param name="rangeIdentifier">The range identifier (1 or 2).</param>
        /// <param name="damageClass">The damage class.</param>
        /// <exception cref="System.ArgumentNullException">numericRange</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The range identifier is not one of 1 or 2.</exception>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1642:ConstructorSummaryDocumentationMustBeginWithStandardText",
            Justification = "I pointed out what this constructor does (set the numeric 1 or 2 range) in the remarks."
            )]  
        public QuantificationNumericClassificationRuleCell([NotNull]Range<TRange> numericRange, int rangeIdentifier, int? damageClass)
            : base(damageClass)
        {
            if (numericRange == null)
                throw new ArgumentNullException("numericRange");
            switch (rangeIdentifier)
            {
                case 1:
                    Numeric1Range = numericRange;
                    break;
                case 2:
                    Numeric2Range = numericRange;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("rangeIdentifier", rangeIdentifier, "Only values of range 1-2 are allowed.");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuantificationNumericClassificationRuleCell{TRange}"/> class.
        /// </summary>
        /// <param name="numeric1Range">The numeric 1 range.</param>
        /// <param name="numeric2Range">The numeric 2 range.</param>
        /// <param name="damageClass">The damage class.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Both numeric range arguments are null.
        /// numeric1Range
        /// </exception>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1642:ConstructorSummaryDocumentationMustBeginWithStandardText",
            Justification = "I pointed out what this constructor does (set the numeric 1 or 2 range) in the remarks."
            )]
        public QuantificationNumericClassificationRuleCell([CanBeNull]Range<TRange> numeric1Range, [CanBeNull]Range<TRange> numeric2Range, int? damageClass)
            : base(damageClass)
        {
            if (numeric1Range == null && numeric2Range == null)
                throw new ArgumentNullException("numeric1Range", "At least one numeric range has to be set.");
            Numeric1Range = numeric1Range;
            Numeric2Range = numeric2Range;
        }

        /// <summary>
        /// Gets the range for QUANTIFICATION_NUMERIC_1.
        /// </summary>
        [CanBeNull]
        public Range<TRange> Numeric1Range { get; private set; }
        /// <summary>
        /// Gets the range for QUANTIFICATION_NUMERIC_2.
        /// </summary>
        [CanBeNull]
        public Range<TRange> Numeric2Range { get; private set; }

        /// <summary>
        /// Each configured range must hold; an unset range is skipped, and at least one is always
        /// set by the constructors.
        /// </summary>
        public override bool IsApplicableForValues(VerifiedObservationValues observationValues, out string errorMessage)
        {
            if (Numeric1Range != null)
            {
                // A null quantification fails here with a message rather than being treated as in
                // range.
                if (!IsWithinRange(observationValues.Quantification1Numeric, Numeric1Range, "QUANTIFICATION_1_NUMERIC", out errorMessage))
                    return false;
            }
            if (Numeric2Range != null)
            {
                if (!IsWithinRange(observationValues.Quantification2Numeric, Numeric2Range, "QUANTIFICATION_2_NUMERIC", out errorMessage))
                    return false;
            }
            errorMessage = null;
            return true;
        }

    }
}
