using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
	/// <summary>
	/// This class represents a collection table conversion conflict. This conflict occurs,
	/// when collection table columns shall be created by the converter using datatypes that are not
	/// compitible to them reserved names. For example, there exist a column named "AREA" of VARCHAR2 type in a
	/// collection table, but collection tables have a reserved column named AREA of NUMBER type. 
	/// </summary>
	public class ReservedColumnNameForCollectionConflict : ReservedColumnNameConflict
	{
		protected static System.Collections.Generic.Dictionary<string, string> reservedColumnNames2D;
		protected static System.Collections.Generic.Dictionary<string, string> reservedColumnNames3D;

		/// <summary>
		/// 3D tables reserve LENGTH2D and LENGTH3D where 2D tables reserve LENGTH, so the reserved
		/// set depends on dimension.
		/// </summary>
		static ReservedColumnNameForCollectionConflict()
		{
			reservedColumnNames2D = new System.Collections.Generic.Dictionary<string, string>();
			reservedColumnNames2D.Add("ORIENTATION", "NUMBER");
			reservedColumnNames2D.Add("Z", "NUMBER");
			reservedColumnNames2D.Add("QUALITY", "NUMBER");
			reservedColumnNames2D.Add("LENGTH", "NUMBER");
			reservedColumnNames2D.Add("AREA", "NUMBER");

			reservedColumnNames3D = new System.Collections.Generic.Dictionary<string, string>();
			reservedColumnNames3D.Add("ORIENTATION", "NUMBER");
			reservedColumnNames3D.Add("Z", "NUMBER");
			reservedColumnNames3D.Add("QUALITY", "NUMBER");
			reservedColumnNames3D.Add("LENGTH2D", "NUMBER");
			reservedColumnNames3D.Add("LENGTH3D", "NUMBER");
			reservedColumnNames3D.Add("AREA", "NUMBER");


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
			// FID and type-name columns conflict whatever their type; the dictionaries only flag a
			// reserved name with the wrong type, e.g. AREA as VARCHAR2 conflicts while AREA as
			// NUMBER does not.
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
		public ReservedColumnNameForCollectionConflict(Connection connection, TableConversionJob job, string columnName, string dataType)
		: base(connection, job, columnName, dataType)
		{
		}

		/// <summary>
		/// Message formatting.
		/// </summary>
		/// <returns></returns>
		protected override string FormatMessage()
		{
			return string.Format(Resources.Reserved_Column_Name_Collection, TableConversionJob.TableName, reservedColumnName);
		}
	}
}
