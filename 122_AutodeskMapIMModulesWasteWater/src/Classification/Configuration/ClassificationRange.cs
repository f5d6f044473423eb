using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>A ClassificationRange represents a range of numeric quantification metadata that is assigned a certain damage class. It is used as part of a QuantificationNumericClassificationRuleCell.</para>
    /// </summary>
    public class ClassificationRange
    {
        private readonly Range<double> range;
        /// <summary>
        /// Stored as long although both constructors accept int, so any int class widens without
        /// loss.
        /// </summary>
        private readonly long? classification;

        /// <summary>
        /// Construct new ClassificationRange to specify a valid range of quantification values the damage class applies to.
        /// </summary>
        /// <param name="range">The numeric range.</param>
        /// <param name="classification">Assigned damage class.</param>
        public ClassificationRange(Range<double> range, int? classification)
        {
            this.range = range;
            this.classification = classification;
        }

        /// <summary>
        /// Construct new ClassificationRange to specify a valid range of quantification values the damage class applies to.
        /// </summary>
        /// <param name="minValue">Minimum value the quantification can take on, i.e. &gt; minValue.</param>
        /// <param name="maxValue">Maximum value the quantification can take, i.e. &lt;= maxValue.</param>
        /// <param name="classification">Assigned damage class.</param>
        public ClassificationRange(double minValue, double maxValue, int? classification)
        {
            // The lower bound is exclusive and the upper bound inclusive, as in the parameter
            // notes.
            range = new Range<double>(minValue, maxValue, false, true);
            this.classification = classification;
        }

        /// <summary>
        /// The range the damage class applies to.
        /// </summary>
        public Range<double> Range
        {
            get { return range; }
        }

        /// <summary>
        /// The assigned damage class; use <see cref="QuantificationNumericClassificationRuleCell{TRange}"/> for other assigned values than damage classes and specify a combination of damage classes and specific damage cause code/damage code, along with <see cref="ObservationCodeClassificationRuleCell"/> or the legacy <see cref="DirectClassificationRuleCell"/>.
        /// </summary>
        public long? Classification
        {
            get { return classification; }
        }
    }
}
