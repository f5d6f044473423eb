/*
 * Records a conflict where one column of a table being converted uses a reserved geometry name,
 * with its data type always set to SDO_GEOMETRY instead of taken from the caller.
 */
using System;
using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
	public class ReservedGeometryColumnNameConflict : ReservedColumnNameConflict
	{
		public const string RESERVED_GEOM_COLUMN_NAME = "GEOM";


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="job"></param>
		/// <param name="columnName"></param>
		public ReservedGeometryColumnNameConflict(Connection connection, TableConversionJob job, string columnName)
		: base(connection, job, columnName, "SDO_GEOMETRY")
		{
		}
		
		/// <summary>
		/// Message formatting.
		/// </summary>
		/// <returns></returns>
		protected override string FormatMessage()
		{
			// The message names only the table and column, not the fixed data type.
			return string.Format(Resources.Reserved_Geom_Column_Name, TableConversionJob.TableName, reservedColumnName);
		}
	}
}
