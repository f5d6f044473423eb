/*
 * Exports the records a dialog is showing to a delimited text file by stepping the dialog through
 * each record and reading its controls' export values. Run gathers the eligible controls and hands
 * them to an ExportDialog. RunExport stores the chosen options and columns in fields and starts
 * the ProgressBarTask. Its Execute handler reads those fields to write the file, so RunExport has
 * to set them before the task runs. Afterwards the file is opened on the desktop or downloaded
 * under the web product.
 */
using System;
using System.Collections;
using System.Linq;
using Autodesk.Map.IM.Excel.Properties;
using Microsoft.VisualBasic;
using System.IO;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Interaction;

namespace Autodesk.Map.IM.Excel
{
    using Exception = System.Exception;
    class AsciiExport : IExport
    {
        /// <summary>
        /// Its Execute event is handled by statusBar_Execute, which is where the file is actually
        /// written.
        /// </summary>
        private ProgressBarTask statusBar;

        private Dialog mDialog;
        private Dialog Dialog
        {
            get { return mDialog; }
        }

        /// <summary>
        /// Target path: the user's chosen file on the desktop, or a generated temp path under the
        /// web product.
        /// </summary>
        private string mFilename;
        private string mClientFilename;
        private bool mExportTitles;
        /// <summary>
        /// Holds dialog controls, not keys, resolved in RunExport from the selected column keys;
        /// their order is the column order of every written line.
        /// </summary>
        private ArrayList mExportColumns = new ArrayList();
        private string mDecimalSeparator = "";
        private string mValueSeparator = "";

        public AsciiExport()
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
            ArrayList current = new ArrayList() ;
            mExportform = new ExportDialog(dialogItem);
            // Only controls that are visible and support Excel export are offered, in grid order;
            // each item keeps the control name as key and shows "Caption (Name)".
            foreach (var item in (from Autodesk.Map.IM.Forms.DialogControls.Control item1 in Dialog.Controls.GetGridOrderList().Values
                                  where item1.SupportsExcelExport && item1.IsVisible
                                  select new KeyValueItem
                                  {
                                      Key = item1.Name,
                                      Value = item1.Caption + " (" + item1.Name + ")"
                                  }))
            {
                current.Add(item);
            }
            mExportform.ShowAsciiOptions = true;

            
            mExportform.Init(this, "txt", current);
        }

        public void RunExport(string filename, ArrayList exportColumns, bool exportTitles, string decimalSeparator, string valueSeparator)
        {
            
            mExportTitles = exportTitles;
            mDecimalSeparator = decimalSeparator;
            mValueSeparator = valueSeparator;
            // Under the web product the filename argument is ignored: the file goes to a Temp
            // folder under the application root, created if missing, named Ascii_ plus 32 hex
            // digits, and the client later receives it as <TableName>.txt.
            if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                string userDir = null;
                userDir = Dialog.ApplicationObject.RootDirectory + "Temp\\" ;
                if (!(System.IO.Directory.Exists(userDir)))
                {
                    System.IO.Directory.CreateDirectory(userDir);
                }
                mFilename = userDir + "Ascii_" + Guid.NewGuid().ToString().Replace("-", "") + ".txt";
                mClientFilename = Dialog.TableName + ".txt";
            }
            else
            {
                mFilename = filename;
            }
            // Cleared first so a repeated export does not keep the previous selection; each chosen
            // key is turned back into its dialog control.
            mExportColumns.Clear();
            foreach (KeyValueItem key in exportColumns)
            {
                mExportColumns.Add(Dialog.Controls.Item(key.Key));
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
            long max = 0L;
            // With no records the handler returns before the try, so no file is created, Done is
            // not called and nothing is shown or downloaded.
            if (Dialog.Record.Count == 0L)
            {
                return;
            }
            try
            {
                using (StreamWriter writer = new StreamWriter(mFilename, false, System.Text.Encoding.UTF8))
                {
                    long count = 0L;
                    string outValue = null;
                    statusBar.Max = Dialog.Record.Count;
                    statusBar.Status = Dialog.TableName;
                    max = mExportColumns.Count;
                    string buf = string.Empty;
                    // Optional title line with each caption prefixed by "-", e.g. captions Name
                    // and Size with ";" build "-Name;-Size;", and dropping the final character
                    // gives "-Name;-Size".
                    if (mExportTitles)
                    {
                        foreach (Autodesk.Map.IM.Forms.DialogControls.Control argcontrol in mExportColumns)
                        {
                            buf = buf + "-" + ToOutValue(argcontrol.Caption) + mValueSeparator;
                        }

                        buf = Strings.Left(buf, buf.Length - 1);
                        writer.WriteLine(buf);
                    }

                    // The line of control names is always written, after the optional title line,
                    // with the same trim of the last character.
                    buf = string.Empty;
                    foreach (Autodesk.Map.IM.Forms.DialogControls.Control argcontrol1 in mExportColumns)
                    {
                        buf = buf + ToOutValue(argcontrol1.Name) + mValueSeparator;
                    }

                    buf = Strings.Left(buf, buf.Length - 1);
                    writer.WriteLine(buf);
                    long loopTo2 = Dialog.Record.Count;
                    // Records are addressed from 1 to Count, and each control's ExcelExportValue
                    // is read after MoveTo, so each line holds that record's values.
                    for (count = 1L; count <= loopTo2; count++)
                    {
                        Dialog.Record.ManuallyMovedFlag = false;
                        Dialog.Record.MoveTo(count);
                        Dialog.Record.ManuallyMovedFlag = true;
                        statusBar.Value = count;
                        // On cancel the loop stops, but lines already written stay in the file and
                        // the file is still shown or downloaded.
                        if (statusBar.Cancel)
                        {
                            break;
                        }
                        buf = "";
                        foreach (Autodesk.Map.IM.Forms.DialogControls.Control argcontrol2 in mExportColumns)
                        {
                            outValue = argcontrol2.ExcelExportValue;
                            // Commas become dots first, then dots become commas only when the
                            // chosen decimal separator is ","; e.g. "1,5" is written as "1.5" by
                            // default and as "1,5" with ",". Every value, text included, passes
                            // through this.
                            string tmp = outValue.Replace(",", ".");
                            if (mDecimalSeparator == ",")
                            {
                                tmp = tmp.Replace(".", ",");
                            }
                            buf = buf + ToOutValue(tmp) + mValueSeparator;
                        }
                        buf = Strings.Left(buf, buf.Length - 1);
                        writer.WriteLine(buf);
                    }

                    Dialog.Record.MoveFirst();
                }
            }
            catch (Exception ex)
            {
                // File and argument errors are shown in a modal message box and end the export
                // without showing the file; any other exception is rethrown, and the finally block
                // closes the progress task either way.
                if (ex is UnauthorizedAccessException || ex is System.Security.SecurityException || ex is PathTooLongException || ex is ArgumentException || ex is ArgumentNullException || ex is DirectoryNotFoundException || ex is IOException)
                {
                    Interaction.MsgBox(ex.Message, MsgBoxStyle.ApplicationModal);
                    return;
                }
                throw;
            }
            finally
            {
                statusBar.Done();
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
