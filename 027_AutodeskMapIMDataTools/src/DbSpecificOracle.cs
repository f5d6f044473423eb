/*
 * The Oracle variant of DbSpecific.
 */
using System;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools;

internal class DbSpecificOracle : DbSpecific
{
	public DbSpecificOracle(Connection connection)
		: base(connection)
	{
	}

	/// <summary>
	/// Doubles each quote, so a'b becomes a''b. Each CR or LF closes the literal, appends chr(13)
	/// or chr(10) with ||, and reopens it. The caller supplies the surrounding quotes.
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
					sqlValue += "'||chr(13)||'";
					continue;
				case "\n":
					sqlValue += "'||chr(10)||'";
					continue;
				}
				sqlValue += character;
			}
			return sqlValue;
		}
	}

	public override bool ContainsLimitStatement(string sql)
	{
		// The leading space lets ROWNUM match at the very start of the statement.
		sql = " " + sql.ToUpper();
		return sql.ToUpper().Contains(" ROWNUM");
	}
}
