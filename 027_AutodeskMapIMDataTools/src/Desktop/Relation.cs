/*
 * Holds one parent-to-child column link, with all four names trimmed and upper-cased on
 * construction, and renders it as SQL fragments relative to a given table.
 */
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools.Desktop;

[System.Obsolete("Use class Autodesk.Map.IM.Forms.Desktop.SqlRelationWizzard instead")]
internal class Relation
{
	private string mParentTableName;

	private string mParentColumnName;

	private string mChildTableName;

	private string mChildColumnName;

	public string ParentTableName => mParentTableName;

	public string ParentColumnName => mParentColumnName;

	public string ChildTableName => mChildTableName;

	public string ChildColumnName => mChildColumnName;

	public Relation(string parentTableName, string parentColumnName, string childTableName, string childColumnName)
	{
		mParentTableName = parentTableName.ToUpper().Trim();
		mParentColumnName = parentColumnName.ToUpper().Trim();
		mChildTableName = childTableName.ToUpper().Trim();
		mChildColumnName = childColumnName.ToUpper().Trim();
	}

	/// <summary>
	/// When table equals the parent name it returns "(CHILD.COL=PARENT.COL)"; the binary comparison
	/// means table must be upper case to match. Any other table, including the child, gets
	/// "(PARENT.COL=CHILD.COL)".
	/// </summary>
	public string Info(string table)
	{
		return Operators.CompareString(ParentTableName, table, TextCompare: false) == 0 ? "(" + ChildTableName + "." + ChildColumnName + "=" + ParentTableName + "." + ParentColumnName + ")" : "(" + ParentTableName + "." + ParentColumnName + "=" + ChildTableName + "." + ChildColumnName + ")";
	}

	public string Info2(string table)
	{
		// Returns a where clause that limits the given table's link column to values from the
		// other table, such as " where PCOL in (select CCOL from CHILD" when table is the parent.
		// The subquery parenthesis is left open for the caller to close.
		return Operators.CompareString(ParentTableName, table, TextCompare: false) == 0 ? " where " + ParentColumnName + " in (select " + ChildColumnName + " from " + ChildTableName : " where " + ChildColumnName + " in (select " + ParentColumnName + " from " + ParentTableName;
	}
}
