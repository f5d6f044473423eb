using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>
    /// A ClassificationRuleRow represents a set of rules that are applied as conjunction, i.e. one rule after the other. A row can return a damage class, if all rule cells match.
    /// </para>
    /// </summary>
    /// <seealso cref="ClassificationRuleCell"/>
    /// <seealso cref="DirectClassificationRuleCell"/>
    /// <seealso cref="ObservationCodeClassificationRuleCell"/>
    /// <seealso cref="ManholeTextualAddOnClassificationRuleCell{T}"/>
    /// <seealso cref="ManholeNumericAddOnClassificationRuleCell"/>
    /// <seealso cref="ManholeNumericTextualAddOnClassificationRuleCell"/>
    [DebuggerDisplay("Rule row with {Cells.Count,nq} cells")]
    public class ClassificationRuleRow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassificationRuleRow"/> class.
        /// </summary>
        /// <param name="cells">The cell in this row.</param>
        /// <exception cref="System.ArgumentNullException">cells</exception>
        /// <exception cref="System.ArgumentException">
        /// At least one value should be in the parameters - cells
        /// or
        /// Only one record is valid for direct classification rules. - cells
        /// </exception>
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder",
            Justification = "One public member per line to reduce merge conflicts as per coding guidelines."
            )]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "Doc is correct."
            )]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1625:ElementDocumentationMustNotBeCopiedAndPasted", 
            Justification = "Doc is correct."
            )]
        public ClassificationRuleRow([NotNull] params ClassificationRuleCell[] cells)
        {
            if (cells == null)
                throw new ArgumentNullException("cells");
            if (cells.Length == 0)
                throw new ArgumentException("At least one value should be in the parameters", "cells");
            // A direct cell is allowed only as the sole cell; this is checked only when it comes
            // first, so a direct cell in a later position passes.
            var firstCell = cells[0] as DirectClassificationRuleCell;
            if ((firstCell != null) && (cells.Length > 1))
                throw new ArgumentException("Only one record is valid for direct classification rules.", "cells");
            // The array is copied, so later changes to the caller's array do not affect the row.
            Cells = new List<ClassificationRuleCell>(cells);
        }

        /// <summary>
        /// Gets the list of all cells in this row.
        /// </summary>
        /// <value>The cells.</value>
        [NotNull]
        public List<ClassificationRuleCell> Cells { get; private set; }
    }

    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
        Justification = "Individual Case Study (IMWW-7094) is still not defined. Further documentation will be never added."
        )]
    public class IndividualCaseStudyRow : ClassificationRuleRow
    {
        # region IndividualCaseStudyRowCell
        private class IndividualCaseStudyRowCell : ClassificationRuleCell
        {
            public IndividualCaseStudyRowCell(int? damageClass)
                : base(damageClass)
            {
            }

            /// <summary>
            /// Always applies; the row's meaning lies in the damage classes of its cells.
            /// </summary>
            public override bool IsApplicableForValues(VerifiedObservationValues observationValues, out string errorMessage)
            {
                errorMessage = null;
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualCaseStudyRow" /> class.
        /// </summary>
        /// <param name="damageClassRange">The damage class range.</param>
        /// <param name="damageClassComparer">The damage class comparer.</param>
        /// <exception cref="System.ArgumentNullException">
        /// damageClassRange
        /// or
        /// damageClassComparer
        /// </exception>
        [DelegationMethod]
        public IndividualCaseStudyRow([NotNull]Range<int> damageClassRange, [NotNull]IComparer<int> damageClassComparer) 
            : base(GetRowCells(damageClassRange, damageClassComparer))
        {
            // Set after the base constructor, which has already checked the range for null through
            // GetRowCells.
            DamageClassRange = damageClassRange;
        }

        [NotNull]
        private static ClassificationRuleCell[] GetRowCells([NotNull]Range<int> damageClassRange, [NotNull]IComparer<int> damageClassComparer)
        {
            if (damageClassRange == null)
                throw new ArgumentNullException("damageClassRange");
            if (damageClassComparer == null)
                throw new ArgumentNullException("damageClassComparer");
            var cells = new List<ClassificationRuleCell>();
            // Exclusive bounds are turned into inclusive integer ones, so an open range from 1 to
            // 4 yields classes 2 and 3.
            var minValue = damageClassRange.IncludingMinValue ? damageClassRange.MinValue : damageClassRange.MinValue + 1;
            var maxValue = damageClassRange.IncludingMaxValue ? damageClassRange.MaxValue : damageClassRange.MaxValue - 1;
            for (var i = minValue; i <= maxValue; i++)
            {
                cells.Add(new IndividualCaseStudyRowCell(i));
            }
            // An empty range, such as 3 to 3 with an exclusive bound, is rejected because the row
            // needs at least one cell.
            if (cells.Count == 0)
                throw new ArgumentException("The range is not valid.", "damageClassRange");
            // The arguments are swapped, so cells are sorted in descending comparer order; with
            // the default comparer, 1 to 4 gives 4, 3, 2, 1.
            cells.Sort((x, y) => damageClassComparer.Compare(y.DamageClass.Value, x.DamageClass.Value));
            return cells.ToArray();
        }

        /// <summary>
        /// Gets the damage class range set in the constructor.
        /// </summary>
        /// <value>The damage class range.</value>
        public Range<int> DamageClassRange { get; private set; }
    }
}
