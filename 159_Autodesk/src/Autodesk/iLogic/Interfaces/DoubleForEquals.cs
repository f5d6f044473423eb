using System;
using System.Globalization;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// A numeric parameter value as rule code sees it: a double that compares equal to another
    /// value when they differ only by the noise of unit conversion, so that a rule's
    /// "If Parameter(...) = 10" holds for a parameter stored as 9.9999999999.
    /// </summary>
    public struct DoubleForEquals : IComparable
    {
        private const double RelativeTolerance = 1e-9;

        public DoubleForEquals(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static implicit operator DoubleForEquals(double value) => new DoubleForEquals(value);

        public static implicit operator double(DoubleForEquals value) => value.Value;

        public static bool operator ==(DoubleForEquals a, DoubleForEquals b) => AreEqual(a.Value, b.Value);

        public static bool operator !=(DoubleForEquals a, DoubleForEquals b) => !AreEqual(a.Value, b.Value);

        public static bool operator <(DoubleForEquals a, DoubleForEquals b) => a.Value < b.Value && !AreEqual(a.Value, b.Value);

        public static bool operator >(DoubleForEquals a, DoubleForEquals b) => a.Value > b.Value && !AreEqual(a.Value, b.Value);

        public static bool operator <=(DoubleForEquals a, DoubleForEquals b) => !(a > b);

        public static bool operator >=(DoubleForEquals a, DoubleForEquals b) => !(a < b);

        // Rule code computes with parameter values ("d0 = d0 * 2"); VB looks for these operators
        // on the type itself rather than converting to Double first.
        public static DoubleForEquals operator +(DoubleForEquals a, DoubleForEquals b) => a.Value + b.Value;

        public static DoubleForEquals operator -(DoubleForEquals a, DoubleForEquals b) => a.Value - b.Value;

        public static DoubleForEquals operator *(DoubleForEquals a, DoubleForEquals b) => a.Value * b.Value;

        public static DoubleForEquals operator /(DoubleForEquals a, DoubleForEquals b) => a.Value / b.Value;

        public static DoubleForEquals operator %(DoubleForEquals a, DoubleForEquals b) => a.Value % b.Value;

        public static DoubleForEquals operator -(DoubleForEquals a) => -a.Value;

        public int CompareTo(object obj)
        {
            double other = obj is DoubleForEquals d ? d.Value : Convert.ToDouble(obj, CultureInfo.InvariantCulture);
            return AreEqual(Value, other) ? 0 : Value.CompareTo(other);
        }

        public override bool Equals(object obj)
        {
            if (obj is DoubleForEquals d)
                return AreEqual(Value, d.Value);
            if (obj is double x)
                return AreEqual(Value, x);
            return false;
        }

        /// <summary>
        /// Values that compare equal may hash apart; the hash only serves exact copies.
        /// </summary>
        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(CultureInfo.CurrentCulture);

        private static bool AreEqual(double a, double b)
        {
            if (a == b)
                return true;
            double scale = Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
            return Math.Abs(a - b) <= RelativeTolerance * scale;
        }
    }
}
