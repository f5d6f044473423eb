using System;
using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
	/// <summary>
	/// This class represents a SRID conflict. This conflict occurs, when more than one SRIDs
	/// are used within a table, or the primary SRID used in Topobase structures is not
	/// related to the table's geometries SRID
	/// </summary>
	public class SRIDConflict : TableConversionConflict
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="job"></param>
		public SRIDConflict(Connection connection, TableConversionJob job) : base(connection, job)
		{
		}
		public override string Message
		{
			get { return FormatMessage(); }
		}
		/// <summary>
		/// Marks the conflict as resolved
		/// </summary>
		/// <returns></returns>
		public bool resolve()
		{
			// Resolving cannot be undone here; the result is read back through Resolved.
			isResolved = true;
			return Resolved;
		}
		protected override string FormatMessage()
		{
			// Every SRID found in the table is listed, with null geometries' SRIDs shown as the
			// text "null".
			string SRIDList = string.Join<string>(", ", ConvertArray(TableConversionJob.SRIDs.ToArray()));
			return string.Format(Resources.Different_SRID, TableConversionJob.TableName, SRIDList);
		}
		/// <summary>
		/// Converts an array of nullable integers to a string array, null values are represented as "null"
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		private string[] ConvertArray(Nullable<int>[] input)
		{
			string[] result = new string[input.Length];
			for (int i = 0; i < input.Length; i++)
			{
				if (!input[i].HasValue)
				{
					result[i] = "null";
				}
				else
				{
					result[i] = input[i].ToString();
				}
			}
			return result;
		}
	}
}
