/*
 * Wraps a double together with the Tolerance used to compare it, so that equality is decided by
 * the tolerance's AreEqual and not only by an exact match. Every comparison operator combines a
 * raw double comparison with the tolerant Equals: strict greater or less also needs the values to
 * be tolerantly unequal, while greater-or-equal and less-or-equal also accept tolerant equality.
 * Arithmetic carries one operand's tolerance into the result. Between, Inside and Location
 * classify this value against two bounds, using the plain double range checks from
 * Tools.Extensions plus tolerant equality at the ends. Overloads taking nullable operands treat a
 * missing value as never matching: comparisons give false and Location gives Undefined.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Tools.Extensions;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// Implements equality and ordering against plain doubles, nullable doubles and other
    /// instances, so an instance can be compared directly with raw numbers and used wherever
    /// IComparable is required.
    /// </summary>
    [DebuggerDisplay("{Value} (Tolerance: {Tolerance.Value})")]
    public struct DoubleWithTolerance : IEquatable<double>, IEquatable<DoubleWithTolerance>, IEquatable<DoubleWithTolerance?>, IComparable<double>, IComparable<double?>, IComparable<DoubleWithTolerance>, IComparable<DoubleWithTolerance?>, IComparable
    {
        /// <summary>
        /// A null tolerance throws ArgumentNullException. An instance made with
        /// default(DoubleWithTolerance) bypasses this constructor and holds a null tolerance. The
        /// Equals methods test == before calling AreEqual, so an exact match on such an instance
        /// never reaches the tolerance.
        /// </summary>
        public DoubleWithTolerance(double value, [NotNull] Tolerance tolerance)
        {
            this.value = value;
            this.tolerance = tolerance ?? throw new ArgumentNullException(nameof(tolerance));
        }

        /// <summary>
        /// Tolerance created with 0, given to every double converted through the explicit
        /// operators. It is a static field that is not readonly, so reassigning it changes the
        /// tolerance handed to every later conversion.
        /// </summary>
        [NotNull]
        public static Tolerance PreciseTolerance = Tolerance.Create(0);

        private readonly double value;

        [NotNull]
        public double Value => this.value;

        [NotNull]
        private readonly Tolerance tolerance;

        [NotNull]
        public Tolerance Tolerance => this.tolerance;

        /// <summary>
        /// Drops the tolerance and returns the raw value.
        /// </summary>
        public static explicit operator double(DoubleWithTolerance doubleWithTolerance) => doubleWithTolerance.value;

        /// <summary>
        /// The tolerance is read from PreciseTolerance at the moment of conversion.
        /// </summary>
        public static explicit operator DoubleWithTolerance(double value) => new DoubleWithTolerance(value, PreciseTolerance);

        /// <summary>
        /// Null stays null; any other value is converted like the non-nullable overload.
        /// </summary>
        public static explicit operator DoubleWithTolerance?(double? value) => value != null ? new DoubleWithTolerance(value.Value, PreciseTolerance) : (DoubleWithTolerance?)null;

#pragma warning disable  S1699 // as we know both have tolerance
        /// <summary>
        /// Between two instances, equality goes through Equals(DoubleWithTolerance), which uses the
        /// smaller tolerance. Strict order needs both a raw difference and tolerant inequality. So
        /// for two instances that compare equal, &lt; and &gt; are both false while &lt;= and &gt;=
        /// are both true.
        /// </summary>
        public static bool operator ==(DoubleWithTolerance first, DoubleWithTolerance second) => first.Equals(second);
        public static bool operator !=(DoubleWithTolerance first, DoubleWithTolerance second) => !first.Equals(second);
        public static bool operator >=(DoubleWithTolerance first, DoubleWithTolerance second) => first.value > second.value || first.Equals(second);
        public static bool operator <=(DoubleWithTolerance first, DoubleWithTolerance second) => first.value < second.value || first.Equals(second);
        public static bool operator >(DoubleWithTolerance first, DoubleWithTolerance second) => first.value > second.value && !first.Equals(second);
        public static bool operator <(DoubleWithTolerance first, DoubleWithTolerance second) => first.value < second.value && !first.Equals(second);
#pragma warning restore S1699

        /// <summary>
        /// With a raw double on the right, only this instance's tolerance applies, through
        /// Equals(double). Example: x holds 5; x &gt;= 5 is true through the exact == test in
        /// Equals, and x &gt; 5 is false for the same reason.
        /// </summary>
        public static bool operator ==(DoubleWithTolerance first, double second) => first.Equals(second);
        public static bool operator !=(DoubleWithTolerance first, double second) => !first.Equals(second);
        public static bool operator >=(DoubleWithTolerance first, double second) => first.value > second || first.Equals(second);
        public static bool operator <=(DoubleWithTolerance first, double second) => first.value < second || first.Equals(second);
        public static bool operator <(DoubleWithTolerance first, double second) => first.value < second && !first.Equals(second);
        public static bool operator >(DoubleWithTolerance first, double second) => first.value > second && !first.Equals(second);

        /// <summary>
        /// A null left operand is unequal to every double, so == gives false, != gives true and
        /// every ordering operator gives false.
        /// </summary>
        public static bool operator ==(DoubleWithTolerance? first, double second) => first != null && first.Value.Equals(second);
        public static bool operator !=(DoubleWithTolerance? first, double second) => first == null || !first.Value.Equals(second);
        public static bool operator >=(DoubleWithTolerance? first, double second) => first != null && (first.Value.value > second || first.Value.Equals(second));
        public static bool operator <=(DoubleWithTolerance? first, double second) => first != null && (first.Value.value < second || first.Value.Equals(second));
        public static bool operator <(DoubleWithTolerance? first, double second) => first != null && first.Value.value < second && !first.Value.Equals(second);
        public static bool operator >(DoubleWithTolerance? first, double second) => first != null && first.Value.value > second && !first.Value.Equals(second);

        /// <summary>
        /// Mirrors the operators above with the double on the left; the tolerance comes from the
        /// right operand.
        /// </summary>
        public static bool operator ==(double first, DoubleWithTolerance second) => second.Equals(first);
        public static bool operator !=(double first, DoubleWithTolerance second) => !second.Equals(first);
        public static bool operator >=(double first, DoubleWithTolerance second) => first > second.value || second.Equals(first);
        public static bool operator <=(double first, DoubleWithTolerance second) => first < second.value || second.Equals(first);
        public static bool operator >(double first, DoubleWithTolerance second) => first > second.value && !second.Equals(first);
        public static bool operator <(double first, DoubleWithTolerance second) => first < second.value && !second.Equals(first);

        /// <summary>
        /// A null right operand behaves like the null left case: only != returns true.
        /// </summary>
        public static bool operator ==(double first, DoubleWithTolerance? second) => second != null && second.Value.Equals(first);
        public static bool operator !=(double first, DoubleWithTolerance? second) => second == null || !second.Value.Equals(first);
        public static bool operator >=(double first, DoubleWithTolerance? second) => second != null && (first > second.Value.value || second.Value.Equals(first));
        public static bool operator <=(double first, DoubleWithTolerance? second) => second != null && (first < second.Value.value || second.Value.Equals(first));
        public static bool operator >(double first, DoubleWithTolerance? second) => second != null && first > second.Value.value && !second.Value.Equals(first);
        public static bool operator <(double first, DoubleWithTolerance? second) => second != null && first < second.Value.value && !second.Value.Equals(first);

        /// <summary>
        /// Arithmetic between two instances keeps the left operand's tolerance and ignores the
        /// right one's. The raw result follows double rules, so dividing by zero yields infinity or
        /// NaN rather than throwing.
        /// </summary>
        [CanBeNull]
        public static DoubleWithTolerance operator +(DoubleWithTolerance first, DoubleWithTolerance second) => new DoubleWithTolerance(first.value + second.value, first.Tolerance);
        [CanBeNull]
        public static DoubleWithTolerance operator -(DoubleWithTolerance first, DoubleWithTolerance second) => new DoubleWithTolerance(first.value - second.value, first.Tolerance);
        [CanBeNull]
        public static DoubleWithTolerance operator *(DoubleWithTolerance first, DoubleWithTolerance second) => new DoubleWithTolerance(first.value * second.value, first.Tolerance);
        [CanBeNull]
        public static DoubleWithTolerance operator /(DoubleWithTolerance first, DoubleWithTolerance second) => new DoubleWithTolerance(first.value / second.value, first.Tolerance);

        /// <summary>
        /// With a raw double on the right, the instance's tolerance is kept.
        /// </summary>
        [CanBeNull]
        public static DoubleWithTolerance operator +(DoubleWithTolerance first, double second) => new DoubleWithTolerance(first.value + second, first.Tolerance);
        [CanBeNull]
        public static DoubleWithTolerance operator -(DoubleWithTolerance first, double second) => new DoubleWithTolerance(first.value - second, first.Tolerance);
        [CanBeNull]
        public static DoubleWithTolerance operator *(DoubleWithTolerance first, double second) => new DoubleWithTolerance(first.value * second, first.Tolerance);
        [CanBeNull]
        public static DoubleWithTolerance operator /(DoubleWithTolerance first, double second) => new DoubleWithTolerance(first.value / second, first.Tolerance);

        /// <summary>
        /// With a raw double on the left, the right operand's tolerance is kept.
        /// </summary>
        [CanBeNull]
        public static DoubleWithTolerance operator +(double first, DoubleWithTolerance second) => new DoubleWithTolerance(first + second.value, second.Tolerance);
        [CanBeNull]
        public static DoubleWithTolerance operator -(double first, DoubleWithTolerance second) => new DoubleWithTolerance(first - second.value, second.Tolerance);
        [CanBeNull]
        public static DoubleWithTolerance operator *(double first, DoubleWithTolerance second) => new DoubleWithTolerance(first * second.value, second.Tolerance);
        [CanBeNull]
        public static DoubleWithTolerance operator /(double first, DoubleWithTolerance second) => new DoubleWithTolerance(first / second.value, second.Tolerance);

        /// <summary>
        /// Every Between overload reduces both bounds to raw doubles and judges them with this
        /// instance's tolerance, so any tolerance carried by a bound is ignored.
        /// </summary>
        public bool Between(DoubleWithTolerance first, DoubleWithTolerance second)
            => Between(first.value, second.value);

        public bool Between(DoubleWithTolerance first, double second)
            => Between(first.value, second);

        public bool Between(double first, DoubleWithTolerance second)
            => Between(first, second.value);

        /// <summary>
        /// True when the plain Between from Tools.Extensions accepts the value, or when the value
        /// is tolerantly equal to either bound. Example: value 10 with bounds 0 and 10 is accepted
        /// through Equals(10), whatever the extension decides about its ends.
        /// </summary>
        public bool Between(double first, double second)
            => this.value.Between(first, second) || Equals(first) || Equals(second);

        /// <summary>
        /// A null bound makes the range unknown, so the answer is false rather than an exception.
        /// </summary>
        public bool Between(DoubleWithTolerance? first, DoubleWithTolerance? second)
        {
            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return Between(first.Value.value, second.Value.value);
        }

        public bool Between(DoubleWithTolerance? first, double second)
        {
            if (first == null)
            {
                return false;
            }

            return Between(first.Value.value, second);
        }

        public bool Between(double first, DoubleWithTolerance? second)
        {
            if (second == null)
            {
                return false;
            }

            return Between(first, second.Value.value);
        }

        /// <summary>
        /// Like Between, every Inside overload strips the bounds to raw doubles and uses only this
        /// instance's tolerance.
        /// </summary>
        public bool Inside(DoubleWithTolerance first, DoubleWithTolerance second)
            => Inside(first.value, second.value);

        public bool Inside(DoubleWithTolerance first, double second)
            => Inside(first.value, second);

        public bool Inside(double first, DoubleWithTolerance second)
            => Inside(first, second.value);

        /// <summary>
        /// Opposite of Between at the ends: the plain Inside check must pass and the value must not
        /// be tolerantly equal to either bound. Example: value 5 with bounds 5 and 10 fails because
        /// Equals(5) is true.
        /// </summary>
        public bool Inside(double first, double second)
            => this.value.Inside(first, second) && !Equals(first) && !Equals(second);

        /// <summary>
        /// Either bound being null gives false.
        /// </summary>
        public bool Inside(DoubleWithTolerance? first, DoubleWithTolerance? second)
        {
            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return Inside(first.Value.value, second.Value.value);
        }

        public bool Inside(DoubleWithTolerance? first, double second)
        {
            if (first == null)
            {
                return false;
            }

            return Inside(first.Value.value, second);
        }

        public bool Inside(double first, DoubleWithTolerance? second)
        {
            if (second == null)
            {
                return false;
            }

            return Inside(first, second.Value.value);
        }

        public ValueLocation Location(DoubleWithTolerance first, DoubleWithTolerance second)
            => Location(first.value, second.value);

        public ValueLocation Location(double first, DoubleWithTolerance second)
            => Location(first, second.value);

        public ValueLocation Location(DoubleWithTolerance first, double second)
            => Location(first.value, second);

        /// <summary>
        /// The tests run in order: tolerantly below first gives Smaller, tolerantly above second
        /// gives Bigger, and strictly inside gives Inside. Anything left, including a value
        /// tolerantly equal to a bound, gives EqualsFirstSecond. Example: value 5 with bounds 5 and
        /// 10: this &lt; 5 fails because Equals(5) holds, this &gt; 10 fails on 5 &gt; 10, and
        /// Inside fails on the same equality, so the result is EqualsFirstSecond.
        /// </summary>
        public ValueLocation Location(double first, double second)
            => this < first
                ? ValueLocation.Smaller
                : this > second
                    ? ValueLocation.Bigger
                    : Inside(first, second)
                        ? ValueLocation.Inside
                        : ValueLocation.EqualsFirstSecond;

        /// <summary>
        /// Null bounds give Undefined instead of a location.
        /// </summary>
        public ValueLocation Location(DoubleWithTolerance? first, DoubleWithTolerance? second)
        {
            if (first == null)
            {
                return ValueLocation.Undefined;
            }

            if (second == null)
            {
                return ValueLocation.Undefined;
            }

            return Location(first.Value.value, second.Value.value);
        }

        public ValueLocation Location(double first, DoubleWithTolerance? second)
        {
            if (second == null)
            {
                return ValueLocation.Undefined;
            }

            return Location(first, second.Value.value);
        }

        public ValueLocation Location(DoubleWithTolerance? first, double second)
        {
            if (first == null)
            {
                return ValueLocation.Undefined;
            }

            return Location(first.Value.value, second);
        }

        /// <summary>
        /// An exact match short-circuits, so AreEqual is consulted only when the raw values differ.
        /// Only this instance's tolerance is used.
        /// </summary>
        public bool Equals(double other)
            => this.value == other || this.Tolerance.AreEqual(this.value, other);

        /// <summary>
        /// The tolerance with the smaller Value decides; on a tie, this instance's tolerance is
        /// taken.
        /// </summary>
        public bool Equals(DoubleWithTolerance other)
        {
            // Choose the smallest tolerance
            var tolerance = this.Tolerance.Value <= other.Tolerance.Value
                ? this.Tolerance
                : other.Tolerance;

            return this.value == other.value
                   || tolerance.AreEqual(this.value, other.value);
        }

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Null, or any object whose runtime type is not DoubleWithTolerance, is unequal. A boxed
        /// DoubleWithTolerance is compared with the tolerant Equals.
        /// </summary>
        public override bool Equals([CanBeNull] object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != typeof(DoubleWithTolerance)) return false;
            if (obj.GetType() == typeof(double)) return Equals((double)obj);
            return Equals((DoubleWithTolerance)obj);
        }

        /// <summary>
        /// A null nullable is never equal.
        /// </summary>
        public bool Equals(DoubleWithTolerance? other)
            => other != null && Equals(other.Value);

        /// <summary>
        /// Sends boxed doubles and boxed instances to the tolerant overloads; any other object is
        /// handed to double.CompareTo on the raw value.
        /// </summary>
        public int CompareTo(object? obj)
        {
            if (obj is double) return CompareTo((double)obj);
            if (obj is double?) return CompareTo((double?)obj);
            if (obj is DoubleWithTolerance) return CompareTo((DoubleWithTolerance)obj);
            if (obj is DoubleWithTolerance?) return CompareTo((DoubleWithTolerance?)obj);
            return this.Value.CompareTo(obj);
        }

        /// <summary>
        /// Returns 0 when the values are tolerantly equal under this instance's tolerance,
        /// otherwise -1 or 1 by raw order, never any other magnitude.
        /// </summary>
        public int CompareTo(double other)
        {
            if (this == other) return 0;
            return this.value < other ? -1 : 1;
        }

        /// <summary>
        /// A null double gives -1, so this instance sorts before it.
        /// </summary>
        public int CompareTo(double? other)
            => other == null
                ? -1
                : CompareTo(other.Value);

        /// <summary>
        /// Applies only this instance's tolerance, through CompareTo(double), not the
        /// smaller-tolerance rule that Equals(DoubleWithTolerance) uses for ==.
        /// </summary>
        public int CompareTo(DoubleWithTolerance other)
            => CompareTo(other.value);

        /// <summary>
        /// Null gives -1; otherwise this works like the non-nullable overload.
        /// </summary>
        public int CompareTo(DoubleWithTolerance? other)
            => other == null
                ? -1
                : CompareTo(other.Value.value);
        /// <summary>
        /// Prints only the raw value, formatted with the current culture; the tolerance is left
        /// out.
        /// </summary>
        public override string ToString() => this.value.ToString();
    }
}
