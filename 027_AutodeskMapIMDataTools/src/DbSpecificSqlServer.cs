/*
 * The SQL Server variant of DbSpecific.
 */
using System;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools;

internal class DbSpecificSqlServer : DbSpecific
{
	public DbSpecificSqlServer(Connection connection)
		: base(connection)
	{
	}

	/// <summary>
	/// Only quotes are doubled, so a'b becomes a''b, and CR and LF pass through unchanged. The
	/// caller adds the surrounding quotes.
	/// </summary>
	public override string ToSQLValue(string value)
	{
		string sqlValue = "";
		checked
		{
			int length = Strings.Len(value);
			for (int i = 1; i <= length; i++)
			{
				string character = Strings.Mid(value, i, 1);
				switch (character)
				{
				case "'":
					sqlValue += "''";
					continue;
				case "\r":
					sqlValue += "\r";
					continue;
				case "\n":
					sqlValue += "\n";
					continue;
				}
				sqlValue += character;
			}
			return sqlValue;
		}
	}

	public override bool ContainsLimitStatement(string sql)
	{
		// The leading space lets TOP match at the start. A space must follow it, so TOP(5) is not
		// detected.
		sql = " " + sql.ToUpper();
		return sql.ToUpper().Contains(" TOP ");
	}
}
