using System;
using System.Globalization;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>Checks the <see cref="VerifiedObservationValues.Quantification1Textual"/> to be a given value, classifying a manhole as that value.</para>
    /// </summary>
    [System.CLSCompliant(false)]
    public class ManholeTextualAddOnClassificationRuleCell<T> : ClassificationRuleCell where T : IConvertible, IComparable<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManholeTextualAddOnClassificationRuleCell{T}"/> class.
        /// </summary>
        /// <param name="textualAddOn">The textual add-on.</param>
        /// <param name="damageClass">The damage class.</param>
        /// <exception cref="System.ArgumentNullException">textualAddOn</exception>
        public ManholeTextualAddOnClassificationRuleCell([NotNull]T textualAddOn, int damageClass)
            : this(new[] { textualAddOn }, damageClass)
        {
            // Runs after the chained constructor, which has already wrapped the value in an array.
            if (textualAddOn == null)
                throw new System.ArgumentNullException("textualAddOn");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManholeTextualAddOnClassificationRuleCell{T}" /> class.
        /// </summary>
        /// <param name="textualAddOns">The numeric and textual add-ons.</param>
        /// <param name="damageClass">The damage class.</param>
        public ManholeTextualAddOnClassificationRuleCell([NotNull]T[] textualAddOns, int damageClass)
            : base(damageClass)
        {
            if (textualAddOns == null)
                throw new ArgumentNullException("textualAddOns");
            if (textualAddOns.Length == 0)
                throw new ArgumentException("At least one text add on has to be set.", "textualAddOns");
            TextualAddOns = textualAddOns;
        }

        /// <summary>
        /// Gets a list of textual add-ons.
        /// </summary>
        /// <value>The textual add-ons.</value>
        [NotNull]
        public T[] TextualAddOns { get; private set; }

        public override bool IsApplicableForValues(VerifiedObservationValues observationValues, out string errorMessage)
        {
            // An empty text counts as missing, just like null.
            if (string.IsNullOrEmpty(observationValues.Quantification1Textual))
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyNoValueFoundForAttribute, "QUANTIFICATION_1_TEXT");
                return false;
            }

            T textualInput;
            try
            {
                // InvalidCastException, FormatException and OverflowException are caught; each returns
                // false with a message.
                textualInput = (T)Convert.ChangeType(observationValues.Quantification1Textual, typeof (T));
            }
            catch (InvalidCastException)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyCantConvertValueToRequiredFormat, "QUANTIFICATION_1_TEXT");
                return false;
            }
            catch (System.Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyCantConvertValueToRequiredFormat, "QUANTIFICATION_1_TEXT");
                return false;
            }
            // Cleared before matching, so a value not in the list returns false with a null
            // message.
            errorMessage = null;
            foreach (var textualAddOn in TextualAddOns)
            {
                // CompareTo equality is used, so for strings the match follows T's own comparison.
                if (textualInput.CompareTo(textualAddOn) == 0)
                    return true;
            }

            return false;
        }
    }

}   
