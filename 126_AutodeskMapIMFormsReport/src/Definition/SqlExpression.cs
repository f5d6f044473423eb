/*
 * Holds one named SQL text of a report, validated against the TB_RPT_SQL columns; all three
 * strings start empty rather than null, and ToString returns the name.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Forms.Report.Definition;

public class SqlExpression
{
	internal const string TB_RPT_SQL = "TB_RPT_SQL";

	internal const string TB_RPT_SQL_NAME = "NAME";

	internal const string TB_RPT_SQL_SQL = "SQL";

	private string mText;

	private string mName;

	private string mSqlId;

	[AttributeValidationRule("TB_RPT_SQL", "NAME")]
	[RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgSqlExpressionNameIsRequired")]
	public string Name
	{
		get
		{
			return mName;
		}
		set
		{
			mName = value;
		}
	}

	[AttributeValidationRule("TB_RPT_SQL", "SQL")]
	public string Text
	{
		get
		{
			return mText;
		}
		set
		{
			mText = value;
		}
	}

	/// <summary>
	/// Empty when the text fits in one row; otherwise the key that SqlExpressions.Save writes into
	/// the continuation rows of tb_rpt_sql_code.
	/// </summary>
	public string SqlId
	{
		get
		{
			return mSqlId;
		}
		set
		{
			mSqlId = value;
		}
	}

	public SqlExpression()
	{
		mText = "";
		mName = "";
		mSqlId = "";
	}

	public override string ToString()
	{
		return Name;
	}
}
