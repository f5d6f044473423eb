/*
 * String constants for report database table names, column names, key names and column properties,
 * so callers share one spelling instead of repeating literals.
 */
using System;

namespace Autodesk.Takeoff.Core.Reports.Database
{
	public static class TableColumnName
	{
		// Table name
		public const string TableGeneralProperty = "GeneralProperty";
		public const string TableObjectProperty = "ObjectProperty";
		public const string TableStandardDimension = "StandardDimension";


		// Column name
		public const string ColumnEntityID = "EntityID";
		public const string ColumnTypeID = "TypeID";
		public const string ColumnParentEntityID = "ParentEntityID";
		public const string ColumnObjectPropertyID = "ObjectPropertyID";
		public const string ColumnStandarDimensionID = "StandardDimensionID";

		// Key and property
		public const string KeyNamePrimary = "PrimaryKey";
		public const string KeyNameForeign = "ForeignKey";
		public const string PropertyNullable = "Nullable";
		public const string PropertyAutoIncrement = "Autoincrement";
	}
}
