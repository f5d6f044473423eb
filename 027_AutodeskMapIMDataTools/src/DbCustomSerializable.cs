/*
 * A property-only attribute derived from DbSerializable with no members of its own, so only its
 * type sets it apart.
 */
using System;

namespace Autodesk.Map.IM.Data.Tools;

[AttributeUsage(AttributeTargets.Property)]
public class DbCustomSerializable : DbSerializable
{
	public DbCustomSerializable()
	{
	}

	public DbCustomSerializable(string columnName)
		: base(columnName)
	{
	}

	public DbCustomSerializable(string columnName, string switchPropertyName)
		: base(columnName, switchPropertyName)
	{
	}
}
