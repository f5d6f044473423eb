using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Identifies a feature by class and FID without holding the feature itself. The default value
    /// has a null class, so it is the null pair.
    /// </summary>
    public struct FcFidPair :
        IEquatable<FcFidPair>,
        IEquatable<Feature>
    {
        private readonly FeatureClass fc;
        private readonly long fid;
        /// <summary>
        /// A <see cref="FcFidPair"/> that does not represent a valid <see cref="Feature"/>
        /// </summary>
        public static readonly FcFidPair NullFeaturePair;

        /// <summary>
        /// Creates a new <see cref="FcFidPair"/> instance
        /// </summary>
        /// <param name="fc">The <see cref="FeatureClass"/></param>
        /// <param name="fid">The fid</param>
        public FcFidPair([NotNull] FeatureClass fc, long fid)
        {
            if (fc == null)
                throw new ArgumentNullException("fc");

            this.fc = fc;
            this.fid = fid;
        }

        /// <summary>
        /// Creates a new <see cref="FcFidPair"/> instance
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/></param>
        public FcFidPair([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                // Copy the null pair's fields so that IsNullFeaturePair is true for a null
                // feature.
                fid = NullFeaturePair.fid;
                fc = NullFeaturePair.fc;
            }
            else
            {
                fc = feature.FeatureClass;
                fid = feature.FID;
            }
        }

        /// <summary>
        /// Gets whether this is the <see cref="FcFidPair"/> that does not represent a valid <see cref="Feature"/>
        /// </summary>
        public bool IsNullFeaturePair { get { return fc == null; } }

        /// <summary>
        /// Gets the <see cref="FeatureClass"/>
        /// </summary>
        [CanBeNull]
        public FeatureClass FeatureClass { get { return fc; } }

        /// <summary>
        /// Gets the fid
        /// </summary>
        public long Fid { get { return fid; } }

        public bool Equals([CanBeNull] Feature other)
        {
            // A null feature matches only the null pair.
            if (other == null)
                return Equals(NullFeaturePair);

            return other.FID == fid && other.FeatureClass.Equals(fc);
        }
        
        public bool Equals(FcFidPair other)
        {
            // The static object.Equals tolerates a null class, so two null pairs with the same fid
            // are equal.
            return fid == other.fid && Equals(fc, other.fc);
        }

        public override bool Equals([CanBeNull] object obj)
        {
            return obj is FcFidPair && Equals((FcFidPair)obj);
        }

        public override int GetHashCode()
        {
            // Only the fid is hashed, so the same FID in different classes collides but still
            // compares unequal.
            return fid.GetHashCode();
        }
    }
}
