/*
 * Turns a selection made in a running Excel instance into a dialog filter. The first selected row
 * must hold dialog control names. Each later row becomes an AND of conditions, one per non-empty
 * cell. The keys of records matching each row are stored in TB_GN_SELECTION for the current user.
 * Finally dialog.Filter is set to an IN subquery over the user's entries, so a record passes if it
 * matches any sheet row. Run stores the dialog and starts the progress task, whose handler does
 * the work.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Excel
{
	using Exception = System.Exception;
	#region Class ExcelFilter
	class ExcelFilter
	{
		private Autodesk.Map.IM.Forms.Interaction.ProgressBarTask statusBar;
        Autodesk.Map.IM.Forms.Dialog dialog;
        Autodesk.Map.IM.Forms.Application application;

		#region Private members

		void statusBar_Execute(object sender, System.EventArgs e)
		{
			int mRowPos = 0;
			int mColPos = 0;
			// Stray Excel processes are removed before attaching to the running instance.
			Autodesk.Map.IM.Data.Tools.Excel.ExcelApiInfo.KillAnyDeadExcel();
			using (Autodesk.Map.IM.Data.Tools.Excel.ExcelApiReader excel = new Autodesk.Map.IM.Data.Tools.Excel.ExcelApiReader())
			{
				if (!excel.Attach())
				{
					statusBar.Done();
					application.MessageBox(Properties.Resources.msgStartExcel);
					return;
				};
				try
				{
					// Without a selection there is nothing to read, so no entries are deleted and
					// the filter is left unchanged.
					if (!excel.IsSelectionAvailable)
					{
						application.MessageBox(Properties.Resources.msgStartExcel,Properties.Resources.sExcelFilter);
						statusBar.Done();
						return;
					}
					mRowPos = excel.Rows;
					mColPos = excel.Cols;

					System.Collections.Generic.List<string> ColumnNames = new System.Collections.Generic.List<string>();
					Autodesk.Map.IM.Collections.Generic.HashMap<string, DataType> ColumnType = new Autodesk.Map.IM.Collections.Generic.HashMap<string, DataType>();
					ColumnNames.Clear();
					ColumnType.Clear();
					// read column names
					for (int iCol = 1; iCol <= mColPos; iCol++)
					{
						string sField = excel.CellValue(1, iCol);
						sField = sField.Trim().ToUpper();
						if (dialog.Controls.Contains(sField))
						{
							ColumnNames.Add(sField);
							ColumnType.Add(sField, dialog.Controls.Item(sField).ColumnDefinition.Type);
						}
						else
						{
							statusBar.Done();
							if (String.IsNullOrEmpty(sField))
								application.MessageBox(Properties.Resources.msgDefineFieldnames, Properties.Resources.sInformation);
							else
								application.MessageBox(String.Format(Properties.Resources.msgFieldNotFound1, sField), Properties.Resources.sInformation);
							return;
						}
					}


					int id = 0;
					int counter = 0;
					string keyvalue = null;
					string query = null;
					int ic = 0;
					string tableName;
					string keyColumn;
					string userID;


					userID = application.UserId;
					// The user's earlier entries are cleared first, so the final filter reflects
					// only this run.
					using (Autodesk.Map.IM.Data.Provider.Command cmd = new Autodesk.Map.IM.Data.Provider.Command("DELETE FROM TB_GN_SELECTION WHERE User_id='" + Autodesk.Map.IM.Forms.Tools.ToSQLValue(userID) + "'", 
						dialog.Connection))
					{
						cmd.ExecuteNonQuery();
					}

					tableName = dialog.TableName;
					keyColumn = dialog.TableDefinition.Attributes.PrimaryKey.Name;
					statusBar.Status = "Excel Filter";
					statusBar.Max = mRowPos;
					// Data rows run from 2 to the selection's row count.
					counter = 2;				// first row is for header information 
					ic = 0;
					for (id = counter; id <= mRowPos; id++)
					{
						ic++;
						// Progress and cancel are checked only every 21 rows: ic reaches 21 at row
						// 22, then resets. Canceling keeps the entries already stored, and the
						// filter is still applied.
						if (ic > 20)
						{
							ic = 0;
							statusBar.Value = id;
							if (statusBar.Cancel) break;
						};
						query = "";

						int col = 0;
						foreach (string columnName in ColumnNames)
						{
							col++;
							keyvalue = excel.CellValue(id,col);							
							Autodesk.Map.IM.Data.DataType columnType = ColumnType[columnName];
							// An empty cell adds no condition for its column.
							if (String.IsNullOrEmpty(keyvalue))
								continue;
							// NOT NULL and NULL are matched case-insensitively after trimming and
							// become IS (NOT) NULL tests for any column type.
							if (keyvalue.ToUpper().Trim() == "NOT NULL")
							{
								query += " AND " + columnName + " is not null";
								continue;
							}
							if (keyvalue.ToUpper().Trim() == "NULL")
							{
								query += " AND " + columnName + " is null";
								continue;
							}
							switch(columnType)
							{
								// Dates are parsed with the current culture and built into a
								// condition by the connection's SQL builder.
								case Autodesk.Map.IM.Data.DataType.Date:
									Autodesk.Map.IM.Data.DAL.ISqlBuilder sqlBuilder = dialog.Connection.CreateSqlBuilder();
									query += " AND " + sqlBuilder.BuildSingleCondition
										(columnName, DbDataType.DateTime, Convert.ToDateTime(keyvalue), null);
									continue;			// next loop
								case Autodesk.Map.IM.Data.DataType.Number:
									// A comma is treated as the decimal point. For example, "3,5"
									// becomes 3.5 and is written into the query as 3.5 in
									// invariant form.
									query += " AND " + columnName + "=" + Convert.ToDouble(keyvalue.Replace(",","."), System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
									continue;			// next loop
								case Autodesk.Map.IM.Data.DataType.Text:
								case Autodesk.Map.IM.Data.DataType.Clob:
								case Autodesk.Map.IM.Data.DataType.VarChar:
								case Autodesk.Map.IM.Data.DataType.Binary:
									// Text types are matched by exact equality, with the value
									// passed through ToSQLValue.
									query += " AND " + columnName + "='" + 
										Autodesk.Map.IM.Forms.Tools.ToSQLValue(keyvalue) + "'";
									continue;			// next loop
								// Other column types add no condition, so a row with only such
								// cells adds no entries.
								default:
									break;
							}
						}
						if (!String.IsNullOrEmpty(query))
						{
							// Removes the leading " AND " (five characters). For example, " AND
							// A=1 AND B is null" becomes "A=1 AND B is null".
							if (query.Length <= 4)
								query = String.Empty;
							else
								query = query.Substring(5);

							DBTable mTable = new DBTable(dialog.Connection,dialog.TableName );
							// Each key matching this row's conditions gets its own TB_GN_SELECTION
							// row with a new GUID and the user id. A key matched by several sheet
							// rows is stored several times, which does not change the IN result.
							ArrayList rowKeys = mTable.GetRowKeys(query);

							// create TB_GN_SELECTION entries 
							foreach (object key in rowKeys)
							{
								// Create record
								DBTable selTable = new DBTable(dialog.Connection, "TB_GN_SELECTION");
								Row row = selTable.CreateRow(Guid.NewGuid().ToString());
								row.Attributes.Get("USER_ID").Value = userID;
								row.Attributes.Get("KEYVALUE").Value = key;
								selTable.InsertRow(ref row);
							}
						}
					}
					statusBar.Done();
					// This filter is set only when the loop finishes or is canceled; errors leave
					// the old filter in place.
					dialog.Filter = keyColumn + " IN (select keyvalue from tb_gn_selection where user_id='" + Autodesk.Map.IM.Forms.Tools.ToSQLValue(userID) + "')";
					return;
				}
				catch(Exception ex)
				{
					// Errors get the same message handling as the exporters: a multi-pack hint for
					// the two known type-library texts, otherwise the plain message.
					statusBar.Done();
					string tmpMessage = ex.Message.ToUpper();
					if (tmpMessage.Contains("Old format or invalid type library".ToUpper())
						|| tmpMessage.Contains("Altes Format".ToUpper()))
					{
						application.MessageBox(ex.Message + Environment.NewLine + Environment.NewLine +
							Properties.Resources.InstallMultiPack,
							Properties.Resources.ErrorOccured);
					}
					else
					{
                        application.MessageBox(ex.Message, Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
					}
					return;
				}

			}
		}

		#endregion Private members

		#region Construction
		public ExcelFilter()
		{
			statusBar = new Autodesk.Map.IM.Forms.Interaction.ProgressBarTask();
			// The handler runs only when Run starts the task.
			statusBar.Execute += new System.EventHandler(statusBar_Execute);
		}
		#endregion Construction

		#region Public members
		/// <summary>
		/// The dialog must be passed here before the handler runs, because the handler reads its
		/// controls, connection and table.
		/// </summary>
		public void Run(Autodesk.Map.IM.Forms.Dialog dialogItem)
		{
			dialog = dialogItem;
            application = dialog.ApplicationObject;
			statusBar.Run();
		}
		#endregion
	}

	#endregion
}
