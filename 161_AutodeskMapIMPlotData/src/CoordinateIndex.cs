/*
 * Identifies one cell of a two-dimensional grid by a pair of integer indexes and gives it value
 * equality, so two instances holding the same pair find the same dictionary entry.
 */
using System;

namespace Autodesk.Map.IM.Plot.Data
{
    internal class CoordinateIndex : IEquatable<CoordinateIndex>
    {
        private int widthIndex;
        private int heightIndex;

        internal CoordinateIndex(int widthIndex, int heightIndex)
        {
            this.widthIndex = widthIndex;
            this.heightIndex = heightIndex;
        }

        internal int WidthIndex { get { return this.widthIndex; } }

        internal int HeighIndex { get { return this.heightIndex; } }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as CoordinateIndex);
        }

        public virtual bool Equals(CoordinateIndex coordIndex)
        {
            return coordIndex != null && coordIndex.widthIndex == this.widthIndex && coordIndex.heightIndex == this.heightIndex;
        }

        public override int GetHashCode()
        {
            // XOR makes mirrored pairs such as (1,2) and (2,1) share a hash code, and Equals still
            // tells them apart.
            return this.heightIndex.GetHashCode() ^ this.widthIndex.GetHashCode();
        }
    }
}
