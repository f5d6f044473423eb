/*
 * Loads every row of TB_RELATIONS into Relation objects at construction and exposes them for
 * enumeration, so later changes to the table are not seen.
 */
using System;
using System.Collections;
using System.Data;

namespace Autodesk.Map.IM.Data.Tools.Desktop;

[System.Obsolete("Use class Autodesk.Map.IM.Forms.Desktop.SqlRelationWizzard instead")]
internal class Relations : IEnumerable
{
	private ArrayList mItems;

	/// <summary>
	/// The connection must be a Provider.Connection or the cast throws, and the reader is disposed
	/// when the constructor ends.
	/// </summary>
	public Relations(IDbConnection connection)
	{
		mItems = new ArrayList();
		using RecordReader recordReader = new RecordReader((Autodesk.Map.IM.Data.Provider.Connection)connection);
		recordReader.Open("select PARENT_TABLE_NAME, PARENT_COLUMN_NAME, CHILD_TABLE_NAME, CHILD_COLUMN_NAME from TB_RELATIONS");
		while (recordReader.Read())
		{
			Relation value = new Relation(recordReader.StrValue("PARENT_TABLE_NAME"), recordReader.StrValue("PARENT_COLUMN_NAME"), recordReader.StrValue("CHILD_TABLE_NAME"), recordReader.StrValue("CHILD_COLUMN_NAME"));
			mItems.Add(value);
		}
	}

	public IEnumerator GetEnumerator()
	{
		return mItems.GetEnumerator();
	}
}
