/*
 * Exports a table's rows to a delimited text file by reading them straight from the database with
 * the dialog's filter and sort order, instead of stepping through the dialog's records. Run offers
 * every database-backed control to an ExportDialog, plus Y and X pseudo-columns for point feature
 * classes. RunExport stores the chosen keys and options and starts the ProgressBarTask, whose
 * Execute handler writes the file. That handler pairs each key with the table attribute it names.
 * It then writes an optional title line, a key line and one line per row, formatting each value by
 * its attribute type.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Microsoft.VisualBasic;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Excel;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Excel.Properties;

namespace Autodesk.Map.IM.Excel
{
	using Exception = System.Exception;
	class AsciiExportDirect : IExport
	{
		/// <summary>
		/// Its Execute event is handled by statusBar_Execute, which is where the file is actually
		/// written.
		/// </summary>
		private ProgressBarTask	statusBar;

		private Dialog mDialog;
		private Dialog Dialog
		{
			get {return mDialog;}
		}

		private String mFilename;
		private String mClientFilename;
		private bool   mExportTitles;
        /// <summary>
        /// Holds the selected KeyValueItems themselves; when writing, their keys are matched
        /// against table attributes or the GEOM.X and GEOM.Y pseudo-keys.
        /// </summary>
        private ArrayList mExportColumns = new ArrayList();
		private String mDecimalSeparator = "";
        private string mValueSeparator = "";

        public AsciiExportDirect()
        {
            statusBar = new ProgressBarTask();
            statusBar.Execute += statusBar_Execute;
        }
        
        private ExportDialog mExportform;
        public ExportDialog Form
        {
            get
            {
                return mExportform;
            }
        }
        public void Run(Dialog dialogItem)
		{
			mDialog = dialogItem;
            mExportform = new ExportDialog(Dialog);
            ArrayList columns = new ArrayList();
            // Visibility is not checked here: any control that supports the database is offered,
            // keyed by its name and shown as "Caption (Name)".
            foreach (var item in (from Autodesk.Map.IM.Forms.DialogControls.Control item1 in Dialog.Controls.GetGridOrderList().Values
                                  where item1.SupportsDatabase
                                  select new KeyValueItem
                                  {
                                      Key = item1.Name,
                                      Value = item1.Caption + " (" + item1.Name + ")"
                                  }))
            {
                columns.Add(item);
            }

            // Point feature classes get two extra columns read from the row geometry, with Y
            // listed before X.
            if (Dialog.FeatureClassType == Autodesk.Map.IM.Data.FeatureClassType.Point)
            {
                columns.Add(new KeyValueItem("GEOM.Y", "Y (Geometry)"));
                columns.Add(new KeyValueItem("GEOM.X", "X (Geometry)"));
            }
            mExportform.ShowAsciiOptions = true;
            mExportform.Init(this, "txt", columns);
		}

        public void RunExport(string filename, ArrayList exportColumns, bool exportTitles, string decimalSeparator, string valueSeparator)
        {
            mExportTitles = exportTitles;
            mDecimalSeparator = decimalSeparator;
            mValueSeparator = valueSeparator;
            if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                // Under the web product the filename argument is ignored: the file gets a
                // GUID-based name in the installation temp directory and is later downloaded as
                // <TableName>.txt.
                mFilename = Path.Combine(Autodesk.Map.IM.Config.InstallationInfo.TempDirectory, "Ascii_" + Guid.NewGuid().ToString().Replace("-", "") + ".txt");
                mClientFilename = Dialog.TableName + ".txt";
            }
            else
            {
                mFilename = filename;
            }
            // Cleared first so a repeated export does not keep the previous selection.
            mExportColumns.Clear();
            foreach (KeyValueItem key in exportColumns)
            {
                mExportColumns.Add(key);
            }
            statusBar.Run();
        }

        /// <summary>
        /// Keeps a value from splitting into extra columns by turning each occurrence of the
        /// separator into a space, e.g. with ";" the value "a;b" becomes "a b"; an empty separator
        /// leaves the value unchanged.
        /// </summary>
        private string ToOutValue(string value)
        {
            if (!string.IsNullOrEmpty(mValueSeparator))
            {
                return value.Replace(mValueSeparator, " ");
            }
            return value;
        }

		private void statusBar_Execute(object sender, EventArgs e)
		{
			// When the dialog has no records the else branch returns at once, so no file is
			// written and neither Done nor the display step runs.
			long	max = 0;

			//Total records
			if (!(Dialog.Record.Count == 0))
			{
				try
				{
					using (StreamWriter writer = new StreamWriter(mFilename, false, System.Text.Encoding.UTF8))
                    {
                        long count = 0;
                        string outValue = "";
                        statusBar.Max = Dialog.Record.Count ;
                        statusBar.Status = Dialog.TableName;

                        max = mExportColumns.Count;
                        // Rows are fetched anew from the table rather than read through the
                        // dialog, sorted by the dialog record's OrderBy; the dialog's filter is
                        // passed with every "a." changed to "f.", and a null filter stays null.
                        Autodesk.Map.IM.Data.DBTable table = new Autodesk.Map.IM.Data.DBTable(Dialog.Connection, Dialog.TableName);
                        string filter = Dialog.Filter;
                        if (filter != null)
                        {
                            filter = filter.Replace("a.", "f.");
                        }
                        Autodesk.Map.IM.Data.Rows rows = table.GetRows(true, filter, Dialog.Record.OrderBy);
                        statusBar.Status = Dialog.TableName;
                        // Max is reset to the fetched row count, which drives the progress value
                        // below and can differ from the dialog's record count set above.
                        statusBar.Max = rows.Count;
                        ArrayList attributes = new ArrayList();
                        // Builds a list in column order whose Tag holds the table attribute when
                        // the key names one and null otherwise. A null Tag later marks a geometry
                        // pseudo-column, so any other key without an attribute is written as an
                        // empty value.
                        foreach (KeyValueItem item2 in mExportColumns)
                        {
                            KeyValueItem item = new KeyValueItem();
                            item.Key = item2.Key;
                            if (table.Attributes.Contains(item2.Key))
                            {
                                item.Tag = table.Attributes[item2.Key];
                            }
                            else
                            {
                                item.Tag = null;
                            }
                            attributes.Add(item);


                        }
                        string outBuffer = null;
                        outBuffer = "";

                        // write headers
                        if (mExportTitles)
                        {
                            // Each title is the caption of the dialog control with the column's
                            // key, prefixed by "-"; when no control is found only "-" is written.
                            // The final character is then dropped, which for a one-character
                            // separator is the trailing one.
                            foreach (KeyValueItem exportColumn in mExportColumns)
                            {
                                var control = Dialog.Controls.Item(exportColumn.Key);
                                string value;
                                if (control == null)
                                {
                                    value = "-";
                                }
                                else
                                {
                                    value = "-" + control.Caption;
                                }
                                outBuffer = outBuffer + ToOutValue(value) + mValueSeparator;
                            }

                            outBuffer = Strings.Left(outBuffer, outBuffer.Length - 1);
                            writer.WriteLine(outBuffer);
                        }
                        
                        // write fieldnames
                        outBuffer = "";
                        // The key line is always written and lists the raw keys, e.g. with ";" for
                        // a point class: NAME;GEOM.Y;GEOM.X.
                        foreach (KeyValueItem item2 in mExportColumns)
                        {
                            outBuffer = outBuffer + ToOutValue(item2.Key) + mValueSeparator;
                        }

                        outBuffer = Strings.Left(outBuffer, outBuffer.Length - 1);
                        writer.WriteLine(outBuffer);

                        //Data
                        foreach (Autodesk.Map.IM.Data.Row row in rows)
                        {
                            // count is raised before the cancel check, so progress shows the row
                            // being handled when cancelled; lines already written stay in the file
                            // and the file is still shown or downloaded.
                            count = count + 1L;
                            statusBar.Value = count;
                            if (statusBar.Cancel)
                            {
                                break;
                            }
                            outBuffer = "";
                            foreach (KeyValueItem attribute2 in attributes)
                            {
                                // Pseudo-columns write coordinates with invariant culture, so with
                                // a dot decimal point such as 12.5; a geometry that is not a
                                // Point, or a key other than GEOM.X and GEOM.Y, yields an empty
                                // value.
                                if (attribute2.Tag == null)
                                {
                                    Point shp = row.Geometry as Point;
                                    outValue = "";
                                    switch (attribute2.Key)
                                    {
                                        case "GEOM.X":
                                            if (shp != null)
                                            {
                                                outValue = shp.X.ToString(CultureInfo.InvariantCulture);
                                            }
                                            break;
                                        case "GEOM.Y":
                                            if (shp != null)
                                            {
                                                outValue = shp.Y.ToString(CultureInfo.InvariantCulture);
                                            }
                                            break;
                                    }

                                }
                                else
                                {
                                    // The value is read from the row by key; the table attribute
                                    // stored in Tag only served to choose this branch.
                                    Autodesk.Map.IM.Data.Attribute attribute = row.Attributes[attribute2.Key];
                                    switch (attribute.Type)
                                    {
                                        // Text-like and GUID values use ValueString, with null
                                        // turned into an empty string and each CR-LF pair reduced
                                        // to a single line feed.
                                        case Autodesk.Map.IM.Data.DataType.Text:
                                        case Autodesk.Map.IM.Data.DataType.Clob:
                                        case Autodesk.Map.IM.Data.DataType.NClob:
										case Autodesk.Map.IM.Data.DataType.Guid:
											outValue = attribute.ValueString ?? "";
                                            outValue = outValue.Replace("\r\n", "\n");
                                            break;
										// Dates use the current culture's default DateTime format.
										case Autodesk.Map.IM.Data.DataType.DateTime:
                                            outValue = attribute.ValueDateTime.ToString() ?? "";
                                            break;
										// Attributes of the Null data type are written as the
										// literal text NULL.
										case Autodesk.Map.IM.Data.DataType.Null:
                                            outValue = "NULL";
                                            break;
										// Floats use invariant culture, so they reach the
										// separator handling below with a dot, e.g. 2.5; a
										// database null is written as empty.
										case Autodesk.Map.IM.Data.DataType.Float:
                                            if (attribute.IsDBNull)
                                            {
                                                outValue = "";
                                            }
                                            else
                                            {
                                                outValue = attribute.ValueDouble.ToString(CultureInfo.InvariantCulture);
                                            }

                                            break;
										// Any other type uses its value's ToString, except that
										// the "#Error#" text is written as empty.
										default:
                                            outValue = attribute.Value.ToString();
                                            if ( outValue == "#Error#")
                                                outValue = "";
                                            break;
                                    }
                                }
                                // Commas become dots, then dots become commas only when the
                                // decimal separator is ","; e.g. 2.5 stays 2.5 by default and
                                // becomes 2,5 with ",". Every value, text included, passes through
                                // this.
                                string ExcelValue = outValue.Replace(",", ".");
                                if (mDecimalSeparator == ",")
                                {
                                    ExcelValue = ExcelValue.Replace(".", ",");
                                }
                                outBuffer = outBuffer + ToOutValue(ExcelValue) + mValueSeparator;
                            }
                            outBuffer = Strings.Left(outBuffer, outBuffer.Length - 1);
                            writer.WriteLine(outBuffer);
                        }

                    }

				}
				catch (Exception ex)
				{
                    // File and argument errors are shown in a modal message box and end the export
                    // without showing the file; any other exception is rethrown, and the finally
                    // block closes the progress task either way.
                    if (ex is UnauthorizedAccessException ||
                    ex is System.Security.SecurityException ||
                    ex is PathTooLongException ||
                    ex is ArgumentException ||
                    ex is ArgumentNullException ||
                    ex is DirectoryNotFoundException ||
                    ex is IOException)
                    {
                        Interaction.MsgBox(ex.Message, MsgBoxStyle.ApplicationModal);
                        return;
                    }
                    else
                    {
                        throw;
                    }
                }
				finally
				{
                    statusBar.Done();
				}
			}
			else
			{
				return;
			}
            // The desktop opens the written file; the web product sends the temp file to the
            // client under the table-based name.
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
			{
                Dialog.ApplicationObject.Desktop.ShowDocument(mFilename, 5);
			}
			else
			{
                Dialog.ApplicationObject.Web.DownloadFile(mFilename, mClientFilename);
			}
		}

	}
}
