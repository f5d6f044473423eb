/*
 * Presents a provider's CommonDataReader as a public IDataReader, passing every read, navigation
 * and typed getter straight to it. It also adds GetGeometry, GetDatabaseValues and
 * GetFieldInformation for the provider's own value types. The explicit IDataReader and IDataRecord
 * members forward to the public ones, so both paths share one cursor. Dispose replaces the inner
 * reader with a DisposedDataReader, and every later call reaches that replacement. The nested
 * FieldInformation type is a read-only description of one result column.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider
{
	public class DataReader : IDataReader
	{
		/// <summary>
		/// Command that produced this reader; it is exposed through Command and used by no reader
		/// operation.
		/// </summary>
		private readonly Command command;
		/// <summary>
		/// Not readonly because Dispose swaps it for a DisposedDataReader; every delegating member
		/// reads the field again on each call.
		/// </summary>
		private CommonDataReader commonDataReader;

		/// <summary>
		/// Both arguments are required; a null throws before any field is set.
		/// </summary>
		internal DataReader(Command command, CommonDataReader commonDataReader)
		{
			if (command == null)
			{
				throw new ArgumentNullException("command");
			}
			if (commonDataReader == null)
			{
				throw new ArgumentNullException("commonDataReader");
			}
			this.command = command;
			this.commonDataReader = commonDataReader;
		}

		/// <summary>
		/// Advances the cursor that the typed getters read from.
		/// </summary>
		[DelegationMethod]
		public bool Read()
		{
			return this.commonDataReader.Read();
		}

		[DelegationMethod]
		public bool NextResult()
		{
			return this.commonDataReader.NextResult();
		}

		[DelegationMethod]
		public void Close()
		{
			this.commonDataReader.Close();
		}

		[DelegationMethod]
		public DataTable GetSchemaTable()
		{
			return this.commonDataReader.GetSchemaTable();
		}

		[DelegationMethod]
		public int RecordsAffected
		{
			get
			{
				return this.commonDataReader.RecordsAffected;
			}
		}

		[DelegationMethod]
		public bool IsClosed
		{
			get
			{
				return this.commonDataReader.IsClosed;
			}
		}

		[DelegationMethod]
		public int Depth
		{
			get
			{
				return this.commonDataReader.Depth;
			}
		}

		/// <summary>
		/// Provider-specific getter with no IDataRecord counterpart; converting the column to a
		/// Geometry is left to the inner reader.
		/// </summary>
		[DelegationMethod]
		public Geometry GetGeometry(int i)
		{
			return this.commonDataReader.GetGeometry(i);
		}

		[DelegationMethod]
		public DatabaseValues GetDatabaseValues(int i)
		{
			return this.commonDataReader.GetDatabaseValues(i);
		}

		/// <summary>
		/// Returns the inner reader's column descriptions unchanged.
		/// </summary>
		public FieldInformation[] GetFieldInformation()
		{
			return this.commonDataReader.GetFieldInformation();
		}

		/// <summary>
		/// Column description set once through the constructor. Every property is read-only, and
		/// the nullable ones stay null when the constructor received null.
		/// </summary>
		public class FieldInformation
		{
			private readonly string name;
			private readonly int? size;
			private readonly AttributeLengthUnit? sizeUnit;
			private readonly int? precision;
			private readonly int? scale;
			private readonly bool nullable;
			private readonly string typeName;
			private readonly Type dotNetType;

			/// <summary>
			/// Marked obsolete with the error flag set, so new calls fail to compile. It chains to
			/// the main constructor with a null size unit.
			/// </summary>
			[DelegationMethod]
			[Obsolete("Please use the overload method with the size unit instead", true)]
			public FieldInformation(string name, int? size, int? precision, int? scale, bool nullable, string typeName, Type dotNetType)
				: this(name, size, null, precision, scale, nullable, typeName, dotNetType)
			{
			}

			/// <summary>
			/// Stores every argument as given, with no validation, so name, typeName and dotNetType
			/// may be null.
			/// </summary>
			public FieldInformation(string name, int? size, AttributeLengthUnit? sizeUnit, int? precision, int? scale, bool nullable, string typeName, Type dotNetType)
			{
				this.name = name;
				this.size = size;
				this.sizeUnit = sizeUnit;
				this.precision = precision;
				this.scale = scale;
				this.nullable = nullable;
				this.typeName = typeName;
				this.dotNetType = dotNetType;
			}

			public string Name
			{
				get
				{
					return this.name;
				}
			}

			public int? Size
			{
				get
				{
					return this.size;
				}
			}

			public AttributeLengthUnit? SizeUnit
			{
				get
				{
					return this.sizeUnit;
				}
			}

			public int? Precision
			{
				get
				{
					return this.precision;
				}
			}

			public int? Scale
			{
				get
				{
					return this.scale;
				}
			}

			public bool Nullable
			{
				get
				{
					return this.nullable;
				}
			}

			public string TypeName
			{
				get
				{
					return this.typeName;
				}
			}

			public Type DotNetType
			{
				get
				{
					return this.dotNetType;
				}
			}
		}

		#region IDataReader implementation

		[DelegationMethod]
		void IDataReader.Close()
		{
			Close();
		}

		[DelegationMethod]
		int IDataReader.Depth
		{
			get
			{
				return Depth;
			}
		}

		[DelegationMethod]
		DataTable IDataReader.GetSchemaTable()
		{
			return GetSchemaTable();
		}

		[DelegationMethod]
		bool IDataReader.IsClosed
		{
			get
			{
				return IsClosed;
			}
		}

		[DelegationMethod]
		bool IDataReader.NextResult()
		{
			return NextResult();
		}

		[DelegationMethod]
		bool IDataReader.Read()
		{
			return Read();
		}

		[DelegationMethod]
		int IDataReader.RecordsAffected
		{
			get
			{
				return RecordsAffected;
			}
		}

		#endregion

		#region IDataRecord implementation

		/// <summary>
		/// Explicit IDataRecord members forward to the public getters, so each value type has a
		/// single delegating implementation.
		/// </summary>
		[DelegationMethod]
		int IDataRecord.FieldCount
		{
			get { return FieldCount; }
		}

		[DelegationMethod]
		bool IDataRecord.GetBoolean(int i)
		{
			return GetBoolean(i);
		}

		[DelegationMethod]
		byte IDataRecord.GetByte(int i)
		{
			return GetByte(i);
		}

		[DelegationMethod]
		long IDataRecord.GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			return GetBytes(i, fieldOffset, buffer, bufferoffset, length);
		}

		[DelegationMethod]
		char IDataRecord.GetChar(int i)
		{
			return GetChar(i);
		}

		[DelegationMethod]
		long IDataRecord.GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			return GetChars(i, fieldoffset, buffer, bufferoffset, length);
		}

		[DelegationMethod]
		IDataReader IDataRecord.GetData(int i)
		{
			return GetData(i);
		}

		[DelegationMethod]
		string IDataRecord.GetDataTypeName(int i)
		{
			return GetDataTypeName(i);
		}

		[DelegationMethod]
		DateTime IDataRecord.GetDateTime(int i)
		{
			return GetDateTime(i);
		}

		[DelegationMethod]
		decimal IDataRecord.GetDecimal(int i)
		{
			return GetDecimal(i);
		}

		[DelegationMethod]
		double IDataRecord.GetDouble(int i)
		{
			return GetDouble(i);
		}

		[DelegationMethod]
		Type IDataRecord.GetFieldType(int i)
		{
			return GetFieldType(i);
		}

		[DelegationMethod]
		float IDataRecord.GetFloat(int i)
		{
			return GetFloat(i);
		}

		[DelegationMethod]
		Guid IDataRecord.GetGuid(int i)
		{
			return GetGuid(i);
		}

		[DelegationMethod]
		short IDataRecord.GetInt16(int i)
		{
			return GetInt16(i);
		}

		[DelegationMethod]
		int IDataRecord.GetInt32(int i)
		{
			return GetInt32(i);
		}

		[DelegationMethod]
		long IDataRecord.GetInt64(int i)
		{
			return GetInt64(i);
		}

		[DelegationMethod]
		string IDataRecord.GetName(int i)
		{
			return GetName(i);
		}

		[DelegationMethod]
		int IDataRecord.GetOrdinal(string name)
		{
			return GetOrdinal(name);
		}

		/// <summary>
		/// Carries CanBeNull like the public GetString, so callers of either path should expect
		/// null.
		/// </summary>
		[CanBeNull]
		[DelegationMethod]
		string IDataRecord.GetString(int i)
		{
			return GetString(i);
		}

		[DelegationMethod]
		object IDataRecord.GetValue(int i)
		{
			return GetValue(i);
		}

		[DelegationMethod]
		int IDataRecord.GetValues(object[] values)
		{
			return GetValues(values);
		}

		[DelegationMethod]
		bool IDataRecord.IsDBNull(int i)
		{
			return IsDBNull(i);
		}

		[DelegationMethod]
		object IDataRecord.this[string name]
		{
			get
			{
				return this[name];
			}
		}

		[DelegationMethod]
		object IDataRecord.this[int i]
		{
			get
			{
				return this[i];
			}
		}

		/// <summary>
		/// Lets provider code reach the current inner reader, which after Dispose is the
		/// DisposedDataReader.
		/// </summary>
		internal CommonDataReader CommonDataReader
		{
			get { return commonDataReader; }
		}

		#endregion

		public Command Command
		{
			get
			{
				return this.command;
			}
		}

		[DelegationMethod]
		public double GetDouble(int i)
		{
			return this.commonDataReader.GetDouble(i);
		}

		[DelegationMethod]
		public int GetInt32(int i)
		{
			return this.commonDataReader.GetInt32(i);
		}

		[DelegationMethod]
		public object GetValue(int i)
		{
			return this.commonDataReader.GetValue(i);
		}

		[DelegationMethod]
		public bool IsDBNull(int i)
		{
			return this.commonDataReader.IsDBNull(i);
		}

		/// <summary>
		/// Resolves the name to an ordinal first, so an unknown name fails in GetOrdinal before any
		/// null test.
		/// </summary>
		[DelegationMethod]
		public bool IsDBNull(string name)
		{
			return this.commonDataReader.IsDBNull(this.GetOrdinal(name));
		}

		[DelegationMethod]
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			return this.commonDataReader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
		}

		[DelegationMethod]
		public byte GetByte(int i)
		{
			return this.commonDataReader.GetByte(i);
		}

		[DelegationMethod]
		public Type GetFieldType(int i)
		{
			return this.commonDataReader.GetFieldType(i);
		}

		[DelegationMethod]
		public decimal GetDecimal(int i)
		{
			return this.commonDataReader.GetDecimal(i);
		}

		[DelegationMethod]
		public int GetValues(object[] values)
		{
			return this.commonDataReader.GetValues(values);
		}

		[DelegationMethod]
		public string GetName(int i)
		{
			return this.commonDataReader.GetName(i);
		}

		[DelegationMethod]
		public long GetInt64(int i)
		{
			return this.commonDataReader.GetInt64(i);
		}

		[DelegationMethod]
		public bool GetBoolean(int i)
		{
			return this.commonDataReader.GetBoolean(i);
		}

		[DelegationMethod]
		public Guid GetGuid(int i)
		{
			return this.commonDataReader.GetGuid(i);
		}

		[DelegationMethod]
		public DateTime GetDateTime(int i)
		{
			return this.commonDataReader.GetDateTime(i);
		}

		[DelegationMethod]
		public int GetOrdinal(string name)
		{
			return this.commonDataReader.GetOrdinal(name);
		}

		[DelegationMethod]
		public string GetDataTypeName(int i)
		{
			return this.commonDataReader.GetDataTypeName(i);
		}

		[DelegationMethod]
		public float GetFloat(int i)
		{
			return this.commonDataReader.GetFloat(i);
		}

		[DelegationMethod]
		public IDataReader GetData(int i)
		{
			return this.commonDataReader.GetData(i);
		}

		[DelegationMethod]
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			return this.commonDataReader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
		}

		[CanBeNull]
		[DelegationMethod]
		public string GetString(int i)
		{
			return this.commonDataReader.GetString(i);
		}

		[DelegationMethod]
		public char GetChar(int i)
		{
			return this.commonDataReader.GetChar(i);
		}

		[DelegationMethod]
		public short GetInt16(int i)
		{
			return this.commonDataReader.GetInt16(i);
		}

		/// <summary>
		/// Name and ordinal lookups are left entirely to the inner reader, including how unknown
		/// names or bad ordinals fail.
		/// </summary>
		[DelegationMethod]
		public object this[string name]
		{
			get
			{
				return this.commonDataReader[name];
			}
		}

		[DelegationMethod]
		public object this[int i]
		{
			get
			{
				return this.commonDataReader[i];
			}
		}

		[DelegationMethod]
		public int FieldCount
		{
			get
			{
				return this.commonDataReader.FieldCount;
			}
		}

		/// <summary>
		/// Follows the dispose pattern: the work is done in Dispose(bool), and finalization is
		/// suppressed for this object.
		/// </summary>
		[DelegationMethod]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Captures the field once so the disposed check, the swap and the final Dispose all
			// refer to the same reader.
			CommonDataReader xCommonDataReader = commonDataReader;
			// Returns early when the captured reader already reports itself disposed.
			if (xCommonDataReader.IsDisposed)
			{
				return;
			}
			// With disposing false, nothing is released here.
			if (disposing)
			{
				// Installs the placeholder only if the field still holds the captured reader, as
				// one atomic step. When two threads race, only the one whose swap succeeds
				// disposes the old reader, so it is disposed once.
				if (System.Threading.Interlocked.CompareExchange(ref commonDataReader, new DisposedDataReader(xCommonDataReader), xCommonDataReader) == xCommonDataReader)
				{
					xCommonDataReader.Dispose();
				}
			}
		}
	}
}
