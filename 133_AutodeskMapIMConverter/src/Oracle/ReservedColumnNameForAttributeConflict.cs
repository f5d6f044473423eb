using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;


namespace Autodesk.Map.IM.Converter.Oracle
{
	/// <summary>
	/// This class represents a class table conversion conflict. This conflict occurs, when attributes uses
	/// names that are not admitted in Topobase schema.
	/// </summary>
	public class ReservedColumnNameForAttributeConflict : ReservedColumnNameConflict
	{
		/// <summary>
		/// This dictionary stays empty; the attribute check relies only on the shared FID and
		/// type-name rules.
		/// </summary>
		protected static System.Collections.Generic.Dictionary<string, string> reservedColumnNames;

		static ReservedColumnNameForAttributeConflict()
		{
			reservedColumnNames = new System.Collections.Generic.Dictionary<string, string>();
		}


		/// <summary>
		/// Returns True, if table conversion result in a naming conflict regarding the column (=attribute) name. This
		/// is the case if the attribute is with reserved name.
		/// </summary>
		/// <param name="columnName"></param>
		/// <param name="dataType"></param>
		/// <returns></returns>
		public static bool ResultsInConflict(string columnName, string dataType)
		{
			// dataType is not used: any column with one of these names conflicts regardless of its
			// type.
			if (ResultsInFIDColumnNameConflict(columnName) || ResultsInTypeNamingConflict(columnName))
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="job"></param>
		/// <param name="columnName"></param>
		/// <param name="dataType"></param>
		public ReservedColumnNameForAttributeConflict(Connection connection, TableConversionJob job, string columnName, string dataType)
		: base(connection, job, columnName, dataType)
		{
		}

		/// <summary>
		/// Message formatting.
		/// </summary>
		/// <returns></returns>
		protected override string FormatMessage()
		{
			return string.Format(Resources.Reserved_Column_Name_Attribute, TableConversionJob.TableName, reservedColumnName);
		}
	}
}
