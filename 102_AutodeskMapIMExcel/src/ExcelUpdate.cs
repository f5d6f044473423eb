/*
 * Updates existing records of the dialog's table from the selected range of the active Excel
 * sheet. Run asks for confirmation unless running under Batch, then starts a ProgressBarTask whose
 * Execute handler does the work. The handler splits the header columns into selector columns
 * (prefixed with '#'), the primary key column and field columns. Then, in one transaction, it
 * finds for each data row the matching record, by the key value or by an AND of all selector
 * values, and writes the field columns and optional coordinates into it. Rows without a match are
 * skipped, and an ambiguous selector match ends the run without commit.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Tools.Excel;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Interaction;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Excel;
using Exception = System.Exception;

internal class ExcelUpdate
{
    /// <summary>
    /// The logger is created on first use; isThreadSafe makes concurrent first accesses share a
    /// single instance.
    /// </summary>
    private readonly Lazy<ILog> log = new Lazy<ILog>(delegate
    {
        return LogManager.GetLogger(typeof(ExcelUpdate));
    }, isThreadSafe: true);
    private ProgressBarTask statusBar;
    private Dialog dialog;
    private Autodesk.Map.IM.Forms.Application application;

    /// <summary>
    /// The handler is subscribed once per instance, so each Run on this instance runs
    /// statusBar_Execute.
    /// </summary>
    public ExcelUpdate()
    {
        statusBar = new ProgressBarTask();
        statusBar.Execute += statusBar_Execute;
    }

    public void Run(Dialog dialogItem)
    {
        // dialog and application are set before statusBar.Run because the handler reads both.
        dialog = dialogItem;
        application = dialog.ApplicationObject;
        // Under Batch the update starts without asking for confirmation.
        if (ProductInfo.CurrentlyRunning == Product.Batch)
            statusBar.Run();
        else if (MessageBox.Show(Autodesk.Map.IM.Excel.Properties.Resources.qUpdateExistingRecords, Autodesk.Map.IM.Excel.Properties.Resources.sExcelUpdate, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            statusBar.Run();
    }

    private void statusBar_Execute(object sender, EventArgs e)
    {
        try
        {
            // fieldColumns maps column numbers to the fields to write. selectorColumns maps column
            // numbers to selector fields (headers with a leading '#', prefix removed).
            HashMap<int, string> fieldColumns = new HashMap<int, string>();
            HashMap<int, string> selectorColumns = new HashMap<int, string>();
            int rowCount;
            int columnCount;
            using (ExcelApiReader excelReader = new ExcelApiReader())
            {
                // keyColumn stays null until the primary key is found among the headers. Its Key
                // is the key's sheet column, or -1 when the sheet has no key column.
                KeyValuePair<int, string>? keyColumn = null;
                // headerRow and firstDataRow both move down by one when cell A1 starts with '-'.
                int headerRow = 1;
                int firstDataRow = 2;
                try
                {
                    // Excel starten
                    if (!excelReader.Attach())
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.msgExcelNotStarted);
                        return;
                    }
                    
                    if (excelReader.Areas > 1)
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.DiscontinuousRowSelectionIsNotSupported);
                        return;
                    }

                    // No automatic selection is made here; Rows and Cols describe the selection
                    // exactly as the user made it.
                    rowCount = excelReader.Rows;
                    columnCount = excelReader.Cols;

                    // Sollte selten auftreten, da Fieldnames hier wirklich eingegeben werden müssen.
                    string firstCell = excelReader.CellValue(1, 1);
                    // An empty A1 ends the run before any header is read.
                    if (string.IsNullOrEmpty(firstCell))
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.msgColumnNoFieldname);
                        return;
                    }
                    if (firstCell.StartsWith("-", StringComparison.Ordinal))
                    {
                        headerRow++;
                        firstDataRow++;
                    }
                    // Upper-cased so it compares with the upper-cased headers; a key named "fid"
                    // matches a header " Fid ".
                    string colName = dialog.TableDefinition.Attributes.PrimaryKey.Name.ToUpper();

                    for (int j = 1; j <= columnCount; j++)
                    {
                        string header = excelReader.CellValue(headerRow, j);
                        header = header.Trim().ToUpper();
                        if (string.IsNullOrEmpty(header) || header.Equals("#", StringComparison.OrdinalIgnoreCase))
                        {
                            statusBar.Done();
                            application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.msgColumnNoFieldname);
                            return;
                        }

                        // ALL other columns with '#' at the begin are the key.
                        // Otherwise we catch the case '#' alone, also when the column is missing.
                        if (header.StartsWith("#", StringComparison.Ordinal))
                        {
                            // The name is trimmed again after the prefix is removed, so "# name "
                            // becomes "NAME".
                            header = header.Substring(1).Trim();
                            selectorColumns.Add(j, header);
                        }
                        else
                        {
                            fieldColumns.Add(j, header);
                        }

                        // The check uses dialog.Controls, not the table attributes, and runs on
                        // the name after any '#' is removed, so a selector must also be a known
                        // field name. The six GEOM forms are accepted without that check.
                        if (!dialog.Controls.Contains(header) && header != "GEOM.X" && header != "GEOM.Y" && header != "GEOM.Z" && header != "GEOM#X" && header != "GEOM#Y" && header != "GEOM#Z")
                        {
                            statusBar.Done();
                            application.MessageBox(string.Format(Autodesk.Map.IM.Excel.Properties.Resources.msgFieldNotFound1, header));
                            return;
                        }
                    }

                    // Auf Key Spalte testen.
                    foreach (KeyValuePair<int, string> fieldColumn in fieldColumns)
                    {
                        if (fieldColumn.Value.Equals(colName))
                        {
                            keyColumn = fieldColumn;
                            fieldColumns.Remove(fieldColumn);
                            break;
                        }
                    }
                    // Keys without columnname is possible.
                    // Key without Columnname is only valid, when there are selectors.
                    if (!keyColumn.HasValue && selectorColumns.Count > 0)
                    {
                        keyColumn = new KeyValuePair<int, string>(-1, colName);
                    }
                    if (!keyColumn.HasValue)
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.NoKeyColumnsDefined);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // No transaction has been opened yet when this block runs.
                    log.Value.Error("Failure occured during reading data from Excel.", ex);
                    statusBar.Done();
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

                // Declared outside the try so the catch below can report where the failure
                // happened.
                int sheetRow = 0;
                int sheetColumn = 0;
                try
                {
                    using (Autodesk.Map.IM.Data.Provider.Transaction transaction = dialog.Connection.BeginTransaction())
                    {
                        // use featureclass and not table for real and deleted objects.
                        FeatureClass featureClass = null;
                        Table table = null;
                        // A feature class is used through dialog.FeatureClass, any other table
                        // through a new DBTable. In the first case table is the feature class
                        // itself, so later attribute lookups on table work for both kinds.
                        if (dialog.Connection.FeatureClasses.Contains(dialog.TableName))
                        {
                            featureClass = dialog.FeatureClass;
                            table = featureClass;
                        }
                        else
                        {
                            table = new DBTable(dialog.Connection, dialog.TableName);
                        }
                        statusBar.Status = Autodesk.Map.IM.Excel.Properties.Resources.ExcelUpdate;
                        statusBar.Max = rowCount;
                        int rowsSinceProgress = 0;
                        // Progress and Cancel are checked on every 21st data row. After a cancel
                        // the loop ends, and the records updated so far are committed.
                        for (sheetRow = firstDataRow; sheetRow <= rowCount; sheetRow++)
                        {
                            rowsSinceProgress++;
                            if (rowsSinceProgress > 20)
                            {
                                rowsSinceProgress = 0;
                                statusBar.Value = sheetRow;
                                if (statusBar.Cancel)
                                {
                                    break;
                                }
                            }
                            Feature feature = null;
                            Row row = null;
                            // Key mode applies only when there is no '#' column. In that case
                            // keyColumn is always a real sheet column, because the -1 case
                            // requires selectors.
                            if (selectorColumns.Count == 0)
                            {
                                // alter Modus: selector is Key
                                string keyValue = excelReader.CellValue(sheetRow, keyColumn.Value.Key);
                                // An empty key cell leaves row null, so this sheet row is skipped.
                                if (!string.IsNullOrEmpty(keyValue))
                                {
                                    if (featureClass != null)
                                    {
                                        // prepare for unsigned 32 fid
                                        if (long.TryParse(keyValue, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out long result))
                                        {
                                            feature = featureClass.GetFeature(result);
                                            if (feature != null)
                                            {
                                                row = feature;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Plain tables are looked up with the key cell text as it
                                        // stands.
                                        row = table.GetRow(keyValue);
                                    }
                                }
                            }
                            else
                            {
                                // neuer Modus: alle '#' Spalten sind Selektoren, der Key ist egal in Excel
                                Table queryTable = featureClass;
                                // For plain tables featureClass is null, so the query runs on the
                                // DBTable.
                                if (featureClass == null)
                                {
                                    queryTable = table;
                                }
                                QTable tables = new QTable(queryTable);
                                Condition condition = null;
                                foreach (KeyValuePair<int, string> selectorColumn in selectorColumns)
                                {
                                    // A selector name that is not an attribute of the table stops
                                    // the whole run at this row without a commit.
                                    table.Attributes.TryGet(selectorColumn.Value, out Attribute attribute);
                                    if (attribute == null)
                                    {
                                        statusBar.Done();
                                        application.MessageBox(string.Format(Autodesk.Map.IM.Excel.Properties.Resources.msgColumnNotFound1, selectorColumn.Value));
                                        return;
                                    }
                                    string selectorValue = excelReader.CellValue(sheetRow, selectorColumn.Key);
                                    object value = null;
                                    // A blank or whitespace-only cell leaves value null, which
                                    // becomes an IS NULL condition below.
                                    if (!string.IsNullOrWhiteSpace(selectorValue))
                                    {
                                        switch (attribute.Type)
                                        {
                                            case DataType.DateTime:
                                                value = Convert.ToDateTime(selectorValue);
                                                break;
                                            // Long selector values stay as text with the comma
                                            // replaced, so "3,5" is compared as "3.5".
                                            case DataType.Long:
                                                value = selectorValue.Replace(",", ".");
                                                break;
                                            case DataType.String:
                                                value = selectorValue;
                                                break;
                                            // A selector of any other data type ends the run
                                            // without a commit.
                                            default:
                                                statusBar.Done();
                                                application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.DatatypeNotSupportedAsKeycolumn);
                                                return;
                                        }
                                    }
                                    QField qField = new QField(tables, selectorColumn.Value);
                                    Condition fieldCondition = (value != null) ? Condition.Equals(qField, value) : qField.IsNull;
                                    // Conditions are joined with AND in column order. NAME "A1"
                                    // with a blank STATUS gives NAME equals "A1" and STATUS is
                                    // null.
                                    condition = ((condition == null) ? fieldCondition : Condition.And(condition, fieldCondition));
                                }
                                bool isUnique = true;
                                if (featureClass != null)
                                {
                                    // A selector condition must match at most one record. If a
                                    // second match appears, isUnique is cleared. Zero matches leaves
                                    // row null and the sheet row is skipped.
                                    IEnumerable<Feature> features = featureClass.GetFeatures(condition);
                                    foreach (Feature match in features)
                                    {
                                        if (feature != null)
                                        {
                                            isUnique = false;
                                            break;
                                        }
                                        feature = match;
                                    }
                                    row = feature;
                                }
                                else if (table is DBTable dBTable)
                                {
                                    // Plain tables follow the same rule: a second match clears
                                    // isUnique, and no match leaves row null.
                                    IEnumerable<Row> rows = dBTable.GetRows(condition);
                                    foreach (Row matchRow in rows)
                                    {
                                        if (row != null)
                                        {
                                            isUnique = false;
                                            break;
                                        }
                                        row = matchRow;
                                    }
                                }
                                // A single ambiguous sheet row ends the whole run without a
                                // commit, even though earlier rows were already changed in the
                                // open transaction.
                                if (!isUnique)
                                {
                                    statusBar.Done();
                                    application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.OnlyUniqueConditionsSupported);
                                    return;
                                }
                            }

                            if (row != null)
                            {
                                string xText = null;
                                string yText = null;
                                string zText = null;
                                bool geometryChanged = false;
                                // Only the key and selector columns are skipped. Every remaining
                                // column was put into fieldColumns, so fieldColumns[sheetColumn]
                                // always finds its field name.
                                for (sheetColumn = 1; sheetColumn <= columnCount; sheetColumn++)
                                {
                                    if (sheetColumn != keyColumn.Value.Key && !selectorColumns.ContainsKey(sheetColumn))
                                    {
                                        string cellValue = excelReader.CellValue(sheetRow, sheetColumn);
                                        // tricky: an empty value is interpreted as null. if is is an string, empty strings are not null, the attributes
                                        // are defined as non nullable
                                        string convertedValue = null;
                                        string dataFieldname = fieldColumns[sheetColumn];
                                        // Names that are attributes of the record are written
                                        // here. Otherwise GEOM names are collected for the point
                                        // below, and any other name is passed over.
                                        if (row.Attributes.TryGet(dataFieldname, out Attribute targetAttribute))
                                        {
                                            object newValue = null;
                                            // DateTime text is converted. Long keeps the text with
                                            // the comma replaced, so "7,25" becomes "7.25". Other
                                            // types go through ToSQLValue.
                                            switch (targetAttribute.Type)
                                            {
                                                case DataType.DateTime:
                                                    if (!string.IsNullOrEmpty(cellValue))
                                                    {
                                                        newValue = Convert.ToDateTime(cellValue);
                                                    }
                                                    break;
                                                case DataType.Long:
                                                    convertedValue = cellValue.Replace(",", ".");
                                                    if (!string.IsNullOrEmpty(convertedValue))
                                                    {
                                                        newValue = convertedValue;
                                                    }
                                                    break;
                                                default:
                                                    convertedValue = cellValue.ToSQLValue();
                                                    if (!string.IsNullOrEmpty(convertedValue))
                                                    {
                                                        newValue = convertedValue;
                                                    }
                                                    break;
                                            }
                                            // The attribute is assigned only when object.Equals
                                            // reports a difference, so cells that match the stored
                                            // value leave the attribute untouched.
                                            if (!Equals(targetAttribute.Value, newValue))
                                            {
                                                targetAttribute.Value = newValue;
                                            }
                                            continue;
                                        }

                                        switch (dataFieldname)
                                        {
                                            case "GEOM.X":
                                            case "GEOM#X":
                                                // Coordinates are kept as text, with the comma
                                                // replaced, and parsed only after every column of
                                                // the row has been read.
                                                xText = cellValue.Replace(",", ".");
                                                continue;
                                            case "GEOM.Y":
                                            case "GEOM#Y":
                                                yText = cellValue.Replace(",", ".");
                                                continue;
                                            case "GEOM.Z":
                                            case "GEOM#Z":
                                                zText = cellValue.Replace(",", ".");
                                                break;
                                        }
                                    }
                                }
                                // The point is only replaced when both X and Y parse. Z is
                                // optional. The values are parsed with the invariant culture
                                // after the comma has been replaced.
                                if (!string.IsNullOrEmpty(xText) && !string.IsNullOrEmpty(yText) && double.TryParse(xText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var x) && double.TryParse(yText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var y))
                                {
                                    // X "2600000,5" and Y "1200000" give the point (2600000.5,
                                    // 1200000).
                                    Autodesk.Map.IM.Graphic.Point point = new Autodesk.Map.IM.Graphic.Point(x, y);
                                    if (!string.IsNullOrEmpty(zText) && double.TryParse(zText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var z))
                                    {
                                        point.Z = z;
                                    }
                                    Autodesk.Map.IM.Graphic.Geometry geometry = row.Geometry;
                                    // The geometry is only replaced when the record already has
                                    // one and it differs from the new point. geometryChanged then makes
                                    // UpdateFeature handle the geometry change.
                                    if (geometry != null && !geometry.Equals(point))
                                    {
                                        geometryChanged = true;
                                        row.Geometry = point;
                                    }
                                }
                                // The else branch is reached only for plain tables. With a feature
                                // class, a non-null row is always the found feature, so the cast
                                // to DBTable holds.
                                if (featureClass != null && feature != null)
                                {
                                    dialog.FeatureClass.UpdateFeature(ref feature, geometryChanged, geometryChanged, true);
                                }
                                else
                                {
                                    ((DBTable)table).UpdateRow(ref row);
                                }
                            }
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
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.UpdateDone);
                        return;
                    }
                }
                catch (Exception ex2)
                {
                    // Failures from the record lookup, value conversion or update end up here, and
                    // each is logged before the message is shown.
                    log.Value.Error("Failure occured during writing Excel data to industry model.", ex2);
                    statusBar.Done();
                    string upperMessage = ex2.Message.ToUpper();
                    if (upperMessage.Contains("Old format or invalid type library".ToUpper()) || upperMessage.Contains("Altes Format".ToUpper()))
                    {
                        application.MessageBox(ex2.Message + Environment.NewLine + Environment.NewLine + Autodesk.Map.IM.Excel.Properties.Resources.InstallMultiPack, Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                    }
                    else
                    {
                        // sheetRow and sheetColumn are the sheet row and column being processed when
                        // the failure occurred.
                        application.MessageBox(ex2.Message + Environment.NewLine + string.Format(Autodesk.Map.IM.Excel.Properties.Resources.RowColumn, sheetRow, sheetColumn), Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                    }
                    return;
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
