using System.Collections.Generic;

using Autodesk.Map.IM.Data.Properties;
using System;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Contains information to translate feature class types into localized strings.
    /// </summary>
    [Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead", false)]
    public static class FeatureClassTypeTranslation
    {
        /// <summary>
        /// The table is built once when the type is initialized. Types not listed fall back to
        /// ToString in GetLocalizedString.
        /// </summary>
        private static Dictionary<FeatureClassType, string> _translateDictionary = InitDictionary();

        /// <summary>
        /// Add throws on a duplicate key, so each type may appear only once in this list.
        /// </summary>
        private static Dictionary<FeatureClassType, string> InitDictionary()
        {
            Dictionary<FeatureClassType, string> result = new Dictionary<FeatureClassType, string>();

            // The strings come from Resources, which are read using the UI culture at the time the
            // type is initialized. A later change of culture does not change these values.
            result.Add(FeatureClassType.Point, Resources.FeatureClassTypePoint);
            result.Add(FeatureClassType.Centroid, Resources.FeatureClassTypeCentroid);
            result.Add(FeatureClassType.LineString, Resources.FeatureClassTypeLineString);
            result.Add(FeatureClassType.Polygon, Resources.FeatureClassTypePolygon);
            result.Add(FeatureClassType.Label, Resources.FeatureClassTypeLabel);
            result.Add(FeatureClassType.Collection, Resources.FeatureClassTypeCollection);
            result.Add(FeatureClassType.Attribute, Resources.FeatureClassTypeAttribute);
            result.Add(FeatureClassType.CompoundPolygon, Resources.FeatureClassTypeCompoundPolygon);
            result.Add(FeatureClassType.CompoundLineString, Resources.FeatureClassTypeCompoundLineString);
            result.Add(FeatureClassType.Dimension, Resources.FeatureClassTypeDimension);

            return result;
        }

        /// <summary>
        /// Returns a localized string for the given <paramref name="featureClassType"/>.
        /// </summary>
        /// <param name="featureClassType">The featureClassType to be translated into a localized string</param>
        /// <returns>The localized string for the given <paramref name="featureClassType"/> or
        /// <paramref name="featureClassType"/>.ToString() when the given
        /// <paramref name="featureClassType"/> has no localized string available.</returns>
        public static string GetLocalizedString(FeatureClassType featureClassType)
        {
            if (TryGetLocalizedString(featureClassType, out var localizedString))
            {
                return localizedString;
            }

            // The fallback is the enum member name, which is not localized. A value that is not
            // defined in the enum gives its number as text.
            return featureClassType.ToString();
        }

        /// <summary>
        /// Returns a localized string for the given <paramref name="featureClassType"/>.
        /// </summary>
        /// <param name="featureClassType">The featureClassType to be translated into a localized string</param>
        /// <param name="localizedString">The localized string for the given <paramref name="featureClassType"/> or
        /// <see langword="null"/> when the given <paramref name="featureClassType"/> has no localized
        /// string available.</param>
        /// <returns><see langword="true"/> when localized string is available else, returns <see langword="false"/>.</returns>
        public static bool TryGetLocalizedString(FeatureClassType featureClassType, out string localizedString)
        {
            // A plain dictionary read, so concurrent calls are fine since the table is never
            // changed after it is built.
            return _translateDictionary.TryGetValue(featureClassType, out localizedString);
        }
    }
}
