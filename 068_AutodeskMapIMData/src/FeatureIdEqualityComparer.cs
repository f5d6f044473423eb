/*
 * Treats two Feature objects as equal when their FIDs match, even if they belong to different
 * feature classes. Instance lazily creates one shared comparer.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Collections.Generic;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Generic Comparer for IFeatures: Comparing FID.
    /// The FeatureClass is not considered!
    /// </summary>
    public class FeatureIdEqualityComparer : IEqualityComparer<Feature>
    {
        private static FeatureIdEqualityComparer instance;
        public static FeatureIdEqualityComparer Instance
        {
            get
            {
                if (instance == null)
                {
                    // If two threads race here, both may build an instance, but CompareExchange
                    // keeps only the first one stored, and both threads then return it.
                    System.Threading.Interlocked.CompareExchange(ref instance, new FeatureIdEqualityComparer(), null);
                }
                return instance;
            }
      
        }
        private FeatureIdEqualityComparer() {}

        public bool Equals(Feature x, Feature y)
        {
            if (x == null)
            {
                return y == null;
            }
            else if (y == null)
            {
                return false;
            }
            return EqualityComparers.Int64EqualityComparer.Instance.Equals(x.FID, y.FID);
        }

		public int GetHashCode(Feature obj)
		{
			if (obj == null)
			{
				// A null hashes the same as a FID of long.MinValue, but Equals still tells them
				// apart.
				return EqualityComparers.Int64EqualityComparer.Instance.GetHashCode(long.MinValue);
			}
			return EqualityComparers.Int64EqualityComparer.Instance.GetHashCode(obj.FID);
		}
    }
}
