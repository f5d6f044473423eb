using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>Behaves exactly like <see cref="ClassificationRuleCell"/> in every way but the damageCause controlled by that cell will be forced to 1 instead of the resulting best damage class.
    /// Because of that, the damageClass passed to the constructor of this cell does not matter.</para>
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", 
        Justification = "Due to the comments of the overwritten method this class does not need another summary document."
        )]
    public class ControlCodeClassificationRuleCell : ClassificationRuleCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlCodeClassificationRuleCell"/> class.
        /// </summary>
        public ControlCodeClassificationRuleCell()
            : base(null)
        {
        }

        /// <summary>
        /// Values a rule cell under a given value.
        /// </summary>
        /// <param name="observationValues">The observation values.</param>
        /// <param name="errorMessage">If the cell does not match the observation value an error message is returned for debugging purposes.</param>
        /// <returns>
        /// True if the cell is applicable to the given metadata.
        /// </returns>
        public override bool IsApplicableForValues(VerifiedObservationValues observationValues, out string errorMessage)
        {
            // Always applies; the cell's class is null because the constructor passes null to the
            // base.
            errorMessage = null;
            return true;
        }
    }
}
