/*
 * Extension methods that treat a collection of ImportedFeature rows as one feature and reduce it
 * to single values or push values back to every row. Most methods throw ArgumentNullException for
 * a null or empty collection; GetFIDs rejects only null. The scalar getters compare rows one by
 * one and, when rows disagree, write an error through the shared static logger, then either skip
 * the odd row or return the value found so far. GetResolvedConflicts merges differing conflict
 * strings by parsing each row's string into one map and storing that map back as a string.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using JetBrains.Annotations;
#pragma warning disable 1591

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{

    public static class Extensions
    {
        [CanBeNull]
        public static string GetResolvedConflicts([NotNull] this ICollection<ImportedFeature> imported)
        {
            // Empty counts as invalid too, so callers must pass at least one row.
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            // Starts null and takes the next row's value whenever it is still null. Rows null, "a"
            // are therefore not a conflict, while "a", null is, because string.Equals("a", null)
            // is false.
            string resolvedConflicts = null;
            bool conflicting = false;
            foreach (var feature in imported)
            {
                // Ordinal comparison, so values differing only in case count as conflicting.
                if (resolvedConflicts == null || string.Equals(resolvedConflicts, feature.ResolvedConflicts, StringComparison.Ordinal))
                {
                    resolvedConflicts = feature.ResolvedConflicts;
                }
                else
                {
                    conflicting = true;
                }
            }

            // Merging runs only when at least one row disagreed. Otherwise the single shared value
            // is returned unchanged, and that value may be null.
            if (conflicting)
            { // merge them
                // Starts null and is passed by ref through every row's parse call, so all rows
                // feed the same map.
                HashMap<string, AttributeComparison> merged = null;

                foreach (var feature in imported)
                {
                    SimpleFeatureToMatch.ParseResolvedConflicts(feature.ResolvedConflicts, ref merged);
                }
                // The merged string replaces the earlier per-row value.
                resolvedConflicts = SimpleFeatureToMatch.StoreResolvedConflicts(merged);
            };

            return resolvedConflicts;
        }

        /// <summary>
        /// Writes the same value, null included, to every row, so a later GetResolvedConflicts sees
        /// no conflict.
        /// </summary>
        public static void SetResolvedConflicts([NotNull] this ICollection<ImportedFeature> imported, [CanBeNull] string resolved)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            foreach (var feature in imported)
            {
                feature.ResolvedConflicts = resolved;
            }
        }

        /// <summary>
        /// Each row is cast to FeatureItem before Update. A row that is not a FeatureItem throws
        /// InvalidCastException, and rows already processed stay updated.
        /// </summary>
        public static void Update([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            foreach (var feature in imported)
            {
                ((Autodesk.Map.IM.Modules.Common.API.FeatureItem)feature).Update();
            }
        }
        /// <summary>
        /// Every row must have a FeatureFID, or ArgumentException is thrown.
        /// </summary>
        public static long GetFeatureFID([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            long? result = null;
            foreach (var feature in imported)
            {
                if (!feature.FeatureFID.HasValue)
                {
                    throw new ArgumentException(string.Format("The specified parameter contains at least one feature with {0}=NULL which is invalid for this method.", "FID_FEATURE"), "imported");
                }

                // A differing later row is logged and skipped, so the first value wins. For rows
                // 5, 7, 5 the error is logged at 7 and 5 is returned.
                if (result.HasValue)
                {
                    if (result.Value != feature.FeatureFID.Value)
                    {
                        logger.ErrorFormat("Multiple rows in {0} found with {1}='{2}' and {3}='{4}'. Make sure that the imported data doesn't contain duplicated inspections.", "WW_IMPORTED_FEATURE", "FID_IMPORT", feature.ImportFID, "FID_FEATURE", result);
                        continue;
                    }
                }
                result = feature.FeatureFID.Value;
            }
            // Always set here, because the collection is non-empty and every row passed the null
            // check.
            return result.Value;
        }
        /// <summary>
        /// Empty input gives an empty list. Rows are listed in enumeration order and duplicates are
        /// kept.
        /// </summary>
        public static List<long> GetFIDs([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null)
            {
                throw new ArgumentNullException("imported");
            }
            List<long> result = new List<long>();
            foreach (var feature in imported)
            {
                result.Add(((Autodesk.Map.IM.Modules.Common.API.FeatureItem)feature).FID);
            }
            return result;
        }
        /// <summary>
        /// Same rule as GetFeatureFID: a null F_CLASS_ID throws, and on disagreement the first
        /// value wins after logging.
        /// </summary>
        public static long GetFClassId([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            long? result = null;
            foreach (var feature in imported)
            {
                if (!feature.FClassId.HasValue)
                {
                    throw new ArgumentException(string.Format("The specified parameter contains at least one feature with {0}=NULL which is invalid for this method.", "F_CLASS_ID"), "imported");
                }

                if (result.HasValue)
                {
                    if (result.Value != feature.FClassId.Value)
                    {
                        logger.ErrorFormat("Multiple rows in {0} found with {1}='{2}' and {3}='{4}'. Make sure that the imported data doesn't contain duplicated inspections.", "WW_IMPORTED_FEATURE", "FID_IMPORT", feature.ImportFID, "F_CLASS_ID", result);
                        continue;
                    }
                }
                result = feature.FClassId.Value;
            }
            return result.Value;
        }
        /// <summary>
        /// Combines every row's state with bitwise OR, starting from zero. Raw values 1 and 4 yield
        /// 5.
        /// </summary>
        public static DataMatchingState GetDataMatchingState([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            DataMatchingState result = 0;
            foreach (var feature in imported)
            {
                result |= feature.DataMatchingState;
            }
            return result;
        }

        /// <summary>
        /// Rows without a MatchedFID are ignored, and if no row has one the result is null.
        /// </summary>
        public static long? GetMatchedFID([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            long? result = null;
            foreach (var feature in imported)
            {
                if (feature.MatchedFID.HasValue)
                { // we can only recover a valid MatchedFID if there is a nonnull value!
                    // On the first disagreement the method logs and returns the earlier value at
                    // once, without checking later rows. For null, 3, 8 it returns 3.
                    if (result.HasValue)
                    {
                        if (result.Value != feature.MatchedFID.Value)
                        {
                            logger.ErrorFormat("Multiple rows in {0} found with {1}='{2}' and {3}='{4}'. Make sure that the imported data doesn't contain duplicated inspections.", "WW_IMPORTED_FEATURE", "FID_IMPORT", feature.ImportFID, "FID_MATCHED", result);
                            return result;
                        }
                    }
                    result = feature.MatchedFID;
                }
            }
            return result;
        }
        /// <summary>
        /// Same pattern as GetMatchedFID: nulls are ignored, the result is null if every row is
        /// null, and the method returns the earlier value on the first mismatch.
        /// </summary>
        public static long? GetParentFID([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            long? result = null;
            foreach (var feature in imported)
            {
                if (feature.ParentFID.HasValue)
                { // we can only recover a valid ParentFID if there is a nonnull value!
                    if (result.HasValue)
                    {
                        if (result.Value != feature.ParentFID.Value)
                        {
                            logger.ErrorFormat("Multiple rows in {0} found with {1}='{2}' and {3}='{4}'. Make sure that the imported data doesn't contain duplicated inspections.", "WW_IMPORTED_FEATURE", "FID_IMPORT", feature.ImportFID, "FID_PARENT", result);
                            return result;
                        }
                    }
                    result = feature.ParentFID;
                }
            }
            return result;
        }
        /// <summary>
        /// Null or empty attributes are skipped.
        /// </summary>
        [CanBeNull]
        public static string GetMatchingAttribute([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            string attr = null;
            foreach (var feature in imported)
            {
                if (!string.IsNullOrEmpty(feature.MatchingAttribute))
                {
                    // Compared ignoring case, so "Abc" followed by "ABC" is no conflict, and attr
                    // becomes the later spelling "ABC".
                    if (!string.IsNullOrEmpty(attr) && !string.Equals(attr, feature.MatchingAttribute, StringComparison.OrdinalIgnoreCase))
                    {
                        logger.ErrorFormat("Multiple rows in {0} found with {1}='{2}' and {3}='{4}'. Make sure that the imported data doesn't contain duplicated inspections.", "WW_IMPORTED_FEATURE", "FID_IMPORT", feature.ImportFID, "MATCHING_ATTRIBUTE", attr);
                        return attr;
                    }
                    attr = feature.MatchingAttribute;
                }
            }

            return attr;
        }
        /// <summary>
        /// Same pattern as GetMatchedFID, applied to MatchedParentFID.
        /// </summary>
        public static long? GetMatchedParentFID([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            long? result = null;
            foreach (var feature in imported)
            {
                if (feature.MatchedParentFID.HasValue)
                { // we can only recover a valid MatchedParentFID if there is a nonnull value!
                    if (result.HasValue)
                    {
                        if (result.Value != feature.MatchedParentFID.Value)
                        {
                            logger.ErrorFormat("Multiple rows in {0} found with {1}='{2}' and {3}='{4}'. Make sure that the imported data doesn't contain duplicated inspections.", "WW_IMPORTED_FEATURE", "FID_IMPORT", feature.ImportFID, "FID_MATCHED_PARENT", result);
                            return result;
                        }
                    }
                    result = feature.MatchedParentFID;
                }
            }
            return result;
        }
        /// <summary>
        /// Same rules as GetMatchingAttribute. Empty values are skipped, a case-only difference is
        /// accepted and the later spelling kept, and a real mismatch is logged and the earlier
        /// value returned.
        /// </summary>
        [CanBeNull]
        public static string GetFromManhole([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            string result = null;
            foreach (var pipe in imported)
            {
                if (!string.IsNullOrEmpty(pipe.FromManhole))
                {
                    if (!string.IsNullOrEmpty(result) && !string.Equals(result, pipe.FromManhole, StringComparison.OrdinalIgnoreCase))
                    {
                        logger.ErrorFormat("Multiple rows in {0} found with {1}='{2}' and {3}='{4}'. Make sure that the imported data doesn't contain duplicated inspections.", "WW_IMPORTED_FEATURE", "FID_IMPORT", pipe.ImportFID, "FROM_MANHOLE", result);
                        return result;
                    }
                    result = pipe.FromManhole;
                }
            }
            return result;
        }
        /// <summary>
        /// Mirrors GetFromManhole for ToManhole.
        /// </summary>
        [CanBeNull]
        public static string GetToManhole([NotNull] this ICollection<ImportedFeature> imported)
        {
            if (imported == null || imported.Count == 0)
            {
                throw new ArgumentNullException("imported");
            }
            string result = null;
            foreach (var pipe in imported)
            {
                if (!string.IsNullOrEmpty(pipe.ToManhole))
                {
                    if (!string.IsNullOrEmpty(result) && !string.Equals(result, pipe.ToManhole, StringComparison.OrdinalIgnoreCase))
                    {
                        logger.ErrorFormat("Multiple rows in {0} found with {1}='{2}' and {3}='{4}'. Make sure that the imported data doesn't contain duplicated inspections.", "WW_IMPORTED_FEATURE", "FID_IMPORT", pipe.ImportFID, "TO_MANHOLE", result);
                        return result;
                    }
                    result = pipe.ToManhole;
                }
            }
            return result;
        }
        /// <summary>
        /// One logger shared by every method here, named after the declaring class found through
        /// reflection.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
