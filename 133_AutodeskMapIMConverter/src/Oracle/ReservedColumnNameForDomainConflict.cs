using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;


namespace Autodesk.Map.IM.Converter.Oracle
{
	/// <summary>
	/// This class represents a domain table conversion conflict. This conflict occurs,
	/// when domain table columns shall be created by the converter using datatypes that are not
	/// compitible to them reserved names. 
	/// </summary>
	public class ReservedColumnNameForDomainConflict : ReservedColumnNameConflict
	{
		protected static System.Collections.Generic.Dictionary<string, string> reservedColumnNames;

		/// <summary>
		/// Domain tables reserve these names with fixed types; a column of a listed name is
		/// accepted only with the exact matching type string.
		/// </summary>
		static ReservedColumnNameForDomainConflict()
		{
			reservedColumnNames = new System.Collections.Generic.Dictionary<string, string>();
			reservedColumnNames.Add("ID", "NUMBER");
			reservedColumnNames.Add("DATE_OF_CREATION", "DATE");
			reservedColumnNames.Add("DESIGNER", "VARCHAR2");
			reservedColumnNames.Add("ACTIVE", "NUMBER");
			reservedColumnNames.Add("COMMENTARY", "VARCHAR2");
			reservedColumnNames.Add("PRIORITY", "NUMBER");
		}


		/// <summary>
		/// Returns True, if the table conversion will result in a naming conflict in the resulting schema, such as the column name
		/// has a reserved column name, but the column type does not match the required Topobase database schema definition.
		/// </summary>
		/// <param name="columnName"></param>
		/// <param name="dataType"></param>
		/// <returns></returns>
		public static bool ResultsInConflict(string columnName, string dataType)
		{
			// Unlike the other table types, domains do not check FID or the type-name columns, so
			// a domain column called FID is not a conflict.
			bool result = false;
			if (reservedColumnNames.ContainsKey(columnName) && !(reservedColumnNames[columnName].Equals(dataType)))
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="job"></param>
		/// <param name="columnName"></param>
		/// <param name="dataType"></param>
		public ReservedColumnNameForDomainConflict(Connection connection, TableConversionJob job, string columnName, string dataType)
		: base(connection, job, columnName, dataType)
		{
		}
		/// <summary>
		/// Message formatting.
		/// </summary>
		/// <returns></returns>
		protected override string FormatMessage()
		{
			return string.Format(Resources.Reserved_Column_Name_Domain, TableConversionJob.TableName, reservedColumnName);
		}
	}
}
