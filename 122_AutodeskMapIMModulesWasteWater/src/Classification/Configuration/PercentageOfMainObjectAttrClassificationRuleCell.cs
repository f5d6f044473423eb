using System;
using System.Globalization;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>Checks whether the damage "measurement" is a certain percentage of the required attribute on the main object (see <see cref="MainObjectAttributeName"/>).</para>
    /// <remarks>For sections this will use WW_SECTION, for manholes WW_MANHOLE. So ensure the desired tables contains the attribute.</remarks>
    /// </summary>
    public class PercentageOfMainObjectAttrClassificationRuleCell : ClassificationRuleCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PercentageOfMainObjectAttrClassificationRuleCell"/> class.
        /// </summary>
        /// <param name="mainObjectAttributeName">Name of the main object attribute (e.g. EXT_CASE).</param>
        /// <param name="percentRange">The percent range of the damage measurement.</param>
        /// <param name="quantificationNumericIdentifier">The identifier of the QUANTIFICATION_NUMERIC, use 1 or 2.</param>
        /// <param name="quantificationNumericUnit">The unit of the QUANTIFICATION_NUMERIC; only required if <c>mainObjectAttributeName</c> points at a numeric attribute with unit specified.</param>
        /// <param name="damageClass">The damage class.</param>
        public PercentageOfMainObjectAttrClassificationRuleCell([NotNull]string mainObjectAttributeName, [NotNull]Range<double> percentRange, int quantificationNumericIdentifier, MeasuringUnit quantificationNumericUnit, int damageClass)
            : base(damageClass) 
        {
            if (mainObjectAttributeName == null)
                throw new ArgumentNullException("mainObjectAttributeName");
            if (percentRange == null)
                throw new ArgumentNullException("percentRange");
            if (quantificationNumericIdentifier != 1 && quantificationNumericIdentifier != 2)
                throw new ArgumentOutOfRangeException("quantificationNumericIdentifier", quantificationNumericIdentifier, "Valid values are 1 and 2 since there exists only QUANTIFICATION_x_NUMERIC where x = 1 or 2.");
            MainObjectAttributeName = mainObjectAttributeName;
            PercentRange = percentRange;
            QuantificationNumericIdentifier = quantificationNumericIdentifier;
            QuantificationNumericUnit = quantificationNumericUnit;
        }

        /// <summary>
        /// Gets the name of the expected attribute of the main object, i.e. EXT_CASE.
        /// </summary>
        /// <value>The name of the attribute.</value>
        public string MainObjectAttributeName { get; private set; }

        /// <summary>
        /// Gets the percentage range that the value in the <see cref="VerifiedObservationValues.Quantification1Numeric"/> or <see cref="VerifiedObservationValues.Quantification2Numeric"/> must match against.
        /// </summary>
        /// <value>The percent range.</value>
        [NotNull]
        public Range<double> PercentRange { get; private set; }

        /// <summary>
        /// Gets the used quantification numeric identifier.
        /// </summary>
        /// <value>The quantification numeric identifier.</value>
        public int QuantificationNumericIdentifier { get; private set; }

        /// <summary>
        /// Gets the unit of the quantification numeric input.
        /// </summary>
        public MeasuringUnit QuantificationNumericUnit { get; private set; }

        public override bool IsApplicableForValues(VerifiedObservationValues observationValues, out string errorMessage)
        {
            // The main object's attribute is the denominator of the percentage; it must exist, be
            // non-null, be a double and be non-zero.
            var mainAttribute = observationValues.GetAttributeOfMainObject(MainObjectAttributeName);
            if (mainAttribute == null)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyRequiredAttributeNotFound, GetMainAttributeRepresentation(observationValues));
                return false;
            }

            if (mainAttribute.IsDBNull)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyNoValueFoundForAttribute, GetMainAttributeRepresentation(observationValues));
                return false;
            }

            if (mainAttribute.Type != Autodesk.Map.IM.Data.DataType.Double)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyCantConvertValueToRequiredFormat, GetMainAttributeRepresentation(observationValues));
                return false;
            }

            double convertedMainAttrValue;
            try
            {
                // A UnitID of 0 is treated as having no unit, so the raw value is used with no
                // conversion.
                if (mainAttribute.UnitID != 0)
                {
                    // The main value is converted into the quantification's unit so both sides of
                    // the ratio share a unit.
                    convertedMainAttrValue = Conversion.FromUnitToUnit(mainAttribute.ValueDouble, (MeasuringUnit)mainAttribute.UnitID,
                                                                       QuantificationNumericUnit);
                }
                else
                {
                    convertedMainAttrValue = mainAttribute.ValueDouble;
                }
            }
            catch (ArgumentException)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyCantConvertValueToRequiredFormat, GetMainAttributeRepresentation(observationValues));
                return false;
            }
            // Zero is reported as a missing value, since it would make the percentage infinite.
            if (convertedMainAttrValue == 0)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyNoValueFoundForAttribute, GetMainAttributeRepresentation(observationValues));
                return false; // don't want to divide by zero
            }

            double? quantification;
            if (QuantificationNumericIdentifier == 1)
            {
                quantification = observationValues.Quantification1Numeric;
            }
            else
            {
                quantification = observationValues.Quantification2Numeric;
            }
            if (quantification == null)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClassifyNoValueFoundForAttribute, "QUANTIFICATION_" + QuantificationNumericIdentifier + "_NUMERIC");
                return false;
            }

            // Example: main value 300 and quantification 45 give 100/300*45 = 15 percent, which is
            // then tested against PercentRange.
            var tp = 100.0 / convertedMainAttrValue;
            var value = tp * quantification;
            return IsWithinRange(value, PercentRange, "QUANTIFICATION_" + QuantificationNumericIdentifier + "_NUMERIC", out errorMessage);
        }

        [NotNull]
        private string GetMainAttributeRepresentation([NotNull]VerifiedObservationValues observationValues)
        {
            // Only manhole and section observations name a table; for others the message shows
            // just the attribute name.
            string tableName = null;
            if (observationValues.Observation is ManholeObservation)
                tableName = "WW_MANHOLE";
            else if (observationValues.Observation is SectionObservation)
                tableName = "WW_SECTION";
            var rep = MainObjectAttributeName;
            if (tableName != null)
            {
                var tbConnection = observationValues.Observation.FeatureClass.Connection;
                var targetFeatureClass = tbConnection.FeatureClasses[tableName];
                if (targetFeatureClass != null)
                {
                    var mainAttribute = targetFeatureClass.Attributes[MainObjectAttributeName];
                    // Captions take precedence over names, and the attribute name is kept when the
                    // table has no such attribute.
                    rep = (targetFeatureClass.Caption ?? targetFeatureClass.Name) + "." +
                          (mainAttribute != null ? mainAttribute.Caption ?? mainAttribute.Name : MainObjectAttributeName);
                }
            }
            return rep;
        }
    }
}
