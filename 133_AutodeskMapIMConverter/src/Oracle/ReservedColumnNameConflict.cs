using System;
using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
	public abstract class ReservedColumnNameConflict : TableConversionConflict
	{
		/// <summary>
		/// A column of exactly this name conflicts in every table type that calls this check.
		/// </summary>
		public static readonly string RESERVED_FID_COLUMN_NAME = "FID";
		public static readonly string RESERVED_DATE_COLUMN_NAME = "DATE";
		public static readonly string RESERVED_VARCHAR2_COLUMN_NAME = "VARCHAR2";
		public static readonly string RESERVED_NUMBER_COLUMN_NAME = "NUMBER";

		protected static bool ResultsInFIDColumnNameConflict(string columnName)
		{
			return RESERVED_FID_COLUMN_NAME.Equals(columnName);
		}

		/// <summary>
		/// These names equal Oracle type names; comparison is exact and case-sensitive.
		/// </summary>
		protected static bool ResultsInTypeNamingConflict(string columnName)
		{
			return  RESERVED_DATE_COLUMN_NAME.Equals(columnName) ||
			RESERVED_NUMBER_COLUMN_NAME.Equals(columnName) ||
			RESERVED_VARCHAR2_COLUMN_NAME.Equals(columnName);
		}

		protected string reservedColumnName;
		protected string reservedColumnDataType;

		/// <summary>
		/// Concrete subclasses of this conflict have a added to the collection as result of a
		/// SQL query on the documents metadata. Hence, to provide universal access, 
		/// the column name associated to the conflict is presented with a public accessor.
		/// </summary>
		public string ColumnName
		{
			get	{ return reservedColumnName; }
		}

		public string ColumnDataType
		{
			get { return reservedColumnDataType; }
		}


		/// <summary>
		/// dataType is kept only for reporting through ColumnDataType.
		/// </summary>
		public ReservedColumnNameConflict(Connection connection, TableConversionJob job, string columnName, string dataType)	: base(connection, job)
		{
			this.reservedColumnName = columnName;
			this.reservedColumnDataType = dataType;
		}
	}
}
