using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Collections.Generic.Comparers
{
    /// <summary>
    /// Compares two references.
    /// </summary>
    public sealed class ReferenceComparer<T> : System.Collections.Generic.IComparer<T> where T : class
    {
        /// <summary>
        /// ReferenceComparer&lt;T&gt; singleton accessor.
        /// </summary>
        private static ReferenceComparer<T> instance = null;
        /// <summary>
        /// Lazy singleton. CompareExchange stores only the first instance, so racing callers may
        /// build extras but all get the same one.
        /// </summary>
        public static ReferenceComparer<T> Instance
        {
            get
            {
                if (instance == null)
                    System.Threading.Interlocked.CompareExchange(ref instance, new ReferenceComparer<T>(), null);
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the ReferenceComparer&lt;T&gt; class from being created.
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
        public int Compare(T x, T y)
        {
            // Orders objects by their identity hash code, which stays fixed for an object's
            // lifetime. Distinct objects can share a hash code and then compare as 0, so a sorted
            // container using this comparer treats them as one item.
            uint fx = (uint)RuntimeHelpers.GetHashCode(x);
            uint fy = (uint)RuntimeHelpers.GetHashCode(y);
            // Compares as uint instead of subtracting, which avoids overflow. Negative hash codes
            // become large unsigned values and sort after positive ones, but the order stays
            // consistent.
            return (fx < fy) ? -1 : (fx > fy) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two signed 32 bit integers.
    /// </summary>
    public sealed class Int32Comparer : System.Collections.Generic.IComparer<int>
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
                    System.Threading.Interlocked.CompareExchange(ref instance, new Int32Comparer(), null);
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the Int32Comparer class from being created.
        /// </summary>
        private Int32Comparer()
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
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(int x, int y)
        {
            // Uses explicit tests rather than x - y, which overflows: int.MinValue - 1 wraps to
            // int.MaxValue and would report the smaller value as larger.
            return (x < y) ? -1 : (x > y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two signed 32 bit integers in reverse order.
    /// </summary>
    public sealed class Int32ReverseComparer : System.Collections.Generic.IComparer<int>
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
                    System.Threading.Interlocked.CompareExchange(ref instance, new Int32ReverseComparer(), null);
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
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the x greater than y; 0 if the x equal to y; 1 if the x less than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(int x, int y)
        {
            // Reverse order comes from swapping the tests, not from negating a result, so no value
            // overflows.
            return (x > y) ? -1 : (x < y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two signed 64 bit integers.
    /// </summary>
    public sealed class Int64Comparer : System.Collections.Generic.IComparer<long>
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
                    System.Threading.Interlocked.CompareExchange(ref instance, new Int64Comparer(), null);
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
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the x less than y; 0 if the x equal to y; 1 if the x greater than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(long x, long y)
        {
            // Same explicit tests as the 32-bit version. Long subtraction would overflow the same
            // way, and its result could not be returned as int anyway.
            return (x < y) ? -1 : (x > y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two signed 64 bit integers in reverse order.
    /// </summary>
    public sealed class Int64ReverseComparer : System.Collections.Generic.IComparer<long>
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
                    System.Threading.Interlocked.CompareExchange(ref instance, new Int64ReverseComparer(), null);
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
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the x greater than y; 0 if the x equal to y; 1 if the x less than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(long x, long y)
        {
            return (x > y) ? -1 : (x < y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two single precision floating point numbers.
    /// </summary>
    public sealed class SingleComparer : System.Collections.Generic.IComparer<float>
    {
        /// <summary>
        /// SingleComparer singleton accessor.
        /// </summary>
        private static SingleComparer instance = null;
        public static SingleComparer Instance
        {
            get
            {
                if (instance == null)
                    System.Threading.Interlocked.CompareExchange(ref instance, new SingleComparer(), null);
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="SingleComparer"/> class from being created.
        /// </summary>
        private SingleComparer()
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
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(float x, float y)
        {
            // A NaN operand makes both tests false, so NaN compares equal to every value. -0 and
            // +0 also compare equal.
            return (x < y) ? -1 : (x > y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two single precision floating point numbers in reverse order.
    /// </summary>
    public sealed class SingleReverseComparer : System.Collections.Generic.IComparer<float>
    {
        /// <summary>
        /// SingleReverseComparer singleton accessor.
        /// </summary>
        private static SingleReverseComparer instance = null;
        public static SingleReverseComparer Instance
        {
            get
            {
                if (instance == null)
                    System.Threading.Interlocked.CompareExchange(ref instance, new SingleReverseComparer(), null);
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="SingleReverseComparer"/> class from being created.
        /// </summary>
        private SingleReverseComparer()
            : base()
        {
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the x greater than y; 0 if the x equal to y; 1 if the x less than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(float x, float y)
        {
            // Same NaN rule as SingleComparer, with the tests swapped.
            return (x > y) ? -1 : (x < y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two double precision floating point numbers.
    /// </summary>
    public sealed class DoubleComparer : System.Collections.Generic.IComparer<double>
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
                    System.Threading.Interlocked.CompareExchange(ref instance, new DoubleComparer(), null);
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
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the x less than y; 0 if the x equal to y; 1 if the x greater than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(double x, double y)
        {
            // Same NaN and signed-zero rules as SingleComparer.
            return (x < y) ? -1 : (x > y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two double precision floating point numbers in reverse order.
    /// </summary>
    public sealed class DoubleReverseComparer : System.Collections.Generic.IComparer<double>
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
                    System.Threading.Interlocked.CompareExchange(ref instance, new DoubleReverseComparer(), null);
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
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the x greater than y; 0 if the x equal to y; 1 if the x less than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(double x, double y)
        {
            return (x > y) ? -1 : (x < y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two Unicode characters.
    /// </summary>
    public sealed class CharComparer : System.Collections.Generic.IComparer<char>
    {
        /// <summary>
        /// CharComparer singleton accessor.
        /// </summary>
        private static CharComparer instance = null;
        public static CharComparer Instance
        {
            get
            {
                if (instance == null)
                    System.Threading.Interlocked.CompareExchange(ref instance, new CharComparer(), null);
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="CharComparer"/> class from being created.
        /// </summary>
        private CharComparer()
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
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(char x, char y)
        {
            // Orders by UTF-16 code unit, without culture or case rules.
            return (x < y) ? -1 : (x > y) ? 1 : 0;
        }
    }

    /// <summary>
    /// Compares two immutable text values.
    /// </summary>
    public sealed class StringComparer : System.Collections.Generic.IComparer<string>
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
                    System.Threading.Interlocked.CompareExchange(ref instance, new StringComparer(), null);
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
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the x less than y; 0 if the x equal to y; 1 if the x greater than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(string x, string y)
        {
            // Ordinal, culture-free order. string.CompareOrdinal gives a sign, not always -1 or 1,
            // so callers should test only the sign. Null sorts before any string, and two nulls
            // are equal.
            return string.CompareOrdinal(x, y);
        }
    }

    /// <summary>
    /// Compares two immutable text values with respect to its embedded numbers.
    /// </summary>
    public sealed class StringNumericComparer : System.Collections.Generic.IComparer<string>
    {
        /// <summary>
        /// Instance fields
        /// </summary>
        private static StringNumericComparer instanceCurrentCulture = null;
        /// <summary>
        /// Each field backs one property below and holds the comparer for one StringComparison
        /// value, created on first use with CompareExchange.
        /// </summary>
        private static StringNumericComparer instanceCurrentCultureIgnoreCase = null;
        private static StringNumericComparer instanceInvariantCulture = null;
        private static StringNumericComparer instanceInvariantCultureIgnoreCase = null;
        private static StringNumericComparer instanceOrdinal = null;
        private static StringNumericComparer instanceOrdinalIgnoreCase = null;

        /// <summary>
        /// StringNumericComparer singleton accessor.
        /// </summary>
        public static StringNumericComparer Instance
        {
            get
            {
                // Instance is the invariant-culture comparer, not a separate object.
                return InvariantCulture;
            }
        }

        /// <summary>
        /// Extensions to StringComparer members.
        /// </summary>
        public static StringNumericComparer CurrentCulture
        {
            get
            {
                if (instanceCurrentCulture == null)
                    System.Threading.Interlocked.CompareExchange(ref instanceCurrentCulture, new StringNumericComparer(System.StringComparison.CurrentCulture), null);
                return instanceCurrentCulture;
            }
        }
        public static StringNumericComparer CurrentCultureIgnoreCase
        {
            get
            {
                if (instanceCurrentCultureIgnoreCase == null)
                    System.Threading.Interlocked.CompareExchange(ref instanceCurrentCultureIgnoreCase, new StringNumericComparer(System.StringComparison.CurrentCultureIgnoreCase), null);
                return instanceCurrentCultureIgnoreCase;
            }
        }
        public static StringNumericComparer InvariantCulture
        {
            get
            {
                if (instanceInvariantCulture == null)
                    System.Threading.Interlocked.CompareExchange(ref instanceInvariantCulture, new StringNumericComparer(System.StringComparison.InvariantCulture), null);
                return instanceInvariantCulture;
            }
        }
        public static StringNumericComparer InvariantCultureIgnoreCase
        {
            get
            {
                if (instanceInvariantCultureIgnoreCase == null)
                    System.Threading.Interlocked.CompareExchange(ref instanceInvariantCultureIgnoreCase, new StringNumericComparer(System.StringComparison.InvariantCultureIgnoreCase), null);
                return instanceInvariantCultureIgnoreCase;
            }
        }
        public static StringNumericComparer Ordinal
        {
            get
            {
                if (instanceOrdinal == null)
                    System.Threading.Interlocked.CompareExchange(ref instanceOrdinal, new StringNumericComparer(System.StringComparison.Ordinal), null);
                return instanceOrdinal;
            }
        }
        public static StringNumericComparer OrdinalIgnoreCase
        {
            get
            {
                if (instanceOrdinalIgnoreCase == null)
                    System.Threading.Interlocked.CompareExchange(ref instanceOrdinalIgnoreCase, new StringNumericComparer(System.StringComparison.OrdinalIgnoreCase), null);
                return instanceOrdinalIgnoreCase;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="StringNumericComparer"/> class from being created.
        /// </summary>
        private StringNumericComparer(System.StringComparison comparisonType) : base()
        {
            ComparisonType = comparisonType;
        }

        /// <summary>
        /// Gets the type of the comparison.
        /// </summary>
        /// <value>
        /// The type of the comparison.
        /// </value>
        public System.StringComparison ComparisonType
        {
            get;
            private set;
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// -1 if the x less than y; 0 if the x equal to y; 1 if the x greater than y.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public int Compare(string x, string y)
        {
            // Uses the comparison type fixed when this instance was created.
            return Compare(x, y, ComparisonType);
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="comparisonType">The comparison type.</param>
        /// <returns>
        /// A signed number indicating the relative values of instance and value .Less than zero instance is less than value. Zero instance is equal to value. Greater than zero instance is greater than value.
        /// </returns>
        /// <remarks>
        /// The parameter comparisonType specifies whether the comparison should use the current culture or the invariant culture, whether the comparison is case-insensitive, and whether the comparison uses word or ordinal sort rules. Specify ordinal if the strings represent symbols that are independent of culture. (That is, if x strings represent path names or uniform resources identifiers.)
        /// A null or empty string sorts before any other string.
        /// </remarks>
        public int Compare(string x, string y, System.StringComparison comparisonType)
        {
            // Texts are walked as runs of digits and single other characters. Digit runs compare
            // by numeric value, other characters one by one. The first difference in a character
            // or number decides at once. Smaller differences, such as delimiter prefix length or
            // case, are kept in result and decide only when nothing else differs.
            if (x == y)
                return 0;
            // Null sorts before any other text, and the empty text before any non-empty one.
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            int thisMarker = 0, thatMarker = 0;
            int lngth = x.Length;
            int othLngth = y.Length;
            if (lngth == 0 && othLngth == 0)
                return 0;
            if (lngth == 0)
                return -1;
            if (othLngth == 0)
                return 1;
            // A '-' counts as a sign only at index 0 and only when a digit follows. For example,
            // "-5" is negative while "a-5" and "-x" are not.
            bool thisNumericChunk = lngth > 1 && x[0] == '-' && char.IsDigit(x[1]);
            bool thatNumericChunk = othLngth > 1 && y[0] == '-' && char.IsDigit(y[1]);
            int result = 0;
            do
            {
                //// How long is any delimiter prefix? The last character is never skipped
                int thiswordlen = 0;
                // Skips a run of spaces and single or double quotes. The bound stops at the last
                // character, so the marker never passes the end even when the text is all
                // delimiters.
                while ( " \'\"".IndexOf(x[thisMarker + thiswordlen]) != -1 &&
                        thisMarker + thiswordlen < lngth - 1)
                    thiswordlen++;
                int thatwordlen = 0;
                while ( " \'\"".IndexOf(y[thatMarker + thatwordlen]) != -1 &&
                        thatMarker + thatwordlen < othLngth - 1)
                    thatwordlen++;
                // A longer delimiter prefix sorts later, but only as a tie-breaker. For example, "
                // a" against "a" finds equal letters and ends with result 1, so " a" sorts after
                // "a".
                if (result == 0)
                    result = thiswordlen - thatwordlen;
                if (result == 0 && thiswordlen == thatwordlen)
                {
                    //// Compare the delimiter prefixes by ordinal
                    for (int i = 0; i < thiswordlen; i++)
                    {
                        int cmp = x[thisMarker + i].CompareTo(y[thatMarker + i]);
                        if (cmp != 0)
                        {
                            result = cmp;
                            break;
                        }
                    }
                }
                thisMarker += thiswordlen;
                thatMarker += thatwordlen;
                //// Calculate grabChars - determine what characters can stay
                char thisChunk = x[thisMarker], thatChunk = y[thatMarker];
                // The sign at index 0 is treated as part of the number that follows it.
                bool thisIsDigit = char.IsDigit(thisChunk) || (thisMarker == 0 && thisNumericChunk),
                     thatIsDigit = char.IsDigit(thatChunk) || (thatMarker == 0 && thatNumericChunk);
                if (!thisIsDigit || !thatIsDigit)
                {
                    //// At least one is not a number
                    //// Compare the current characters
                    if (thisMarker == 0 && thisNumericChunk)
                        thisChunk = '0';
                    if (thatMarker == 0 && thatNumericChunk)
                        thatChunk = '0';
                    int chunkResult;
                    bool doOrdinalIgnoreCase = false;
                    switch (comparisonType)
                    {
                        // InvariantCulture here compares raw character codes. The other comparison
                        // types go through string.Compare on single-character strings.
                        case System.StringComparison.InvariantCulture:
                            chunkResult = thisChunk.CompareTo(thatChunk);
                            break;
                        case System.StringComparison.InvariantCultureIgnoreCase:
                            chunkResult = char.ToLowerInvariant(thisChunk).CompareTo(char.ToLowerInvariant(thatChunk));
                            break;
                        default:
                            // For the other types, a case-insensitive or culture match leaves a
                            // tie-breaker on raw character codes: under OrdinalIgnoreCase, "A" and
                            // "a" match but "A" sorts first. InvariantCultureIgnoreCase sets no
                            // such tie-breaker, so there "A" and "a" compare 0.
                            doOrdinalIgnoreCase = true;
                            chunkResult = string.Compare(thisChunk.ToString(), thatChunk.ToString(), comparisonType);
                            break;
                    }
                    if (chunkResult != 0)
                        return chunkResult;
                    if (doOrdinalIgnoreCase && result == 0)
                    {
                        if (result == 0 && thisChunk < thatChunk)
                            result = -1;
                        if (result == 0 && thisChunk > thatChunk)
                            result = 1;
                    }
                }
                else
                {
                    //// Both substrings are numbers
                    int nextThisMarker = thisMarker + 1;
                    // Moves each next marker to the last digit of its run.
                    while (nextThisMarker < lngth)
                    {
                        if (!char.IsDigit(x[nextThisMarker]))
                            break;
                        nextThisMarker++;
                    }
                    nextThisMarker--;
                    int nextThatMarker = thatMarker + 1;
                    while (nextThatMarker < othLngth)
                    {
                        if (!char.IsDigit(y[nextThatMarker]))
                            break;
                        nextThatMarker++;
                    }
                    nextThatMarker--;
                    //// Get rid of leading zeroes (shift markers instead of removing from substring)
                    int prevThisMarker = nextThisMarker,
                        prevThatMarker = nextThatMarker;
                    int thisNumberlength = 0, thatNumberlength = 0;
                    // The multiplier is -1 when the number starts at index 0 and a sign was found.
                    // For two negative numbers, this makes the larger magnitude sort first.
                    int resultMultiplier = thisMarker == 0 && (thisNumericChunk | thatNumericChunk) ? -1 : 1;
                    // With exactly one negative number, that number sorts first, whatever the
                    // digits.
                    if (resultMultiplier == -1 && thisNumericChunk ^ thatNumericChunk)
                    {
                        //// a negative number sorts before a non-negative one
                        if (thisNumericChunk)
                            return -1;
                        return 1;
                    }
                    int chunkResult = 0;
                    // Walks both digit runs from their last digit leftwards in step, padding the
                    // shorter run with '0' and reading the sign as '0'. Each differing digit
                    // overwrites chunkResult, so the leftmost, most significant difference wins.
                    // Example: "a12" against "a9" sees 2 vs 9 (-1), then 1 vs 0 (1), so "a12"
                    // sorts after "a9". Leading zeros match padding, so "007" and "7" compare
                    // equal. For negatives, "-3" against "-12" ends at 1, so "-3" sorts after
                    // "-12".
                    do
                    {
                        thisChunk = prevThisMarker >= 0 ? x[prevThisMarker] : '0';
                        thatChunk = prevThatMarker >= 0 ? y[prevThatMarker] : '0';
                        if ( (prevThisMarker < thisMarker) || (thisChunk == '-'))
                            thisChunk = '0';
                        if ( (prevThatMarker < thatMarker) || (thatChunk == '-'))
                            thatChunk = '0';
                        int digitResult = thisChunk.CompareTo(thatChunk);
                        if (digitResult != 0)
                        {
                            //// don't break here
                            //// preserve numerical distance of digits
                            chunkResult = digitResult;
                            chunkResult *= resultMultiplier;
                        }
                        if (thisChunk == '0')
                            thisNumberlength++;
                        else
                            thisNumberlength = 0;
                        if (thatChunk == '0')
                            thatNumberlength++;
                        else
                            thatNumberlength = 0;
                        prevThisMarker--;
                        prevThatMarker--;
                    } while (prevThisMarker >= thisMarker || prevThatMarker >= thatMarker);
                    if (chunkResult != 0)
                        return chunkResult;
                    if (result == 0 && thisNumberlength > thatNumberlength)
                        result = -1;
                    if (result == 0 && thisNumberlength < thatNumberlength)
                        result = 1;
                    // Markers jump to the last digit of each run; the increments below step past
                    // it.
                    thisMarker = nextThisMarker;
                    thatMarker = nextThatMarker;
                }
                thisMarker++;
                thatMarker++;
            } while (thisMarker < lngth && thatMarker < othLngth);
            // When one text runs out first with everything so far matching, the longer text sorts
            // after, e.g. "ab" before "abc".
            if (thisMarker < lngth)
                return 1;
            if (thatMarker < othLngth)
                return -1;
            // All chunks matched, so only a recorded tie-breaker, if any, separates the texts.
            return result;
        }
    }

    /// <summary>
    /// Compares the specified T pair set as unordered.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class UnorderedPairComparer<T> : System.Collections.Generic.IComparer<UnorderedPair<T>>
    {
        /// <summary>
        /// The comparer
        /// </summary>
        private readonly System.Collections.Generic.IComparer<T> _comparer;
        /// <summary>
        /// Initializes a new instance of the <see cref="UnorderedPairComparer&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        public UnorderedPairComparer(System.Collections.Generic.IComparer<T> comparer)
        {
            _comparer = comparer;
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>A signed number indicating the relative values of x and y</returns>
        public int Compare(UnorderedPair<T> x, UnorderedPair<T> y)
        {
            // xf <= xs, yf <= ys
            T xf, xs;
            // Each pair is put in ascending order first, so (3, 1) and (1, 3) compare 0. Pairs
            // with equal members keep their order.
            if (_comparer.Compare(x.First, x.Second) <= 0)
            {
                xf = x.First;
                xs = x.Second;
            }
            else
            {
                xf = x.Second;
                xs = x.First;
            }
            T yf, ys;
            if (_comparer.Compare(y.First, y.Second) <= 0)
            {
                yf = y.First;
                ys = y.Second;
            }
            else
            {
                yf = y.Second;
                ys = y.First;
            }
            // compare the smaller items first, then the larger ones
            int cmp = _comparer.Compare(xf, yf);
            if (cmp == 0)
                cmp = _comparer.Compare(xs, ys);
            return cmp;
        }
    }
    /// <summary>
    /// Compares the specified T pair set as ordered.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class OrderedPairComparer<T> : System.Collections.Generic.IComparer<OrderedPair<T>>
    {
        /// <summary>
        /// The comparer
        /// </summary>
        private readonly System.Collections.Generic.IComparer<T> _comparer;
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderedPairComparer&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        public OrderedPairComparer(System.Collections.Generic.IComparer<T> comparer)
        {
            _comparer = comparer;
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>A signed number indicating the relative values of x and y</returns>
        public int Compare(OrderedPair<T> x, OrderedPair<T> y)
        {
            // Lexicographic: Second is compared only when First is equal, so (1, 9) sorts before
            // (2, 0).
            int cmp = _comparer.Compare(x.First, y.First);
            if (cmp == 0)
                cmp = _comparer.Compare(x.Second, y.Second);
            return cmp;
        }
    }
}
