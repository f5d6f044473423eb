/*
 * Wraps an FDO SQL data reader as this provider's data reader, so FDO query results can be read
 * through the ADO.NET-style record interface. Each typed getter first treats a null column as a
 * default value, then looks up the column's FDO property kind and data type and converts or
 * rejects the stored value from there. That lookup comes from an array of per-column types, built
 * on first use and then reused for the rest of the reader's life. Read and the first column-count
 * query run under the owning connection's command lock. Close and Dispose release the wrapped
 * reader, and each does its work only once.
 */
namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Threading;
    using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data;
    using Autodesk.Map.IM.Graphic;
    using OSGeo.FDO.Commands.SQL;
    using OSGeo.FDO.Expression;
    using OSGeo.FDO.Schema;

    /// <summary>
    /// Gives one forward-only result set over the wrapped FDO reader; Read must move to a row
    /// before any getter is called.
    /// </summary>
    internal class FdoDataReader : Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDataReader
    {
        /// <summary>
        /// Wrapped FDO reader that does the real row access; Close closes it and Dispose disposes
        /// it, so this wrapper owns its lifetime.
        /// </summary>
        private readonly ISQLDataReader dataReader;
        /// <summary>
        /// Command that produced the reader; its connection supplies the lock and provider name,
        /// and its text feeds the schema table.
        /// </summary>
        private readonly FdoDbCommand command;
        private readonly ProviderSpecifics providerSpecifics;
        private readonly bool useMultiThreadingLock;

        private bool disposed;
        private bool closed;

        /// <summary>
        /// Cache of (property kind, data type) per column index, null until GetFieldFdoTypes fills
        /// it; once set, FieldCount takes its length from here.
        /// </summary>
        private KeyValuePair<PropertyType, DataType>[] fieldFdoTypes;

        internal FdoDataReader(FdoDbCommand command, ISQLDataReader dataReader, bool useMultiThreadingLock)
        {
            this.command = command;
            this.dataReader = dataReader;
            this.useMultiThreadingLock = useMultiThreadingLock;
            // The provider-specific helper is chosen once from the connection's provider name and
            // is only used by GetOrdinal to map a caller's column name.
            this.providerSpecifics = ProviderSpecifics.Create(this.command.Connection.ProviderName);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// When disposing is true the reader is closed and then the FDO reader disposed; when false
        /// only the flag is set. Later calls do nothing either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Close runs first and has its own guard, so a reader that was already closed
                    // is not closed a second time before disposal.
                    this.Close();
                    this.dataReader.Dispose();
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Repeat calls do nothing, so Close before Dispose, or Close twice, reaches the FDO reader
        /// once.
        /// </summary>
        public void Close()
        {
            if (!this.closed)
            {
                this.dataReader.Close();
                this.closed = true;
            }
        }

        /// <summary>
        /// Depth is fixed at 0 because no nested readers are produced.
        /// </summary>
        public int Depth => 0;

        /// <summary>
        /// The schema table is built by DataTableFiller from this reader and the command text, so
        /// it reflects the columns of the current query.
        /// </summary>
        public DataTable GetSchemaTable()
        {
            var schema = new DataTableFiller(this, this.command.CommandText);
            return schema.GetSchemaTable();
        }

        public bool IsClosed => this.closed;

        /// <summary>
        /// Only one result set is exposed, so moving to a next one always reports false.
        /// </summary>
        public bool NextResult() => false;

        /// <summary>
        /// Advancing the FDO reader is done while holding the connection's lock for this command,
        /// so that step is serialized with other locked uses of the connection.
        /// </summary>
        public bool Read()
        {
            using (this.command.Connection.LockCommand(this.command))
            {
                return this.dataReader.ReadNext();
            }
        }

        /// <summary>
        /// Fixed at -1, the ADO.NET value meaning a row count does not apply.
        /// </summary>
        public int RecordsAffected => -1;

        /// <summary>
        /// Once the type cache exists its length answers without the lock; before that, the FDO
        /// reader is asked under the command lock.
        /// </summary>
        public int FieldCount
        {
            get
            {
                var fieldFdoTypes = this.fieldFdoTypes;
                if (fieldFdoTypes != null)
                {
                    return fieldFdoTypes.Length;
                }

                using (this.command.Connection.LockCommand(this.command))
                {
                    return this.dataReader.GetColumnCount();
                }
            }
        }

        /// <summary>
        /// A null column reads as false. Numeric types give true for any non-zero value, for
        /// example an Int32 of 5 gives true and 0.0 gives false. BLOB, CLOB, DateTime and geometry
        /// columns throw InvalidCastException.
        /// </summary>
        public bool GetBoolean(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return false;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_Boolean:
                        return this.dataReader.GetBoolean(i);

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i) != 0;

                    case DataType.DataType_Decimal:
                    case DataType.DataType_Double:
                        return this.dataReader.GetDouble(i) != 0;

                    case DataType.DataType_Int16:
                        return this.dataReader.GetInt16(i) != 0;

                    case DataType.DataType_Int32:
                        return this.dataReader.GetInt32(i) != 0;

                    case DataType.DataType_Int64:
                        return this.dataReader.GetInt64(i) != 0;

                    case DataType.DataType_Single:
                        return this.dataReader.GetSingle(i) != 0;

                    // String columns: "" gives false; "true" or "FALSE" match with case ignored;
                    // anything else is parsed as an invariant-culture float, so "0" gives false,
                    // "2.5" gives true, and text that does not parse, such as "yes", gives true.
                    case DataType.DataType_String:
                        var str = this.dataReader.GetString(i);
                        if (str.Length == 0)
                        {
                            return false;
                        }

                        if (string.Equals("true", str, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }

                        if (string.Equals("false", str, StringComparison.OrdinalIgnoreCase))
                        {
                            return false;
                        }

                        return !double.TryParse(this.dataReader.GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture, out var result) || result != 0;
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to Boolean.");
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "OSGeo.FDO.Expression.LOBValue.GetData", Justification = "Not dealing with big blobs for now...")]
        public byte GetByte(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return 0;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_Boolean:
                        return Convert.ToByte(this.dataReader.GetBoolean(i));

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i);

                    case DataType.DataType_Decimal:
                    case DataType.DataType_Double:
                        return checked((byte)this.dataReader.GetDouble(i));

                    case DataType.DataType_Int16:
                        return checked((byte)this.dataReader.GetInt16(i));

                    case DataType.DataType_Int32:
                        return checked((byte)this.dataReader.GetInt32(i));

                    case DataType.DataType_Int64:
                        return checked((byte)this.dataReader.GetInt64(i));

                    case DataType.DataType_Single:
                        return checked((byte)this.dataReader.GetSingle(i));

                    case DataType.DataType_String:
                        // Parsing uses NumberStyles.Float with the invariant culture, so a decimal
                        // point and an exponent are accepted; "1e2" gives 100, while a result
                        // outside the byte range fails.
                        return byte.Parse(this.dataReader.GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to Byte.");
        }

        /// <summary>
        /// Copies up to length bytes of the LOB value, starting at fieldOffset, into buffer at
        /// bufferoffset and returns how many were copied. A null buffer instead returns the full
        /// size of the value, so callers can size a buffer first.
        /// </summary>
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            if (fieldOffset < 0)
            {
                throw new ArgumentOutOfRangeException(paramName: "fieldOffset", message: null);
            }

            if (buffer == null)
            {
                long fieldSize;
                // The LOB is fetched and its Data read inside a using block, so only the length is
                // kept once the LOB object is disposed.
                using (var value = this.dataReader.GetLOB(i))
                {
                    fieldSize = value.Data.Length;
                }

                return fieldSize;
            }

            // The buffer checks run before the value is fetched, so bad arguments fail without
            // reading the column.
            if (bufferoffset < 0 || bufferoffset >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("bufferoffset");
            }

            if (length < 0 || bufferoffset + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(paramName: "length", message: null);
            }

            byte[] fieldValue;
            using (var value = this.dataReader.GetLOB(i))
            {
                fieldValue = value.Data;
            }

            // The copy end is clipped to the value's size. With a 10-byte value, fieldOffset 4 and
            // length 8: min(10, 12) = 10, bytes 4..9 are copied and 6 is returned.
            long fieldCopyed = Math.Min(fieldValue.Length, fieldOffset + length);
            for (long i2 = fieldOffset; i2 < fieldCopyed; i2++)
            {
                buffer[bufferoffset++] = fieldValue[i2];
            }

            // When fieldOffset is at or past the end, the loop does not run and Max turns the
            // negative difference into 0; fieldOffset 12 on 10 bytes gives min(10, 20) - 12 = -2,
            // so 0.
            return Math.Max(0, fieldCopyed - fieldOffset);
        }

        /// <summary>
        /// Reads the whole column through GetString and takes its first character; a null or empty
        /// value gives '\0'.
        /// </summary>
        public char GetChar(int i)
        {
            var str = this.GetString(i);
            return !string.IsNullOrEmpty(str) ? str[0] : '\0';
        }

        /// <summary>
        /// Same window arithmetic as GetBytes, but over the text from GetString, and a null buffer
        /// is rejected instead of reporting a length. With "hello", fieldOffset 1 and length 3:
        /// min(5, 4) = 4, so "ell" is copied and 3 is returned.
        /// </summary>
        public long GetChars(int i, long fieldOffset, char[] buffer, int bufferoffset, int length)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (bufferoffset < 0 || bufferoffset >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("bufferoffset");
            }

            if (length < 0 || bufferoffset + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(paramName: "length", message: null);
            }

            var fieldValue = this.GetString(i);
            long fieldCopyed = Math.Min(fieldValue.Length, fieldOffset + length);
            for (int i2 = (int)fieldOffset; i2 < fieldCopyed; i2++)
            {
                buffer[bufferoffset++] = fieldValue[i2];
            }

            return Math.Max(0, fieldCopyed - fieldOffset);
        }

        public System.Data.IDataReader GetData(int i)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps the FDO type to one of the DbConstants type names: every numeric kind becomes the
        /// number name, String and CLOB the string name, and any geometric property the geometry
        /// name. Other combinations throw NotImplementedException.
        /// </summary>
        public string GetDataTypeName(int i)
        {
            var pt = this.GetFieldFdoTypes(i);
            switch (pt.Key)
            {
                case PropertyType.PropertyType_DataProperty:
                    switch (pt.Value)
                    {
                        case DataType.DataType_Boolean:
                        case DataType.DataType_Byte:
                        case DataType.DataType_Decimal:
                        case DataType.DataType_Double:
                        case DataType.DataType_Int16:
                        case DataType.DataType_Int32:
                        case DataType.DataType_Int64:
                        case DataType.DataType_Single:
                            return DbConstants.DataTypeNameNumber;

                        case DataType.DataType_String:
                        case DataType.DataType_CLOB:
                            return DbConstants.DataTypeNameString;

                        case DataType.DataType_DateTime:
                            return DbConstants.DataTypeNameDate;

                        case DataType.DataType_BLOB:
                            return DbConstants.DataTypeNameBlob;

                        default:
                            throw new NotImplementedException();
                    }

                case PropertyType.PropertyType_GeometricProperty:
                    return DbConstants.DataTypeNameGeometry;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A null column reads as a DateTime of zero ticks. DateTime columns are returned as
        /// stored; String columns go through Convert.ToDateTime, which uses the current culture.
        /// Every other type throws InvalidCastException.
        /// </summary>
        public DateTime GetDateTime(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return new DateTime(ticks: 0);
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_Boolean:
                    case DataType.DataType_Byte:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_DateTime:
                        return this.dataReader.GetDateTime(i);

                    case DataType.DataType_String:
                        return Convert.ToDateTime(this.dataReader.GetString(i));
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to DateType.");
        }

        /// <summary>
        /// A null column reads as zero. Decimal columns are fetched as double and converted, so
        /// they carry double precision, and a NaN or out-of-range double makes that conversion
        /// throw OverflowException.
        /// </summary>
        public decimal GetDecimal(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return decimal.Zero;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_Boolean:
                        return Convert.ToDecimal(this.dataReader.GetBoolean(i));

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i);

                    case DataType.DataType_Decimal:
                    case DataType.DataType_Double:
                        return (decimal)this.dataReader.GetDouble(i);

                    case DataType.DataType_Int16:
                        return this.dataReader.GetInt16(i);

                    case DataType.DataType_Int32:
                        return this.dataReader.GetInt32(i);

                    case DataType.DataType_Int64:
                        return this.dataReader.GetInt64(i);

                    case DataType.DataType_Single:
                        return (decimal)this.dataReader.GetSingle(i);

                    case DataType.DataType_String:
                        // String columns are parsed with the invariant culture and
                        // NumberStyles.Float, so "1.5e3" gives 1500 no matter what the thread
                        // culture is.
                        return decimal.Parse(this.dataReader.GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to Decimal.");
        }

        /// <summary>
        /// A null column reads as 0. Double, Decimal and Int64 values are narrowed to float and can
        /// lose precision; a String is parsed with the invariant culture.
        /// </summary>
        public float GetFloat(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return 0.0f;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_Boolean:
                        return Convert.ToSingle(this.dataReader.GetBoolean(i));

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i);

                    case DataType.DataType_Decimal:
                    case DataType.DataType_Double:
                        return (float)this.dataReader.GetDouble(i);

                    case DataType.DataType_Int16:
                        return this.dataReader.GetInt16(i);

                    case DataType.DataType_Int32:
                        return this.dataReader.GetInt32(i);

                    case DataType.DataType_Int64:
                        return this.dataReader.GetInt64(i);

                    case DataType.DataType_Single:
                        return this.dataReader.GetSingle(i);

                    case DataType.DataType_String:
                        return float.Parse(this.dataReader.GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to Single.");
        }

        /// <summary>
        /// A null column reads as 0.0. Every numeric FDO type widens to double, a Boolean becomes
        /// 1.0 or 0.0, and a String is parsed with the invariant culture.
        /// </summary>
        public double GetDouble(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return 0.0;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_Boolean:
                        return Convert.ToDouble(this.dataReader.GetBoolean(i));

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i);

                    case DataType.DataType_Decimal:
                    case DataType.DataType_Double:
                        return this.dataReader.GetDouble(i);

                    case DataType.DataType_Int16:
                        return this.dataReader.GetInt16(i);

                    case DataType.DataType_Int32:
                        return this.dataReader.GetInt32(i);

                    case DataType.DataType_Int64:
                        return this.dataReader.GetInt64(i);

                    case DataType.DataType_Single:
                        return this.dataReader.GetSingle(i);

                    case DataType.DataType_String:
                        return double.Parse(this.dataReader.GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to Double.");
        }

        /// <summary>
        /// Reports the CLR type that GetValue returns for each FDO data type, with CLOB as string
        /// and BLOB as byte[]. Geometry columns report object because GetValue wraps them in a
        /// GenericFgfDatabaseValues.
        /// </summary>
        public Type GetFieldType(int i)
        {
            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            switch (fieldFdoTypes.Key)
            {
                case PropertyType.PropertyType_DataProperty:
                    switch (fieldFdoTypes.Value)
                    {
                        case DataType.DataType_Boolean:
                            return typeof(bool);

                        case DataType.DataType_Byte:
                            return typeof(byte);

                        case DataType.DataType_Int16:
                            return typeof(short);

                        case DataType.DataType_String:
                        case DataType.DataType_CLOB:
                            return typeof(string);

                        case DataType.DataType_Int32:
                            return typeof(int);

                        case DataType.DataType_Decimal:
                            return typeof(decimal);

                        case DataType.DataType_Int64:
                            return typeof(long);

                        case DataType.DataType_Double:
                            return typeof(double);

                        case DataType.DataType_DateTime:
                            return typeof(DateTime);

                        case DataType.DataType_Single:
                            return typeof(float);

                        case DataType.DataType_BLOB:
                            return typeof(byte[]);

                        default:
                            throw new NotImplementedException();
                    }

                case PropertyType.PropertyType_GeometricProperty:
                    return typeof(object);

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Built from the column's text; a null or empty value gives Guid.Empty, and text the Guid
        /// constructor cannot parse throws FormatException.
        /// </summary>
        public Guid GetGuid(int i)
        {
            var g = this.GetString(i);
            return string.IsNullOrEmpty(g) ? Guid.Empty : new Guid(g);
        }

        /// <summary>
        /// A null column reads as 0. Wider values use checked casts, so a Double of 40000.0 or an
        /// Int32 of 70000 throws OverflowException, while fractions are cut toward zero.
        /// </summary>
        public short GetInt16(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return 0;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_Boolean:
                        return Convert.ToInt16(this.dataReader.GetBoolean(i));

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i);

                    case DataType.DataType_Decimal:
                    case DataType.DataType_Double:
                        return checked((short)this.dataReader.GetDouble(i));

                    case DataType.DataType_Int16:
                        return this.dataReader.GetInt16(i);

                    case DataType.DataType_Int32:
                        return checked((short)this.dataReader.GetInt32(i));

                    case DataType.DataType_Int64:
                        return checked((short)this.dataReader.GetInt64(i));

                    case DataType.DataType_Single:
                        return checked((short)this.dataReader.GetSingle(i));

                    case DataType.DataType_String:
                        return short.Parse(this.dataReader.GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to Int16.");
        }

        /// <summary>
        /// Same conversion rules as GetInt16 but over the Int32 range; only Double, Decimal, Single
        /// and Int64 sources can overflow here.
        /// </summary>
        public int GetInt32(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return 0;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_Boolean:
                        return Convert.ToInt32(this.dataReader.GetBoolean(i));

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i);

                    case DataType.DataType_Decimal:
                    case DataType.DataType_Double:
                        return checked((int)this.dataReader.GetDouble(i));

                    case DataType.DataType_Int16:
                        return this.dataReader.GetInt16(i);

                    case DataType.DataType_Int32:
                        return this.dataReader.GetInt32(i);

                    case DataType.DataType_Int64:
                        return checked((int)this.dataReader.GetInt64(i));

                    case DataType.DataType_Single:
                        return checked((int)this.dataReader.GetSingle(i));

                    case DataType.DataType_String:
                        return int.Parse(this.dataReader.GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to Int32.");
        }

        /// <summary>
        /// A null column reads as 0; the integer types widen without loss, and floating values are
        /// cut toward zero under checked conversion.
        /// </summary>
        public long GetInt64(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return 0L;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_Boolean:
                        return Convert.ToInt64(this.dataReader.GetBoolean(i));

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i);

                    case DataType.DataType_Decimal:
                    case DataType.DataType_Double:
                        return checked((long)this.dataReader.GetDouble(i));

                    case DataType.DataType_Int16:
                        return this.dataReader.GetInt16(i);

                    case DataType.DataType_Int32:
                        return this.dataReader.GetInt32(i);

                    case DataType.DataType_Int64:
                        return this.dataReader.GetInt64(i);

                    case DataType.DataType_Single:
                        return checked((long)this.dataReader.GetSingle(i));

                    case DataType.DataType_String:
                        return long.Parse(this.dataReader.GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to Int64.");
        }

        /// <summary>
        /// Returns the name as the FDO reader reports it; no provider-specific mapping is applied,
        /// unlike GetOrdinal.
        /// </summary>
        public string GetName(int i)
        {
            return this.dataReader.GetColumnName(i);
        }

        /// <summary>
        /// Resolution first maps the name through the provider helper and asks FDO for the index.
        /// If FDO throws, a case-insensitive scan over the raw column names is tried next.
        /// </summary>
        public int GetOrdinal(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            try
            {
                var fieldName = this.providerSpecifics.GetFieldName(this.command, name);
                return this.dataReader.GetColumnIndex(fieldName);
            }
            catch (OSGeo.FDO.Common.Exception ex)
            {
                // The fallback compares against the name as the caller gave it, not the mapped
                // one, so a difference only in letter case still resolves.
                for (int i = 0; i < this.dataReader.GetColumnCount(); i++)
                {
                    if (string.Equals(this.dataReader.GetColumnName(i), name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return i;
                    }
                }

                // When FDO's message says the property was not found, an IndexOutOfRangeException
                // is thrown with the FDO error attached, as ADO.NET callers expect for an unknown
                // name; any other FDO error is rethrown unchanged.
                if (ex.Message.Contains("The property '" + name + "' was not found."))
                {
                    throw new IndexOutOfRangeException(name, ex);
                }

                throw;
            }
        }

        /// <summary>
        /// A null column gives null. Booleans become "1" or "0", and numbers and dates are
        /// formatted with the invariant culture, so a Double of 1.5 gives "1.5" in any locale. CLOB
        /// and BLOB columns throw InvalidCastException here, although GetValue returns CLOB text.
        /// </summary>
        public string GetString(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return null;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                    case DataType.DataType_CLOB:
                        break;

                    case DataType.DataType_Boolean:
                        return this.dataReader.GetBoolean(i) ? "1" : "0";

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i).ToString(CultureInfo.InvariantCulture);

                    case DataType.DataType_DateTime:
                        return this.dataReader.GetDateTime(i).ToString(CultureInfo.InvariantCulture);

                    case DataType.DataType_Decimal:
                    case DataType.DataType_Double:
                        return this.dataReader.GetDouble(i).ToString(CultureInfo.InvariantCulture);

                    case DataType.DataType_Int16:
                        return this.dataReader.GetInt16(i).ToString(CultureInfo.InvariantCulture);

                    case DataType.DataType_Int32:
                        return this.dataReader.GetInt32(i).ToString(CultureInfo.InvariantCulture);

                    case DataType.DataType_Int64:
                        return this.dataReader.GetInt64(i).ToString(CultureInfo.InvariantCulture);

                    case DataType.DataType_Single:
                        return this.dataReader.GetSingle(i).ToString(CultureInfo.InvariantCulture);

                    case DataType.DataType_String:
                        return this.dataReader.GetString(i);
                }
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to String.");
        }

        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2001:AvoidCallingProblematicMethods",
            MessageId = "OSGeo.FDO.Expression.LOBValue.GetData",
            Justification = "Not dealing with big blobs for now...")]
        public object GetValue(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return DBNull.Value;
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_Boolean:
                        return this.dataReader.GetBoolean(i);

                    case DataType.DataType_Byte:
                        return this.dataReader.GetByte(i);

                    case DataType.DataType_DateTime:
                        return this.dataReader.GetDateTime(i);

                    case DataType.DataType_Decimal:
                        return (decimal)this.dataReader.GetDouble(i);

                    case DataType.DataType_Double:
                        return this.dataReader.GetDouble(i);

                    case DataType.DataType_Int16:
                        return this.dataReader.GetInt16(i);

                    case DataType.DataType_Int32:
                        return this.dataReader.GetInt32(i);

                    case DataType.DataType_Int64:
                        return this.dataReader.GetInt64(i);

                    case DataType.DataType_Single:
                        return this.dataReader.GetSingle(i);

                    case DataType.DataType_String:
                        return this.dataReader.GetString(i);

                    case DataType.DataType_CLOB:
                        return this.dataReader.GetString(i);

                    case DataType.DataType_BLOB:
                        using (var value = this.dataReader.GetLOB(i))
                        {
                            return value.Data;
                        }
                }
            }
            else if (fieldFdoTypes.Key == PropertyType.PropertyType_GeometricProperty)
            {
                // Geometry columns return the FDO geometry bytes wrapped in a
                // GenericFgfDatabaseValues, not a raw array.
                var byteCode = this.dataReader.GetGeometry(i);
                return new GenericFgfDatabaseValues(byteCode);
            }

            throw new InvalidCastException("Unable to convert data type of field " + i + " to Int64.");
        }

        /// <summary>
        /// Fills the first FieldCount slots of values through GetValue; an array shorter than
        /// FieldCount gets an IndexOutOfRangeException when the loop reaches its end.
        /// </summary>
        public int GetValues(object[] values)
        {
            var getValues = this.FieldCount;
            for (var i = 0; i < getValues; i++)
            {
                values[i] = this.GetValue(i);
            }

            return values.Length;
        }

        /// <summary>
        /// Asks the FDO reader directly without consulting the type cache, so no index check from
        /// GetFieldFdoTypes applies here.
        /// </summary>
        public bool IsDBNull(int i) => this.dataReader.IsNull(i);

        /// <summary>
        /// Goes through GetOrdinal, so name lookup gets the same provider mapping, case-insensitive
        /// fallback and IndexOutOfRangeException for unknown names.
        /// </summary>
        public object this[string name] => this.GetValue(this.GetOrdinal(name));

        public object this[int i] => this.GetValue(i);

        /// <summary>
        /// Returns the cached (property kind, data type) pair for column i, building the cache for
        /// all columns on the first call. The index is checked against the cache, so a negative
        /// index or one at or past FieldCount throws ArgumentOutOfRangeException.
        /// </summary>
        private KeyValuePair<PropertyType, DataType> GetFieldFdoTypes(int i)
        {
            // The field is read once into a local so the whole call works on one array even if
            // another thread publishes a cache at the same time.
            var localFieldFdoTypes = this.fieldFdoTypes;
            if (localFieldFdoTypes == null)
            {
                // While the cache is still null, FieldCount takes the lock and asks the FDO
                // reader, so the array gets one slot per reported column.
                var count = this.FieldCount;
                localFieldFdoTypes = new KeyValuePair<PropertyType, DataType>[count];
                for (var i2 = 0; i2 < count; i2++)
                {
                    var propertyType = this.dataReader.GetPropertyType(i2);
                    DataType columnType;
                    if (propertyType == PropertyType.PropertyType_DataProperty)
                    {
                        columnType = this.dataReader.GetColumnType(i2);
                    }
                    else
                    {
                        // Non-data properties such as geometry have no FDO data type, so -1 is
                        // stored; that value matches no case in the getters' type switches, so
                        // those columns fall through to their InvalidCastException or
                        // NotImplementedException.
                        columnType = (DataType)(-1);
                    }

                    localFieldFdoTypes[i2] = new KeyValuePair<PropertyType, DataType>(propertyType, columnType);
                }

                // The barrier keeps the array's element writes ahead of publishing the reference,
                // so another thread that sees the field set also sees filled entries. Two threads
                // that both find null each build an array, and the later write is kept.
                Thread.MemoryBarrier();
                this.fieldFdoTypes = localFieldFdoTypes;
            }

            if (i < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(i), (object)i, "Index must not be negative.");
            }

            if (i >= localFieldFdoTypes.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(i), (object)i, "Index must be less than FieldCount.");
            }

            return localFieldFdoTypes[i];
        }

        /// <summary>
        /// Answers from the type cache, so it shares the cache's index checks and first-use build.
        /// </summary>
        public bool IsGeometryType(int i) => this.GetFieldFdoTypes(i).Key == PropertyType.PropertyType_GeometricProperty;

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "OSGeo.FDO.Expression.LOBValue.GetData", Justification = "Not dealing with big blobs for now...")]
        public DatabaseValues GetDatabaseValues(int i)
        {
            if (this.dataReader.IsNull(i))
            {
                return new GenericFgfDatabaseValues(null);
            }

            var fieldFdoTypes = this.GetFieldFdoTypes(i);
            if (fieldFdoTypes.Key == PropertyType.PropertyType_DataProperty)
            {
                // Only BLOB is handled among data types; any other data type leaves the switch and
                // reaches the InvalidCastException below.
                switch (fieldFdoTypes.Value)
                {
                    case DataType.DataType_BLOB:
                        // The LOB's Data is read inside the using block, before the LOB object is
                        // disposed.
                        using (var value = this.dataReader.GetLOB(i))
                        {
                            return new GenericFgfDatabaseValues(value.Data);
                        }
                }
            }
            else
            {
                if (fieldFdoTypes.Key == PropertyType.PropertyType_GeometricProperty)
                {
                    var byteCode = this.dataReader.GetGeometry(i);
                    return new GenericFgfDatabaseValues(byteCode);
                }
            }

            // Reached for non-BLOB data columns and for any property kind that is neither data nor
            // geometric.
            throw new InvalidCastException("Unable to convert data type of field " + i + " to DatabaseValues.");
        }
    }
}
