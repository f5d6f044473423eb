using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
	/// <summary>
	/// This class represents a point table conversion conflict. This conflict occurs,
	/// when point table columns shall be created by the converter using datatypes that are not
	/// compitible to them reserved names. For example, there exist a column named "QUALITY" of VARCHAR2 type in a
	/// point table, but point tables have a reserved column named QUALITY of NUMBER type. 
	/// </summary>
	public class ReservedColumnNameForPointConflict : ReservedColumnNameConflict
	{
		protected static System.Collections.Generic.Dictionary<string, string> reservedColumnNames;
		/// <summary>
		/// Point tables reserve the same names regardless of dimension, so no dim argument is
		/// taken.
		/// </summary>
		static ReservedColumnNameForPointConflict()
		{
			reservedColumnNames = new System.Collections.Generic.Dictionary<string, string>();
			reservedColumnNames.Add("ORIENTATION", "NUMBER");
			reservedColumnNames.Add("Z", "NUMBER");
			reservedColumnNames.Add("QUALITY", "NUMBER");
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
			bool result = false;
			if (ResultsInFIDColumnNameConflict(columnName) || ResultsInTypeNamingConflict(columnName))
			{
				result = true;
			}
			else
			{
				// For example QUALITY as VARCHAR2 conflicts, QUALITY as NUMBER does not.
				if (reservedColumnNames.ContainsKey(columnName) && !(reservedColumnNames[columnName].Equals(dataType)))
				{
					result = true;
				}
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
		public ReservedColumnNameForPointConflict(Connection connection, TableConversionJob job, string columnName, string dataType)
		: base(connection, job, columnName, dataType)
		{
		}

		/// <summary>
		/// Message formatting.
		/// </summary>
		/// <returns></returns>
		protected override string FormatMessage()
		{
			return string.Format(Resources.Reserved_Column_Name_Point, TableConversionJob.TableName, reservedColumnName);
		}
	}
}
