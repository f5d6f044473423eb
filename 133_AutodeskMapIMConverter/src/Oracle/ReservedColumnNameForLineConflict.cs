using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
	/// <summary>
	/// This class represents a line table conversion conflict. This conflict occurs,
	/// when line table columns shall be created by the converter using datatypes that are not
	/// compitible to them reserved names. For example, there exist a column named "LENGTH" of VARCHAR2 type in a
	/// line table, but line tables have a reserved column named LENGTH of NUMBER type. 
	/// </summary>
	public class ReservedColumnNameForLineConflict : ReservedColumnNameConflict
	{
		protected static System.Collections.Generic.Dictionary<string, string> reservedColumnNames2D;
		protected static System.Collections.Generic.Dictionary<string, string> reservedColumnNames3D;

		/// <summary>
		/// A 2D line reserves LENGTH; a 3D line reserves LENGTH2D and LENGTH3D, so LENGTH is free
		/// there.
		/// </summary>
		static ReservedColumnNameForLineConflict()
		{
			reservedColumnNames2D = new System.Collections.Generic.Dictionary<string, string>();
			reservedColumnNames2D.Add("LENGTH", "NUMBER");

			reservedColumnNames3D = new System.Collections.Generic.Dictionary<string, string>();
			reservedColumnNames3D.Add("LENGTH2D", "NUMBER");
			reservedColumnNames3D.Add("LENGTH3D", "NUMBER");
		}

		/// <summary>
		/// Returns True, if the table conversion will result in a naming conflict in the resulting schema, such as the column name
		/// has a reserved column name, but the column type does not match the required Topobase database schema definition.
		/// </summary>
		/// <param name="columnName"></param>
		/// <param name="dataType"></param>
		/// <param name="dim"></param>
		/// <returns></returns>
		public static bool ResultsInConflict(string columnName, string dataType, int dim)
		{
			bool result = false;
			if (ResultsInFIDColumnNameConflict(columnName) || ResultsInTypeNamingConflict(columnName))
			{
				result = true;
			}
			else if (dim <= 2)
			{
				if (reservedColumnNames2D.ContainsKey(columnName) && !(reservedColumnNames2D[columnName].Equals(dataType)))
				{
					result = true;
				}
			}
			else
			{
				if (reservedColumnNames3D.ContainsKey(columnName) && !(reservedColumnNames3D[columnName].Equals(dataType)))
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
		public ReservedColumnNameForLineConflict(Connection connection, TableConversionJob job, string columnName, string dataType)
		: base(connection, job, columnName, dataType)
		{
		}

		/// <summary>
		/// Message formatting.
		/// </summary>
		/// <returns></returns>
		protected override string FormatMessage()
		{
			return string.Format(Resources.Reserved_Column_Name_Line, TableConversionJob.TableName, reservedColumnName);
		}
	}
}
