/*
 * Serves the rows of an in-memory DataTable through the IRecordReader interface. Open takes an
 * SQL-like query but uses only the text after WHERE as a DataView row filter and the text after
 * ORDER BY as its sort; the rest of the query is ignored. Read steps through the filtered, sorted
 * view and sets the current row that every value getter reads, so Open and then Read must come
 * before any getter.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Graphic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools;

public class DataTableReader : IRecordReader
{
	private DataTable mDataTable;

	private DataView mDataView;

	/// <summary>
	/// Counts the rows Read has already returned; the current row sits at mRowIndex - 1 in the
	/// view.
	/// </summary>
	private long mRowIndex;

	private DataRowView mCurrentRow;

	private string mSql;

	private string mSort;

	private string mOriginalSql;

	public int FieldCount => mDataTable.Columns.Count;

	public string Sql => mOriginalSql;

	public DataTableReader(DataTable dataTable)
	{
		mRowIndex = 0L;
		mSql = "";
		mSort = "";
		mOriginalSql = "";
		mDataTable = dataTable;
	}

	/// <summary>
	/// Example: "select * from T WHERE A = 1 ORDER BY B" gives the filter "A = 1" and the sort "B".
	/// Keywords match in any case but need a space on each side, and the extracted text keeps the
	/// query's original case.
	/// </summary>
	public void Open(string query)
	{
		mOriginalSql = query;
		int position = Strings.InStr(query.ToUpper(), " WHERE ");
		if (position == 0)
		{
			mSql = "";
		}
		else
		{
			mSql = Strings.Mid(query, checked(position + Strings.Len(" WHERE ")));
		}
		// ORDER BY is searched in the whole query, and is cut from the filter text when it appears there.
		position = Strings.InStr(query.ToUpper(), " ORDER BY ");
		if (position == 0)
		{
			mSort = "";
		}
		else
		{
			mSort = Strings.Mid(query, checked(position + Strings.Len(" ORDER BY ")));
			int orderByInFilter = Strings.InStr(mSql.ToUpper(), " ORDER BY ");
			if (orderByInFilter > 0)
			{
				// Keeps the filter up to just before the space that precedes ORDER BY.
				mSql = Strings.Left(mSql, checked(orderByInFilter - 1));
			}
		}
		// A new view is built on every Open, so the filter and sort of the previous query never
		// carry over.
		mDataView = new DataView(mDataTable);
		mDataView.RowFilter = mSql;
		mDataView.Sort = mSort;
		mRowIndex = 0L;
	}

	/// <summary>
	/// Only rewinds, and the view is kept, so Read after Close starts again at the first row of the
	/// last query.
	/// </summary>
	public void Close()
	{
		mRowIndex = 0L;
	}

	/// <summary>
	/// Returns false once every row of the view has been read.
	/// </summary>
	public bool Read()
	{
		if (mRowIndex >= mDataView.Count)
		{
			return false;
		}
		mRowIndex = checked(mRowIndex + 1);
		mCurrentRow = mDataView[checked((int)(mRowIndex - 1))];
		return true;
	}

	public bool Contains(string columnName)
	{
		return mDataTable.Columns.Contains(columnName);
	}

	/// <summary>
	/// The name is trimmed and upper-cased before the lookup, and IndexOf returns -1 for an unknown
	/// column.
	/// </summary>
	public int GetIndex(string columnName)
	{
		string text = columnName ?? "";
		text = text.ToUpper().Trim();
		return mDataTable.Columns.IndexOf(text);
	}

	public DataType DataType(string columnName)
	{
		return DataType(GetIndex(columnName));
	}

	/// <summary>
	/// Maps the column's CLR type. Integer, Decimal and Double columns become Number and DateTime
	/// stays DateTime; String and every other type, such as Boolean, become Varchar2.
	/// </summary>
	public DataType DataType(int index)
	{
		return mDataTable.Columns[index].DataType.FullName switch
		{
			"System.String" => Autodesk.Map.IM.Data.DataType.Varchar2, 
			"System.Decimal" => Autodesk.Map.IM.Data.DataType.Number, 
			"System.Int32" => Autodesk.Map.IM.Data.DataType.Number, 
			"System.Int64" => Autodesk.Map.IM.Data.DataType.Number, 
			"System.Int16" => Autodesk.Map.IM.Data.DataType.Number, 
			"System.DateTime" => Autodesk.Map.IM.Data.DataType.DateTime, 
			"System.Double" => Autodesk.Map.IM.Data.DataType.Number, 
			_ => Autodesk.Map.IM.Data.DataType.Varchar2, 
		};
	}

	public bool IsDBNull(string columnName)
	{
		return IsDBNull(GetIndex(columnName));
	}

	/// <summary>
	/// A value counts as null when its text form is empty, so an empty string is also reported as
	/// null.
	/// </summary>
	public bool IsDBNull(int index)
	{
		return Operators.CompareString(Conversions.ToString(Operators.ConcatenateObject(mCurrentRow[index], "")), "", TextCompare: false) == 0;
	}

	public object Value(string columnName)
	{
		return Value(GetIndex(columnName));
	}

	public object Value(int index)
	{
		return mCurrentRow[index];
	}

	public long LngValue(string columnName)
	{
		return LngValue(GetIndex(columnName));
	}

	/// <summary>
	/// An empty value reads as 0. Otherwise Val takes the leading number and Math.Round rounds half
	/// to even, so "2.5" gives 2 and "12abc" gives 12. The checked cast throws OverflowException
	/// outside the long range.
	/// </summary>
	public long LngValue(int index)
	{
		string str = Conversions.ToString(Operators.ConcatenateObject(mCurrentRow[index], ""));
		if (Operators.CompareString(str, "", TextCompare: false) == 0)
		{
			str = "0";
		}
		return checked((long)Math.Round(Conversion.Val(str)));
	}

	public bool BoolValue(string columnName)
	{
		return BoolValue(GetIndex(columnName));
	}

	public bool BoolValue(int index)
	{
		// Any value that rounds to non-zero is true, while "0.4" rounds to 0 and gives false.
		return LngValue(index) != 0;
	}

	public int IntValue(string columnName)
	{
		return IntValue(GetIndex(columnName));
	}

	public int IntValue(int index)
	{
		// Throws OverflowException when the long is outside the int range.
		return checked((int)LngValue(index));
	}

	public string StrValue(string columnName)
	{
		return Conversions.ToString(Operators.ConcatenateObject(mCurrentRow[GetIndex(columnName)], ""));
	}

	public string StrValue(int index)
	{
		return Conversions.ToString(Operators.ConcatenateObject(mCurrentRow[index], ""));
	}

	public double DblValue(string columnName)
	{
		return DblValue(GetIndex(columnName));
	}

	public double DblValue(int index)
	{
		// An empty value gives 0.0 instead of being converted.
		return IsDBNull(index) ? 0.0 : Conversions.ToDouble(mCurrentRow[index]);
	}

	public DateTime DateValue(string columnName)
	{
		return DateValue(GetIndex(columnName));
	}

	public DateTime DateValue(int index)
	{
		// An empty value gives 1 January 1900.
		return IsDBNull(index) ? new DateTime(1900, 1, 1) : Conversions.ToDate(mCurrentRow[index]);
	}

	public Geometry GeometryValue(string columnName)
	{
		Geometry result = null;
		return result;
	}

	public Geometry GeometryValue(int index)
	{
		Geometry result = null;
		return result;
	}

	public string GetName(int i)
	{
		return mDataTable.Columns[i].ColumnName;
	}
}
