/*
 * Exports every record of a dialog to a comma-separated, quoted .dat file in a Word folder under
 * the application's data directory, then uses that file as the data source of a Word mail merge.
 * Export stores the dialog and its application in fields and runs the progress task, whose Execute
 * event is handled by statusBarExport_Execute. The handler writes a header row of exportable
 * control names, steps the dialog's record cursor through each record to write one row of control
 * values, and resets the cursor to the first record. Unless the run was cancelled, it then opens
 * or creates a template named after the dialog, attaches the data file and executes the merge,
 * releasing the Word COM objects at the end.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Control = Autodesk.Map.IM.Forms.DialogControls.Control;
using Autodesk.Map.IM.Forms.Interaction;
using log4net;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Excel;
using Exception = System.Exception;

public class WordSerialLetterExport
{
    /// <summary>
    /// Shared by Export and the handler, which reads Cancel and sets Status, Max and Value as rows
    /// are written.
    /// </summary>
    private ProgressBarTask statusBarExport;
    private readonly Lazy<ILog> log = new Lazy<ILog>(() => LogManager.GetLogger(typeof(WordSerialLetterExport)));

    public WordSerialLetterExport()
    {
        statusBarExport = new ProgressBarTask();
        statusBarExport.Execute += statusBarExport_Execute;
    }

    /// <summary>
    /// Set by Export and read by the handler, so Export must run before the progress task fires.
    /// </summary>
    private Dialog dialog;
    private Application application;

    public void Export(Dialog dialogItem)
    {
        dialog = dialogItem;
        application = dialog.ApplicationObject;

        statusBarExport.Run();
    }

    private void statusBarExport_Execute(Object sender, EventArgs e)
    {
        try
        {
            var directoryPath = application.DataDirectory + @"Word\";
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // Has no extension, so one dialog name maps to both its data file (.dat) and its
            // template (.dot).
            var filePath = directoryPath + @"\" + dialog.Name;

            using (var sw = new StreamWriter(filePath + ".dat"))
            {
                // With no records this returns inside the using block, leaving an empty .dat file
                // and skipping Word entirely; the outer finally still calls Done.
                if (dialog.Record.Count == 0)
                    return;

                statusBarExport.Status = dialog.TableName;
                statusBarExport.Max = dialog.Record.Count;

                var writeLine = "";
                foreach (Control c in dialog.Controls)
                {
                    if (c.SupportsExcelExport)
                    {
                        writeLine += "," + '"' + c.Name + '"';
                    }
                }

                // Strings.Mid is 1-based, so start 2 drops the leading comma: ",\"A\",\"B\""
                // becomes "\"A\",\"B\"".
                var newvalue = Strings.Mid(writeLine, 2);
                sw.WriteLine(newvalue);
                // Record positions run from 1 to Count; ManuallyMovedFlag stays false during each
                // programmatic MoveTo and is set true again afterwards.
                for (var j = 1L; j <= dialog.Record.Count; j++)
                {
                    dialog.Record.ManuallyMovedFlag = false;
                    dialog.Record.MoveTo(j);
                    dialog.Record.ManuallyMovedFlag = true;
                    statusBarExport.Value = j;

                    // Checked after moving, so a cancelled run keeps the rows already written and
                    // still reaches MoveFirst below.
                    if (statusBarExport.Cancel)
                        break;

                    writeLine = "";

                    foreach (Control c in dialog.Controls)
                    {
                        if (c.SupportsExcelExport)
                        {
                            var excelv = c.ExcelExportValue;
                            // CRLF becomes LF and each double quote becomes a single quote, so a
                            // value such as Say "hi" is written as "Say 'hi'" and cannot end its
                            // quoted field early.
                            excelv = excelv.Replace("\r\n", "\n");
                            excelv = excelv.Replace('"', '\'');

                            writeLine += "," + '"' + excelv + '"';
                        }
                    }

                    newvalue = Strings.Mid(writeLine, 2);
                    sw.WriteLine(newvalue);
                }

                sw.Close();
            }
            dialog.Record.MoveFirst();

            bool cancel = false;
            cancel = statusBarExport.Cancel;
            statusBarExport.Done();
            if (!cancel)
            {
                statusBarExport.ShowCancelButton = false;
                dynamic objWord = null;
                dynamic objMM = null;
                dynamic objDoc = null;

                try
                {
                    // Reuse a running Word instance or start a new one
                    try
                    {
                        // Attaches to a running Word instance; if none is found, CreateObject
                        // starts one, and if that also fails the message is shown and the return
                        // still passes through both finally blocks.
                        objWord = Interaction.GetObject("Word.Application");
                    }
                    catch
                    {
                        try
                        {
                            objWord = Interaction.CreateObject("Word.Application", "");
                        }
                        catch (Exception exception)
                        {
                            Interaction.MsgBox(exception.Message, MsgBoxStyle.ApplicationModal, null);
                            return;
                        }
                    }

                    // This is necessary to start the process
                    objWord.Visible = true;
                    // An existing template is reused so its merge fields persist between runs;
                    // otherwise a blank document is saved as that template.
                    if (File.Exists(filePath + ".dot"))
                    {
                        objDoc = objWord.Documents.Open(filePath + ".dot");
                    }
                    else
                    {
                        objDoc = objWord.Documents.Add();
                        objDoc.SaveAs(filePath + ".dot");
                    }

                    objMM = objDoc.MailMerge;

                    // Fill the MailMerge
                    objMM.OpenDataSource(filePath + ".dat");
                    // 0 is the Word value for sending the merge to a new document.
                    objMM.Destination = 0;
                    try
                    {
                        // Give control to the user
                        objMM.Execute();
                        // The merged result becomes Word's active document, so the template is
                        // closed and objDoc is pointed at the merged document before its windows
                        // are arranged.
                        objDoc.Close();
                        objDoc = objWord.ActiveDocument;
                        objDoc.Windows.Arrange();
                    }
                    catch (Exception exception)
                    {
                        Interaction.MsgBox(exception.Message, MsgBoxStyle.ApplicationModal, null);
                    }
                }
                finally
                {
                    // Release Word application instance
                    ReleaseComObject(objWord);

                    // Release mail merge instance
                    ReleaseComObject(objMM);

                    // Release document instance
                    ReleaseComObject(objDoc);
                }
            }
        }
        catch (Exception ex)
        {
            application.MessageBox(ex.Message);
        }
        finally
        {
            statusBarExport.Done();
        }
    }

    /// <summary>
    /// FinalReleaseComObject drops every runtime reference to the object without quitting Word;
    /// null is skipped, and failures are only logged at debug level so cleanup never throws out of
    /// the finally block.
    /// </summary>
    private void ReleaseComObject(dynamic comObject)
    {
        if (!ReferenceEquals(comObject, null))
        {
            try
            {
                Marshal.FinalReleaseComObject(comObject);
            }
            catch (Exception ex)
            {
                log.Value.Debug("Unable to release COM object", ex);
            }
        }
    }
}
