/*
 * Exports the current dialog's table rows into an Excel workbook. FileExport and RunExport record
 * the target file and the column keys in fields, then run the progress task; its Execute handler
 * does all the writing. The handler queries the table with the dialog's filter and ordering. It
 * writes an optional caption row, a field-name row that also sets each column's cell format, and
 * one row per record. It then closes the writer and removes any temporary selection. Unless
 * canceled or silent, it opens or downloads the file, and finally raises Done.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Tools.Excel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Settings;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Excel
{
	using Exception = System.Exception;
	#region Class ExcelDirectExport
	class ExcelDirectExport : IExport
	{
		#region members

		/// <summary>
		/// Running this task raises Execute, which calls statusBarDirectExport_Execute; the export
		/// itself happens only there.
		/// </summary>
		Autodesk.Map.IM.Forms.Interaction.ProgressBarTask statusBarDirectExport;
		/// <summary>
		/// Column keys in output order: attribute names, or the GEOM.X/GEOM.Y/GEOM.Z keys that take
		/// their values from point geometry.
		/// </summary>
		private ArrayList mExportColumns = new ArrayList();
		string mFilename;
		/// <summary>
		/// Filled by GetApiInformation in the constructor and used as the extension for every file
		/// name built here.
		/// </summary>
		string mExtension = "";
        /// <summary>
        /// Download name offered to the web client; set only by RunExport when running on the web.
        /// </summary>
        string clientFilename;
        /// <summary>
        /// True for FileExport, which writes the file without opening or downloading it afterwards.
        /// </summary>
        bool silent;
        Autodesk.Map.IM.Forms.Dialog dialog;
        Autodesk.Map.IM.Forms.Application application;

        bool mExportTitles;
		/// <summary>
		/// Largest record count allowed, after the constructor has taken off two rows.
		/// </summary>
		int mMaxRows;
		int mMaxColumns;
		int mExcelMajorVersion;
		public event EventHandler<EventArgs<string>> Done;
		private ExportDialog mExportForm = null;
		/// <summary>
		/// Only chooses which of the two too-many-rows messages is shown.
		/// </summary>
		bool mExcelAvailable = false;

		#endregion

		#region Construction

		public ExcelDirectExport()
		{
			mExcelAvailable = ExcelApiInfo.GetApiInformation(ref mExcelMajorVersion,
				ref mExtension, ref mMaxRows,
				ref mMaxColumns);
			// Reserves room for the caption row and the field-name row, which the handler writes
			// above the data. If the API reports 1000 rows, at most 998 records are exported.
			mMaxRows -= 2;
			statusBarDirectExport = new Autodesk.Map.IM.Forms.Interaction.ProgressBarTask();
			statusBarDirectExport.Execute += new System.EventHandler(statusBarDirectExport_Execute);
		}

		#endregion Construction

		#region Properties
		public ExportDialog Form
		{
			get { return mExportForm; }
		}

		#endregion

		#region API calls
		/// <summary>
		/// Export all controls for default export
		/// </summary>
		/// <param name="dialogItem"></param>
		public void FileExport(Autodesk.Map.IM.Forms.Dialog dialogItem)
		{
            silent = true;
            dialog = dialogItem;
            application = dialog.ApplicationObject;
			// Output goes to the temp directory under the table name, so repeated exports of one
			// table reuse the same path.
			mFilename = Path.Combine(InstallationInfo.TempDirectory, dialogItem.TableName + "." + mExtension);
			mExportColumns.Clear();
			// Every database-bound control is exported, keyed by ColumnName, in the order of
			// dialog.Controls.
			foreach(Autodesk.Map.IM.Forms.DialogControls.Control ctrl in dialog.Controls)
			{
				if (ctrl.SupportsDatabase)
					mExportColumns.Add(ctrl.ColumnName);
			}
			statusBarDirectExport.Run();
		}

		/// <summary>
		/// Export for user defined controls
		/// </summary>
		/// <param name="dialogItem"></param>
		public void DirectExport(Autodesk.Map.IM.Forms.Dialog dialogItem)
		{
            silent = false;
            dialog = dialogItem;
            application = dialog.ApplicationObject;
			// A new form is created on each call; the Form property returns the latest one.
			mExportForm = new ExportDialog(dialog);
			ArrayList exportItems = new ArrayList();
			foreach(Autodesk.Map.IM.Forms.DialogControls.Control actualControl in dialog.Controls.GetGridOrderList().Values)
			{
				if (actualControl.SupportsDatabase)
				{
					KeyValueItem ki = new KeyValueItem();
					// The key is the control Name, which the handler later looks up both as a
					// table attribute and as a dialog control.
					ki.Key = actualControl.Name;
					ki.Value = String.Format("{0} ({1})", actualControl.Caption, actualControl.Name);
					exportItems.Add(ki);
				}
			}
			// Point classes get pseudo columns with no table attribute. Their Tag stays null, so
			// their values come from the row geometry. They are added in the order Y, X, then Z
			// for three-dimensional classes.
			if (dialog.FeatureClassType == FeatureClassType.Point)
			{
				exportItems.Add(new KeyValueItem("GEOM.Y", "Y (Geometry)"));
				exportItems.Add(new KeyValueItem("GEOM.X", "X (Geometry)"));
				if (dialog.FeatureClass.Dimensions == 3)
					exportItems.Add(new KeyValueItem("GEOM.Z", "Z (Geometry)"));
			}
			mExportForm.Init(this, mExtension, exportItems);
		}

		public void RunExport(string filename, ArrayList exportControls, bool exportTitles, 
			string decimalSeparator, string valueSeparator)
		{
            mFilename = filename;
            mExportTitles = exportTitles;
			mExportColumns.Clear();
			// Only each item's Key is kept; the display text is dropped.
			foreach (KeyValueItem ki in exportControls)
			{
				mExportColumns.Add(ki.Key);
			}

            // On the web the chosen filename is replaced by a unique server temp file, and
            // clientFilename keeps the table name for the download.
            if (ProductInfo.CurrentlyRunning == Product.Web)
            {
                mFilename = Path.Combine(InstallationInfo.TempDirectory,"Excel_" + Guid.NewGuid().ToString().Replace("-","") + "." + mExtension);
                clientFilename = dialog.TableName + "." + mExtension;
            }
			statusBarDirectExport.Run();
        }
		#endregion

		#region Progess Bar execute
		private void statusBarDirectExport_Execute(object sender, System.EventArgs e)
        {
            int exportControlCount = 0;
			try
			{
				// With no records nothing is written, the progress task is not ended and Done is
				// not raised.
				if (dialog.Record.Count <= 0)
					return;
				// Record.Count, which includes the reserved rows only through mMaxRows, must fit;
				// otherwise a message is shown and nothing is written.
				if (dialog.Record.Count > mMaxRows)
				{
					if (mExcelAvailable)
						application.MessageBox(String.Format(Properties.Resources.ErrorMaxRowsForExcelExceeded,mMaxRows));
					else
						application.MessageBox(String.Format(Properties.Resources.ExcelNotDetectedMaxRowsExceeded,mMaxRows));
					statusBarDirectExport.Done();
					return;
				}
				int intRow = 0;
				int intCol = 0;
				string sValue = null;
				// Rows are read straight from the table rather than by moving the dialog's record
				// cursor.
				DBTable mTable = new DBTable(dialog.Connection,dialog.TableName);
				statusBarDirectExport.Status = dialog.TableName; 
                string filter = null;
                string selectionGuid = "";
				// A filter that contains a limit statement is not passed to GetRows as is. The
				// matching records are stored as selection entries under a new GUID, and the
				// filter becomes an IN subquery on them. Numeric keys are matched against KEYVALUE
				// and other keys against CHARVALUE.
				filter = dialog.Filter;		// If LIMIT statement is included, generate temporary selection
				if (dialog.ConnectionTools.ContainsLimitStatement(filter))
				{
					selectionGuid = dialog.Record.CreateSelectionEntries();
					if (dialog.Record.NumericKeyColumn)
						filter = dialog.Record.KeyColumnName + " in (select KEYVALUE from TB_GN_SELECTION where CASE_ID='" + selectionGuid + "')";
					else
						filter = dialog.Record.KeyColumnName + " in (select CHARVALUE from TB_GN_SELECTION where CASE_ID='" + selectionGuid + "')";
				}
				// Every "a." in the filter text is rewritten to "f." before the query runs.
				if (filter != null)
					filter = filter.Replace("a.", "f.");
				// Rows come back in the dialog's OrderBy order, so the sheet matches the order
				// shown in the dialog.
				Rows excelRows = mTable.GetRows(false, filter, dialog.Record.OrderBy);
                statusBarDirectExport.Max = excelRows.Count;
                ArrayList columnDescriptors = new ArrayList();
				// Each descriptor's Tag is the table attribute for its key, or null for any key
				// that is not an attribute, as with the geometry keys.
				foreach (string actualControl in mExportColumns)
				{
					KeyValueItem ki = new KeyValueItem();
					ki.Key = actualControl;
					if (mTable.Attributes.Contains(actualControl))
						ki.Tag = mTable.Attributes[actualControl];
					else
						ki.Tag = null;
					columnDescriptors.Add(ki);
				}

				exportControlCount = mExportColumns.Count;
				IExcelWriter excel;
				// The web always uses the XLS writer; the desktop uses the Excel API writer when
				// it is available. Either writer is sized for Record.Count plus the two header
				// rows.
				if (ProductInfo.CurrentlyRunning == Product.Web)
				{
					excel = new Autodesk.Map.IM.Data.Tools.Excel.ExcelXLSWriter(
						mFilename, Convert.ToInt32(dialog.Record.Count + 2), exportControlCount);
				}
				else

				{
					if (Autodesk.Map.IM.Data.Tools.Excel.ExcelApiInfo.IsApiAvailable())
					{
						excel = new Autodesk.Map.IM.Data.Tools.Excel.ExcelApiWriter(
							mFilename, Convert.ToInt32(dialog.Record.Count + 2), exportControlCount);
					}
					else
					{
						excel = new Autodesk.Map.IM.Data.Tools.Excel.ExcelXLSWriter(
							mFilename, Convert.ToInt32(dialog.Record.Count + 2), exportControlCount);
					}
				}

				////////////////////////////////////
				// Write the header for all columns 
				////////////////////////////////////
				intRow = 0;
				intCol = 1;
				if (mExportTitles)
                {
					intRow++;
					foreach (KeyValueItem ki in columnDescriptors)
					{
						Autodesk.Map.IM.Forms.DialogControls.Control exportControl = 
							dialog.Controls.Item(ki.Key);
						// Keys without a matching dialog control, such as the geometry keys, get a
						// bare "-" as their caption.
						if (exportControl == null)
							sValue = "-";
						else
							sValue = "-" + exportControl.Caption;
						excel.Write(intRow, intCol, sValue);
						intCol++;
					}
				}

				////////////////////////////////////
				// Write the data fields 
				////////////////////////////////////
				intRow++;
				intCol = 1;
				foreach (KeyValueItem ki in columnDescriptors)
				{
					string formatString = "";
					// Geometry coordinates are formatted "0.00", numbers "0.#", and every other
					// attribute type "@", which is Excel's text format.
					if (ki.Tag == null)	// Geometry
					{
						switch(ki.Key)
						{
							case "GEOM.X":
							case "GEOM.Y":
							case "GEOM.Z":
								formatString = "0.00";
								break;
							default:
								break;
						}
					}
					else
					{
						Autodesk.Map.IM.Data.Attribute attrDefinition = ki.Tag as Autodesk.Map.IM.Data.Attribute;
						switch(attrDefinition.Type)
						{
							case DataType.Number:
								formatString = "0.#";
								break;
							case DataType.VarChar:
							case DataType.Text:
							case DataType.Clob:
							case DataType.Binary:
								formatString = "@";
								break;
							case DataType.Date:
								formatString = "@";
								break;
							default:
								formatString = "@";
								break;
						}
					}
					
					excel.Write(intRow, intCol, ki.Key);
					// The format is applied to the whole column by index, so it governs the data
					// cells written below.
					excel.Format(intCol, formatString);
				    intCol++;
				}
				long lRecordCount = 0;
				long lStep = 0;
				bool blnCanceled = false;

				lRecordCount = excelRows.Count;
				blnCanceled = false;
				lStep = 0;
			
                foreach (Row row in excelRows)
				{
					// intRow advances before each record. With captions on, the first record lands
					// in row 3.
					intRow++;						// Works for not scrollable forms as well 
					lStep++;
					statusBarDirectExport.Value = lStep;
					// Cancel is checked after the progress update and before anything is written
					// for this row.
					if (statusBarDirectExport.Cancel)
					{
						blnCanceled = true;
						break;
					}

					// Starts at 0 because the column loop increments it before each write.
					intCol = 0;
					sValue = null;
					foreach (KeyValueItem ki in columnDescriptors)
					{
						sValue = "";
						intCol++;
						if (ki.Tag == null)	// Geometry
						{

                            // For geometry that is not a point, the coordinate cells are written
                            // empty.
                            Autodesk.Map.IM.Graphic.Point point = row.Geometry as Autodesk.Map.IM.Graphic.Point;

							switch(ki.Key)
							{
								case "GEOM.X": if (point != null) sValue = point.X.ToString(System.Globalization.CultureInfo.InvariantCulture);break;
								case "GEOM.Y": if (point != null) sValue = point.Y.ToString(System.Globalization.CultureInfo.InvariantCulture); break;
								case "GEOM.Z": if (point != null) sValue = point.Z.ToString(System.Globalization.CultureInfo.InvariantCulture); break;
							}
                            excel.Write(intRow, intCol, sValue);
						}
						else
						{
                            Autodesk.Map.IM.Data.Attribute attrance = row.Attributes[ki.Key];

							switch(attrance.Type)
							{
								case DataType.VarChar:
								case DataType.Text:
								case DataType.Clob:
								case DataType.Binary:
									sValue = attrance.ValueString;
                                    // CRLF becomes LF for in-cell line breaks. A leading
                                    // apostrophe is doubled because Excel treats a single leading
                                    // one as a text marker and hides it. For example, 'abc is
                                    // written as ''abc so that 'abc stays visible.
                                    sValue = sValue.Replace("\r\n", "\n");
                                    if (!String.IsNullOrEmpty(sValue) && sValue.StartsWith("'", StringComparison.Ordinal))
                                        sValue = "'" + sValue;
                                    excel.Write(intRow, intCol, sValue);
									break;
								case DataType.Date:
									// A null date or number skips the write, and continue moves to
									// the next column, leaving the cell empty.
									if (attrance.IsDBNull)
						        		continue;
                                    // Dates are written as text in the current culture's short
                                    // date pattern, matching the "@" format set above.
                                    sValue = attrance.ValueDateTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, System.Globalization.CultureInfo.CurrentCulture);
                                    excel.Write(intRow, intCol, sValue);
									break;
								case DataType.Null:	// This is NULL
                                    sValue = "NULL";
                                    excel.Write(intRow, intCol, sValue);
									continue;
								case DataType.Number:
									if (attrance.IsDBNull)
						        		continue;
                                    excel.Write(intRow, intCol, attrance.ValueDouble);
									break;
								default:
									sValue = attrance.Value.ToString();
									// The literal text "#Error#" from Value.ToString() is exported
									// as an empty cell.
									if (sValue == "#Error#")
										sValue = "";
                                    excel.Write(intRow, intCol, sValue);
									break;
							}
						}

					}
				}


				// The writer is closed before the file is deleted, shown or downloaded. The
				// selection entries are removed only on this successful path.
				excel.Close();
                if (!String.IsNullOrEmpty(selectionGuid))
                    dialog.Record.DeleteSelectionEntries(selectionGuid);
				statusBarDirectExport.Done();
				// On cancel the partial file is deleted, but Done is still raised with its path.
				if (blnCanceled)
				{
					// delete file
					if (System.IO.File.Exists(mFilename))
						System.IO.File.Delete(mFilename);
				}
				else
				{
					if (!silent)
					{
						if (ProductInfo.CurrentlyRunning != Product.Web)
						{
							// The desktop opens the file through the Excel API when it is
							// available and otherwise through the desktop shell.
							if (Autodesk.Map.IM.Data.Tools.Excel.ExcelApiInfo.IsApiAvailable())
							{
								Autodesk.Map.IM.Data.Tools.Excel.ExcelApiInfo.Show(mFilename);
							}
							else
							{
								application.Desktop.ShowDocument(mFilename);
							}
						}
						else
						{
							application.Web.DownloadFile(mFilename,clientFilename);
						}
					}
				}
				mTable = null;
                if (Done != null) Done(this, new EventArgs<string>(this.mFilename));

			}
			catch (Exception ex)
			{
				// The upper-cased message is checked for either text. A match adds a hint about
				// installing the multi-pack; any other error shows only its message.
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
				statusBarDirectExport.Done();
			}

		}
		#endregion
	}

	#endregion Class ExcelDirectExport
}
