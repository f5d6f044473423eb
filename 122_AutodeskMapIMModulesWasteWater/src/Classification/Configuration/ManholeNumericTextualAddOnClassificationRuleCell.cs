using System;
using System.Globalization;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>Ensure that a manhole has a given numeric add on and a given textual add on.</para>
    /// </summary>
    [System.CLSCompliant(false)]
    public class ManholeNumericTextualAddOnClassificationRuleCell : ManholeNumericAddOnClassificationRuleCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManholeNumericTextualAddOnClassificationRuleCell" /> class.
        /// </summary>
        /// <remarks>
        /// This constructor is deprecated and is for compatibility with IMWW 2015 WBM cold version.
        /// </remarks>
        /// <param name="numericAddOn">The numeric add-on.</param>
        /// <param name="textualAddOn">The textual add-on.</param>
        /// <param name="damageClass">The damage class.</param>
        [DelegationMethod]
        public ManholeNumericTextualAddOnClassificationRuleCell(int numericAddOn, int textualAddOn, int damageClass)
            : this(numericAddOn, new[] { textualAddOn }, damageClass)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManholeNumericTextualAddOnClassificationRuleCell" /> class.
        /// </summary>
        /// <param name="numericAddOn">The numeric add-on.</param>
        /// <param name="textualAddOns">The numeric and textual add-ons.</param>
        /// <param name="damageClass">The damage class.</param>
        public ManholeNumericTextualAddOnClassificationRuleCell(int numericAddOn, [NotNull]int[] textualAddOns, int damageClass)
            : base(numericAddOn, damageClass)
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
        public int[] TextualAddOns { get; private set; }

        public override bool IsApplicableForValues(VerifiedObservationValues observationValues, out string errorMessage)
        {
            // The numeric add-on in QUANTIFICATION_1_NUMERIC is checked first; its error message
            // is passed on unchanged.
            if (!base.IsApplicableForValues(observationValues, out errorMessage))
                return false;

            if (string.IsNullOrEmpty(observationValues.Quantification1Textual))
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyNoValueFoundForAttribute, "QUANTIFICATION_1_TEXT");
                return false;
            }

            int textualInput;
            try
            {
                // Text such as "abc" raises FormatException, which is reported as a conversion error.
                textualInput = (int)Convert.ChangeType(observationValues.Quantification1Textual, TypeCode.Int32);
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

            // A value not among the allowed add-ons returns false with no message.
            errorMessage = null;
            foreach (var textualAddOn in TextualAddOns)
            {
                if (textualInput.CompareTo(textualAddOn) == 0)
                    return true;
            }

            return false;
        }
    }

}   
