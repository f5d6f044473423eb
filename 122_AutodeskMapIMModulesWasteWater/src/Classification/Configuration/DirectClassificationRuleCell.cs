using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>
    /// Behaves exactly like <see cref="ClassificationRuleCell"/> in every way but the result of this rule cell will be assigned as damage class coming from the <see cref="ClassificationRuleRow"/> (instead of a combination of damage cause and damage code from the other cells).<br />
    /// The damageCode will be derived using <see cref="DataValidator"/>.
    /// </para>
    /// </summary>
    /// <seealso cref="DataValidator"/>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
        Justification = "Mostly inherited or obvious documentation."
        )]
    public class DirectClassificationRuleCell : ClassificationRuleCell
    {
        public DirectClassificationRuleCell(int? damageClass)
            : base(damageClass)
        {
        }

        /// <summary>
        /// Always matches, so a row made of this single cell applies to every observation that
        /// reaches it.
        /// </summary>
        public override bool IsApplicableForValues(VerifiedObservationValues observationValues, out string errorMessage)
        {
            errorMessage = null;
            return true;
        }
    }
}
