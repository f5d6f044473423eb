namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// Various math, helpers for values.
    /// </summary>
    public static class MathExtensions
    {
        /// <summary>
        /// Determines whether value is between a, b.
        /// </summary>
        /// <param name="source">The value.</param>
        /// <param name="first">Bound a.</param>
        /// <param name="second">Bound b.</param>
        /// <returns>
        ///   <c>true</c> when value is between a, b.; otherwise, <c>false</c>.
        /// </returns>
        public static bool Between(this double source, double first, double second)
        {
            // Bounds may come in either order and both ends count; with NaN anywhere the result is
            // false.
            return (first <= source && source <= second) || (second <= source && source <= first);
        }

        /// <summary>
        /// Determines whether value is between a, b - and not equals a, b.
        /// </summary>
        /// <param name="source">The value.</param>
        /// <param name="first">Bound a.</param>
        /// <param name="second">Bound b.</param>
        /// <returns>
        ///   <c>true</c> when value is between a, b.; otherwise, <c>false</c>.
        /// </returns>
        public static bool Inside(this double source, double first, double second)
        {
            // Both ends are excluded, so equal bounds make every value false.
            return (first < source && source < second) || (second < source && source < first);
        }

        /// <summary>
        /// Returns return location of number against given interval.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="first">Interval boundary a.</param>
        /// <param name="second">Interval boundary b.</param>
        /// <returns></returns>
        public static ValueLocation Location(this int source, int first, int second)
        {
            // The bounds are swapped so that first is the lower one, which makes the call order of
            // a and b irrelevant.
            if (first > second)
            {
                var e = second;
                second = first;
                first = e;
            }

            if (source < first)
            {
                return ValueLocation.Smaller;
            }

            if (source > second)
            {
                return ValueLocation.Bigger;
            }

            // After the two checks above the value lies in [first, second]; strictly inside gives
            // Inside, and what remains equals one of the bounds.
            if (first < source && source < second)
            {
                return ValueLocation.Inside;
            }

            return ValueLocation.EqualsFirstSecond;
        }

        /// <summary>
        /// Returns return location of number against given interval.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="first">Interval boundary a.</param>
        /// <param name="second">Interval boundary b.</param>
        /// <returns></returns>
        public static ValueLocation Location(this double source, double first, double second)
        {
            // The bounds are swapped as in the int overload, so their order does not matter.
            if (first > second)
            {
                var e = second;
                second = first;
                first = e;
            }

            if (source < first)
            {
                return ValueLocation.Smaller;
            }

            if (source > second)
            {
                return ValueLocation.Bigger;
            }

            if (first < source && source < second)
            {
                return ValueLocation.Inside;
            }

            // This branch also catches NaN in the source, since every comparison with NaN is
            // false.
            return ValueLocation.EqualsFirstSecond;
        }
    }
}
