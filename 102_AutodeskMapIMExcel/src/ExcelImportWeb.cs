/*
 * Imports rows from an Excel worksheet into the table behind a Map IM dialog. Run gets the file in
 * one of two ways. On the web product, a FileUpload whose callback copies the upload into the temp
 * directory. Otherwise, a desktop open-file dialog. Both paths set mFilename and mFileExtension
 * and then start the progress task. The task's Execute handler opens the workbook over OLE DB and
 * picks a sheet through GetSheetName. It checks every column header, then inserts one row per
 * sheet row inside one transaction. Failures roll that transaction back and are reported by
 * message box.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Excel
{
    using Exception = System.Exception;
    /// <summary>
    /// The fields carry the chosen file from Run or the upload callback into the Execute handler,
    /// which runs later through the progress task.
    /// </summary>
    internal class ExcelImportWeb
    {
        private Dialog mDialog;
        private Forms.Application mApplication;
        private FileUpload mUpload;
        private ProgressBarTask mStatusBar;
        /// <summary>
        /// Full path of the workbook that Execute opens, either the picked file or the temp copy of
        /// an upload.
        /// </summary>
        private string mFilename = "";
        /// <summary>
        /// Either "xls" or "xlsx"; Execute uses it to choose the OLE DB provider.
        /// </summary>
        private string mFileExtension = "";

        /// <summary>
        /// The import itself only starts when mStatusBar.Run raises Execute, so the handler is
        /// wired once here.
        /// </summary>
        public ExcelImportWeb() { mStatusBar = new ProgressBarTask(); mStatusBar.Execute += new EventHandler(mStatusBar_Execute); }

        public void Run(Forms.Dialog dialog)
        {
            // Stored before branching because the upload callback and Execute both read mDialog
            // and mApplication.
            mDialog = dialog; mApplication = mDialog.Application;
            // On the web the file arrives asynchronously, so Run returns at once and the import
            // starts in mUpload_FileUploaded.
            if (ProductInfo.CurrentlyRunning == Product.Web)
            {
                mUpload = new FileUpload(); mUpload.FileUploaded += new FileUploadEventHandler(mUpload_FileUploaded);
                mUpload.Show(Properties.Resources.msgChooseExcelFile);
            }
            else
            {
                var fld = new System.Windows.Forms.OpenFileDialog();
                fld.Title = Properties.Resources.msgChooseExcelFile; fld.Multiselect = false;
                if (fld.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    mFilename = fld.FileName;
                    // Only names ending in ".XLSX", in any case, get "xlsx"; every other name is
                    // treated as "xls", e.g. "Book1.XLS" and "data.xlsm" both give "xls".
                    mFileExtension = Strings.Right(mFilename, 5).ToUpper() == ".XLSX" ? "xlsx" : "xls";
                    mStatusBar.Run();
                }
            }
        }

        private void mUpload_FileUploaded(object sender, FileUploadEventArgs e)
        {
            // The handler detaches itself, so a later upload through the same FileUpload does not
            // start a second import.
            mUpload.FileUploaded -= new FileUploadEventHandler(mUpload_FileUploaded);
            // The client file name is tested: the last four characters against ".XLS", the last
            // five against ".XLSX". Any other ending shows the prompt again and stops with no
            // import.
            if (Strings.Right(e.ClientFilename, 4).ToUpper() == ".XLS") { mFileExtension = "xls"; }
            else if (Strings.Right(e.ClientFilename, 5).ToUpper() == ".XLSX") { mFileExtension = "xlsx"; }
            else { mApplication.MessageBox(Properties.Resources.msgChooseExcelFile); return; }

            // Each upload goes to the fixed name "import.xls" or "import.xlsx". An existing copy
            // is deleted first because File.Copy without overwrite throws when the target exists.
            // The server-side upload is then removed.
            var filename = mApplication.TempDirectory + "import." + mFileExtension;
            if (File.Exists(filename)) { File.Delete(filename); }
            File.Copy(e.ServerFilename, filename);
            File.Delete(e.ServerFilename);
            mFilename = filename;
            mStatusBar.Run();
        }

        private void mStatusBar_Execute(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Data.Provider.Transaction transaction = null;
            OleDbConnection connect = null;
            try
            {
                // Open the excel file
                string cnnstr;
                // HDR=YES makes the first sheet row supply the column names read through GetName
                // below. xlsx uses the ACE 12.0 provider; xls uses Jet 4.0.
                if (mFileExtension == "xlsx")
                {
                    cnnstr = "Provider=Microsoft.ACE.OLEDB.12.0;" + "Data Source=" + mFilename + ";Extended Properties='Excel 12.0 Xml;HDR=YES;'";
                }
                else
                {
                    cnnstr = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + mFilename + ";Extended Properties='Excel 8.0;HDR=YES;'";
                }

                string sheetName = null;

                connect = new System.Data.OleDb.OleDbConnection(cnnstr);
                connect.Open();

                // Get the name of a sheet with data
                sheetName = GetSheetName(connect);

                // Brackets let sheet names containing spaces or symbols be used as the table name.
                string sqlstr = "SELECT * FROM [" + sheetName + "]";
                OleDbCommand command = new OleDbCommand(sqlstr, connect);
                OleDbDataReader excelreader = command.ExecuteReader();
                bool hasGeometry = false;

                // validity checking of header
                ArrayList header = new ArrayList();
                header.Clear();

                for (int field = 0; field < excelreader.FieldCount; field++)
                {
                    string fieldname = excelreader.GetName(field);
                    // Names are trimmed and upper-cased for matching. Every column is added to the
                    // header in sheet order, so a name's position in the header is its column
                    // ordinal.
                    fieldname = fieldname.Trim().ToUpper();

                    // Any column that is neither a table attribute nor a GEOM coordinate, written
                    // with "." or "#", aborts the import before a transaction exists. The message
                    // names that column.
                    if (mDialog.TableDefinition.Attributes.Contains(fieldname))
                    {
                        header.Add(fieldname);
                    }
                    else
                    {
                        switch (fieldname)
                        {
                            case "GEOM.X": case "GEOM#X": header.Add(fieldname); hasGeometry = true; break;
                            case "GEOM.Y": case "GEOM#Y": header.Add(fieldname); hasGeometry = true; break;
                            case "GEOM.Z": case "GEOM#Z": header.Add(fieldname); hasGeometry = true; break;
                            default:
                                // The progress display is closed before the message box. The
                                // return still passes through finally, which closes the Excel
                                // connection.
                                mStatusBar.Done();
                                mApplication.MessageBox(string.Format(Properties.Resources.msgFieldNotFound1, fieldname));
                                return;
                        }
                    }
                }

                int index = 0; string value = null; int commitCounter = 0; double dValue = 0;

                // execute the sql data retrieval statement
                mStatusBar.Status = Properties.Resources.Excel + " " + Properties.Resources.Import;
                mStatusBar.Max = 10000;
                transaction = mDialog.Connection.BeginTransaction();
                DataSource db = new DataSource(mDialog.Document, mDialog.TableName);
                db.Begin();

                commitCounter = 0;
                Point point = null;

                while (excelreader.Read() == true)
                {
                    // The counter reaches 21 and resets, so every 21 rows the progress is updated
                    // and Cancel is checked. Cancelling breaks out of the loop, and the rows
                    // inserted so far are still committed below.
                    commitCounter = commitCounter + 1;
                    if (commitCounter > 20)
                    {
                        commitCounter = 0;
                        mStatusBar.Value = index;
                        if (mStatusBar.Cancel) { break; }
                    }

                    db.NewRow();
                    // A fresh point per row starts at X = 0 and Y = 0, so a row with an empty
                    // coordinate cell gets 0 there. Z keeps the Point's own default.
                    if (hasGeometry == true) { point = new Point(); point.X = 0; point.Y = 0; }
                    foreach (string attributename in header)
                    {
                        int ordinal = header.IndexOf(attributename);
                        // Empty cells, including DBNull, which gives "", are skipped and leave
                        // that attribute as NewRow created it.
                        value = excelreader.GetValue(ordinal).ToString();
                        if (string.IsNullOrEmpty(value) == false)
                        {
                            switch (attributename)
                            {
                                // Commas become dots because Conversion.Val reads only "." as the
                                // decimal point and stops at the first character it cannot use.
                                // "12,5" gives 12.5, while "1.234,5" becomes "1.234.5" and gives
                                // 1.234.
                                case "GEOM.X": case "GEOM#X": point.X = Conversion.Val(value.Replace(",", ".")); break;
                                case "GEOM.Y": case "GEOM#Y": point.Y = Conversion.Val(value.Replace(",", ".")); break;
                                case "GEOM.Z": case "GEOM#Z": point.Z = Conversion.Val(value.Replace(",", ".")); break;
                                default:
                                    // Header validation already matched this upper-cased name
                                    // against the table definition's attributes.
                                    Autodesk.Map.IM.Data.Attribute attribute = db.Attributes[attributename];
                                    if (string.IsNullOrEmpty(value)) { attribute = null; }
                                    else
                                    {
                                        switch (attribute.Type)
                                        {
                                            case DataType.Date:
                                                // A text that IsDate rejects skips to the next
                                                // header column via continue, leaving this date
                                                // attribute unset.
                                                if (Information.IsDate(value) == false) { continue; } else { attribute.Value = Convert.ToDateTime(value); }
                                                break;
                                            case DataType.Double:
                                                dValue = Conversion.Val(value.Replace(",", ".")); attribute.Value = dValue; break;
                                            default:
                                                attribute.Value = value; break;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    // Geometry is set only when the sheet had at least one GEOM column; otherwise
                    // the row is inserted without it.
                    if (hasGeometry == true) { db.Geometry = point; }
                    db.InsertRow();
                }
                // The Excel connection is closed and the transaction committed before the progress
                // display ends.
                connect.Close();
                transaction.Commit();
                mStatusBar.Done();

                // After the import the dialog filter is reset. On Oracle it is limited to rownum
                // below 101, the first 100 rows; on other databases it is cleared.
                if (mDialog.Connection.Identifier.DatabaseType == "Oracle")
                {
                    mDialog.Filter = "rownum<101";
                }
                else { mDialog.Filter = "";}
                mDialog.Connection.ResetFIDSequence();
                db.Done();
                mApplication.MessageBox(Properties.Resources.ImportDone);
            }
            catch (Exception exc)
            {
                mStatusBar.Done();
                // The transaction is null when the failure came before BeginTransaction, such as
                // opening the workbook or reading the header. Then there is nothing to roll back.
                if (object.ReferenceEquals(null, transaction) == false) { transaction.Rollback(); }

                // Both sides are upper-cased, so the binary InStr search ignores case. A format
                // error adds the WrongFormat hint. Either of the next two texts adds the
                // InstallMultiPack hint, and anything else shows the bare message.
                if (Strings.InStr(exc.Message.ToUpper(), "External table is not in the expected format".ToUpper(), Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                {
                    mApplication.MessageBox(exc.Message + "\r\n\r\n" + Properties.Resources.WrongFormat, Properties.Resources.ErrorOccured);
                }
                else if (Strings.InStr(exc.Message.ToUpper(), "Old format or invalid type library".ToUpper(), Microsoft.VisualBasic.CompareMethod.Binary) > 0 | Strings.InStr(exc.Message.ToUpper(), "Altes Format".ToUpper(), Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                {
                    mApplication.MessageBox(exc.Message + "\r\n\r\n" + Properties.Resources.InstallMultiPack, Properties.Resources.ErrorOccured);
                }
                else
                {
                    mApplication.MessageBox(exc.Message, Properties.Resources.ErrorOccured);
                }
            }
            finally
            {
                // Runs on every exit, including the early return after a bad header, so the
                // transaction is disposed and an open Excel connection closed.
                if (object.ReferenceEquals(null, transaction) == false) { transaction.Dispose(); }
                if (object.ReferenceEquals(null, connect) == false) { if (connect.State == ConnectionState.Open) { connect.Close(); } }
            }
        }

        /// <summary>
        /// Walks the workbook's tables in schema order and returns the first one that has more than
        /// one column, or whose single column is not named "F1". If none qualifies, the last name
        /// read is returned. With no tables at all, the result is the empty string.
        /// </summary>
        private string GetSheetName(OleDbConnection connect)
        {
            string sheetname = string.Empty;

            DataTable schemaTable = connect.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

            for (int sheetnumber = 0; sheetnumber <= schemaTable.Rows.Count - 1; sheetnumber++)
            {
                sheetname = schemaTable.Rows[sheetnumber]["Table_Name"].ToString();
                DataTable testTable = connect.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns, new object[] { null, null, sheetname, null });
                if (testTable.Rows.Count > 1 || testTable.Rows[0]["Column_Name"].ToString() != "F1") { break; }
            }

            return sheetname;
        }
    }
}
