/*
 * Builds, for a target Type, a Converter<object, object> delegate that turns loosely typed values
 * such as strings, boxed numbers or DBNull into a value of that type. GetConverter dispatches to
 * the generic, value-type or reference-type lookup, and each lookup returns one of the static
 * converter methods. Nullable<T> and enum targets instead get a small wrapper object that holds
 * the converter for T or the enum Type and is bound into the delegate. An unsupported target type
 * throws NotImplementedException when the converter is requested, not when it is first used. Most
 * converters map null and DBNull to null, parse strings with the invariant culture, and otherwise
 * fall back to IConvertible.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.MetaData
{
    /// <summary>
    /// Serveral kind of converters for converting one object to another in a certain type.
    /// </summary>
    internal static class ConverterFactory
    {
        /// <summary>
        /// Gets the converter by corresponding type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        [DelegationMethod]
        public static Converter<object, object> GetConverter(Type type)
        {
            // With no target type, the identity converter is returned, so DBNull and every other
            // value pass through unchanged.
            if (null == type)
            {
                // Returns an converter that converts to object type, 
                // it just return the original object.
                return ConvertToObject;
            }

            // This check must come before IsValueType: Nullable<T> is itself a value type, and in
            // the value-type lookup it would match nothing and throw.
            if (type.IsGenericType)
            {
                return GetGenericConverter(type);
            }

            // Enums are value types too, so they are routed here and handled inside the value-type
            // lookup.
            if (type.IsValueType)
            {
                return GetValueTypeConverter(type);
            }

            return GetReferenceTypeConverter(type);
        }

        /// <summary>
        /// Gets the generic converter.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        [BlameCallerForException(typeof(NotImplementedException))]
        private static Converter<object, object> GetGenericConverter(Type type)
        {
            // For int?, baseType is the open Nullable<> and paramTypes holds the single argument
            // int.
            Type baseType = type.GetGenericTypeDefinition();
            Type[] paramTypes = type.GetGenericArguments();

            if (typeof(Nullable<>).Equals(baseType))
            {
                // The constructor calls GetConverter recursively for T, so int? gets
                // ConvertToInt32 wrapped. A Nullable of an unsupported struct therefore throws
                // here, at lookup time.
                NullableConverter nullableConverter = new NullableConverter(paramTypes[0]);

                // The delegate is bound to this instance, so the inner converter it holds lives as
                // long as the returned delegate.
                return nullableConverter.ConvertToNullable;
            }

            // Any other generic type, such as a list or dictionary, has no converter.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the value type converter.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        [BlameCallerForException(typeof(NotImplementedException))]
        private static Converter<object, object> GetValueTypeConverter(Type type)
        {
            // Enums are tested first. The later checks use exact Type equality, so value types not
            // listed here (short, uint, sbyte, TimeSpan and so on) reach the final throw.
            if (type.IsEnum)
            {
                EnumConverter enumConverter = new EnumConverter(type);

                return enumConverter.ConvertToEnum;
            }

            if (type.Equals(typeof(bool)))
            {
                return ConvertToBool;
            }

            if (type.Equals(typeof(byte)))
            {
                return ConvertToByte;
            }
            
            if (type.Equals(typeof(int)))
            {
                return ConvertToInt32;
            }

            if (type.Equals(typeof(long)))
            {
                return ConvertToInt64;
            }

            if (type.Equals(typeof(float)))
            {
                return ConvertToSingle;
            }

            if (type.Equals(typeof(double)))
            {
                return ConvertToDouble;
            }

            if (type.Equals(typeof(decimal)))
            {
                return ConvertToDecimal;
            }

            if (type.Equals(typeof(char)))
            {
                return ConvertToChar;
            }

            if (type.Equals(typeof(DateTime)))
            {
                return ConvertToDateTime;
            }

            if (type.Equals(typeof(Guid)))
            {
                return ConvertToGuid;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the reference type converter.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        [BlameCallerForException(typeof(NotImplementedException))]
        private static Converter<object, object> GetReferenceTypeConverter(Type type)
        {
            // Matching is exact, so a type derived from Geometry is not accepted here and falls
            // through to the throw.
            if (type.Equals(typeof(string)))
            {
                return ConvertToString;
            }

            if (type.Equals(typeof(Geometry)))
            {
                return ConvertToGeometry;
            }

            if (type.Equals(typeof(object)))
            {
                return ConvertToObject;
            }

            throw new NotImplementedException();
        }

        #region CataConverter

        /// <summary>
        /// Converter for converting objects to nullable object.
        /// </summary>
        private class NullableConverter
        {
            /// <summary>
            /// Holds the converter for the underlying T of Nullable&lt;T&gt;. Null and DBNull give
            /// null before it is asked, since the Guid converter turns them into Guid.Empty.
            /// </summary>
            private Converter<object, object> innerConverter;

            [DelegationMethod]
            internal NullableConverter(Type valueType)
            {
                // The inner converter is resolved once, when the wrapper is built, and reused for
                // every call.
                innerConverter = ConverterFactory.GetConverter(valueType);
            }

            internal object ConvertToNullable(object obj)
            {
                if (null == obj || System.DBNull.Value == obj)
                {
                    return null;
                }

                // The inner converter returns a boxed T. A boxed T is also how a Nullable<T> with
                // a value is boxed, so the result can be returned unchanged as the nullable value.
                object innerResult = innerConverter(obj);

                if (null == innerResult)
                {
                    return null;
                }

                return innerResult;
            }
        }

        /// <summary>
        /// Converter for converting objects to enum object.
        /// </summary>
        private class EnumConverter
        {
            /// <summary>
            /// Target enum type, fixed at construction.
            /// </summary>
            private Type enumType;

            /// <summary>
            /// Initializes  instance of converting the object to portrayed emunType
            /// </summary>
            /// <param name="enumType">This is the type to which the object has to be converted to.</param>
            internal EnumConverter(Type enumType)
            {
                this.enumType = enumType;
            }

            /// <summary>
            /// COnverts the given object to a enumType object
            /// </summary>
            /// <param name="obj">This is the object that is to be converted</param>
            internal object ConvertToEnum(object obj)
            {
                // Going through Int64 lets the enum accept numeric strings, fractional strings and
                // any IConvertible number. For example, "2.9" fails the integer parse, parses as
                // the double 2.9, is floored to 2 and then becomes the enum value 2.
                object result = ConvertToInt64(obj);

                if (null == result)
                {
                    return null;
                }

                // The unbox to long is valid because every non-null result of ConvertToInt64 is a
                // boxed long. Enum.ToObject does not require the number to match a named member.
                return Enum.ToObject(enumType, (long)result);
            }
        }

        #endregion CataConverter

        #region defaultConverters

        /// <summary>
        /// Converts to bool. The text "true" or "false" is matched in any letter case; anything
        /// else convertible counts as true when its value is not zero.
        /// </summary>
        internal static object ConvertToBool(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            string str = obj as string;
            if (null != str)
            {
                if (string.Equals("true", str, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (string.Equals("false", str, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            // Strings are IConvertible too, so other text reaches this point: "0" gives false,
            // "2.5" gives true, and text that is not a number makes ToDecimal throw.
            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                decimal zero = decimal.Zero;
                // Comparing as decimal treats every numeric type alike, so a double 0.0 or the
                // string "0.00" gives false.
                return !zero.Equals(convertible.ToDecimal(CultureInfo.InvariantCulture));
            }

            // Only objects that are neither null, DBNull nor IConvertible reach this throw.
            throw new NotImplementedException();
        }

        internal static object ConvertToByte(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            string str = obj as string;
            if (null != str)
            {
                byte result;
                // NumberStyles.Integer allows surrounding whitespace and a leading sign but no
                // decimal point, so "12.9" fails here and is retried as a double.
                if (byte.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }

                double db;
                if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out db))
                {
                    // Floor rounds toward negative infinity, not toward zero: "12.9" becomes 12,
                    // while "-0.5" becomes -1.
                    db = Math.Floor(db);
                    // Out-of-range values are not cast. They drop to the IConvertible path, which
                    // parses the string again and throws.
                    if (Byte.MinValue <= db && db <= Byte.MaxValue)
                    {
                        return (byte)db;
                    }
                }
            }

            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                // Non-string inputs follow the Convert rules, which round to the nearest even
                // number instead of flooring. The double 3.5 gives 4, while the string "3.5" gave
                // 3 above.
                return convertible.ToByte(CultureInfo.InvariantCulture);
            }

            throw new NotImplementedException();
        }

        internal static object ConvertToInt32(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            string str = obj as string;
            if (null != str)
            {
                int result;
                // Same scheme as the byte converter, widened to Int32. For example, "-3.5" parses
                // as a double, is floored to -4 and is returned as -4.
                if (Int32.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }

                double db;
                if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out db))
                {
                    db = Math.Floor(db);
                    // Keeps the cast to int limited to floored values that fit. Larger strings
                    // fall through to ToInt32, which rejects them.
                    if (Int32.MinValue <= db && db <= Int32.MaxValue)
                    {
                        return (int)db;
                    }
                }
            }

            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                return convertible.ToInt32(CultureInfo.InvariantCulture);
            }

            throw new NotImplementedException();
        }

        internal static object ConvertToInt64(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            string str = obj as string;
            if (null != str)
            {
                long result;
                // Same scheme as the Int32 converter; the enum converter relies on every result
                // here being a boxed long.
                if (Int64.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }

                double db;
                if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out db))
                {
                    db = Math.Floor(db);
                    if (Int64.MinValue <= db && db <= Int64.MaxValue)
                    {
                        return (long)db;
                    }
                }
            }

            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                return convertible.ToInt64(CultureInfo.InvariantCulture);
            }

            throw new NotImplementedException();
        }

        internal static object ConvertToSingle(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            string str = obj as string;
            float result;
            // There is no flooring or range step. A string that fails this parse is handed to the
            // string's own IConvertible conversion, so bad text ends in that call's exception
            // rather than null.
            if (null != str && float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }

            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                return convertible.ToSingle(CultureInfo.InvariantCulture);
            }

            throw new NotImplementedException();
        }

        internal static object ConvertToDouble(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            string str = obj as string;
            double result;
            // Same scheme as ConvertToSingle, with double precision.
            if (null != str && double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }

            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                return convertible.ToDouble(CultureInfo.InvariantCulture);
            }

            throw new NotImplementedException();
        }

        internal static object ConvertToDecimal(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            string str = obj as string;
            decimal result;
            // Parsing straight to decimal keeps the digits of a string such as "0.1" exactly,
            // without a trip through double.
            if (null != str && decimal.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }

            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                return convertible.ToDecimal(CultureInfo.InvariantCulture);
            }

            throw new NotImplementedException();
        }

        internal static object ConvertToChar(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                // A string converts only if it is exactly one character long; a number converts to
                // the character with that code.
                return convertible.ToChar(CultureInfo.InvariantCulture);
            }

            throw new NotImplementedException();
        }

        internal static object ConvertToDateTime(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                // Strings are parsed with the invariant culture; a boxed number is rejected by
                // ToDateTime instead of being read as a date.
                return convertible.ToDateTime(CultureInfo.InvariantCulture);
            }

            throw new NotImplementedException();
        }

        internal static object ConvertToGuid(object obj)
        {
            // Unlike the other converters, missing values become Guid.Empty and never null; a
            // Nullable<Guid> column still reads null, as NullableConverter checks first.
            if (null == obj || System.DBNull.Value == obj)
            {
                return Guid.Empty;
            }

            // A boxed Guid is returned as the same object.
            if (obj is Guid)
            {
                return obj;
            }

            // Here we use cast to throw exception if not satisfied.
            return new Guid((string)obj);
        }

        internal static object ConvertToString(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            string str = obj as string;
            if (null != str)
            {
                return (string)str;
            }

            if (obj is Guid)
            {
                // An empty format string gives the default hyphenated 32-digit form.
                return ((Guid)(obj)).ToString(String.Empty, CultureInfo.InvariantCulture);
            }

            IConvertible convertible = obj as IConvertible;
            if (null != convertible)
            {
                // The invariant culture keeps the output independent of the thread culture, so the
                // double 1.5 always becomes "1.5".
                return convertible.ToString(CultureInfo.InvariantCulture);
            }

            throw new NotImplementedException();
        }

        internal static object ConvertToGeometry(object obj)
        {
            if (null == obj || System.DBNull.Value == obj)
            {
                return null;
            }

            // Raw database values are tested first; building the geometry is left to
            // DatabaseValues.
            DatabaseValues dv = obj as DatabaseValues;
            if (null != dv)
            {
                return dv.BuildGeometry();
            }

            // An existing Geometry is returned as the same reference, without a copy.
            Geometry geom = obj as Geometry;
            if (null != geom)
            {
                return geom;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Identity converter, used both when no target type is given and when the target is
        /// object.
        /// </summary>
        private static object ConvertToObject(object obj)
        {
            return obj;
        }

        #endregion defaultConverters
    }
}
