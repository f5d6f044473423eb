using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Compares objects on client side.
    /// </summary>
    public class ClientSideComparer : IComparer<object>
    {
        /// <summary>
        /// Chosen once in the constructor from the declared types. The converter turns each operand
        /// into the type that comparison expects.
        /// </summary>
        private readonly CompareDelegate compare;
        private readonly Converter<object, object> converter;

        /// <summary>
        /// Returns the order, or null when either operand is null. In that case nullComparison
        /// tells how the nulls sort: null before a value, and two nulls equal.
        /// </summary>
        private delegate int? CompareDelegate(object x, object y, Converter<object, object> converter, out int nullComparison);

        // Comparer for binary data
        private static int? CompareBinary(object x, object y, Converter<object, object> converter, out int nullComparison)
        {
            // Both operands pass through the converter first. A null result counts as a database
            // NULL.
            byte[] xBytes = (byte[])converter.Invoke(x);
            byte[] yBytes = (byte[])converter.Invoke(y);

            if (xBytes == null)
            {
                nullComparison = yBytes == null ? 0 : -1;
                return null;
            }
            if (yBytes == null)
            {
                nullComparison = 1;
                return null;
            }

            nullComparison = 0;
            // Compares byte by byte, unsigned, over the common prefix. Example: {1,9} sorts before
            // {2}, and {1,2} sorts before {1,2,0} because the shorter sequence comes first.
            for (int j = Math.Min(xBytes.Length, yBytes.Length), i = 0; i < j; ++i)
            {
                int diff = xBytes[i].CompareTo(yBytes[i]);
                if (diff != 0)
                {
                    return diff;
                }
            }
            return xBytes.Length.CompareTo(yBytes.Length);
        }

        // Comparer for types that also intrinsively implement the interface IComparable
        private static int? CompareComparable(object x, object y, Converter<object, object> converter, out int nullComparison)
        {
            IComparable xComparable = (IComparable)converter.Invoke(x);
            IComparable yComparable = (IComparable)converter.Invoke(y);

            if (xComparable == null)
            {
                nullComparison = yComparable == null ? 0 : -1;
                return null;
            }
            if (yComparable == null)
            {
                nullComparison = 1;
                return null;
            }

            nullComparison = 0;
            return xComparable.CompareTo(yComparable);
        }

        // Get the comparer for the specified type and obtain a converter to cast the source instance into appropriate types
        private static CompareDelegate GetComparer(DbDataType type, out Converter<object, object> converter)
        {
            // Each type is normalized to one client type so that mixed widths compare. All integer
            // kinds become long, Single and Double become double, and CLOB and String become
            // string.
            switch (type)
            {
                case DbDataType.BLOB:
                    converter = ConverterFactory.GetConverter(typeof(byte[]));
                    return CompareBinary;

                case DbDataType.Boolean:
                    converter = ConverterFactory.GetConverter(typeof(bool));
                    return CompareComparable;

                case DbDataType.Byte:
                case DbDataType.Int16:
                case DbDataType.Int32:
                case DbDataType.Int64:
                    converter = ConverterFactory.GetConverter(typeof(long));
                    return CompareComparable;

                case DbDataType.CLOB:
                case DbDataType.String:
                    converter = ConverterFactory.GetConverter(typeof(string));
                    return CompareComparable;

                case DbDataType.DateTime:
                    converter = ConverterFactory.GetConverter(typeof(DateTime));
                    return CompareComparable;

                case DbDataType.Double:
                case DbDataType.Single:
                    converter = ConverterFactory.GetConverter(typeof(double));
                    return CompareComparable;

                // Geometry and Other have no ordering here, so they fail when the comparer is
                // constructed rather than at comparison time.
                case DbDataType.Geometry:
                    throw new NotSupportedException("Cannot compare items of type geometry.");

                case DbDataType.Other:
                    throw new NotSupportedException("Cannot compare items of type other.");

                default:
                    throw new NotSupportedException("Cannot compare items of unknown type.");
            }
        }

        // Get the comparer for two types which may be different and obtain a converter to cast the source instances into appropriate types.
        private static CompareDelegate GetComparer(DbDataType firstType, DbDataType secondType, out Converter<object, object> converter)
        {
            // Floating points
            if ((firstType == DbDataType.Double || firstType == DbDataType.Single) ||
                (secondType == DbDataType.Double || secondType == DbDataType.Single))
            {
                // Precedence is floating point, then integers, then DateTime, then strings.
                // Example: Int32 against Double compares as double, Int16 against String as long,
                // and Boolean against String as string.
                return GetComparer(DbDataType.Double, out converter);
            }
            // Integers
            if ((firstType == DbDataType.Int64 || firstType == DbDataType.Int32 || firstType == DbDataType.Int16 || firstType == DbDataType.Byte) ||
                (secondType == DbDataType.Int64 || secondType == DbDataType.Int32 || secondType == DbDataType.Int16 || secondType == DbDataType.Byte))
            {
                return GetComparer(DbDataType.Int64, out converter);
            }
            // Datetimes
            if (firstType == DbDataType.DateTime || secondType == DbDataType.DateTime)
            {
                return GetComparer(DbDataType.DateTime, out converter);
            }
            // Strings
            if (firstType == DbDataType.String || firstType == DbDataType.CLOB ||
                secondType == DbDataType.String || secondType == DbDataType.CLOB)
            {
                return GetComparer(DbDataType.String, out converter);
            }

            // A pair of types matching none of these groups, such as Boolean with BLOB, is
            // rejected.
            throw new NotSupportedException(string.Format("Cannot compare items of types {0} and {1}.", Enum.GetName(typeof(DbDataType), firstType), Enum.GetName(typeof(DbDataType), secondType)));
        }

        /// <summary>
        /// Creates a comparer that works with the specified types.
        /// </summary>
        /// <param name="first">The type of the objects to the left side of the comparison; may be null.</param>
        /// <param name="second">The type of the objects to the right side of the comparison; may be null.</param>
        public ClientSideComparer(DbDataType? first, DbDataType? second)
        {
            // A null type means that side is unknown, and the known side then decides the
            // comparison for both operands.
            if (first != null)
            {
                if (second != null)
                {
                    // Order by items of both types
                    if (first.Value == second.Value)
                    {
                        this.compare = GetComparer(first.Value, out converter);
                    }
                    else
                    {
                        this.compare = GetComparer(first.Value, second.Value, out converter);
                    }
                }
                else
                {
                    // Order by item of left operand
                    this.compare = GetComparer(first.Value, out converter);
                }
            }
            else if (second != null)
            {
                // Order by item of right operand
                this.compare = GetComparer(second.Value, out converter);
            }
            else
            {
                // Order by undetermined items
                this.compare = CompareComparable;
                this.converter = delegate(object o) { return o; };
            }
        }

        /// <summary>
        /// Compares two instances of datasource-internal types and returns a three-state value which makes NULL known.
        /// </summary>
        /// <param name="x">The one object</param>
        /// <param name="y">The another object</param>
        /// <returns>
        /// <list type="bullet">
        /// <item><description>If both objects are know to be equal: 0.</description></item>
        /// <item><description>If the first object is know to be less than the second one: &lt;0.</description></item>
        /// <item><description>If the first object is know to be greater than the second one: &gt;0.</description></item>
        /// <item><description>If the relationship between both objects is unknown: null.</description></item>
        /// </list>
        /// </returns>
        public int? CompareThreeState(object x, object y)
        {
            int temp;
            // The null ordering is discarded, so callers see null instead.
            return compare(x, y, converter, out temp);
        }

        #region IComparer<object> Members

        /// <summary>
        /// Compares two instances of datasource-internal types.
        /// </summary>
        /// <param name="x">The one object</param>
        /// <param name="y">The another object</param>
        /// <returns>
        /// <list type="bullet">
        /// <item><description>If both objects are know to be equal: 0.</description></item>
        /// <item><description>If the first object is know to be less than the second one: &lt;0.</description></item>
        /// <item><description>If the first object is know to be greater than the second one: &gt;0.</description></item>
        /// <item><description>If the relationship between both objects is unknown: &lt;0 so the first object becomes less than the second one.</description></item>
        /// </list>
        /// </returns>
        public int Compare(object x, object y)
        {
            int nullComparison;
            int? result = compare(x, y, converter, out nullComparison);
            // Unknown results fall back to the null ordering. Null sorts before any value and two
            // nulls compare equal, so sorting with this comparer puts NULLs first.
            return result ?? nullComparison;
        }
        #endregion
    }
}
