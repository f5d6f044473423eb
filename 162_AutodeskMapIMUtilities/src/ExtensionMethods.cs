using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Utilities
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Checks, if the given <paramref name="feature"/> is an utility feature, bundled
        /// in an utility feature class. Look for more specialized version of this method
        /// first (e.g. Is point <see cref="UtilityPointFeatureClass.IsUtilityPoint"/>, is line etc.)
        /// </summary>
        /// <param name="feature">The feature to inspect</param>
        /// <returns><c>True</c>, if the feature is an utility feature (part or whole); <c>false</c> otherwise.</returns>
        public static bool IsUtilityFeature([NotNull] this Feature feature)
        {
            IEnumerable<UtilityFeatureClass> utilityFeatureClasses;
            // The discard overload still performs the full scan, including the class lookup for
            // geometry features.
            return IsUtilityFeature(feature, out utilityFeatureClasses);
        }

        /// <summary>
        /// Checks, if the given <paramref name="feature"/> is an utility feature, bundled
        /// in an utility feature class. Look for more specialized version of this method
        /// first (e.g. Is point <see cref="UtilityPointFeatureClass.IsUtilityPoint"/>, is line etc.)
        /// </summary>
        /// <param name="feature">The feature to inspect</param>
        /// <param name="utilityFeatureClasses">Collection of all utility feature classes this feature belongs to</param>
        /// <returns><c>True</c>, if the feature is an utility feature (part or whole); <c>false</c> otherwise.</returns>
        public static bool IsUtilityFeature([NotNull] this Feature feature, out IEnumerable<UtilityFeatureClass> utilityFeatureClasses)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }

            // An attribute-table feature can belong to at most one utility class, so its result is
            // either an empty answer or a single-element array.
            if (feature.FeatureClass.IsAttributeTable)
            {
                UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(feature);
                if (utilityFeatureClass == null)
                {
                    // The out value is null, not empty, when the answer is false, so callers must
                    // check the return value before using it.
                    utilityFeatureClasses = null;
                    return false;
                }
                utilityFeatureClasses = new UtilityFeatureClass[] {utilityFeatureClass};
                return true;
            }

            // A geometry feature counts only if both link attributes exist in its schema. Their
            // values are not read here and may be null.
            if (feature.Attributes.Contains("FID_ATTR") &&
                feature.Attributes.Contains("F_CLASS_ID_ATTR"))
            {
                // need to scan all possible classes
                UtilityFeatureClass[] instances = UtilityFeatureClassFactory.GetInstances(feature.FeatureClass);
                // A geometry class can be shared by several utility classes, so every match is
                // returned. An empty array gives false but is still handed out, unlike the null of
                // the other false paths.
                utilityFeatureClasses = instances;
                return (instances.Length != 0);
            }

            utilityFeatureClasses = null;
            return false;
        }

        /// <summary>
        /// Retrieves the FID of the paired attribute feature, e.g. for a utility line, this
        /// would be the FID to the utility attribute feature assigned to it.
        /// </summary>
        /// <param name="feature">The feature to look up</param>
        /// <returns>The FID of the attribute feature, or <c>null</c></returns>
        /// <exception cref="ArgumentNullException">When feature is <c>null</c></exception>
        public static long? GetUtilityAttributeFID([NotNull] this Feature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }

            if (feature.FeatureClass.IsAttributeTable)
            {
                // An attribute feature has no paired attribute FID of its own, so the answer is
                // null rather than an error.
                return null;
            }

            if (!IsUtilityFeature(feature))
            {
                return null;
            }

            // A null value in the link column yields null, so the caller sees the same result as
            // for a feature that is not a utility feature.
            if (feature.Attributes.IsDBNull("FID_ATTR"))
            {
                return null;
            }

            // A non-null value is returned as the stored long, so 42 in the column gives 42.
            return feature.Attributes.Get("FID_ATTR").ValueLong;
        }
    }
}
