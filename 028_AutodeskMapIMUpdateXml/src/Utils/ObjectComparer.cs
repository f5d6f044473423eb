using System;
using System.Collections;
using System.Globalization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Extends the functionality provided by the <see cref="Comparer"/> class to properly compare numeric variables of
    /// different types.
    /// </summary>
    internal partial class ObjectComparer : IComparer
    {
        private static ObjectComparer singletonInstance;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectComparer"/> class.  Prevents a default instance from being
        /// created.
        /// </summary>
        private ObjectComparer()
        { }

        /// <summary>
        /// Gets the singleton instance of the <see cref="ObjectComparer"/> class.
        /// </summary>
        [NotNull]
        internal static ObjectComparer Instance
        {
            get
            {
                // The instance is created lazily without a lock, so two threads could each create
                // one. That is harmless, since the class holds no state.
                if (singletonInstance == null)
                {
                    singletonInstance = new ObjectComparer();
                }

                return singletonInstance;
            }
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the
        /// other.  This differs from the <see cref="Comparer"/> class because it allows you to compare, for example, two
        /// doubles, one of which can be stored as an int, and the comparison will properly reflect whether or not they are
        /// equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns> A signed integer that indicates the relative values of <i>a</i> and <i>b</i>,as shown in the following table.
        /// <list type="table">
        /// <listheader>
        /// <term>Value</term>
        /// <description>Meaning</description></listheader>
        /// <item>
        /// <term>Less than zero</term>
        /// <description><i>x</i> is less than <i>y</i>.</description></item>
        /// <item>
        /// <term>Zero</term>
        /// <description><i>x</i> is equal to <i>y</i>.</description></item>
        /// <item>
        /// <term>Greater than zero</term>
        /// <description><i>x</i> is greater than <i>y</i>.</description></item>
        /// </list></returns>
        public int Compare([CanBeNull] object x, [CanBeNull] object y)
        {
            // Trivial cases
            if (x == y)
            {
                return 0;
            }

            // A null value sorts before any value that is not null.
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Try to let the Comparer class handle the non-trivial cases
            try
            {
                // Comparer.Default throws ArgumentException when the types cannot be compared with
                // each other, for example an int against a double. Only that case moves on to the
                // conversion below.
                return Comparer.Default.Compare(x, y);
            }
            catch (ArgumentException)
            {
                // The arguments were not comparable, so we have to handle
                // this ourselves.
            }

            // Handle the situation where the object types are different,
            // for example, we're comparing an integer and a double
            Type xType = x.GetType();
            Type yType = y.GetType();

            // y is converted to the type of x first. For example, comparing 3 (int) with 3.0
            // (double) returns 0. Two numeric values are compared by value, so a fractional double
            // such as 3.5 is not rounded.
            if (x is IConvertible && y is IConvertible)
            {
                try
                {
                    TypeCode xCode = Convert.GetTypeCode(x);
                    TypeCode yCode = Convert.GetTypeCode(y);
                    if (IsNumericTypeCode(xCode) && IsNumericTypeCode(yCode))
                    {
                        if (xCode == TypeCode.Single || xCode == TypeCode.Double || yCode == TypeCode.Single || yCode == TypeCode.Double)
                        {
                            return Convert.ToDouble(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(y, CultureInfo.InvariantCulture));
                        }

                        return Convert.ToDecimal(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(y, CultureInfo.InvariantCulture));
                    }

                    // Try to convert the second value to the type of the
                    // first, and perform the comparison
                    object b = Convert.ChangeType(y, xType, CultureInfo.InvariantCulture);
                    return Comparer.Default.Compare(x, b);
                }
                catch (System.Exception e)
                {
                    // Conversion failed; try the reverse.
                    if (e is InvalidCastException || e is OverflowException)
                    {
                        // Try to convert the first value to the type of the
                        // second, and perform the comparison
                        // If the reverse conversion fails as well, the values are placed at the end.
                        try
                        {
                            object a = Convert.ChangeType(x, yType, CultureInfo.InvariantCulture);
                            return Comparer.Default.Compare(a, y);
                        }
                        catch (InvalidCastException)
                        {
                        }
                        catch (OverflowException)
                        {
                        }
                    }
                    else
                    {
                        // Other conversion failures, such as a FormatException from a string that
                        // is not numeric, are rethrown rather than sorted.
                        throw;
                    }

                    // The values were not comparable.  We still have to
                    // put them somewhere in the list, so we just put them
                    // at the end.
                    return +1;
                }
            }

            // Default - just put it somewhere in the list.
            return +1;
        }

        /// <summary>
        /// Determines whether or not two objects are equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns><c>true</c> if the objects are equal, otherwise <c>false</c>.</returns>
        public bool Equals([CanBeNull] object x, [CanBeNull] object y)
        {
            // Equality means the comparison result is 0, so values of different numeric types can
            // count as equal. Note that this hides object.Equals and does not override it.
            return Compare(x, y) == 0;
        }

        /// <summary>
        /// Determines whether a type code denotes a numeric type.
        /// </summary>
        private static bool IsNumericTypeCode(TypeCode code)
        {
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }
    }
}
