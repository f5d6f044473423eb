namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Represents a value type which is an unordered pair of two elements {x,y}:
    /// (a, b) equals (b, a). Supports value semantics for equality checks.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [System.Diagnostics.DebuggerDisplay("First {First}, Second {Second}")]
    public struct UnorderedPair<T>
    {
        private readonly T _first;
        private readonly T _second;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnorderedPair{T}"/> struct.
        /// </summary>
        public UnorderedPair(T first, T second)
        {
            _first = first;
            _second = second;
        }

        /// <summary>
        /// Returns the first element, as it was given.
        /// </summary>
        public T First
        {
            get { return _first; }
        }

        /// <summary>
        /// Returns the second element, as it was given.
        /// </summary>
        public T Second
        {
            get { return _second; }
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is UnorderedPair<T> && Equals((UnorderedPair<T>)obj);
        }

        /// <summary>
        /// Determines whether both pairs hold the same two elements, in either order.
        /// </summary>
        public bool Equals(UnorderedPair<T> pair)
        {
            return (Same(_first, pair._first) && Same(_second, pair._second))
                || (Same(_first, pair._second) && Same(_second, pair._first));
        }

        private static bool Same(T x, T y)
        {
            return x == null ? y == null : x.Equals(y);
        }

        /// <summary>
        /// Returns a hash code that does not depend on the order of the elements.
        /// </summary>
        public override int GetHashCode()
        {
            int hash1 = _first != null ? _first.GetHashCode() : 0;
            int hash2 = _second != null ? _second.GetHashCode() : 0;
            // As in UnorderedPairEqualityComparer: the smaller hash is rotated by 16 bits before the XOR.
            if (hash1 > hash2)
            {
                int t = hash1;
                hash1 = hash2;
                hash2 = t;
            }
            uint rotated = unchecked((uint)hash1);
            rotated = (rotated >> 16) | (rotated << 16);
            return unchecked((int)rotated) ^ hash2;
        }

        /// <summary>
        /// Returns a value indicating whether the two instances are equal.
        /// </summary>
        public static bool operator ==(UnorderedPair<T> x, UnorderedPair<T> y)
        {
            return x.Equals(y);
        }

        /// <summary>
        /// Returns a value indicating whether the two instances are not equal.
        /// </summary>
        public static bool operator !=(UnorderedPair<T> x, UnorderedPair<T> y)
        {
            return !x.Equals(y);
        }
    }
}
