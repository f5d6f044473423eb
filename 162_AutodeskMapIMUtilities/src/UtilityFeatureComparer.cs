using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Utilities
{
    /// <summary>
    /// Used as a comparer with collections of <see cref="UtilityFeature"/>. Compares <see cref="UtilityFeature"/>s
    /// based on their unique fid combo - instead of base equality.
    /// </summary>
    public class UtilityFeatureComparer : IEqualityComparer<UtilityFeature>
    {
        private static UtilityFeatureComparer instance;

        [NotNull]
        public static UtilityFeatureComparer Instance
        {
            get
            {
                // The instance is created on first access and reused after that.
                if (instance == null)
                    instance = new UtilityFeatureComparer();

                return instance;
            }
        }

        private UtilityFeatureComparer()
        {

        }


        public Boolean Equals([CanBeNull] UtilityFeature x, [CanBeNull] UtilityFeature y)
        {
            if (x == null)
            {
                return y == null;
            }

            if (y == null)
            {
                return false;
            }

            // If x has no geometry feature, y must also have none and the remaining
            // attribute features are compared. The attribute checks follow the same pattern.
            if (x.GeomFeature == null)
            {
                return y.GeomFeature == null &&
                       (x.AttrFeature == null
                            ? y.AttrFeature == null
                            : y.AttrFeature != null && x.AttrFeature.FID == y.AttrFeature.FID);
            }

            if (y.GeomFeature == null)
            {
                return false;
            }

            if (x.AttrFeature == null)
            {
                return y.AttrFeature == null && x.GeomFeature.FID == y.GeomFeature.FID;
            }

            if (y.AttrFeature == null)
            {
                return false;
            }

            return x.GeomFeature.FID == y.GeomFeature.FID &&
                   x.AttrFeature.FID == y.AttrFeature.FID;
        }

        public Int32 GetHashCode([CanBeNull] UtilityFeature obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // The hash is 0 whenever either record is missing. This keeps it consistent with the
            // early returns in Equals.
            if (obj.GeomFeature == null || obj.AttrFeature == null)
            {
                return 0;
            }

            // Only FIDs are hashed, matching the FID-only test in Equals.
            return obj.GeomFeature.FID.GetHashCode() ^ obj.AttrFeature.FID.GetHashCode();
        }
    }
}
