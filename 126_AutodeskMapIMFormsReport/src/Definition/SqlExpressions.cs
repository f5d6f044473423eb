/*
 * Keeps a report's named SQL expressions in a hashtable keyed by name and moves them to and from
 * the database. Save writes the first 1000 characters of each text to tb_rpt_sql and the rest as
 * 1000-character pieces to tb_rpt_sql_code, under a shared SQL_ID with rising order_index. Load
 * appends those pieces back in order_index order.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;

namespace Autodesk.Map.IM.Forms.Report.Definition;

public class SqlExpressions : IEnumerable
{
	private Hashtable mItems;

	private Report mReport;

	internal Report Report
	{
		get
		{
			return mReport;
		}
	}

	internal SqlExpressions(Report report)
	{
		mItems = new Hashtable();
		mReport = report;
	}

	public IEnumerator GetEnumerator()
	{
		return mItems.Values.GetEnumerator();
	}

	internal void Clear()
	{
		mItems.Clear();
		Report.UpdateMemory("delete from tb_rpt_sql where report_id=" + Conversions.ToString(Report.Id));
		Report.HasChanged = true;
	}

	internal void Add(SqlExpression item)
	{
		// Unlike Add(name, value, sqlId), the key is item.Name as given, not trimmed or
		// upper-cased, and Hashtable.Add throws ArgumentException when that key already exists.
		mItems.Add(item.Name, item);
		Report.HasChanged = true;
	}

	internal void Remove(SqlExpression item)
	{
		mItems.Remove(item.Name);
		Report.HasChanged = true;
	}

	public void Add(string name, string value)
	{
		Add(name, value, "");
	}

	internal void Add(string name, string value, string sqlId)
	{
		// Names are normalized, so " sum " is stored as "SUM"; a second add under the same
		// normalized name is ignored and the first text kept.
		name = name.Trim().ToUpper();
		if (!Contains(name))
		{
			Hashtable hashtable = mItems;
			SqlExpression sqlExpression = new SqlExpression();
			sqlExpression.Name = name;
			sqlExpression.Text = value;
			sqlExpression.SqlId = sqlId;
			hashtable.Add(name, sqlExpression);
			Report.HasChanged = true;
		}
	}

	public bool Contains(string name)
	{
		// Contains and Item normalize the same way, so lookups ignore case and surrounding spaces;
		// Item returns null for an unknown name.
		return mItems.ContainsKey(name.Trim().ToUpper());
	}

	public int Count()
	{
		return mItems.Count;
	}

	public SqlExpression Item(string name)
	{
		return (SqlExpression)mItems[name.Trim().ToUpper()];
	}

	internal void Load()
	{
		// Clear also runs the delete on tb_rpt_sql through UpdateMemory and sets HasChanged before
		// the rows are read.
		Clear();
		RecordReader recordReader = new RecordReader(mReport.Connection);
		RecordReader recordReader2 = new RecordReader(mReport.Connection);
		recordReader.Open("select * from tb_rpt_sql where report_id=:p1", new object[1] { mReport.Id });
		while (recordReader.Read())
		{
			string sql = recordReader.StrValue("SQL");
			string sqlId = recordReader.StrValue("SQL_ID");
			if (sqlId.Length > 0)
			{
				recordReader2.Open("select * from tb_rpt_sql_code where report_id=:p1 and SQL_ID=:p2 order by order_index", new object[2] { mReport.Id, sqlId });
				while (recordReader2.Read())
				{
					sql += recordReader2.StrValue("SQL");
				}
				recordReader2.Close();
			}
			Add(recordReader.StrValue("NAME"), sql, sqlId);
		}
		recordReader.Close();
	}

	internal void Save()
	{
		// Every save deletes all of the report's tb_rpt_sql rows first and reinserts each
		// expression with a fresh ID.
		Report.ConnectionTools.ExecuteNonQuery("delete from tb_rpt_sql where report_id=:p1", new object[1] { Report.Id });
		RecordWriter recordWriter = new RecordWriter(Report.Connection, "tb_rpt_sql");
		RecordWriter recordWriter2 = new RecordWriter(Report.Connection, "tb_rpt_sql_code");
		foreach (SqlExpression value in mItems.Values)
		{
			recordWriter.Clear();
			recordWriter.WriteNext("ID");
			recordWriter.Write("NAME", value.Name);
			string sqlText = value.Text;
			if (value.SqlId.Length > 0)
			{
				Report.ConnectionTools.ExecuteNonQuery("delete from tb_rpt_sql_code where report_id=:p1 and SQL_ID=:p2", new object[2] { Report.Id, value.SqlId });
			}
			string sqlId;
			// A 2500-character text writes characters 1–1000 here, then pieces 1001–2000 (order 1)
			// and 2001–2500 (order 2); an existing SqlId is reused, otherwise a new Guid string is
			// used.
			if (sqlText.Length > 1000)
			{
				sqlId = ((value.SqlId.Length != 0) ? value.SqlId : Guid.NewGuid().ToString());
				recordWriter.Write("SQL", Strings.Left(sqlText, 1000));
				sqlText = Strings.Mid(sqlText, 1001);
			}
			else
			{
				// Short texts get an empty SqlId, so Load looks up no continuation rows for them.
				sqlId = "";
				recordWriter.Write("SQL", sqlText);
				sqlText = "";
			}
			value.SqlId = sqlId;
			recordWriter.Write("SQL_ID", sqlId);
			recordWriter.Write("REPORT_ID", Report.Id);
			recordWriter.Insert();
			if (sqlText.Length <= 0)
			{
				continue;
			}
			int orderIndex = 0;
			do
			{
				checked { orderIndex++; }
				recordWriter2.Clear();
				recordWriter2.WriteNext("ID");
				recordWriter2.Write("REPORT_ID", Report.Id);
				recordWriter2.Write("SQL_ID", sqlId);
				recordWriter2.Write("ORDER_INDEX", orderIndex);
				recordWriter2.Write("SQL", Strings.Left(sqlText, 1000));
				recordWriter2.Insert();
				sqlText = Strings.Mid(sqlText, 1001);
			}
			while (sqlText.Length != 0);
		}
	}
}
