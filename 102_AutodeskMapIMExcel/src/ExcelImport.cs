using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools.Excel;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Interaction;
using log4net;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Windows.Forms;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Excel;
using Exception = System.Exception;

/// <summary>
/// Imports the rows selected in the attached spreadsheet as new records of the dialog's table. Row
/// 1 of the selection holds the field names and data starts at row 2.
/// </summary>
internal class ExcelImport
{
    private readonly Lazy<ILog> log = new Lazy<ILog>(delegate
    {
        return LogManager.GetLogger(typeof(ExcelImport));
    }, isThreadSafe: true);
    private ProgressBarTask statusBar;
    private Dialog dialog;
    private Autodesk.Map.IM.Forms.Application application;

    public ExcelImport()
    {
        statusBar = new ProgressBarTask();
        // The import runs in the progress task's Execute handler, so Run only stores the dialog
        // and starts the task.
        statusBar.Execute += statusBar_Execute;
    }

    public void Run(Dialog dialogItem)
    {
        dialog = dialogItem;
        application = dialog.ApplicationObject;
        statusBar.Run();
    }

    private void statusBar_Execute(object sender, EventArgs e)
    {
        try
        {
            // num is the selected row count, num2 the column count, num3 the current sheet row and
            // num4 the current column. num3 and num4 are declared here so the error message can
            // report where a write failed.
            var num = 0;
            var num2 = 0;
            var num3 = 0;
            int num4 = 0;

            // Set when any GEOM.X, GEOM.Y or GEOM.Z column is present. When it is set, each record
            // gets a point geometry.
            bool flag = false;
            // Holds the accepted header names in sheet column order, so list position n matches
            // sheet column n in the import loop.
            ArrayList arrayList = new ArrayList();

            ExcelApiInfo.KillAnyDeadExcel();

            using (ExcelApiReader excelReader = new ExcelApiReader())
            {
                try
                {
                    // Excel starten
                    if (!excelReader.Attach())
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.msgExcelNotStarted);
                        return;
                    }
                    
                    // A multi-area selection is rejected because rows and columns are read as one
                    // contiguous block.
                    int num5 = excelReader.Areas;
                    if (num5 > 1)
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.DiscontinuousRowSelectionIsNotSupported);
                        return;
                    }

                    num = excelReader.Rows;
                    num2 = excelReader.Cols;

                    //Check if only one cell is selected.
                    //Select all content area if only do selection in one cell.
                    if (num == 1 && num2 == 1)
                    {
                        excelReader.AutoSelection();
                    }
                    // Rows and columns are read again because AutoSelection may have widened the
                    // selection.
                    num = excelReader.Rows;
                    num2 = excelReader.Cols;

                    arrayList.Clear();
                    for (num4 = 1; num4 <= num2; num4++)
                    {
                        string text = excelReader.CellValue(1, num4);
                        // Headers are trimmed and upper-cased before the attribute lookup, so
                        // matching ignores case and surrounding blanks.
                        text = text.Trim().ToUpper();
                        if (dialog.TableDefinition.Attributes.Contains(text))
                        {
                            arrayList.Add(text);
                        }
                        else
                        {
                            switch (text)
                            {
                                case "GEOM.X":
                                case "GEOM#X":
                                    // Coordinate headers are allowed even though they are not
                                    // table attributes. Both the '.' and '#' spellings are
                                    // accepted.
                                    arrayList.Add(text);
                                    flag = true;
                                    break;
                                case "GEOM.Y":
                                case "GEOM#Y":
                                    arrayList.Add(text);
                                    flag = true;
                                    break;
                                case "GEOM.Z":
                                case "GEOM#Z":
                                    arrayList.Add(text);
                                    flag = true;
                                    break;
                                default:
                                    // One unknown header aborts the whole import before the
                                    // transaction is opened, so nothing has been written yet.
                                    statusBar.Done();
                                    application.MessageBox(string.Format(Autodesk.Map.IM.Excel.Properties.Resources.msgFieldNotFound1, text));
                                    return;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Value.Error("Failure occured during reading data from Excel.", ex);
                    statusBar.Done();
                    string text2 = ex.Message.ToUpper();
                    // The type-library message is matched in English and German, so the hint to
                    // install the language pack appears for both.
                    if (text2.Contains("Old format or invalid type library".ToUpper()) || text2.Contains("Altes Format".ToUpper()))
                    {
                        application.MessageBox(ex.Message + Environment.NewLine + Environment.NewLine + Autodesk.Map.IM.Excel.Properties.Resources.InstallMultiPack, Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                    }
                    else
                    {
                        application.MessageBox(ex.Message, Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                    }
                    return;
                }

                // start importing
                using (Autodesk.Map.IM.Data.Provider.Transaction transaction = dialog.Connection.BeginTransaction())
                {
                    try
                    {
                        int num6 = 0;
                        string text3 = null;
                        int num7 = 0;
                        double num8 = 0.0;
                        statusBar.Status = Autodesk.Map.IM.Excel.Properties.Resources.ExcelImport;
                        statusBar.Max = num;
                        DataSource dataSource = new DataSource(dialog.Document, dialog.TableName);
                        dataSource.Begin();
                        // Alle Objekte löschen
                        if (MessageBox.Show(Autodesk.Map.IM.Excel.Properties.Resources.qDeleteRowsBeforeImport, Autodesk.Map.IM.Excel.Properties.Resources.Import, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            dataSource.DeleteAll();
                        }

                        num6 = 2;
                        num7 = 0;
                        Autodesk.Map.IM.Graphic.Point point = null;
                        // Starts at row 2 to skip the header row. Rows already inserted before a
                        // cancel are still committed.
                        for (num3 = num6; num3 <= num; num3++)
                        {
                            num7++;
                            // The progress value and the cancel flag are only checked every 21
                            // rows, which keeps UI updates cheap.
                            if (num7 > 20)
                            {
                                num7 = 0;
                                statusBar.Value = num3;
                                if (statusBar.Cancel)
                                {
                                    break;
                                }
                            }
                            dataSource.NewRow();
                            if (flag)
                            {
                                // A fresh point is created for each row at X=0, Y=0, so a blank
                                // coordinate cell leaves that axis at 0 instead of carrying over
                                // the previous row's value.
                                point = new Autodesk.Map.IM.Graphic.Point();
                                point.X = 0.0;
                                point.Y = 0.0;
                            }
                            num4 = 0;
                            foreach (string item in arrayList)
                            {
                                num4++;
                                text3 = excelReader.CellValue(num3, num4);
                                // An empty cell leaves the new row's attribute unset rather than
                                // writing an empty string.
                                if (string.IsNullOrEmpty(text3))
                                {
                                    continue;
                                }
                                switch (item)
                                {
                                    case "GEOM.X":
                                    case "GEOM#X":
                                        // Commas become dots so that Val reads "12,5" as 12.5. Val
                                        // stops at the first character it cannot parse, so "12.5m"
                                        // gives 12.5.
                                        point.X = Conversion.Val(text3.Replace(",", "."));
                                        continue;
                                    case "GEOM.Y":
                                    case "GEOM#Y":
                                        point.Y = Conversion.Val(text3.Replace(",", "."));
                                        continue;
                                    case "GEOM.Z":
                                    case "GEOM#Z":
                                        point.Z = Conversion.Val(text3.Replace(",", "."));
                                        continue;
                                }

                                Attribute attribute = dataSource.Attributes[item];

                                switch (attribute.Type)
                                {
                                    case DataType.DateTime:
                                        attribute.Value = Convert.ToDateTime(text3);
                                        continue;
                                    case DataType.Long:
                                        // Long attributes stored as Real columns are parsed as
                                        // double. All others are parsed as long, and both are then
                                        // assigned as double.
                                        if (attribute.DbDataType == Autodesk.Map.IM.Data.Provider.DbDataType.Double)
                                        {
                                            num8 = double.Parse(text3);
                                            attribute.Value = num8;
                                        }
                                        else
                                        {
                                            num8 = long.Parse(text3);
                                            attribute.Value = num8;
                                        }
                                        continue;
                                }
                                // Any other attribute type receives the cell text unchanged.
                                attribute.Value = text3;
                            }
                            if (flag)
                            {
                                dataSource.Geometry = point;
                            }
                            dataSource.InsertRow();
                        }

                        transaction.Commit();
                        statusBar.Done();
                        // On Oracle the dialog filter is reset to the first 100 rows, so the
                        // refreshed view does not load the whole table.
                        if (dialog.Connection.Identifier.DatabaseType == "Oracle")
                        {
                            dialog.Filter = "rownum<101";
                        }
                        else
                        {
                            dialog.Filter = "";
                        }
                        // The FID sequence is reset after the commit, because inserted or deleted
                        // rows may have moved the highest FID.
                        dialog.Connection.ResetFIDSequence();
                        dataSource.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.ImportDone);
                        return;
                    }
                    catch (Exception ex2)
                    {
                        log.Value.Error("Failure occured during writing Excel data to industry model.", ex2);
                        // Rollback covers the optional delete-all and every row inserted so far.
                        transaction.Rollback();
                        statusBar.Done();
                        string text4 = ex2.Message.ToUpper();
                        if (text4.Contains("Old format or invalid type library".ToUpper()) || text4.Contains("Altes Format".ToUpper()))
                        {
                            application.MessageBox(ex2.Message + Environment.NewLine + Environment.NewLine + Autodesk.Map.IM.Excel.Properties.Resources.InstallMultiPack, Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                        }
                        else
                        {
                            // num3 and num4 give the sheet row and the 1-based column that were
                            // being processed when the failure occurred.
                            application.MessageBox(ex2.Message + Environment.NewLine + string.Format(Autodesk.Map.IM.Excel.Properties.Resources.RowColumn, num3, num4), Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                        }
                    }
                }
            }
        }
        finally
        {
            statusBar.Done();
        }
    }
}
