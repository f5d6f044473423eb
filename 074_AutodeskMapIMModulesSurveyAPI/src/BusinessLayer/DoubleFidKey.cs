/*
 * Holds an immutable pair of feature ids used as a hash key. Two keys with the same ids count as
 * equal in either order, so the hash code and Equals both ignore which id came first.
 */
namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	public class DoubleFidKey
	{
        public DoubleFidKey(long fid1, long fid2)
		{
            this.fid1 = fid1;
            this.fid2 = fid2;
		}

        private long fid1;
        /// <summary>
        /// The first fid
        /// </summary>
        public long FID1
        {
            get
            {
                return this.fid1;
            }
        }

        private long fid2;
        /// <summary>
        /// The second fid
        /// </summary>
        public long FID2
        {
            get
            {
                return this.fid2;
            }
        }


        public override int GetHashCode()
        {
            // XOR gives the same result in either order, so (5, 7) and (7, 5) hash alike. Equals
            // needs this because it treats those two keys as equal.
            return this.fid1.GetHashCode() ^ this.fid2.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            DoubleFidKey key = obj as DoubleFidKey;
            // A null argument, or one that is not a DoubleFidKey, is never equal.
            if (key == null)
            {
                return false;
            }
            // Matches the pair directly or crosswise: (5, 7) equals (5, 7) and (7, 5), but not (5,
            // 8).
            if (((key.FID1 == this.FID1) && (key.FID2 == this.FID2)) || ((key.FID1 == this.FID2) && (key.FID2 == this.FID1)))
            {
                return true;
            }
            return false;
        }

	}
}
