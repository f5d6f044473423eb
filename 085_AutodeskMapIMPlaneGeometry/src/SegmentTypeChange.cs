using System;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// Describes a change of segment type, which can occur within a path.
    /// </summary>
    [Serializable]
    public struct SegmentTypeChange : IComparable<SegmentTypeChange>
    {
        /// <summary>
        /// Both fields are readonly, so a change is fixed once constructed and keeps the same hash
        /// while used as a key.
        /// </summary>
        private readonly SegmentType type;
        private readonly int pointIndex;

        /// <summary>
        /// Default change (default segment type, pointIndex 0)
        /// </summary>
        public static readonly SegmentTypeChange Default = new SegmentTypeChange();

        /// <summary>
        /// Creates a new SegmentTypeChange from defined elements.
        /// </summary>
        /// <param name="type">the new segment type</param>
        /// <param name="pointIndex">the index of that point, with which the new segment begins</param>
        /// <exception cref="ArgumentOutOfRangeException">point index is less than 0</exception>
        public SegmentTypeChange(SegmentType type, int pointIndex)
        {
            // The parameterless default used by Default skips this check, but its index 0
            // satisfies it anyway.
            if (pointIndex < 0)
                throw new ArgumentOutOfRangeException("pointIndex", pointIndex, "Value must be >= 0.");
            this.type = type;
            this.pointIndex = pointIndex;
        }

        /// <summary>
        /// Gets the new segment type
        /// </summary>
        public SegmentType Type
        { get { return (this.type); } }

        /// <summary>
        /// Gets the index of that point, with which the new segment begins
        /// </summary>
        public int PointIndex
        { get { return (this.pointIndex); } }

        /// <summary>
        /// Compares two structures of this instance and another specified
        /// SegmentTypeChange structure, and returns an integer that indicates
        /// their relationship to one another.
        /// </summary>
        public int CompareTo(SegmentTypeChange other)
        {
            // Orders by point index first and only then by segment type, so sorting a list of
            // changes keeps them in their position along the path.
            int result = this.pointIndex.CompareTo(other.pointIndex);
            if (result == 0)
                return (((int)this.type).CompareTo((int)other.Type));
            else
                return (result);
        }

        /// <summary>
        /// Checks, if the specified object equals this instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return(obj is SegmentTypeChange && Equals((SegmentTypeChange)obj));
        }

        /// <summary>
        /// Checks, if the specified structure equals this instance.
        /// </summary>
        public bool Equals(SegmentTypeChange other)
        {
            return (this.type == other.type && this.pointIndex == other.pointIndex);
        }

        /// <summary>
        /// Calculates the hash code of this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // The type is shifted into the top byte, so type value 1 at index 5 gives 0x01000005.
            // Point indices of 2^24 and above overlap the type bits, which only adds hash
            // collisions.
            return ((int)this.type << 24) ^ this.pointIndex;
        }

        /// <summary>
        /// Checks, if both specified structures are equal.
        /// </summary>
        public static bool operator ==(SegmentTypeChange x, SegmentTypeChange y)
        {
            return (x.Equals(y));
        }

        /// <summary>
        /// Checks, if the specified structures are different.
        /// </summary>
        public static bool operator !=(SegmentTypeChange x, SegmentTypeChange y)
        {
            return (!x.Equals(y));
        }

    }
}
