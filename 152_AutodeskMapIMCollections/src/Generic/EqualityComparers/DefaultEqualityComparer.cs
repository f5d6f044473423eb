namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    using System.Collections.Generic;

    /// <summary>
    /// Judges equality of values of type <typeparamref name="T"/> by their own Equals and GetHashCode.
    /// </summary>
    /// <typeparam name="T">The type of the values.</typeparam>
    public sealed class DefaultEqualityComparer<T> : IEqualityComparer<T>
    {
        private static DefaultEqualityComparer<T> instance;

        /// <summary>
        /// The shared instance.
        /// </summary>
        public static DefaultEqualityComparer<T> Instance
        {
            get
            {
                if (instance == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref instance, new DefaultEqualityComparer<T>(), null);
                }
                return instance;
            }
        }

        private DefaultEqualityComparer()
        {
        }

        /// <summary>
        /// Determines whether x and y are equal; two nulls are equal.
        /// </summary>
        public bool Equals(T x, T y)
        {
            return x == null ? y == null : x.Equals(y);
        }

        /// <summary>
        /// Returns the hash code of the value; null gives 0.
        /// </summary>
        public int GetHashCode(T value)
        {
            return value == null ? 0 : value.GetHashCode();
        }
    }
}
