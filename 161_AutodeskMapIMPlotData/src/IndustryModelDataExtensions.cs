using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Reads the plot data model's tables and columns from a document connection and its features;
    /// a table or column the plot data model lacks raises <see cref="PlotDataModelMissingException"/>.
    /// </summary>
    public static class IndustryModelDataExtensions
    {
        [NotNull]
        public static Attribute GetPlotAttribute([NotNull] this Feature feature, [NotNull] string attributeName)
        {
            return GetPlotAttribute(feature, attributeName, true);
        }

        /// <returns>The column, or null when it is missing and <paramref name="required"/> is false.</returns>
        public static Attribute GetPlotAttribute([NotNull] this Feature feature, [NotNull] string attributeName, bool required)
        {
            if (feature == null)
                throw new ArgumentNullException(nameof(feature));
            if (string.IsNullOrEmpty(attributeName))
                throw new ArgumentException("Parameter must neither be null nor an empty string", nameof(attributeName));

            Attribute attribute = feature.Attributes[attributeName];
            if (attribute == null && required)
                throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, feature.FeatureClass.Name, attributeName);
            return attribute;
        }

        /// <returns>The column of the table, or null when the table has no such column.</returns>
        public static Attribute GetPlotAttribute([NotNull] this FeatureClass featureClass, [NotNull] string attributeName)
        {
            if (featureClass == null)
                throw new ArgumentNullException(nameof(featureClass));
            if (string.IsNullOrEmpty(attributeName))
                throw new ArgumentException("Parameter must neither be null nor an empty string", nameof(attributeName));

            return featureClass.Attributes[attributeName];
        }

        /// <summary>The length unit a column's values are stored in; <see cref="MeasuringUnit.Unknown"/> for a column with no length unit.</summary>
        public static MeasuringUnit GetLengthUnit([NotNull] this Attribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException(nameof(attribute));

            var unit = attribute.Unit;
            return unit != null && unit.UnitType == MeasuringUnitType.Length ? unit.Unit : MeasuringUnit.Unknown;
        }

        [NotNull]
        public static FeatureClass GetPlotFeatureClass([NotNull] this TBConnection connection, [NotNull] string featureClassName)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));
            if (string.IsNullOrEmpty(featureClassName))
                throw new ArgumentException("Parameter must neither be null nor an empty string", nameof(featureClassName));

            FeatureClass featureClass = connection.FeatureClasses[featureClassName];
            if (featureClass == null)
                throw new PlotDataModelMissingException(MissingDataModelPart.FeatureClass, featureClassName);
            return featureClass;
        }
    }
}
