/*
 * Converts between three ways of naming features: sequences of Feature objects, lists of FcFidPair
 * values, and maps from a feature class to its fids. The map builders group fids under their
 * feature class and the list builders flatten such groups back out. Every method returns null for
 * null input, and a list that goes through a map and back loses its null pairs.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    public static class FcFidPairExtensions
    {
        [CanBeNull]
        public static List<FcFidPair> ToFcFidList([CanBeNull] this IEnumerable<Feature> features)
        {
            if (features == null)
                return null;

            var result = new List<FcFidPair>();
            // A null feature still adds an entry, because the FcFidPair(Feature) constructor turns
            // it into a copy of NullFeaturePair, so the result keeps the input's count and
            // positions.
            foreach (var f in features)
                result.Add(new FcFidPair(f));

            return result;
        }

        [CanBeNull]
        public static IDictionary<FeatureClass, ICollection<long>> ToFcFidMap([CanBeNull] this IEnumerable<Feature> features)
        {
            if (features == null)
                return null;

            // Keys are matched with the default FeatureClass equality comparer, and the fids under
            // each key go into a BTreeSet ordered by Int64Comparer.
            var result = new MultiHashMap<FeatureClass, long, BTreeSet<long>>(
                Autodesk.Map.IM.Collections.Generic.EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                new BTreeSetManipulator<long>(Int64Comparer.Instance));
            foreach (var f in features)
            {
                // Null features are skipped here, unlike in ToFcFidList, which keeps them as null
                // pairs.
                if (f == null)
                    continue;

                result.PutValue(f.FeatureClass, f.FID);
            }

            return result;
        }

        [CanBeNull]
        public static IDictionary<FeatureClass, ICollection<long>> ToFcFidMap([CanBeNull] this IEnumerable<FcFidPair> pairs)
        {
            if (pairs == null)
                return null;

            var result = new MultiHashMap<FeatureClass, long, BTreeSet<long>>(
                Autodesk.Map.IM.Collections.Generic.EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                new BTreeSetManipulator<long>(Int64Comparer.Instance));
            foreach (var f in pairs)
            {
                // A null pair has no feature class to use as a key, so it is dropped.
                if (f.IsNullFeaturePair)
                    continue;

                result.PutValue(f.FeatureClass, f.Fid);
            }

            return result;
        }

        [CanBeNull]
        public static List<FcFidPair> ToFcFidList([CanBeNull] this IDictionary<FeatureClass, ICollection<long>> map)
        {
            if (map == null)
                return null;

            var result = new List<FcFidPair>();
            // Output order follows the map's enumeration, so all pairs of one class come out
            // together; a null key makes the FcFidPair constructor throw ArgumentNullException.
            foreach (var mapEntry in map)
            {
                var featureClass = mapEntry.Key;
                foreach (var fid in mapEntry.Value)
                    result.Add(new FcFidPair(featureClass, fid));
            }

            return result;
        }
    }
}
