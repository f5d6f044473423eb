/*
 * A property-only attribute that records a column name and a switch property name for the marked
 * property. Both default to the empty string when a constructor omits them.
 */
using System;

namespace Autodesk.Map.IM.Data.Tools;

[AttributeUsage(AttributeTargets.Property)]
public class DbSerializable : System.Attribute
{
	private string mColumnName;

	private string mSwitchPropertyName;

	public string SwitchPropertyName => mSwitchPropertyName;

	public string ColumnName => mColumnName;

	public DbSerializable()
	{
		mColumnName = "";
		mSwitchPropertyName = "";
	}

	public DbSerializable(string columnName)
	{
		mColumnName = "";
		mSwitchPropertyName = "";
		mColumnName = columnName;
	}

	public DbSerializable(string columnName, string switchPropertyName)
	{
		mColumnName = "";
		mSwitchPropertyName = "";
		mColumnName = columnName;
		mSwitchPropertyName = switchPropertyName;
	}
}
