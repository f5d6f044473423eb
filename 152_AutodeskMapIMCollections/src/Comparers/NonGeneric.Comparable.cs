using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Collections.Comparers
{
    /// <summary>
    /// Compares objects that are comparable as an argument.
    /// </summary>
    public sealed class ComparableComparer : System.Collections.IComparer
    {
        /// <summary>
        /// ComparableComparer singleton accessor.
        /// </summary>
        private static ComparableComparer instance = null;
        /// <summary>
        /// Plain lazy initialization without CompareExchange. Concurrent first calls may create and
        /// return different instances, but the class has no state, so any of them orders the same
        /// way.
        /// </summary>
        public static ComparableComparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new ComparableComparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ComparableComparer"/> class from being created.
        /// </summary>
        private ComparableComparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the instance less than obj; 0 if the instance equal to obj; 1 if the instance greater than obj.
        /// </returns>
        public int Compare(object x, object y)
        {
            // A non-null x must implement IComparable, otherwise the cast throws
            // InvalidCastException. When only y is set, its result against null is negated so the
            // argument order still holds. Two nulls compare 0.
            if (x != null)
                return ((System.IComparable)x).CompareTo(y);
            if (y != null)
                return -((System.IComparable)y).CompareTo(x);
            return 0;
        }
    }

    /// <summary>
    /// Compares objects that are comparable in reverse order as an argument.
    /// </summary>
    public sealed class ComparableReverseComparer : System.Collections.IComparer
    {
        /// <summary>
        /// ComparableReverseComparer singleton accessor.
        /// </summary>
        private static ComparableReverseComparer instance = null;
        /// <summary>
        /// Same unsynchronised lazy initialization as ComparableComparer.
        /// </summary>
        public static ComparableReverseComparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new ComparableReverseComparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ComparableReverseComparer"/> class from being created.
        /// </summary>
        private ComparableReverseComparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// Less than zero if the x greater than y; 0 if the x equal to y; greater than zero if the x less than y.
        /// </returns>
        public int Compare(object x, object y)
        {
            // Negates the forward comparison. For a null x, y.CompareTo(null) is returned
            // unnegated, so under the usual rule that any object is greater than null, null sorts
            // last.
            if (x != null)
                return -((System.IComparable)x).CompareTo(y);
            if (y != null)
                return ((System.IComparable)y).CompareTo(x);
            return 0;
        }
    }

    /// <summary>
    /// Compares two references.
    /// </summary>
    public sealed class ReferenceComparer : System.Collections.IComparer
    {
        /// <summary>
        /// ReferenceComparer singleton accessor.
        /// </summary>
        private static ReferenceComparer instance = null;
        /// <summary>
        /// Same unsynchronised lazy initialization as ComparableComparer.
        /// </summary>
        public static ReferenceComparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new ReferenceComparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ReferenceComparer"/> class from being created.
        /// </summary>
        private ReferenceComparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the x less than y; 0 if the x equal to y; 1 if the x greater than y.
        /// </returns>
        public int Compare(object x, object y)
        {
            // Boxed values are rejected because each boxing makes a new object, so identity order
            // would say nothing about the values. Null passes this test.
            if (x is System.ValueType || y is System.ValueType)
                throw new System.InvalidOperationException();
            // Same identity-hash order as the generic ReferenceComparer: distinct objects sharing
            // a hash code compare 0.
            uint fx = (uint)RuntimeHelpers.GetHashCode(x);
            uint fy = (uint)RuntimeHelpers.GetHashCode(y);
            return (fx < fy) ? -1 : (fx > fy) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two signed 32 bit integers.
    /// </summary>
    public sealed class Int32Comparer : System.Collections.IComparer
    {
        /// <summary>
        /// Int32Comparer singleton accessor.
        /// </summary>
        private static Int32Comparer instance = null;
        public static Int32Comparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new Int32Comparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="Int32Comparer"/> class from being created.
        /// </summary>
        private Int32Comparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x obj.
        /// </summary>
        /// <param name="xObj">The x obj.</param>
        /// <param name="yObj">The y obj.</param>
        /// <returns>
        /// -1 if the x less than y; 0 if the x equal to y; 1 if the x greater than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(object xObj, object yObj)
        {
            // Unboxing needs exactly a boxed int. A boxed long or short throws
            // InvalidCastException, and null throws NullReferenceException. Explicit tests avoid
            // the overflow of x - y.
            int x = (int)xObj, y = (int)yObj;
            return (x < y) ? -1 : (x > y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two signed 32 bit integers in reverse order.
    /// </summary>
    public sealed class Int32ReverseComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Int32ReverseComparer singleton accessor.
        /// </summary>
        private static Int32ReverseComparer instance = null;
        public static Int32ReverseComparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new Int32ReverseComparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="Int32ReverseComparer"/> class from being created.
        /// </summary>
        private Int32ReverseComparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x obj.
        /// </summary>
        /// <param name="xObj">The x obj.</param>
        /// <param name="yObj">The y obj.</param>
        /// <returns>
        /// -1 if the x greater than y; 0 if the x equal to y; 1 if the x less than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(object xObj, object yObj)
        {
            // Same unboxing rules as Int32Comparer, with the tests swapped.
            int x = (int)xObj, y = (int)yObj;
            return (x > y) ? -1 : (x < y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two signed 64 bit integers.
    /// </summary>
    public sealed class Int64Comparer : System.Collections.IComparer
    {
        /// <summary>
        /// Int64Comparer singleton accessor.
        /// </summary>
        private static Int64Comparer instance = null;
        public static Int64Comparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new Int64Comparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="Int64Comparer"/> class from being created.
        /// </summary>
        private Int64Comparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x obj.
        /// </summary>
        /// <param name="xObj">The x obj.</param>
        /// <param name="yObj">The y obj.</param>
        /// <returns>
        /// -1 if the x less than y; 0 if the x equal to y; 1 if the x greater than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(object xObj, object yObj)
        {
            // Needs exactly a boxed long; a boxed int throws InvalidCastException, so callers
            // cannot mix integer widths.
            long x = (long)xObj, y = (long)yObj;
            return (x < y) ? -1 : (x > y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two signed 64 bit integers in reverse order.
    /// </summary>
    public sealed class Int64ReverseComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Int64ReverseComparer singleton accessor.
        /// </summary>
        private static Int64ReverseComparer instance = null;
        public static Int64ReverseComparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new Int64ReverseComparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="Int64ReverseComparer"/> class from being created.
        /// </summary>
        private Int64ReverseComparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x obj.
        /// </summary>
        /// <param name="xObj">The x obj.</param>
        /// <param name="yObj">The y obj.</param>
        /// <returns>
        /// -1 if the x greater than y; 0 if the x equal to y; 1 if the x less than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(object xObj, object yObj)
        {
            long x = (long)xObj, y = (long)yObj;
            return (x > y) ? -1 : (x < y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two double precision floating point numbers.
    /// </summary>
    public sealed class DoubleComparer : System.Collections.IComparer
    {
        /// <summary>
        /// DoubleComparer singleton accessor.
        /// </summary>
        private static DoubleComparer instance = null;
        public static DoubleComparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new DoubleComparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="DoubleComparer"/> class from being created.
        /// </summary>
        private DoubleComparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x obj.
        /// </summary>
        /// <param name="xObj">The x obj.</param>
        /// <param name="yObj">The y obj.</param>
        /// <returns>
        /// -1 if the x less than y; 0 if the x equal to y; 1 if the x greater than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(object xObj, object yObj)
        {
            // Needs a boxed double. NaN compares equal to every value because both tests fail.
            double x = (double)xObj, y = (double)yObj;
            return (x < y) ? -1 : (x > y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two double precision floating point numbers in reverse order.
    /// </summary>
    public sealed class DoubleReverseComparer : System.Collections.IComparer
    {
        /// <summary>
        /// DoubleReverseComparer singleton accessor.
        /// </summary>
        private static DoubleReverseComparer instance = null;
        public static DoubleReverseComparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new DoubleReverseComparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="DoubleReverseComparer"/> class from being created.
        /// </summary>
        private DoubleReverseComparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x obj.
        /// </summary>
        /// <param name="xObj">The x obj.</param>
        /// <param name="yObj">The y obj.</param>
        /// <returns>
        /// -1 if the x greater than y; 0 if the x equal to y; 1 if the x less than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(object xObj, object yObj)
        {
            // Same unboxing and NaN rules as DoubleComparer, reversed.
            double x = (double)xObj, y = (double)yObj;
            return (x > y) ? -1 : (x < y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two immutable text values.
    /// </summary>
    public sealed class StringComparer : System.Collections.IComparer
    {
        /// <summary>
        /// StringComparer singleton accessor.
        /// </summary>
        private static StringComparer instance = null;
        public static StringComparer Instance
        {
            get
            {
                if (instance == null)
                    instance = new StringComparer();
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="StringComparer"/> class from being created.
        /// </summary>
        private StringComparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x obj.
        /// </summary>
        /// <param name="xObj">The x obj.</param>
        /// <param name="yObj">The y obj.</param>
        /// <returns>
        /// -1 if the x less than y; 0 if the x equal to y; 1 if the x greater than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(object xObj, object yObj)
        {
            // A non-string argument throws InvalidCastException. Null passes the cast and sorts
            // before any string. The result is a sign, not always -1 or 1.
            string x = (string)xObj, y = (string)yObj;
            return string.CompareOrdinal(x, y);
        }
    }
}
