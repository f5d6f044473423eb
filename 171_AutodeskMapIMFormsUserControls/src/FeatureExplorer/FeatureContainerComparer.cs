/*
 * Compares feature containers by FID alone, so caption, tooltip and feature class play no part in
 * equality. The private constructor makes Default the only instance.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer
{
    public class FeatureContainerComparer : IEqualityComparer<FeatureContainer>
    {
        public static readonly FeatureContainerComparer Default = new FeatureContainerComparer();

        private FeatureContainerComparer()
        {
        }

        public Boolean Equals(FeatureContainer x, FeatureContainer y)
        {
            if (Object.ReferenceEquals(x, y))
                return true;
            if (null == x || null == y)
                return false;
            return x.FID == y.FID;
        }

        public int GetHashCode(FeatureContainer obj)
        {
            if (obj == null)
                return 0;
            // Hashing the FID keeps this consistent with Equals, so containers with equal FIDs
            // share a hash. A null container hashes to 0.
            return obj.FID.GetHashCode();
        }
    }
}
