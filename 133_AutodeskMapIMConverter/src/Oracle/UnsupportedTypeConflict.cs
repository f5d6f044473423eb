/*
 * Conflict that records an unsupported geometry type found in a column, with a type description
 * used in its message.
 */
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
	public class UnsupportedTypeConflict : TableConversionConflict
	{
		public override string Message => FormatMessage();

		private readonly string geomColumnName;

		private readonly string typeDescription;

		public override bool ShowMessage => true;

		public string ColumnName => geomColumnName;

		public string TypeDescription => typeDescription;

		public UnsupportedTypeConflict( Connection connection, TableConversionJob job, string columnName, string typeDescription )
			: base( connection, job )
		{
			this.typeDescription = typeDescription;
			geomColumnName = columnName;
			// Starts out resolved, so it never makes HasUnresovedConflicts true, while ShowMessage
			// still marks it for display.
			isResolved = true;
		}

		protected override string FormatMessage()
		{
			string conflictColumn = TableConversionJob.TableName + "." + geomColumnName;
			return string.Format( Properties.Resources.UnsupportedGeometryType, conflictColumn, typeDescription );
		}
	}
}
