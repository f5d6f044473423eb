using System;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools;

internal class DbSpecificSqLite : DbSpecific
{
	public DbSpecificSqLite(Connection connection)
		: base(connection)
	{
	}

	/// <summary>
	/// Only quotes are doubled; line breaks are left inside the literal unchanged.
	/// </summary>
	public override string ToSQLValue(string value)
	{
		string text = "";
		checked
		{
			int num = Strings.Len(value);
			for (int i = 1; i <= num; i++)
			{
				string text2 = Strings.Mid(value, i, 1);
				switch (text2)
				{
				case "'":
					text += "''";
					continue;
				case "\r":
					text += "\r";
					continue;
				case "\n":
					text += "\n";
					continue;
				}
				text += text2;
			}
			return text;
		}
	}

	public override bool ContainsLimitStatement(string sql)
	{
		// A leading space lets a LIMIT at the very start match; the trailing space excludes names
		// that start with LIMIT.
		sql = " " + sql.ToUpper();
		return sql.ToUpper().Contains(" LIMIT ");
	}
}
