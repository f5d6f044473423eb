using System;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>Ensures that a manhole has a given numeric add-on in QUANTIFICATION_1_NUMERIC.</para>
    /// </summary>
    [System.CLSCompliant(false)]
    public class ManholeNumericAddOnClassificationRuleCell : QuantificationNumericClassificationRuleCell<int>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManholeNumericAddOnClassificationRuleCell"/> class.
        /// </summary>
        /// <param name="numericAddOn">The numeric add-on.</param>
        /// <param name="damageClass">The damage class.</param>
        public ManholeNumericAddOnClassificationRuleCell(int numericAddOn, int damageClass)
            : base(new Range<int>(numericAddOn), 1, damageClass)
        {
        }
    }
}
