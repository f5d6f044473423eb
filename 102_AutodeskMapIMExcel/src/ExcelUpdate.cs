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

/// <summary>
/// Updates existing records from the spreadsheet selection. Each row is matched either by the
/// primary key column or by '#'-prefixed selector columns.
/// </summary>
internal class ExcelUpdate
{
    private readonly Lazy<ILog> log = new Lazy<ILog>(delegate
    {
        return LogManager.GetLogger(typeof(ExcelUpdate));
    }, isThreadSafe: true);
    private ProgressBarTask statusBar;
    private Dialog dialog;
    private Autodesk.Map.IM.Forms.Application application;

    public ExcelUpdate()
    {
        statusBar = new ProgressBarTask();
        statusBar.Execute += statusBar_Execute;
    }

    public void Run(Dialog dialogItem)
    {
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
            // hashMap maps column numbers to the fields to write. hashMap2 maps column numbers to
            // selector fields (headers with a leading '#', prefix removed).
            HashMap<int, string> hashMap = new HashMap<int, string>();
            HashMap<int, string> hashMap2 = new HashMap<int, string>();
            int num;
            int num2;
            using (ExcelApiReader excelReader = new ExcelApiReader())
            {
                KeyValuePair<int, string>? keyValuePair = null;
                // num3 is the header row and num4 the first data row. Both move down by one when
                // cell A1 starts with '-'.
                int num3 = 1;
                int num4 = 2;
                try
                {
                    // Excel starten
                    if (!excelReader.Attach())
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.msgExcelNotStarted);
                        return;
                    }
                    
                    int num5 = excelReader.Areas;
                    if (num5 > 1)
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.DiscontinuousRowSelectionIsNotSupported);
                        return;
                    }

                    num = excelReader.Rows;
                    num2 = excelReader.Cols;

                    // Sollte selten auftreten, da Fieldnames hier wirklich eingegeben werden müssen.
                    string text = excelReader.CellValue(1, 1);
                    if (string.IsNullOrEmpty(text))
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.msgColumnNoFieldname);
                        return;
                    }
                    // A leading '-' in A1 marks row 1 as a caption row, so headers are read from
                    // row 2 and data from row 3.
                    if (text.StartsWith("-", StringComparison.Ordinal))
                    {
                        num3++;
                        num4++;
                    }
                    string colName = dialog.TableDefinition.Attributes.PrimaryKey.Name.ToUpper();

                    for (int j = 1; j <= num2; j++)
                    {
                        string text2 = excelReader.CellValue(num3, j);
                        text2 = text2.Trim().ToUpper();
                        // A header that is blank or a lone '#' stops the update, because such a
                        // column has no field to write or select by.
                        if (string.IsNullOrEmpty(text2) || text2.Equals("#", StringComparison.OrdinalIgnoreCase))
                        {
                            statusBar.Done();
                            application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.msgColumnNoFieldname);
                            return;
                        }

                        // ALL other columns with '#' at the begin are the key.
                        // Otherwise we catch the case '#' alone, also when the column is missing.
                        if (text2.StartsWith("#", StringComparison.Ordinal))
                        {
                            // The '#' is removed before the field check, so a selector must also
                            // name a field known to the dialog. Because of this, "GEOM#X" as a
                            // header is read as a selector on "GEOM X"-style names rather than as
                            // a coordinate.
                            text2 = text2.Substring(1).Trim();
                            hashMap2.Add(j, text2);
                        }
                        else
                        {
                            hashMap.Add(j, text2);
                        }

                        // Field names are checked against the dialog's controls rather than the
                        // table definition. Only coordinate headers are allowed without a matching
                        // control.
                        if (!dialog.Controls.Contains(text2) && text2 != "GEOM.X" && text2 != "GEOM.Y" && text2 != "GEOM.Z" && text2 != "GEOM#X" && text2 != "GEOM#Y" && text2 != "GEOM#Z")
                        {
                            statusBar.Done();
                            application.MessageBox(string.Format(Autodesk.Map.IM.Excel.Properties.Resources.msgFieldNotFound1, text2));
                            return;
                        }
                    }

                    // Auf Key Spalte testen.
                    foreach (KeyValuePair<int, string> current in hashMap)
                    {
                        if (current.Value.Equals(colName))
                        {
                            keyValuePair = current;
                            // Removing the entry while iterating is only acceptable because the
                            // loop breaks immediately afterwards.
                            hashMap.Remove(current);
                            break;
                        }
                    }
                    // Keys without columnname is possible.
                    // Key without Columnname is only valid, when there are selectors.
                    if (!keyValuePair.HasValue && hashMap2.Count > 0)
                    {
                        // Column -1 stands for a key that is not in the sheet. This is only
                        // allowed when selectors exist, because then rows are found by condition
                        // rather than by key.
                        keyValuePair = new KeyValuePair<int, string>(-1, colName);
                    }
                    if (!keyValuePair.HasValue)
                    {
                        statusBar.Done();
                        application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.NoKeyColumnsDefined);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    log.Value.Error("Failure occured during reading data from Excel.", ex);
                    statusBar.Done();
                    string text3 = ex.Message.ToUpper();
                    if (text3.Contains("Old format or invalid type library".ToUpper()) || text3.Contains("Altes Format".ToUpper()))
                    {
                        application.MessageBox(ex.Message + Environment.NewLine + Environment.NewLine + Autodesk.Map.IM.Excel.Properties.Resources.InstallMultiPack, Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                    }
                    else
                    {
                        application.MessageBox(ex.Message, Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                    }
                    return;
                }

                int num6 = 0;
                int num7 = 0;
                try
                {
                    using (Autodesk.Map.IM.Data.Provider.Transaction transaction = dialog.Connection.BeginTransaction())
                    {
                        // use featureclass and not table for real and deleted objects.
                        FeatureClass featureClass = null;
                        Table table = null;
                        // When the table is a feature class, records are loaded as features so
                        // that geometry can be read and updated.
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
                        statusBar.Max = num;
                        int num8 = 0;
                        // Starts at the first data row. Rows already processed before a cancel are
                        // still committed.
                        for (num6 = num4; num6 <= num; num6++)
                        {
                            num8++;
                            if (num8 > 20)
                            {
                                num8 = 0;
                                statusBar.Value = num6;
                                if (statusBar.Cancel)
                                {
                                    break;
                                }
                            }
                            Feature feature = null;
                            Row row = null;
                            // Key mode: the record is looked up directly by the value in the
                            // primary key column. A blank key cell skips that row.
                            if (hashMap2.Count == 0)
                            {
                                // alter Modus: selector is Key
                                string text4 = excelReader.CellValue(num6, keyValuePair.Value.Key);
                                if (!string.IsNullOrEmpty(text4))
                                {
                                    if (featureClass != null)
                                    {
                                        // prepare for unsigned 32 fid
                                        if (long.TryParse(text4, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out long result))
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
                                        row = table.GetRow(text4);
                                    }
                                }
                            }
                            else
                            {
                                // neuer Modus: alle '#' Spalten sind Selektoren, der Key ist egal in Excel
                                Table table2 = featureClass;
                                if (featureClass == null)
                                {
                                    table2 = table;
                                }
                                QTable tables = new QTable(table2);
                                Condition condition = null;
                                // The selector conditions are joined with AND. A blank selector
                                // cell matches records where that field is NULL.
                                foreach (KeyValuePair<int, string> current2 in hashMap2)
                                {
                                    // Each selector must be a real table attribute. A name that
                                    // only exists as a dialog control stops the update.
                                    table.Attributes.TryGet(current2.Value, out Attribute attribute);
                                    if (attribute == null)
                                    {
                                        statusBar.Done();
                                        application.MessageBox(string.Format(Autodesk.Map.IM.Excel.Properties.Resources.msgColumnNotFound1, current2.Value));
                                        return;
                                    }
                                    string text5 = excelReader.CellValue(num6, current2.Key);
                                    object value = null;
                                    if (!string.IsNullOrWhiteSpace(text5))
                                    {
                                        switch (attribute.Type)
                                        {
                                            case DataType.DateTime:
                                                value = Convert.ToDateTime(text5);
                                                break;
                                            case DataType.Long:
                                                // Long selectors are compared as text with the comma
                                                // turned into a dot, so "3,0" is matched as "3.0".
                                                value = text5.Replace(",", ".");
                                                break;
                                            case DataType.String:
                                                value = text5;
                                                break;
                                            // Only DateTime, Long and String types may be used as
                                            // selectors. Any other type aborts the whole update.
                                            default:
                                                statusBar.Done();
                                                application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.DatatypeNotSupportedAsKeycolumn);
                                                return;
                                        }
                                    }
                                    QField qField = new QField(tables, current2.Value);
                                    Condition condition2 = (value != null) ? Condition.Equals(qField, value) : qField.IsNull;
                                    condition = ((condition == null) ? condition2 : Condition.And(condition, condition2));
                                }
                                bool flag = true;
                                if (featureClass != null)
                                {
                                    // A selector condition must match at most one record. If a
                                    // second match appears, flag is cleared. Zero matches leaves
                                    // row null and the sheet row is skipped.
                                    IEnumerable<Feature> features = featureClass.GetFeatures(condition);
                                    foreach (Feature current3 in features)
                                    {
                                        if (feature != null)
                                        {
                                            flag = false;
                                            break;
                                        }
                                        feature = current3;
                                    }
                                    row = feature;
                                }
                                else if (table is DBTable dBTable)
                                {
                                    IEnumerable<Row> rows = dBTable.GetRows(condition);
                                    foreach (Row current4 in rows)
                                    {
                                        if (row != null)
                                        {
                                            flag = false;
                                            break;
                                        }
                                        row = current4;
                                    }
                                }
                                // An ambiguous match aborts the run without committing. Because
                                // the transaction is disposed without a commit, earlier updates
                                // are not kept either.
                                if (!flag)
                                {
                                    statusBar.Done();
                                    application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.OnlyUniqueConditionsSupported);
                                    return;
                                }
                            }

                            if (row != null)
                            {
                                string text7 = null;
                                string text8 = null;
                                string text9 = null;
                                bool flag2 = false;
                                for (num7 = 1; num7 <= num2; num7++)
                                {
                                    // Key and selector columns are only used for matching and are
                                    // never written.
                                    if (num7 != keyValuePair.Value.Key && !hashMap2.ContainsKey(num7))
                                    {
                                        string text10 = excelReader.CellValue(num6, num7);
                                        // tricky: an empty value is interpreted as null. if is is an string, empty strings are not null, the attributes
                                        // are defined as non nullable
                                        string text11 = null;
                                        string dataFieldname = hashMap[num7];
                                        if (row.Attributes.TryGet(dataFieldname, out Attribute attribute2))
                                        {
                                            object value2 = null;
                                            switch (attribute2.Type)
                                            {
                                                case DataType.DateTime:
                                                    if (!string.IsNullOrEmpty(text10))
                                                    {
                                                        value2 = Convert.ToDateTime(text10);
                                                    }
                                                    break;
                                                case DataType.Long:
                                                    text11 = text10.Replace(",", ".");
                                                    if (!string.IsNullOrEmpty(text11))
                                                    {
                                                        value2 = text11;
                                                    }
                                                    break;
                                                default:
                                                    text11 = text10.ToSQLValue();
                                                    if (!string.IsNullOrEmpty(text11))
                                                    {
                                                        value2 = text11;
                                                    }
                                                    break;
                                            }
                                            // The value is only assigned when it differs, which
                                            // avoids marking unchanged attributes as modified.
                                            if (!Equals(attribute2.Value, value2))
                                            {
                                                attribute2.Value = value2;
                                            }
                                            continue;
                                        }

                                        switch (dataFieldname)
                                        {
                                            case "GEOM.X":
                                            case "GEOM#X":
                                                text7 = text10.Replace(",", ".");
                                                continue;
                                            case "GEOM.Y":
                                            case "GEOM#Y":
                                                text8 = text10.Replace(",", ".");
                                                continue;
                                            case "GEOM.Z":
                                            case "GEOM#Z":
                                                text9 = text10.Replace(",", ".");
                                                // Coordinates are collected here and applied
                                                // together once the whole row has been read.
                                                break;
                                        }
                                    }
                                }
                                // The point is only replaced when both X and Y parse. Z is
                                // optional. The values are parsed with the invariant culture
                                // after the comma has been replaced.
                                if (!string.IsNullOrEmpty(text7) && !string.IsNullOrEmpty(text8) && double.TryParse(text7, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var result3) && double.TryParse(text8, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var result4))
                                {
                                    Autodesk.Map.IM.Graphic.Point point = new Autodesk.Map.IM.Graphic.Point(result3, result4);
                                    if (!string.IsNullOrEmpty(text9) && double.TryParse(text9, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var result5))
                                    {
                                        point.Z = result5;
                                    }
                                    Autodesk.Map.IM.Graphic.Geometry geometry = row.Geometry;
                                    // The geometry is only replaced when the record already has
                                    // one and it differs from the new point. flag2 then makes
                                    // UpdateFeature handle the geometry change.
                                    if (geometry != null && !geometry.Equals(point))
                                    {
                                        flag2 = true;
                                        row.Geometry = point;
                                    }
                                }
                                if (featureClass != null && feature != null)
                                {
                                    dialog.FeatureClass.UpdateFeature(ref feature, flag2, flag2, true);
                                }
                                else
                                {
                                    ((DBTable)table).UpdateRow(ref row);
                                }
                            }
                        }
                        transaction.Commit();
                        statusBar.Done();
                        // On Oracle the dialog filter is reset to the first 100 rows after the
                        // commit.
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
                    log.Value.Error("Failure occured during writing Excel data to industry model.", ex2);
                    statusBar.Done();
                    string text12 = ex2.Message.ToUpper();
                    if (text12.Contains("Old format or invalid type library".ToUpper()) || text12.Contains("Altes Format".ToUpper()))
                    {
                        application.MessageBox(ex2.Message + Environment.NewLine + Environment.NewLine + Autodesk.Map.IM.Excel.Properties.Resources.InstallMultiPack, Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                    }
                    else
                    {
                        // num6 is the sheet row and num7 the sheet column being processed when the
                        // failure occurred.
                        application.MessageBox(ex2.Message + Environment.NewLine + string.Format(Autodesk.Map.IM.Excel.Properties.Resources.RowColumn, num6, num7), Autodesk.Map.IM.Excel.Properties.Resources.ErrorOccured);
                    }
                    return;
                }
            }
        }
        finally
        {
            statusBar.Done();
        }
    }
}
