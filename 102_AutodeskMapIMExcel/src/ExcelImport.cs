/*
 * Imports the selected range of the active Excel sheet as new records into the dialog's table. Run
 * stores the dialog and starts a ProgressBarTask, whose Execute event was wired to
 * statusBar_Execute in the constructor. That handler first reads and validates the header row,
 * mapping each column to a table attribute or a GEOM coordinate. It then opens a transaction,
 * optionally deletes all existing records, and inserts one record for each following sheet row. A
 * failure in either phase is logged, shown in a message box and ends the import, and a write
 * failure also rolls the transaction back.
 */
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

internal class ExcelImport
{
    /// <summary>
    /// The logger is created on first use; isThreadSafe makes concurrent first accesses share a
    /// single instance.
    /// </summary>
    private readonly Lazy<ILog> log = new Lazy<ILog>(delegate
    {
        return LogManager.GetLogger(typeof(ExcelImport));
    }, isThreadSafe: true);
    private ProgressBarTask statusBar;
    private Dialog dialog;
    private Autodesk.Map.IM.Forms.Application application;

    /// <summary>
    /// The handler is subscribed once per instance, so every Run on the same instance goes through
    /// the same task and handler.
    /// </summary>
    public ExcelImport()
    {
        statusBar = new ProgressBarTask();
        statusBar.Execute += statusBar_Execute;
    }

    /// <summary>
    /// dialog and application must be set before statusBar.Run, because statusBar_Execute reads
    /// both of them.
    /// </summary>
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
            // row and column (the current sheet row and column) are declared here so the error
            // message can report where a write failed.
            var rowCount = 0;
            var columnCount = 0;
            var row = 0;
            int column = 0;

            bool hasCoordinates = false;
            ArrayList headerNames = new ArrayList();

            // Called before a new reader is created and attached to Excel.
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
                    
                    // Areas counts the separate blocks in the selection. Cells are read by row and
                    // column index, which needs a single contiguous block.
                    if (excelReader.Areas > 1)
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.DiscontinuousRowSelectionIsNotSupported);
                        return;
                    }

                    rowCount = excelReader.Rows;
                    columnCount = excelReader.Cols;

                    //Check if only one cell is selected.
                    //Select all content area if only do selection in one cell.
                    if (rowCount == 1 && columnCount == 1)
                    {
                        excelReader.AutoSelection();
                    }
                    // Rows and columns are read again because AutoSelection may have changed the
                    // size of the selection.
                    rowCount = excelReader.Rows;
                    columnCount = excelReader.Cols;

                    headerNames.Clear();
                    // Each column either adds exactly one name to headerNames or ends the import.
                    // A name's position in headerNames is therefore its 1-based sheet column minus
                    // one. Headers are trimmed and upper-cased before matching, so " geom.x "
                    // becomes "GEOM.X".
                    for (column = 1; column <= columnCount; column++)
                    {
                        string text = excelReader.CellValue(1, column);
                        text = text.Trim().ToUpper();
                        if (dialog.TableDefinition.Attributes.Contains(text))
                        {
                            headerNames.Add(text);
                        }
                        else
                        {
                            // Names that are not table attributes are accepted only as coordinate
                            // columns. Any other header shows msgFieldNotFound1 with the
                            // normalized name and returns before a transaction is opened.
                            switch (text)
                            {
                                case "GEOM.X":
                                case "GEOM#X":
                                    headerNames.Add(text);
                                    hasCoordinates = true;
                                    break;
                                case "GEOM.Y":
                                case "GEOM#Y":
                                    headerNames.Add(text);
                                    hasCoordinates = true;
                                    break;
                                case "GEOM.Z":
                                case "GEOM#Z":
                                    headerNames.Add(text);
                                    hasCoordinates = true;
                                    break;
                                default:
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
                    // Both texts are upper-cased so the match ignores case. Either text adds the
                    // InstallMultiPack hint to the shown message.
                    string upperMessage = ex.Message.ToUpper();
                    if (upperMessage.Contains("Old format or invalid type library".ToUpper()) || upperMessage.Contains("Altes Format".ToUpper()))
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
                        int firstDataRow = 0;
                        string cellValue = null;
                        int rowsSinceProgress = 0;
                        double numericValue = 0.0;
                        statusBar.Status = Autodesk.Map.IM.Excel.Properties.Resources.ExcelImport;
                        // The maximum is the selection's row count, which includes the header row,
                        // so setting Value to a sheet row number stays in range.
                        statusBar.Max = rowCount;
                        DataSource dataSource = new DataSource(dialog.Document, dialog.TableName);
                        dataSource.Begin();
                        // Alle Objekte löschen
                        if (MessageBox.Show(Autodesk.Map.IM.Excel.Properties.Resources.qDeleteRowsBeforeImport, Autodesk.Map.IM.Excel.Properties.Resources.Import, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            dataSource.DeleteAll();
                        }

                        // Row 1 holds the headers, so data starts at sheet row 2.
                        firstDataRow = 2;
                        rowsSinceProgress = 0;
                        Autodesk.Map.IM.Graphic.Point point = null;
                        for (row = firstDataRow; row <= rowCount; row++)
                        {
                            // Progress and the Cancel flag are checked only on every 21st row: the
                            // counter is 1 on row 2 and first exceeds 20 on row 22. After a cancel
                            // the loop ends, and the rows inserted so far are still committed
                            // below.
                            rowsSinceProgress++;
                            if (rowsSinceProgress > 20)
                            {
                                rowsSinceProgress = 0;
                                statusBar.Value = row;
                                if (statusBar.Cancel)
                                {
                                    break;
                                }
                            }
                            dataSource.NewRow();
                            if (hasCoordinates)
                            {
                                // A new point starts at X and Y of 0.0, so a row whose coordinate
                                // cells are empty gets 0 on those axes.
                                point = new Autodesk.Map.IM.Graphic.Point();
                                point.X = 0.0;
                                point.Y = 0.0;
                            }
                            column = 0;
                            foreach (string item in headerNames)
                            {
                                // column is kept in step with headerNames, so it is the sheet
                                // column of item and also the value the error message reports.
                                column++;
                                cellValue = excelReader.CellValue(row, column);
                                // Empty cells are skipped, which leaves the attribute as NewRow
                                // set it.
                                if (string.IsNullOrEmpty(cellValue))
                                {
                                    continue;
                                }
                                switch (item)
                                {
                                    case "GEOM.X":
                                    case "GEOM#X":
                                        // Commas become dots because Val reads only a dot as
                                        // decimal separator, so "12,5" becomes "12.5" and yields
                                        // 12.5. Val stops at the first character it cannot read,
                                        // so text without a leading number gives 0.
                                        point.X = Conversion.Val(cellValue.Replace(",", "."));
                                        continue;
                                    case "GEOM.Y":
                                    case "GEOM#Y":
                                        point.Y = Conversion.Val(cellValue.Replace(",", "."));
                                        continue;
                                    case "GEOM.Z":
                                    case "GEOM#Z":
                                        point.Z = Conversion.Val(cellValue.Replace(",", "."));
                                        continue;
                                }

                                Attribute attribute = dataSource.Attributes[item];

                                // DateTime and Long attributes are converted before assignment;
                                // every other type receives the raw cell text.
                                switch (attribute.Type)
                                {
                                    case DataType.DateTime:
                                        attribute.Value = Convert.ToDateTime(cellValue);
                                        continue;
                                    case DataType.Long:
                                        // Long attributes stored as Double in the database are
                                        // parsed as double, others as long. Both parse with the
                                        // current culture, and the result is held in numericValue,
                                        // which is a double.
                                        if (attribute.DbDataType == Autodesk.Map.IM.Data.Provider.DbDataType.Double)
                                        {
                                            numericValue = double.Parse(cellValue);
                                            attribute.Value = numericValue;
                                        }
                                        else
                                        {
                                            numericValue = long.Parse(cellValue);
                                            attribute.Value = numericValue;
                                        }
                                        continue;
                                }
                                attribute.Value = cellValue;
                            }
                            // A point is assigned only when the header row had a coordinate
                            // column; otherwise this import sets no geometry.
                            if (hasCoordinates)
                            {
                                dataSource.Geometry = point;
                            }
                            dataSource.InsertRow();
                        }

                        // Reached both after the last row and after a cancel.
                        transaction.Commit();
                        statusBar.Done();
                        // On Oracle the filter uses the rownum pseudo-column to show only the
                        // first 100 records; on other databases the filter is cleared.
                        if (dialog.Connection.Identifier.DatabaseType == "Oracle")
                        {
                            dialog.Filter = "rownum<101";
                        }
                        else
                        {
                            dialog.Filter = "";
                        }
                        dialog.Connection.ResetFIDSequence();
                        dataSource.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.ImportDone);
                        return;
                    }
                    catch (Exception ex2)
                    {
                        // Unlike the read phase, the general message here also reports the sheet
                        // row and column that were reached.
                        log.Value.Error("Failure occured during writing Excel data to industry model.", ex2);
                        transaction.Rollback();
                        statusBar.Done();
                        string upperMessage = ex2.Message.ToUpper();
                        if (upperMessage.Contains("Old format or invalid type library".ToUpper()) || upperMessage.Contains("Altes Format".ToUpper()))
                        {
                            application.MessageBox(ex2.Message + Environment.NewLine + Environment.NewLine + Autodesk.Map.IM.Excel.Properties.Resources.InstallMultiPack, Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                        }
                        else
                        {
                            // row and column give the sheet row and the 1-based column that were
                            // being processed when the failure occurred.
                            application.MessageBox(ex2.Message + Environment.NewLine + string.Format(Autodesk.Map.IM.Excel.Properties.Resources.RowColumn, row, column), Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                        }
                    }
                }
            }
        }
        finally
        {
            // Done is called on every exit path, including the early returns and after an
            // exception.
            statusBar.Done();
        }
    }
}
