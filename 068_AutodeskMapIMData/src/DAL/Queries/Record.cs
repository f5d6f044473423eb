using System;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
    /// <summary>
    /// Represents a record from a database.
    /// </summary>
    public class Record : IEquatable<Record>
    {
        /// <summary>
        /// Values by field position. An entry may be replaced by a CachedConvertedPair once
        /// GetGeometry has converted it, so every reader unwraps entries before use.
        /// </summary>
        private readonly object[] data;
        private readonly string[] fieldNames;

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="fieldNames">The names of the fields</param>
        public Record([NotNull] object[] data, [NotNull] string[] fieldNames)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (fieldNames == null)
            {
                throw new ArgumentNullException("fieldNames");
            }
            // Both arrays are kept, not copied. GetGeometry therefore writes its cache pairs into
            // the caller's data array, and later changes the caller makes show up here.
            this.data = data;
            this.fieldNames = fieldNames;
        }

        /// <summary>
        /// Gets the number of fields in this record.
        /// </summary>
        public int Count
        {
            get
            {
                return data.Length;
            }
        }

        /// <summary>
        /// Gets the name of the field at the specified index.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The name of the field</returns>
        [DelegationMethod]
        public string GetName(int index)
        {
            // The bound is Count, not the length of the name array. A record trimmed by
            // WithFirstFieldsOnly rejects indexes past its own fields even though their names are
            // still present.
            if (index < 0 || index >= data.Length)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return fieldNames[index];
        }

        /// <summary>
        /// Gets the (original) value at the specified index.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The field value</returns>
        public object GetValue(int index)
        {
            // There is no range check here. An index outside 0..Count-1 throws
            // IndexOutOfRangeException from the array.
            object value = data[index];
            if (value is CachedConvertedPair)
            {
                return ((CachedConvertedPair)value).Original;
            }
            return value;
        }

        /// <summary>
        /// Gets all (original) values.
        /// </summary>
        /// <returns></returns>
        public object[] GetValues()
        {
            // Holds only unwrapped originals, so cached geometry conversions never appear in the
            // returned copy.
            object[] values = new object[data.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                values[i] = GetValue(i);
            }
            return values;
        }

        /// <summary>
        /// Gets the field value at the specified index as a string or returns null if the source value is unconvertible or null.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The field as string</returns>
        [DelegationMethod]
        public string GetString(int index)
        {
            return GetString(index, null);
        }

        /// <summary>
        /// Gets the field value at the specified index as a string or returns the value of the useInsteadOfNull property if the source value is unconvertible or null.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="useInsteadOfNull">The value to be returned instead of null, if the field cannot be converted</param>
        /// <returns>The field as string</returns>
        public string GetString(int index, string useInsteadOfNull)
        {
            object value = GetValue(index);
            // A string is returned as is, so the converter is only consulted for other types.
            if (value is string)
            {
                return (string)value;
            }
            // The converter's result is used only if it is a string. Anything else, including
            // null, yields useInsteadOfNull.
            string converted = ConverterFactory.ConvertToString(value) as string;
            return converted == null ? useInsteadOfNull : converted;
        }

        /// <summary>
        /// Gets the field as a nullable 32-bit signed integer.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>A nullable 32-bit signed integer or null if the field cannot be converted to 32-bit signed integer</returns>
        public int? GetInt32(int index)
        {
            // Every typed getter follows the same order: an exact type match is returned directly,
            // otherwise the converter is tried, and a converter result of any other type gives
            // null or the fallback.
            object value = GetValue(index);
            if (value is int)
            {
                return (int)value;
            }
            object converted = ConverterFactory.ConvertToInt32(value);
            return converted is int ? (int)converted : (int?)null;
        }

        /// <summary>
        /// Gets the field as a 32-bit signed integer.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="useInsteadOfNull">The value to be used if the field cannot be converted</param>
        /// <returns>A 32-bit signed integer or the value of the useInsteadOfNull property if the source cannot be converted to a 32-bit signed integer</returns>
        public int GetInt32(int index, int useInsteadOfNull)
        {
            object value = GetValue(index);
            if (value is int)
            {
                return (int)value;
            }
            object converted = ConverterFactory.ConvertToInt32(value);
            return converted is int ? (int)converted : useInsteadOfNull;
        }

        /// <summary>
        /// Gets the field as a nullable 64-bit signed integer.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>A nullable 64-bit signed integer or null if the field cannot be converted to 64-bit signed integer</returns>
        public long? GetInt64(int index)
        {
            object value = GetValue(index);
            if (value is long)
            {
                return (long)value;
            }
            object converted = ConverterFactory.ConvertToInt64(value);
            return converted is long ? (long)converted : (long?)null;
        }

        /// <summary>
        /// Gets the field as a 64-bit signed integer.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="useInsteadOfNull">The value to be used if the field cannot be converted</param>
        /// <returns>A 64-bit signed integer or the value of the useInsteadOfNull property if the source cannot be converted to a 64-bit signed integer</returns>
        public long GetInt64(int index, long useInsteadOfNull)
        {
            object value = GetValue(index);
            if (value is long)
            {
                return (long)value;
            }
            object converted = ConverterFactory.ConvertToInt64(value);
            return converted is long ? (long)converted : useInsteadOfNull;
        }

        /// <summary>
        /// Gets the field as a nullable single precision floating point
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>A nullable single precision floating point or null if the field cannot be converted</returns>
        public float? GetSingle(int index)
        {
            object value = GetValue(index);
            if (value is float)
            {
                return (float)value;
            }
            object converted = ConverterFactory.ConvertToSingle(value);
            return converted is float ? (float)converted : (float?)null;
        }


        /// <summary>
        /// Gets the field as a single precision floating point
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="useInsteadOfNull">The value to be used if the field cannot be converted</param>
        /// <returns>A single precision floating point or the value of the useInsteadOfNull property if the source cannot be converted.</returns>
        public double GetSingle(int index, double useInsteadOfNull)
        {
            // A stored or converted float is widened to double on return. useInsteadOfNull is
            // returned unchanged.
            object value = GetValue(index);
            if (value is float)
            {
                return (float)value;
            }
            object converted = ConverterFactory.ConvertToSingle(value);
            return converted is float ? (float)converted : useInsteadOfNull;
        }

        /// <summary>
        /// Gets the field as a nullable double precision floating point
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>A nullable double precision floating point or null if the field cannot be converted</returns>
        public double? GetDouble(int index)
        {
            object value = GetValue(index);
            if (value is double)
            {
                return (double)value;
            }
            object converted = ConverterFactory.ConvertToDouble(value);
            return converted is double ? (double)converted : (double?)null;
        }


        /// <summary>
        /// Gets the field as a double precision floating point
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="useInsteadOfNull">The value to be used if the field cannot be converted</param>
        /// <returns>A double precision floating point or the value of the useInsteadOfNull property if the source cannot be converted.</returns>
        public double GetDouble(int index, double useInsteadOfNull)
        {
            object value = GetValue(index);
            if (value is double)
            {
                return (double)value;
            }
            object converted = ConverterFactory.ConvertToDouble(value);
            return converted is double ? (double)converted : useInsteadOfNull;
        }

        /// <summary>
        /// Gets the field as a nullable decimal number
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>A nullable decimal floating point or null if the field cannot be converted</returns>
        public decimal? GetDecimal(int index)
        {
            object value = GetValue(index);
            if (value is decimal)
            {
                return (decimal)value;
            }
            object converted = ConverterFactory.ConvertToDecimal(value);
            return converted is decimal ? (decimal)converted : (decimal?)null;
        }


        /// <summary>
        /// Gets the field as a decimal number.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="useInsteadOfNull">The value to be used if the field cannot be converted</param>
        /// <returns>A double precision floating point or the value of the useInsteadOfNull property if the source cannot be converted.</returns>
        public decimal GetDecimal(int index, decimal useInsteadOfNull)
        {
            object value = GetValue(index);
            if (value is decimal)
            {
                return (decimal)value;
            }
            object converted = ConverterFactory.ConvertToDecimal(value);
            return converted is decimal ? (decimal)converted : useInsteadOfNull;
        }

        /// <summary>
        /// Gets the field as a globally unique identifier or Guid.Empty if the field cannot be converted.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The globally unique identifier</returns>
        public Guid GetGuid(int index)
        {
            // There is no nullable overload. A null or unconvertible field gives Guid.Empty, the
            // same value as a stored empty Guid.
            object value = GetValue(index);
            if (value is Guid)
            {
                return (Guid)value;
            }
            object converted = ConverterFactory.ConvertToGuid(value);
            return converted is Guid ? (Guid)converted : Guid.Empty;
        }

        /// <summary>
        /// Gets the field as a nullable System.DateTime instance.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>A nullable System.DateTime value or null if the field cannot be converted to System.DateTime</returns>
        public DateTime? GetDateTime(int index)
        {
            object value = GetValue(index);
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            object converted = ConverterFactory.ConvertToDateTime(value);
            return converted is DateTime ? (DateTime)converted : (DateTime?)null;
        }

        /// <summary>
        /// Gets the field as a System.DateTime instance.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="useInsteadOfNull">The value to be used if the field cannot be converted</param>
        /// <returns>A System.DateTime value or the value of the useInsteadOfNull property if the source cannot be converted to System.DateTime</returns>
        public DateTime GetDateTime(int index, DateTime useInsteadOfNull)
        {
            object value = GetValue(index);
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            object converted = ConverterFactory.ConvertToDateTime(value);
            return converted is DateTime ? (DateTime)converted : useInsteadOfNull;
        }

        /// <summary>
        /// Gets the field as a geometry instance.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The geometry</returns>
        [DelegationMethod]
        public Graphic.Geometry GetGeometry(int index)
        {
            // NOTE that geometry per se is an object that can neither be converted to anything nor has a literal syntax => store the converted object value in case to avoid conversions in the future.

            object value = data[index];
            // A pair from an earlier call is reused only when it holds a geometry conversion.
            // Otherwise its original value is converted again.
            CachedConvertedPair cache = value as CachedConvertedPair;

            // Try to return the cached value if any.
            if (cache != null)
            {
                if (typeof(Graphic.Geometry).Equals(cache.ConvertedType))
                {
                    // The cached result is null when the earlier conversion failed, and it is
                    // returned without retrying.
                    return (Graphic.Geometry)cache.Converted;
                }
                // Conversion continues from the original, never from a pair, so pairs never nest.
                value = cache.Original;
            }

            // Try to return an already converted value.
            Graphic.Geometry geometry = value as Graphic.Geometry;
            // A value that is already a geometry is returned without being cached.
            if (geometry != null)
            {
                return geometry;
            }

            // This is null when the value cannot be converted. The pair is stored anyway, so a
            // failed attempt is not repeated on later calls.
            geometry = ConverterFactory.ConvertToGeometry(value) as Graphic.Geometry;

            // Cache the converted value together with the original one.
            data[index] = new CachedConvertedPair(value, geometry, typeof(Graphic.Geometry));

            return geometry;
        }

        /// <summary>
        /// Holds the raw value and one converted form. Equality, hashing and GetValue look only at
        /// Original, so caching never changes what a record compares as.
        /// </summary>
        private class CachedConvertedPair
        {
            public readonly object Original;
            public readonly object Converted;
            public readonly Type ConvertedType;

            public CachedConvertedPair(object original, object converted, Type convertedType)
            {
                this.Original = original;
                this.Converted = converted;
                this.ConvertedType = convertedType;
            }
        }

        #region IEquatable<Record> Members

        /// <summary>
        /// Indicates whether this instance and a specified other instance are equal.
        /// </summary>
        /// <param name="other">The other instance</param>
        /// <returns>true if both are equal; otherwise false</returns>
        public bool Equals(Record other)
        {
            if (other == null)
            {
                return false;
            }

            // Records of different lengths are never equal, even when one is a prefix of the
            // other.
            int count = data.Length;
            if (count != other.data.Length)
            {
                return false;
            }

            for (int i = 0; i < count; ++i)
            {
                // Originals are compared, so a record with a cached geometry still equals one
                // without.
                object first = data[i];
                if (first is CachedConvertedPair)
                {
                    first = ((CachedConvertedPair)first).Original;
                }
                object second = other.data[i];
                if (second is CachedConvertedPair)
                {
                    second = ((CachedConvertedPair)second).Original;
                }

                if (first == null)
                {
                    // A null field matches a second value that is null or that reports itself
                    // equal to null.
                    if (second != null && !second.Equals(null))
                    {
                        return false;
                    }
                }
                else if (!first.Equals(second))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Indicates whether this instance and a specified other instance are equal.
        /// </summary>
        /// <param name="obj">The other instance</param>
        /// <returns>true if both are equal; otherwise false</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Record);
        }

        /// <summary>
        /// Gets the hash code of this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            // The hash is an XOR of per-field hashes, each rotated left by its index modulo 32, so
            // equal values in different positions contribute differently. Null fields contribute
            // nothing, matching Equals where null pairs with null.
            uint hash = 0;

            for (int i = 0; i < data.Length; i++)
            {
                object value = data[i];
                if (value is CachedConvertedPair)
                {
                    value = ((CachedConvertedPair)value).Original;
                }
                if (value != null)
                {
                    uint valueHashCode = (uint)value.GetHashCode();
                    if (i > 0)
                    {
                        // Example: at index 3, 0x80000001 becomes 0x0000000C. At index 32, r is 0,
                        // and C# masks a uint shift count to five bits, so the value is used
                        // unrotated.
                        int r = i & 31;
                        valueHashCode = (valueHashCode << r) | (valueHashCode >> (32 - r));
                    }
                    hash ^= valueHashCode;
                }
            }

            return (int)hash;
        }

        /// <summary>
        /// Makes a new instance containing the original, but only the first fields.
        /// </summary>
        /// <param name="count">The amount of fields to include</param>
        /// <returns></returns>
        public Record WithFirstFieldsOnly(int count)
        {
            // Asking for all fields returns this same instance, not a copy, and happens before the
            // range check.
            if (count == data.Length)
            {
                return this;
            }
            // Zero is allowed and gives an empty record.
            if (count < 0 || count > data.Length)
            {
                throw new ArgumentOutOfRangeException("count", count, "Less than zero or more than this.Count.");
            }

            object[] newData = new object[count];
            for (int i = 0; i < count; ++i)
            {
                newData[i] = data[i];
            }

            // The full field-name array is shared, and cache pairs are copied by reference, so the
            // new record keeps any geometry already cached.
            return new Record(newData, fieldNames);
        }
    }
}
