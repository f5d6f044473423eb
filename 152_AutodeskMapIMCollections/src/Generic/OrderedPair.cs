using System;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Represents a value type which is an ordered pair of two elements (x,y).
    /// Supports value semantics for equality checks.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [System.Diagnostics.DebuggerDisplay("First {First}, Second {Second} {this}")]
    public struct OrderedPair<T>
    {
        /// <summary>
        /// Readonly fields mean a pair never changes after construction, so its hash stays stable
        /// while it is used as a dictionary key.
        /// </summary>
        private readonly T _first;
        private readonly T _second;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderedPair{T}"/> struct.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        public OrderedPair(T first, T second)
        {
            _first = first;
            _second = second;
        }



        /// <summary>
        /// Returns the first element in the ordered pair
        /// </summary>
        public T First
        {
            get { return _first; }
        }

        /// <summary>
        /// Returns the second element in the ordered pair.
        /// </summary>
        public T Second
        {
            get { return _second; }
        }


        

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns><c>true</c> if the System.Object is equal to the current System.Object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return obj is OrderedPair<T> && Equals((OrderedPair<T>)obj);
        }


        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="pair"></param>
        /// <returns><c>true</c> if the System.Object is equal to the current System.Object; otherwise, <c>false</c>.</returns>
        public bool Equals(OrderedPair<T> pair)
        {
            // Order matters: (a, b) equals (b, a) only when a equals b. Two nulls in the same
            // position are equal.
            return (_first == null ? pair._first == null : _first.Equals(pair._first))
                && (_second == null ? pair._second == null : _second.Equals(pair._second));
        }

        /// <summary>
        /// Returns a hash code combining the hash codes of both elements.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // A null element hashes as 0, which agrees with Equals treating two nulls as equal.
            var firstHash = _first != null ? _first.GetHashCode() : 0;
            var secondHash = _second != null ? _second.GetHashCode() : 0;

            var value = (uint)firstHash;

            // Rotating the first hash by 16 bits before the XOR makes swapped pairs hash
            // differently. For int elements, (1, 2) gives 0x10000 ^ 2 = 65538 and (2, 1) gives
            // 0x20000 ^ 1 = 131073. A plain XOR would give 3 for both, and 0 for any pair of equal
            // elements.
            value = (value << 16) | (value >> 16);

            return (int)value ^ secondHash;
        }

        
        /// <summary>
        /// Returns a value indicating whether the two instances are equal.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator ==(OrderedPair<T> x, OrderedPair<T> y)
        {
            return x.Equals(y);
        }

        /// <summary>
        /// Returns a value indicating whether the two instances are not equal.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator !=(OrderedPair<T> x, OrderedPair<T> y)
        {
            return !x.Equals(y);
        }
    }
}
