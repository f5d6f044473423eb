using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.Forms
{
	/// <summary>
	/// The data sources of a form: rows of other tables that controls show beside the form's
	/// record (an SQL text box shows a field of the row its detail filter finds). Sources with
	/// the same table and filter are read once for all their fields.
	/// </summary>
	public class DialogDataSources : IEnumerable
	{
		private readonly Dialog mDialog;
		private readonly List<DialogDataSource> mItems = new List<DialogDataSource>();

		internal DialogDataSources(Dialog dialog)
		{
			mDialog = dialog;
		}

		public int Count => mItems.Count;

		/// <summary>
		/// The source reading the given table with the given filter (whose {COLUMN} parameters
		/// take the form's current row), with the field added to those it reads.
		/// </summary>
		public DialogDataSource Add(string tableName, string fieldName, string filter)
		{
			foreach (DialogDataSource item in mItems)
			{
				if (string.Equals(item.TableName, tableName, StringComparison.OrdinalIgnoreCase) && string.Equals(item.Filter, filter, StringComparison.OrdinalIgnoreCase))
				{
					item.AddField(fieldName);
					return item;
				}
			}
			var source = new DialogDataSource(mDialog, tableName, filter);
			source.AddField(fieldName);
			mItems.Add(source);
			return source;
		}

		/// <summary>
		/// Reads every source again for the form's current row.
		/// </summary>
		public void Requery()
		{
			foreach (DialogDataSource item in mItems)
			{
				item.Requery();
			}
		}

		/// <summary>
		/// Empties the values of every source (in filter mode nothing is shown).
		/// </summary>
		public void ClearFields()
		{
			foreach (DialogDataSource item in mItems)
			{
				item.ClearFields();
			}
		}

		public IEnumerator GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}

	/// <summary>
	/// One row of another table, found by a filter over the form's current row.
	/// </summary>
	public class DialogDataSource
	{
		private readonly Dialog mDialog;
		private readonly List<string> mFields = new List<string>();
		private readonly Dictionary<string, string> mValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private string mFilterValue = "";

		internal DialogDataSource(Dialog dialog, string tableName, string filter)
		{
			mDialog = dialog;
			TableName = tableName;
			Filter = filter;
		}

		public string TableName { get; }

		/// <summary>
		/// The filter as stored, with {COLUMN} parameters.
		/// </summary>
		public string Filter { get; }

		/// <summary>
		/// The filter of the last read, with the parameters filled in from the form's row.
		/// </summary>
		public string FilterValue => mFilterValue;

		internal void AddField(string fieldName)
		{
			if (!mFields.Contains(fieldName, StringComparer.OrdinalIgnoreCase))
			{
				mFields.Add(fieldName);
			}
		}

		/// <summary>
		/// The field's value in the row found, "" when no row was found.
		/// </summary>
		public string Value(string fieldName)
		{
			string value;
			return mValues.TryGetValue(fieldName, out value) ? value : "";
		}

		internal void ClearFields()
		{
			mValues.Clear();
			mFilterValue = "";
		}

		/// <summary>
		/// Reads the first row the filter finds for the form's current row.
		/// </summary>
		internal void Requery()
		{
			mValues.Clear();
			if (mDialog.Record.Row == null)
			{
				mFilterValue = "";
				return;
			}
			mFilterValue = Tools.ReplaceSqlParameter(Filter, mDialog.Record.Row).TrimEnd();
			if (mFilterValue == "#Error#" || mFields.Count == 0)
			{
				return;
			}
			using (var reader = new RecordReader(mDialog.Connection))
			{
				reader.Open("select " + string.Join(", ", mFields) + " from " + TableName + " where " + mFilterValue);
				if (reader.Read())
				{
					foreach (string field in mFields)
					{
						mValues[field] = reader.IsDBNull(field) ? "" : reader.StrValue(field);
					}
				}
			}
		}
	}
}
