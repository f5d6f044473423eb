/*
 * Orders two arbitrary values, placing null first. When the default comparer rejects a pair of
 * different types, it converts one value to the other's type and compares again.
 */
using System;
using System.Collections;
using System.Globalization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    #region Class ObjectComparer

    /// <summary>
    /// Comparer for various underlying types (enumsm iconvertible)
    /// </summary>
    internal class ObjectComparer : IComparer
    {
        #region Singleton

        /// <summary>
        /// Created on the first access to Instance and reused after that.
        /// </summary>
        private static ObjectComparer singletonInstance;
        private ObjectComparer() { }
        [NotNull]
        internal static ObjectComparer Instance
        {
            get
            {
                if (singletonInstance == null)
                {
                    // NOT Thread Safe 
                    singletonInstance = new ObjectComparer();
                }
                return singletonInstance;
            }
        }

        #endregion
        /// <summary>
        /// Null is considered as less then any other
        /// </summary>
        public int Compare([CanBeNull] object x, [CanBeNull] object y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            try
            {
                // The default comparer throws ArgumentException for pairs it cannot compare
                // directly, for example an int against a long; those pairs fall through to
                // conversion.
                return Comparer.Default.Compare(x, y);
            }
            catch (ArgumentException)
            {
                // try to figure out a cast
            }

            var xType = x.GetType();
            var yType = y.GetType();
            if (x is IConvertible && y is IConvertible)
            {
                try
                {
                    // y is converted to x's type first: for x = 5 (int) and y = 5L, y becomes 5
                    // and the result is 0.
                    var newY = Convert.ChangeType(y, xType, CultureInfo.InvariantCulture);
                    return Comparer.Default.Compare(x, newY);
                }
                catch (Exception ex)
                {
                    // Only cast and overflow failures lead to the reverse conversion; others, such
                    // as a FormatException for x = 5 and y = "abc", are rethrown. For x = 5 and y
                    // = long.MaxValue, y overflows int, so x is converted to long instead and the
                    // result is -1.
                    if (!(ex is InvalidCastException || ex is OverflowException))
                        throw;
                    var newX = Convert.ChangeType(x, yType, CultureInfo.InvariantCulture);
                    try
                    {
                        return Comparer.Default.Compare(newX, y);
                    }
                    catch (InvalidCastException)
                    {
                    }
                    catch (OverflowException)
                    {
                    }
                }
            }

            // Values that cannot be brought to a common comparable type are reported as greater.
            return 1;
        }
        /// <summary>
        /// IComparer-based equals
        /// </summary>
        public bool Equals([CanBeNull] object x, [CanBeNull] object y)
        {
            // Equality means Compare returns 0, so 5 and 5L count as equal.
            return Compare(x, y) == 0;
        }
    }

    #endregion
}
