/*
 * Extension methods test a plain double against bounds that carry tolerances, the reverse
 * direction of the instance methods on DoubleWithTolerance. When both bounds are
 * DoubleWithTolerance, each end is judged by its own tolerance through the mixed comparison
 * operators. When one bound is a raw double, the other bound's tolerance decides whether the value
 * sits on that raw end. Between accepts values tolerantly equal to an end, Inside rejects them,
 * and Location reports Smaller, Bigger, Inside or EqualsFirstSecond; null bounds give false or
 * Undefined.
 */
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.PlaneGeometry
{
    public static class DoubleWithToleranceExtensionMethods
    {
        /// <summary>
        /// first &lt;= value uses first's tolerance and value &lt;= second uses second's, so a
        /// value within a bound's tolerance of that bound passes.
        /// </summary>
        public static bool Between(this double value, DoubleWithTolerance first, DoubleWithTolerance second)
            => first <= value && value <= second;

        public static bool Between(this double value, DoubleWithTolerance? first, DoubleWithTolerance? second)
        {
            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return first.Value <= value && value <= second.Value;
        }

        /// <summary>
        /// The raw upper bound has no tolerance of its own, so first's tolerance decides whether
        /// value is close enough to second. Example: value 10 with first 0 and second 10 passes,
        /// because 10 &lt;= 10 holds.
        /// </summary>
        public static bool Between(this double value, DoubleWithTolerance first, double second)
            => first <= value && (value <= second || first.Tolerance.AreEqual(value, second));

        public static bool Between(this double value, DoubleWithTolerance? first, double second)
        {
            if (first == null)
            {
                return false;
            }

            return first.Value <= value && (value <= second || first.Value.Tolerance.AreEqual(value, second));
        }

        /// <summary>
        /// Mirrors the previous overload: second's tolerance is lent to the raw lower bound.
        /// </summary>
        public static bool Between(this double value, double first, DoubleWithTolerance second)
            => (first <= value || second.Tolerance.AreEqual(value, first)) && value <= second;

        public static bool Between(this double value, double first, DoubleWithTolerance? second)
        {
            if (second == null)
            {
                return false;
            }

            return (first <= value || second.Value.Tolerance.AreEqual(value, first)) && value <= second.Value;
        }

        /// <summary>
        /// Strict at both ends: the mixed &lt; operators fail when the value is tolerantly equal to
        /// a bound.
        /// </summary>
        public static bool Inside(this double value, DoubleWithTolerance first, DoubleWithTolerance second)
            => first < value && value < second;

        public static bool Inside(this double value, DoubleWithTolerance? first, DoubleWithTolerance? second)
        {
            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return first.Value < value && value < second.Value;
        }

        /// <summary>
        /// value &lt; second is a raw comparison, so first's tolerance is used to exclude values
        /// tolerantly equal to second.
        /// </summary>
        public static bool Inside(this double value, DoubleWithTolerance first, double second)
            => first < value && value < second && !first.Tolerance.AreEqual(value, second);

        public static bool Inside(this double value, DoubleWithTolerance? first, double second)
        {
            if (first == null)
            {
                return false;
            }

            return first.Value < value && value < second && !first.Value.Tolerance.AreEqual(value, second);
        }

        /// <summary>
        /// Here second's tolerance excludes values tolerantly equal to the raw first bound.
        /// </summary>
        public static bool Inside(this double value, double first, DoubleWithTolerance second)
            => first < value && !second.Tolerance.AreEqual(first, value) && value < second;

        public static bool Inside(this double value, double first, DoubleWithTolerance? second)
        {
            if (second == null)
            {
                return false;
            }

            return first < value && !second.Value.Tolerance.AreEqual(first, value) && value < second.Value;
        }

        /// <summary>
        /// Example: value 10 with bounds 0 and 10. value &lt; first is false, and value &gt; second
        /// is false since 10 &gt; 10 fails. Inside fails on value &lt; second, so the result is
        /// EqualsFirstSecond.
        /// </summary>
        public static ValueLocation Location(this double value, DoubleWithTolerance first, DoubleWithTolerance second)
            => value < first
                ? ValueLocation.Smaller
                : value > second
                    ? ValueLocation.Bigger
                    : Inside(value, first, second)
                        ? ValueLocation.Inside
                        : ValueLocation.EqualsFirstSecond;

        /// <summary>
        /// Null bounds give Undefined; otherwise the same steps run as in the non-nullable
        /// overload.
        /// </summary>
        public static ValueLocation Location(this double value, DoubleWithTolerance? first, DoubleWithTolerance? second)
        {
            if (first == null)
            {
                return ValueLocation.Undefined;
            }

            if (second == null)
            {
                return ValueLocation.Undefined;
            }

            return value < first.Value
                ? ValueLocation.Smaller
                : value > second.Value
                    ? ValueLocation.Bigger
                    : Inside(value, first.Value, second.Value)
                        ? ValueLocation.Inside
                        : ValueLocation.EqualsFirstSecond;
        }

        /// <summary>
        /// The raw lower bound borrows second's tolerance. A value slightly below first but within
        /// that tolerance is therefore not Smaller; Inside then fails too, so it ends as
        /// EqualsFirstSecond unless it exceeds second.
        /// </summary>
        public static ValueLocation Location(this double value, double first, DoubleWithTolerance second)
            => value < first && !second.Tolerance.AreEqual(value, first)
                ? ValueLocation.Smaller
                : value > second
                    ? ValueLocation.Bigger
                    : Inside(value, first, second)
                        ? ValueLocation.Inside
                        : ValueLocation.EqualsFirstSecond;

        public static ValueLocation Location(this double value, double first, DoubleWithTolerance? second)
        {
            if (second == null)
            {
                return ValueLocation.Undefined;
            }

            return value < first && !second.Value.Tolerance.AreEqual(value, first)
                ? ValueLocation.Smaller
                : value > second.Value
                    ? ValueLocation.Bigger
                    : Inside(value, first, second.Value)
                        ? ValueLocation.Inside
                        : ValueLocation.EqualsFirstSecond;
        }

        /// <summary>
        /// Mirrors the previous overload: the raw upper bound borrows first's tolerance in the
        /// Bigger test.
        /// </summary>
        public static ValueLocation Location(this double value, DoubleWithTolerance first, double second)
            => value < first
                ? ValueLocation.Smaller
                : value > second && !first.Tolerance.AreEqual(value, second)
                    ? ValueLocation.Bigger
                    : Inside(value, first, second)
                        ? ValueLocation.Inside
                        : ValueLocation.EqualsFirstSecond;

        /// <summary>
        /// A null first bound gives Undefined.
        /// </summary>
        public static ValueLocation Location(this double value, DoubleWithTolerance? first, double second)
        {
            if (first == null)
            {
                return ValueLocation.Undefined;
            }

            return value < first.Value
                ? ValueLocation.Smaller
                : value > second && !first.Value.Tolerance.AreEqual(value, second)
                    ? ValueLocation.Bigger
                    : Inside(value, first.Value, second)
                        ? ValueLocation.Inside
                        : ValueLocation.EqualsFirstSecond;
        }
    }
}
