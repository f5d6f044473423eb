using System;
using System.Data;
using System.Globalization;
using System.Threading;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data;
using MgPropertyType = OSGeo.MisaLor.MgPropertyType;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
	/// <summary>
	/// Implements <see cref="System.Data.IDataReader"/> interface on top of an underlying
	/// FDO feature data reader. 
	/// </summary>
	internal class DataReader : Data.IDataReader, System.Data.IDataReader
	{
		private readonly OSGeo.MisaLor.MgSqlDataReader dataReader;
		private readonly DbCommand command;
		private readonly ProviderSpecifics providerSpecifics;
		private bool disposed;
		private bool closed;
		private int[] fieldPropertyTypes;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataReader"/> class. 
		/// </summary>
		/// <param name="command">The command associated with the data reader, used for the <see cref="EntityConnection.LockCommand"/> method.</param>
		/// <param name="dataReader">The feature data reader to be wrapped.</param>
		internal DataReader (DbCommand command, OSGeo.MisaLor.MgSqlDataReader dataReader)
		{
			this.command = command;
			this.dataReader = dataReader;
			// The provider-specific rules are chosen once, from the connection's provider name,
			// and are used for name lookups in GetOrdinal.
			this.providerSpecifics = ProviderSpecifics.Create (this.command.Connection.ProviderName);
		}

		#region IDataReader Members

		/// <summary>
		/// Releases all resources used.
		/// </summary>
		public void Dispose ()
		{
			Dispose(true);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="DataReader"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose (bool disposing)
		{
			// Dispose can be called repeatedly. Close runs before the wrapped reader is disposed,
			// and Close's own flag makes sure the wrapped reader is closed only once, even if
			// Close was already called.
			if (!this.disposed)
			{
				if (disposing)
				{
					this.Close ();
					this.dataReader.Dispose ();
				}
				// The flag is set even when disposing is false, so later calls do nothing.
				this.disposed = true;
			}
		}

		/// <summary>
		/// Close the <see cref="System.Data.IDataReader"/> Object.
		/// </summary>
		public void Close ()
		{
			if (!this.closed)
			{
				this.dataReader.Close ();
				this.closed = true;
			}
		}

		/// <summary>
		/// Gets a value indicating the depth of nesting for the current row.
		/// </summary>
		public int Depth
		{
			// Rows are flat, so nesting depth is always 0.
			get { return 0; }
		}

		/// <summary>
		/// Returns a <see cref="DataTable"/> that describes the column metadata of the <see cref="System.Data.IDataReader"/>.
		/// </summary>
		/// <returns>A <see cref="DataTable"/> that describes the column metadata.</returns>
		public DataTable GetSchemaTable ()
		{
			// The schema table is rebuilt from the command text on every call; nothing is cached.
			var filler = new DataTableFiller (this, this.command.CommandText);
			return filler.GetSchemaTable ();
		}

		/// <summary>
		/// Gets a value indicating whether the data reader is closed.
		/// </summary>
		public bool IsClosed
		{
			get { return this.closed; }
		}

		/// <summary>
		/// Advances the <see cref="System.Data.IDataReader"/> to the next result, when reading
		/// the results of batch SQL statements.
		/// </summary>
		/// <returns>
		/// Always return <c>false</c>.
		/// </returns>
		public bool NextResult ()
		{
			// FDO SqlCommand doesn't support batch SQL statements.
			return false;
		}

		/// <summary>
		/// Advances the data reader to the next record.
		/// </summary>
		/// <returns><c>true</c> if there are more rows; otherwise, <c>false</c>.</returns>
		public bool Read ()
		{
			// ReadNext runs under the connection's lock for this command. The using block releases
			// the lock even if ReadNext throws.
			using (this.command.Connection.LockCommand (this.command))
			{
				return this.dataReader.ReadNext ();
			}
		}

		/// <summary>
		/// Gets the number of rows changed, inserted, or deleted by execution of the SQL statement. 
		/// </summary>
		/// <returns>Always returns -1.</returns>
		public int RecordsAffected
		{
			// -1 is the ADO.NET value for a reader that does not report changed rows.
			get { return -1; }
		}

		/// <summary>
		/// Gets the number of columns in the current row. 
		/// </summary>
		public int FieldCount
		{
			get
			{
				// Once the type cache exists, the count comes from its length and no command lock
				// is taken. Before that, the count is asked of the reader under the lock.
				var fieldPropertyTypes = this.fieldPropertyTypes;
				if (fieldPropertyTypes != null)
				{
					return fieldPropertyTypes.Length;
				}
				using (this.command.Connection.LockCommand (this.command))
				{
					return this.dataReader.GetPropertyCount ();
				}
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a <see cref="Boolean"/>.
		/// </summary>
		public bool GetBoolean (int i)
		{
			// A null column yields the type's default value instead of throwing. The same holds
			// for every typed getter here, so callers must use IsDBNull to tell null apart from a
			// real false or 0.
			if (this.dataReader.IsNull (i))
			{
				return false;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Boolean:
					return this.dataReader.GetBoolean (i);
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i) != 0;
				case MgPropertyType.Decimal:
				case MgPropertyType.Double:
					return this.dataReader.GetDouble (i) != 0d;
				case MgPropertyType.Int16:
					return this.dataReader.GetInt16 (i) != 0;
				case MgPropertyType.Int32:
					return this.dataReader.GetInt32 (i) != 0;
				case MgPropertyType.Int64:
					return this.dataReader.GetInt64 (i) != 0;
				case MgPropertyType.Single:
					return this.dataReader.GetSingle (i) != 0;
				case MgPropertyType.String:
					// ORACLE-PROVIDER workaround
					var s = this.dataReader.GetString (i);
					// An empty string counts as false, the same as a null column.
					if (s.Length == 0)
					{
						return false;
					}
					// "True", "TRUE" and "true" all match, since the comparison ignores case.
					if (string.Equals (bool.TrueString, s, StringComparison.OrdinalIgnoreCase))
					{
						return true;
					}
					if (string.Equals (bool.FalseString, s, StringComparison.OrdinalIgnoreCase))
					{
						return false;
					}
					double d;
					// MYSQL. ENTERPRISE-PROVIDER doesn't pass exponent as invariant, so workaround is to stipulate NumberStyles.Float
					return !double.TryParse (this.dataReader.GetString (i), NumberStyles.Float, CultureInfo.InvariantCulture, out d) || (d != 0d);
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Boolean.");
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a <see cref="Byte"/>.
		/// </summary>
		public byte GetByte (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				return 0;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Boolean:
					return this.dataReader.GetBoolean (i) ? (byte) 1 : (byte) 0;
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i);
				case MgPropertyType.Decimal:
				case MgPropertyType.Double:
					// Checked casts throw OverflowException when the value is out of range instead
					// of wrapping, so 300 throws. A fractional value is truncated toward zero, so
					// 2.9 gives 2.
					return checked ((byte) this.dataReader.GetDouble (i));
				case MgPropertyType.Int16:
					return checked ((byte) this.dataReader.GetInt16 (i));
				case MgPropertyType.Int32:
					return checked ((byte) this.dataReader.GetInt32 (i));
				case MgPropertyType.Int64:
					return checked ((byte) this.dataReader.GetInt64 (i));
				case MgPropertyType.Single:
					return checked ((byte) this.dataReader.GetSingle (i));
				case MgPropertyType.String:
					// With NumberStyles.Float, integer parsing accepts exponents and zero
					// fractions, so "1e2" gives 100 and "2.0" gives 2. A non-zero fraction such as
					// "2.5" throws.
					return byte.Parse (this.dataReader.GetString (i), NumberStyles.Float, CultureInfo.InvariantCulture);
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Byte.");
			}
		}

		/// <summary>
		/// Reads a stream of bytes from the specified column offset into the buffer as an array, starting at the given buffer offset.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <param name="fieldOffset">The index within the field from which to begin the read operation.</param>
		/// <param name="buffer">The buffer into which to read the stream of bytes.</param>
		/// <param name="bufferoffset">The index for <paramref name="buffer"/> to begin the read operation.</param>
		/// <param name="length">The maximum length to copy into the buffer.</param>
		/// <returns>
		/// The actual number of bytes read.
		/// </returns>
		public long GetBytes (int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			// A negative field offset is rejected before the BLOB is fetched.
			if (fieldOffset < 0)
			{
				throw new ArgumentOutOfRangeException ("fieldOffset");
			}

			OSGeo.MisaLor.MgByteReader byteReader = null;
			try
			{
				byteReader = this.dataReader.GetBLOB (i);

				// A null buffer returns the total BLOB length without copying, so a caller can
				// size its buffer first. The byte reader is still disposed by the finally block.
				if (buffer == null)
				{
					return byteReader.GetLength ();
				}

				// The buffer offset must lie inside the buffer, so a zero-length buffer is always
				// rejected, even when length is 0.
				if (bufferoffset < 0 || bufferoffset >= buffer.Length)
				{
					throw new ArgumentOutOfRangeException ("bufferoffset");
				}
				if (length < 0 || bufferoffset + length > buffer.Length)
				{
					throw new ArgumentOutOfRangeException ("length");
				}

				// The whole BLOB is read into memory on every call and then sliced. For a 10-byte
				// BLOB with fieldOffset 4 and length 8, endIndex is 10, so 6 bytes are copied and
				// 6 is returned. With fieldOffset 12, nothing is copied and the result is 0.
				var tempBuffer = new byte[byteReader.GetLength ()];
				var actualLength = byteReader.Read (tempBuffer, tempBuffer.Length);

				var endIndex = Math.Min (tempBuffer.Length, fieldOffset + length);
				for (var index = fieldOffset; index < endIndex; index++)
				{
					buffer[bufferoffset++] = tempBuffer[index];
				}
				return Math.Max (0, endIndex - fieldOffset);
			}
			finally
			{
				if (byteReader != null)
				{
					byteReader.Dispose ();
				}
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a <see cref="Char"/>.
		/// </summary>
		public char GetChar (int i)
		{
			var s = this.GetString (i);
			// Only the first character is returned. A null or empty string gives '\0'.
			return !string.IsNullOrEmpty (s) ? s[0] : '\0';
		}

		/// <summary>
		/// Reads a stream of characters from the specified column offset into the buffer as an array, starting at the given buffer offset.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <param name="fieldOffset">The index within the row from which to begin the read operation.</param>
		/// <param name="buffer">The buffer into which to read the stream of bytes.</param>
		/// <param name="bufferoffset">The index for <paramref name="buffer"/> to begin the read operation.</param>
		/// <param name="length">The maximum length to copy into the buffer.</param>
		/// <returns>
		/// The actual number of characters read.
		/// </returns>
		public long GetChars (int i, long fieldOffset, char[] buffer, int bufferoffset, int length)
		{
			// Unlike GetBytes, a null buffer is rejected here; there is no length query.
			if (buffer == null)
			{
				throw new ArgumentNullException ("buffer");
			}
			if (bufferoffset < 0 || bufferoffset >= buffer.Length)
			{
				throw new ArgumentOutOfRangeException ("bufferoffset");
			}
			if (length < 0 || bufferoffset + length > buffer.Length)
			{
				throw new ArgumentOutOfRangeException ("length");
			}

			var tempBuffer = this.GetString (i);
			// For "abcdef" with fieldOffset 2 and length 3, endIndex is 5, so "cde" is copied and
			// 3 is returned.
			var endIndex = Math.Min (tempBuffer.Length, fieldOffset + length);
			for (var index = (int) fieldOffset; index < endIndex; index++)
			{
				buffer[bufferoffset++] = tempBuffer[index];
			}
			return Math.Max (0, endIndex - fieldOffset);
		}

		/// <summary>
		/// Returns an <see cref="System.Data.IDataReader"/> for the specified column ordinal.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// An <see cref="System.Data.IDataReader"/> instance.
		/// </returns>
		public System.Data.IDataReader GetData (int i)
		{
			throw new NotImplementedException ();
		}

		/// <summary>
		/// A string representing the data type of the specified column.
		/// </summary>
		/// <param name="i">The zero-based column ordinal of record to read.</param>
		/// <returns>
		/// A string representing the data type of the specified column.
		/// </returns>
		/// <remarks>
		/// This method is not really about FDO or Oracle, it's to be compatible with DataTable.Load method.
		/// </remarks>
		public string GetDataTypeName (int i)
		{
			// All numeric types share one type name, and Clob shares the string name. An unknown
			// property type throws rather than guessing.
			switch (this.GetFieldPropertyType (i))
			{
				case MgPropertyType.Boolean:
				case MgPropertyType.Byte:
				case MgPropertyType.Single:
				case MgPropertyType.Decimal:
				case MgPropertyType.Double:
				case MgPropertyType.Int16:
				case MgPropertyType.Int32:
				case MgPropertyType.Int64:
					return DbConstants.DataTypeNameNumber;
				case MgPropertyType.String:
				case MgPropertyType.Clob:
					return DbConstants.DataTypeNameString;
				case MgPropertyType.DateTime:
					return DbConstants.DataTypeNameDate;
				case MgPropertyType.Blob:
					return DbConstants.DataTypeNameBlob;
				case MgPropertyType.Geometry:
					return DbConstants.DataTypeNameGeometry;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a <see cref="DateTime"/>.
		/// </summary>
		public DateTime GetDateTime (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				// A null date gives tick 0, which is DateTime.MinValue.
				return new DateTime (0);
			}

			int year;
			int month;
			int day;
			int hour;
			int minute;
			int second;
			int microseconds;
			long ticks;
			var fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.DateTime:
					// The native date object is disposed as soon as its components are copied,
					// before the .NET DateTime is built.
					OSGeo.MisaLor.MgDateTime t = null;

					try
					{
						t = this.dataReader.GetDateTime (i);

						year = (int) t.GetYear ();
						month = (int) t.GetMonth ();
						day = (int) t.GetDay ();
						hour = (int) t.GetHour ();
						minute = (int) t.GetMinute ();
						second = t.GetSecond ();
						microseconds = (int) t.GetMicrosecond ();
					}
					finally
					{
						if (t != null)
						{
							t.Dispose ();
						}
					}

					DateTime datetime;
					try
					{
						// Components outside the DateTime range make this constructor throw
						// ArgumentException. The catch turns that into default(DateTime), the same
						// value a null column gives.
						datetime = new DateTime(year, month, day, hour, minute, second);
						ticks = datetime.Ticks;
						// One microsecond is 10 ticks, so 250 microseconds add 2500 ticks.
						ticks += ((long) microseconds) * 10; // convert micro to 100 nano
						return new DateTime (ticks);
					}
					catch(ArgumentException)
					{
						return default(DateTime);
					}
				case MgPropertyType.String:
					// SQLSERVER-PROVIDER doesn't support returning date type yet.
					return Convert.ToDateTime (this.dataReader.GetString (i));
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to DateType.");
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a <see cref="Decimal"/>.
		/// </summary>
		public decimal GetDecimal (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				return Decimal.Zero;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Boolean:
					return this.dataReader.GetBoolean (i) ? 1 : 0;
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i);
				case MgPropertyType.Decimal:
				case MgPropertyType.Double:
					// Decimal columns arrive as double, so precision is limited to a double's. The
					// decimal constructor throws OverflowException for NaN, infinity or
					// out-of-range values.
					return new decimal (this.dataReader.GetDouble (i));
				case MgPropertyType.Int16:
					return this.dataReader.GetInt16 (i);
				case MgPropertyType.Int32:
					return this.dataReader.GetInt32 (i);
				case MgPropertyType.Int64:
					return this.dataReader.GetInt64 (i);
				case MgPropertyType.Single:
					return new decimal (this.dataReader.GetSingle (i));
				case MgPropertyType.String:
					return decimal.Parse (this.dataReader.GetString (i), NumberStyles.Float, CultureInfo.InvariantCulture);
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Decimal.");
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a single-precision floating-point number.
		/// </summary>
		public float GetFloat (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				return 0f;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Boolean:
					return this.dataReader.GetBoolean (i) ? 1 : 0;
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i);
				case MgPropertyType.Decimal:
				case MgPropertyType.Double:
					// This narrowing is unchecked. Precision is lost, and values beyond float's
					// range become infinity instead of throwing.
					return (float) this.dataReader.GetDouble (i);
				case MgPropertyType.Int16:
					return this.dataReader.GetInt16 (i);
				case MgPropertyType.Int32:
					return this.dataReader.GetInt32 (i);
				case MgPropertyType.Int64:
					// The implicit conversion from long to float can round large values.
					return this.dataReader.GetInt64 (i);
				case MgPropertyType.Single:
					return this.dataReader.GetSingle (i);
				case MgPropertyType.String:
					return float.Parse (this.dataReader.GetString (i), NumberStyles.Float, CultureInfo.InvariantCulture);
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Single.");
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a double-precision floating-point number.
		/// </summary>
		public double GetDouble (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				return 0d;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Boolean:
					return this.dataReader.GetBoolean (i) ? 1 : 0;
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i);
				case MgPropertyType.Double:
				case MgPropertyType.Decimal:
					return this.dataReader.GetDouble (i);
				case MgPropertyType.Int16:
					return this.dataReader.GetInt16 (i);
				case MgPropertyType.Int32:
					return this.dataReader.GetInt32 (i);
				case MgPropertyType.Int64:
					return this.dataReader.GetInt64 (i);
				case MgPropertyType.Single:
					return this.dataReader.GetSingle (i);
				case MgPropertyType.String:
					return double.Parse (this.dataReader.GetString (i), NumberStyles.Float, CultureInfo.InvariantCulture);
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Double.");
			}
		}

		/// <summary>
		/// Gets the <see cref="Type"/> that is the data type of the object.
		/// </summary>
		/// <returns>
		/// The <see cref="Type"/> representing the data type of the specified field.
		/// </returns>
		public Type GetFieldType (int i)
		{
			switch (this.GetFieldPropertyType (i))
			{
				case MgPropertyType.Boolean:
					return typeof (bool);
				case MgPropertyType.Byte:
					return typeof (byte);
				case MgPropertyType.Int16:
					return typeof (short);
				case MgPropertyType.Clob:
				case MgPropertyType.String:
					return typeof (string);
				case MgPropertyType.Int32:
					return typeof (int);
				case MgPropertyType.Decimal:
					return typeof (decimal);
				case MgPropertyType.Int64:
					return typeof (long);
				case MgPropertyType.Double:
					return typeof (double);
				case MgPropertyType.DateTime:
					return typeof (DateTime);
				case MgPropertyType.Single:
					return typeof (float);
				case MgPropertyType.Blob:
					return typeof (byte[]);
				case MgPropertyType.Geometry:
					// This must match GetValue, which returns a GenericFgfDatabaseValues for
					// geometry.
					return typeof (object);
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Gets the <see cref="Guid"/> value of the specified field.
		/// </summary>
		/// <returns>
		/// The <see cref="Guid"/> value of the specified field.
		/// </returns>
		/// <remarks>
		/// GetGuid-NotSupported. FDO Provider doesn't support GUID, only uses string to hold GUID.
		/// </remarks>
		public Guid GetGuid (int i)
		{
			var s = this.GetString (i);
			// A null or empty string gives Guid.Empty. Any other text must be a valid Guid format,
			// or the Guid constructor throws FormatException.
			return string.IsNullOrEmpty (s) ? Guid.Empty : new Guid (s);
		}

		/// <summary>
		/// Gets the value of the specified column as a 16-bit signed integer.
		/// </summary>
		public short GetInt16 (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				return 0;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Boolean:
					return (short) (this.dataReader.GetBoolean (i) ? 1 : 0);
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i);
				case MgPropertyType.Decimal:
				case MgPropertyType.Double:
					return checked ((short) this.dataReader.GetDouble (i));
				case MgPropertyType.Int16:
					return this.dataReader.GetInt16 (i);
				case MgPropertyType.Int32:
					return checked ((short) this.dataReader.GetInt32 (i));
				case MgPropertyType.Int64:
					return checked ((short) this.dataReader.GetInt64 (i));
				case MgPropertyType.Single:
					return checked ((short) this.dataReader.GetSingle (i));
				case MgPropertyType.String:
					return short.Parse (this.dataReader.GetString (i), NumberStyles.Float, CultureInfo.InvariantCulture);
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Int16.");
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a 32-bit signed integer.
		/// </summary>
		public int GetInt32 (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				return 0;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Boolean:
					return this.dataReader.GetBoolean (i) ? 1 : 0;
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i);
				case MgPropertyType.Decimal:
				case MgPropertyType.Double:
					return checked((int) this.dataReader.GetDouble (i));
				case MgPropertyType.Int16:
					return this.dataReader.GetInt16 (i);
				case MgPropertyType.Int32:
					return this.dataReader.GetInt32 (i);
				case MgPropertyType.Int64:
					return checked ((int) this.dataReader.GetInt64 (i));
				case MgPropertyType.Single:
					return checked ((int) this.dataReader.GetSingle (i));
				case MgPropertyType.String:
					return Int32.Parse (this.dataReader.GetString (i), NumberStyles.Float, CultureInfo.InvariantCulture);
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Int32.");
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a 64-bit signed integer.
		/// </summary>
		public long GetInt64 (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				return 0;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Boolean:
					return this.dataReader.GetBoolean (i) ? 1 : 0;
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i);
				case MgPropertyType.Decimal:
				case MgPropertyType.Double:
					return checked((long) this.dataReader.GetDouble (i));
				case MgPropertyType.Int16:
					return this.dataReader.GetInt16 (i);
				case MgPropertyType.Int32:
					return this.dataReader.GetInt32 (i);
				case MgPropertyType.Int64:
					return this.dataReader.GetInt64 (i);
				case MgPropertyType.Single:
					return checked ((long) this.dataReader.GetSingle (i));
				case MgPropertyType.String:
					return long.Parse (this.dataReader.GetString (i), NumberStyles.Float, CultureInfo.InvariantCulture);
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Int64.");
			}
		}

		/// <summary>
		/// Gets the name for the field to find.
		/// </summary>
		/// <returns>
		/// The name of the field or the empty string (""), if there is no value to return.
		/// </returns>
		public string GetName (int i)
		{
			return this.dataReader.GetPropertyName (i);
		}

		/// <summary>
		/// Return the index of the named field.
		/// </summary>
		public int GetOrdinal (string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException ("name");
			}

			// The provider-specific mapping is tried first. Any exception it throws falls through
			// to a case-insensitive scan of the reader's own property names.
			try
			{
				// Try to get the field name with unqualified name.
				var fieldName = this.providerSpecifics.GetFieldName (this.command, name);
				return this.dataReader.GetPropertyIndex (fieldName);
			}
			catch (System.Exception ex)
			{
				// Not all FDO providers support getting field name by unqualified name, such as Oracle.

				// If FDO provider fails to get the field name, assume it's already a real SQL field name, such as f.NAME.
				// case insensitive match
				for (var i = 0; i < this.dataReader.GetPropertyCount (); i++)
				{
					// The first case-insensitive match wins. When two columns differ only in case,
					// the lower ordinal is returned.
					if (string.Equals (this.dataReader.GetPropertyName (i), name, StringComparison.InvariantCultureIgnoreCase))
					{
						return i;
					}
				}
				// Only the provider's "not found" message is turned into IndexOutOfRangeException,
				// which is what IDataRecord callers expect for an unknown name. Any other failure
				// is rethrown with its stack intact.
				if (ex.Message.Contains ("The property '" + name + "' was not found."))
				{
					throw new IndexOutOfRangeException (name, ex);
				}
				// If FDO provider fails to get the field name by unqualified name, just rethrow it.
				throw;
			}
		}

        /// <summary>
		/// Gets the value of the specified column as a <see cref="String"/>.
		/// </summary>
		public string GetString (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				// Unlike GetValue, this returns null rather than DBNull.Value for a null column.
				return null;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Boolean:
					// MySQL returns longs
					return (this.dataReader.GetBoolean(i)) ? "1" : "0";
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i).ToString (CultureInfo.InvariantCulture);
				case MgPropertyType.DateTime:
					OSGeo.MisaLor.MgDateTime fdoDateTime = null;
					long ticks;
					try
					{
						fdoDateTime = this.dataReader.GetDateTime (i);
						ticks = new DateTime ((int) fdoDateTime.GetYear (), (int) fdoDateTime.GetMonth (), (int) fdoDateTime.GetDay (), (int) fdoDateTime.GetHour (), (int) fdoDateTime.GetMinute (), (int) fdoDateTime.GetSecond ()).Ticks;
						ticks += fdoDateTime.GetMicrosecond () * 10; // convert micro to 100 nano
					}
					finally
					{
						if (fdoDateTime != null)
						{
							fdoDateTime.Dispose ();
						}
					}
					// Invariant culture keeps the date text the same whatever the thread culture
					// is.
					return new DateTime (ticks).ToString (CultureInfo.InvariantCulture);
				case MgPropertyType.Double:
				case MgPropertyType.Decimal:
					return this.dataReader.GetDouble (i).ToString (CultureInfo.InvariantCulture);
				case MgPropertyType.Int16:
					return this.dataReader.GetInt16 (i).ToString (CultureInfo.InvariantCulture);
				case MgPropertyType.Int32:
					return this.dataReader.GetInt32 (i).ToString (CultureInfo.InvariantCulture);
				case MgPropertyType.Int64:
					return this.dataReader.GetInt64 (i).ToString (CultureInfo.InvariantCulture);
				case MgPropertyType.Single:
					return this.dataReader.GetSingle (i).ToString (CultureInfo.InvariantCulture);
				case MgPropertyType.String:
					return this.dataReader.GetString (i);
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to String.");
			}
		}

		/// <summary>
		/// Gets the value of the specified column in its native format given the column ordinal.
		/// </summary>
		public object GetValue (int i)
		{
			if (this.dataReader.IsNull (i))
			{
				return DBNull.Value;
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				case MgPropertyType.Blob:
					OSGeo.MisaLor.MgByteReader byteReader = null;
					byte[] bytes;
					int count;

					try
					{
						byteReader = this.dataReader.GetBLOB (i);
						bytes = new byte[byteReader.GetLength ()];
						count = byteReader.Read (bytes, bytes.Length);
						return bytes;
					}
					finally
					{
						if (byteReader != null)
						{
							byteReader.Dispose ();
						}
					}
				case MgPropertyType.Boolean:
					return this.dataReader.GetBoolean (i);
				case MgPropertyType.Byte:
					return this.dataReader.GetByte (i);
				case MgPropertyType.DateTime:
					OSGeo.MisaLor.MgDateTime fdoDateTime = null;
					try
					{
						fdoDateTime = this.dataReader.GetDateTime (i);
						var ticks = new DateTime ((int) fdoDateTime.GetYear (), (int) fdoDateTime.GetMonth (), (int) fdoDateTime.GetDay (), (int) fdoDateTime.GetHour (), (int) fdoDateTime.GetMinute (), (int) fdoDateTime.GetSecond ()).Ticks;
						ticks += fdoDateTime.GetMicrosecond () * 10; // convert micro to 100 nano
						return new DateTime (ticks);
					}
					finally
					{
						if (fdoDateTime != null)
						{
							fdoDateTime.Dispose ();
						}
					}
				case MgPropertyType.Decimal:
					// Decimal values are read as double and then cast. The explicit cast throws
					// OverflowException for NaN or out-of-range doubles.
					return (decimal) this.dataReader.GetDouble (i);
				case MgPropertyType.Double:
					return this.dataReader.GetDouble (i);
				case MgPropertyType.Int16:
					return this.dataReader.GetInt16 (i);
				case MgPropertyType.Int32:
					return this.dataReader.GetInt32 (i);
				case MgPropertyType.Int64:
					return this.dataReader.GetInt64 (i);
				case MgPropertyType.Single:
					return this.dataReader.GetSingle (i);
				case MgPropertyType.String:
					return this.dataReader.GetString (i);
				case MgPropertyType.Geometry:
					OSGeo.MisaLor.MgByteReader geometryReader = null;

					try
					{
						geometryReader = this.dataReader.GetGeometry (i);

						byte[] buffer = new byte[geometryReader.GetLength()];
						int length = geometryReader.Read(buffer, buffer.Length);

						// Geometry is returned wrapped in GenericFgfDatabaseValues rather than as
						// raw bytes, which is why GetFieldType reports object for it.
						return new GenericFgfDatabaseValues(buffer);
					}
					finally
					{
						if (geometryReader != null)
						{
							geometryReader.Dispose ();
						}
					}
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Int64.");
			}
		}

		/// <summary>
		/// Gets all attribute columns in the collection for the current row.
		/// </summary>
		/// <param name="values">An array of <see cref="Object"/> into which to copy the attribute columns.</param>
		/// <returns>
		/// The number of instances of <see cref="Object"/> in the array.
		/// </returns>
		public int GetValues (object[] values)
		{
			// Entries are filled for FieldCount columns, so the array must have at least that many
			// slots.
			var count = this.FieldCount;
			for (var index = 0; index < count; index++)
			{
				values[index] = this.GetValue (index);
			}
			return values.Length;
		}

		/// <summary>
		/// Return whether the specified field is set to null.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the specified field is set to null; otherwise, <c>false</c>.
		/// </returns>
		public bool IsDBNull (int i)
		{
			return this.dataReader.IsNull (i);
		}

		/// <summary>
		/// Gets the value of the specified column as an instance of <see cref="Object"/>.
		/// </summary>
		/// <param name="name">The name of the column.</param>
		/// <returns>
		/// The value of the specified column.
		/// </returns>
		public object this [string name]
		{
			get
			{
				var index = this.GetOrdinal (name);
				return this.GetValue (index);
			}
		}

		/// <summary>
		/// Gets the value of the specified column as an instance of <see cref="Object"/>.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The value of the specified column.
		/// </returns>
		public object this [int i]
		{
			get { return this.GetValue (i); }
		}

		/// <summary>
		/// Cache the feild property types.
		/// </summary>
		/// <remarks>
		/// Reduce the calling to very expensive <see cref="IFeatureReader.GetPropertyType"/>.
		/// </remarks>
		/// <param name="i">The field index.</param>
		private int GetFieldPropertyType (int i)
		{
			// The field is copied to a local so that the null check and the later index both use
			// the same array, even if another thread publishes one in between. Two threads may
			// both build the cache; each builds an identical array, so either may win.
			var fieldPropertyTypes = this.fieldPropertyTypes;
			if (fieldPropertyTypes == null)
			{
				var count = this.FieldCount;
				fieldPropertyTypes = new int[count];
				for (var index = 0; index < count; index++)
				{
					// Each column's type is fetched once for the whole lifetime of the reader.
					// Every later conversion uses this cached value, so column types are taken to
					// be fixed across rows.
					fieldPropertyTypes[index] = this.dataReader.GetPropertyType (index);
				}
				// The barrier keeps the filled array's writes ahead of publishing its reference.
				// Readers take the field without a lock, so another thread must never see a
				// non-null array whose entries are still zero.
				Thread.MemoryBarrier ();
				this.fieldPropertyTypes = fieldPropertyTypes;
			}
			// Why this redudant checking? Because the caller might call fake instance of this class.
			if (i < 0)
			{
				// The bounds checks run after the cache is built, so even a rejected index forces
				// one full pass of GetPropertyType over all columns.
				throw new ArgumentOutOfRangeException ("i", (object) i,
					"Index must not be negative.");
			}
			if (i >= fieldPropertyTypes.Length)
			{
				throw new ArgumentOutOfRangeException ("i", (object) i,
					"Index must be less than FieldCount.");
			}
            
			return fieldPropertyTypes[i];
		}

		/// <summary>
		/// The check goes through the type cache, so it costs no call to the reader after the first
		/// use.
		/// </summary>
		public bool IsGeometryType (int i)
		{
			var fieldPropertyType = this.GetFieldPropertyType (i);
			return fieldPropertyType == MgPropertyType.Geometry;
		}

		public Autodesk.Map.IM.Graphic.DatabaseValues GetDatabaseValues (int i)
		{
			// A null column gives a wrapper holding null rather than DBNull, so callers always
			// receive a DatabaseValues instance.
			if (this.dataReader.IsNull (i))
			{
				return new GenericFgfDatabaseValues (null);
			}

			int fieldPropertyType = this.GetFieldPropertyType (i);
			switch (fieldPropertyType)
			{
				// Only Blob and Geometry columns carry FGF bytes. Both are copied fully into
				// memory and wrapped the same way.
				case MgPropertyType.Blob:
				{
					OSGeo.MisaLor.MgByteReader byteReader = null;

					try
					{
						byteReader = this.dataReader.GetBLOB (i);

						var bytes = new byte[byteReader.GetLength ()];
						var count = byteReader.Read (bytes, bytes.Length);

						return new GenericFgfDatabaseValues (bytes);
					}
					finally
					{
						if (byteReader != null)
						{
							byteReader.Dispose ();
						}
					}
				}
				case MgPropertyType.Geometry:
				{
					OSGeo.MisaLor.MgByteReader geometryReader = null;

					try
					{
						geometryReader = this.dataReader.GetGeometry (i);

						byte[] buffer = new byte[geometryReader.GetLength()];
						int length = geometryReader.Read(buffer, buffer.Length);

						return new GenericFgfDatabaseValues (buffer);
					}
					finally
					{
						if (geometryReader != null)
						{
							geometryReader.Dispose ();
						}
					}
				}
				default:
					throw new InvalidCastException ("Unable to convert data type of field " + i.ToString (CultureInfo.InvariantCulture) + " to Int64.");
			}
		}

		#endregion
	}
}
