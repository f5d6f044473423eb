using System;
using System.Collections.Generic;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Utilities
{
    /// <summary>
    /// Two utility features are equal when they have the same attribute class and the same FID. The
    /// geometric FID is used when there is one, otherwise the attribute FID.
    /// </summary>
    public class UtilityFeatureIdEqualityComparer : IEqualityComparer<UtilityFeature>
    {
        static UtilityFeatureIdEqualityComparer instance;

        public static UtilityFeatureIdEqualityComparer Instance
        {
            get
            {
                // Under a race several instances may be created, but only the first is stored, and
                // every caller reads that stored one.
                if (instance == null)
                    Interlocked.CompareExchange(ref instance, new UtilityFeatureIdEqualityComparer(), null);

                return instance;
            }
        }

        private UtilityFeatureIdEqualityComparer() { }

        public bool Equals([CanBeNull] UtilityFeature x, [CanBeNull] UtilityFeature y)
        {
            // Two nulls are equal; a null is never equal to a non-null.
            if (x == null || y == null)
                return x == y;

            // Different classes == different features
            if (! x.UtilityFeatureClass.AttrFeatureClass.Equals(y.UtilityFeatureClass.AttrFeatureClass))
                return false;

            // Either UtilityFeature must have both features, OR no feature
            //
            // Feature fabricated from FID => has only feature where supplied
            // Feature read from DB => has both features

            if (x.GeomFeature == null || y.GeomFeature == null)
            {
                // One side has a geometric feature and the other does not, so they come from
                // different sources and do not match.
                if (x.GeomFeature != y.GeomFeature)
                    return false;
            }

            if (x.AttrFeature == null || y.AttrFeature == null)
            {
                if (x.AttrFeature != y.AttrFeature)
                    return false;
            }

            // If either is null, they're both null since DIFF-logic PASS

            if (x.GeomFeature == null && x.AttrFeature == null)
                return true;

            // The earlier checks guarantee that y has the same feature parts present as x, so
            // reading y's FID here is safe.
            if (x.GeomFeature == null)
            {
                // No geom => there's an attr-feature
                return EqualityComparers.Int64EqualityComparer.Instance.Equals(x.AttrFeature.FID, y.AttrFeature.FID);
            }
            else
            {
                // Geom feature, don't even need to look at the attr feature!
                return EqualityComparers.Int64EqualityComparer.Instance.Equals(x.GeomFeature.FID, y.GeomFeature.FID);
            }
        }

        /// <summary>
        /// Must match Equals: the geometric FID is hashed when present, so two features equal by
        /// geometric FID hash the same.
        /// </summary>
        public int GetHashCode([CanBeNull] UtilityFeature obj)
        {
            // Null hashes to a fixed value. A feature whose FID is long.MinValue would collide
            // with it, which is allowed for hashing.
            if (obj == null)
                return EqualityComparers.Int64EqualityComparer.Instance.GetHashCode(long.MinValue);

            if (obj.GeomFeature != null)
                return EqualityComparers.Int64EqualityComparer.Instance.GetHashCode(obj.GeomFeature.FID);

            // Without a geometric feature the attribute FID is hashed; if both are missing, the
            // fixed value is used.
            if (obj.AttrFeature == null)
                return EqualityComparers.Int64EqualityComparer.Instance.GetHashCode(long.MinValue);

            return EqualityComparers.Int64EqualityComparer.Instance.GetHashCode(obj.AttrFeature.FID);
        }
    }
}
