/*
 * Copies report definitions between the TB_RPT_* tables of a database and XML files written by
 * DataSet.WriteXml with an inline schema. Export collects one report (Save) or every report
 * (SaveAll) table by table, after PrepareExport replaces NULLs with 0 in several columns. Each
 * export starts with a FORMS_VERSION table and a FILEINFO table whose FileType is "Report" or
 * "Reports". Import (Load, Replace, LoadAll) inserts the rows under new IDs and keeps old-to-new
 * ID maps for each level, so every child row's foreign key points at the newly inserted parent.
 * This needs parent tables to come before their children in the file, which is the order both
 * exporters write. Name clashes get a numeric suffix, or in Replace mode the existing report is
 * deleted first.
 */
#pragma warning disable IDE0079
#pragma warning disable CA1716

using System;
using System.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic; // For vb.net interaction
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report;

/// <summary>
/// Every operation passes its inputs and outputs through the instance fields below, so calls on one
/// instance must not overlap. Name, Caption and the Load/Replace result describe only the most
/// recent single-report import.
/// </summary>
public class XmlExchange
{
    /// <summary>
    /// Built from the same connection in the constructor; used for the scalar queries, NextValue,
    /// bulk Insert, data adapters and deletes.
    /// </summary>
    private ConnectionTools mConnectionTools;
    /// <summary>
    /// Set by Save just before ExportProgressExecute reads it, because the worker takes no
    /// parameters.
    /// </summary>
    private string mExportFilename;
    /// <summary>
    /// Set by Load and Replace for ImportProgressExecute to read.
    /// </summary>
    private string mImportFilename;
    /// <summary>
    /// Report whose rows Save exports; it is concatenated into each select in
    /// ExportProgressExecute.
    /// </summary>
    private long mReportId;
    /// <summary>
    /// Name the imported report ends up with after any clash suffix is added; exposed through Name.
    /// </summary>
    private string mReportNameNew;
    /// <summary>
    /// Caption stored for the imported report, defaulted to the name when empty; exposed through
    /// Caption.
    /// </summary>
    private string mReportCaption;
    /// <summary>
    /// Reset to false at the start of every single-report import and set to true only after the
    /// TB_RPT_REPORT rows are inserted.
    /// </summary>
    private bool mImportedSucess;
    /// <summary>
    /// Used to create commands and the RecordReader and RecordWriter instances.
    /// </summary>
    private Connection mConnection;
    /// <summary>
    /// True only while Replace runs; it makes a name clash delete the existing report instead of
    /// renaming the new one.
    /// </summary>
    private bool mReplace;

    public XmlExchange(Connection connection)
    {
        mImportedSucess = false;
        mReplace = false;
        mConnection = connection;
        mConnectionTools = new ConnectionTools(connection);
    }

    /// <summary>
    /// Null until an import has processed a TB_RPT_REPORT table.
    /// </summary>
    public string Name => mReportNameNew;

    /// <summary>
    /// Null until an import has processed a TB_RPT_REPORT table; it can differ from Name when the
    /// file holds its own caption.
    /// </summary>
    public string Caption => mReportCaption;

    /// <summary>
    /// Exports one report with all of its child rows to filename, overwriting any existing file,
    /// and shows a status form with a Cancel button.
    /// </summary>
    public void Save(string filename, long id)
    {
        mReportId = id;
        mExportFilename = filename;
        ExportProgressExecute();
    }

    /// <summary>
    /// Rewrites NULL to 0 in the listed TB_RPT_PAGE, TB_RPT_ZONE and TB_RPT_CONTROL columns for
    /// every report in the database, not only the one being exported. WriteXml leaves NULL columns
    /// out of a row's element, so after this step these columns always carry a value in the file.
    /// Because the change is made in the database itself, it remains after the export finishes.
    /// </summary>
    private void PrepareExport()
    {
        _ = mConnectionTools.Execute("update TB_RPT_PAGE set height=0 where height is null");
        _ = mConnectionTools.Execute("update TB_RPT_PAGE set width=0 where width is null");
        _ = mConnectionTools.Execute("update TB_RPT_ZONE set PAGEBREAKAFTER=0 where PAGEBREAKAFTER is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set WIDTHASCII=0 where WIDTHASCII is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set FONT_SIZE=0 where FONT_SIZE is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set FONT_BOLD=0 where FONT_BOLD is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set FONT_ITALIC=0 where FONT_ITALIC is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set FONT_UNDERLINED=0 where FONT_UNDERLINED is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set HORIZONTALALIGN=0 where HORIZONTALALIGN is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set STYLE=0 where STYLE is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set DYNAMICMULTILINE=0 where  DYNAMICMULTILINE is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set VERTICALALIGN=0 where VERTICALALIGN is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set VERTICALAUTOHEIGHT=0 where VERTICALAUTOHEIGHT is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set TRANSLATE=0 where TRANSLATE is null");
        _ = mConnectionTools.Execute("update TB_RPT_CONTROL set FONT_STRIKEOUT=0 where FONT_STRIKEOUT is null");
    }

    /// <summary>
    /// Runs one select per table, renames each result to its table name, and gathers the results
    /// into one DataSet that is written as UTF-8 XML.
    /// </summary>
    private void ExportProgressExecute()
    {
        var sqlStatements = new ArrayList();
        var reader = new RecordReader(mConnectionTools.Connection);

        var statusForm = new StatusForm();
        statusForm.Show();
        statusForm.StatusText = Resources.XmlExchangeSaveXml;

        // The list order is parent before child (report, report-level tables, then page, group,
        // section, zone, control, chart). ImportProgressExecute depends on this order to build its
        // ID maps before children need them.
        sqlStatements.Add(new KeyValueItem("TB_RPT_REPORT", "select * from TB_RPT_REPORT where id=" + mReportId));
        sqlStatements.Add(new KeyValueItem("TB_RPT_PARAMETER", "select * from TB_RPT_PARAMETER where report_id=" + mReportId));
        sqlStatements.Add(new KeyValueItem("TB_RPT_SQL", "select * from TB_RPT_SQL where report_id=" + mReportId));
        sqlStatements.Add(new KeyValueItem("TB_RPT_SQL_CODE", "select * from TB_RPT_SQL_CODE where report_id=" + mReportId));
        sqlStatements.Add(new KeyValueItem("TB_RPT_FUNCTION", "select * from TB_RPT_FUNCTION where report_id=" + mReportId));
        sqlStatements.Add(new KeyValueItem("TB_RPT_FUNCTION_CODE", "select * from TB_RPT_FUNCTION_CODE where report_id=" + mReportId));
        sqlStatements.Add(new KeyValueItem("TB_RPT_PLUGIN", "select * from TB_RPT_PLUGIN where report_id=" + mReportId));
        sqlStatements.Add(new KeyValueItem("TB_RPT_PAGE", "select * from TB_RPT_PAGE where report_id=" + mReportId));
        // Tables without a REPORT_ID column reach the report through nested subqueries. For
        // example, controls go through zone, then section, then group, then page, and the page's
        // report_id is matched against mReportId.
        sqlStatements.Add(new KeyValueItem("TB_RPT_GROUP", "select * from TB_RPT_GROUP where page_id in (select id from TB_RPT_PAGE where report_id=" + mReportId + ")"));
        sqlStatements.Add(new KeyValueItem("TB_RPT_SECTION", "select * from TB_RPT_SECTION where group_id in (select id from TB_RPT_GROUP where page_id in (select id from TB_RPT_PAGE where report_id=" + mReportId + "))"));
        sqlStatements.Add(new KeyValueItem("TB_RPT_ZONE", "select * from TB_RPT_ZONE where section_id in (select id from TB_RPT_SECTION where group_id in (select id from TB_RPT_GROUP where page_id in (select id from TB_RPT_PAGE where report_id=" + mReportId + ")))"));
        sqlStatements.Add(new KeyValueItem("TB_RPT_CONTROL", "select * from TB_RPT_CONTROL where zone_id in (select id from TB_RPT_ZONE where section_id in (select id from TB_RPT_SECTION where group_id in (select id from TB_RPT_GROUP where page_id in (select id from TB_RPT_PAGE where report_id=" + mReportId + "))))"));
        sqlStatements.Add(new KeyValueItem("TB_RPT_CHART", "select * from TB_RPT_CHART where control_id in (select id from TB_RPT_CONTROL where zone_id in (select id from TB_RPT_ZONE where section_id in (select id from TB_RPT_SECTION where group_id in (select id from TB_RPT_GROUP where page_id in (select id from TB_RPT_PAGE where report_id=" + mReportId + ")))))"));
        sqlStatements.Add(new KeyValueItem("TB_RPT_CHART_CODE", "select * from TB_RPT_CHART_CODE where control_id in (select id from TB_RPT_CONTROL where zone_id in (select id from TB_RPT_ZONE where section_id in (select id from TB_RPT_SECTION where group_id in (select id from TB_RPT_GROUP where page_id in (select id from TB_RPT_PAGE where report_id=" + mReportId + ")))))"));

        // Runs before any select so the fetched rows already contain the zeros.
        PrepareExport();

        var dataSet = new DataSet("Report");

        // Save version
        var versionTable = new DataTable("FORMS_VERSION");
        // One string column with a single row "0"; the importers skip this table.
        versionTable.Columns.Add("Version", Type.GetType("System.String"));
        var versionRow = versionTable.NewRow();
        versionRow[0] = "0";
        versionTable.Rows.Add(versionRow);
        dataSet.Tables.Add(versionTable);

        // "Report" is the exact, case-sensitive FileType that ImportProgressExecute accepts;
        // LoadAll requires "Reports" instead, so a single-report file cannot be loaded through
        // LoadAll.
        var fileInfoTable = new DataTable("FILEINFO");
        fileInfoTable.Columns.Add("FileType", Type.GetType("System.String"));
        versionRow = fileInfoTable.NewRow();
        versionRow[0] = "Report";
        fileInfoTable.Rows.Add(versionRow);
        dataSet.Tables.Add(fileInfoTable);

        var progress = 0;
        var max = sqlStatements.Count;
        foreach (KeyValueItem statement in sqlStatements)
        {
            // Cancelling stops fetching after the current table, and the check after the loop then
            // skips writing the file completely.
            if (statusForm.Cancel)
                break;
            // Update progress
            progress += 1;
            // Shows the table name with its position, for example "TB_RPT_GROUP", 9, 14.
            statusForm.StatusText = string.Format(Resources.XmlExchangeWrite, statement.Key, progress, max);

            using (var command = mConnection.CreateCommand())
            {
                command.CommandText = statement.Value;

                using (var adapter = mConnectionTools.CreateDataAdapter(command))
                {
                    var sqlDataSet = new DataSet();
                    adapter.Fill(sqlDataSet);

                    // Each statement returns one result set; renaming it makes the XML element
                    // names match the case labels the importers switch on.
                    var table = sqlDataSet.Tables[0];
                    table.TableName = statement.Key;
                    // A DataTable can belong to only one DataSet, so a copy is added rather than
                    // the table owned by sqlDataSet.
                    dataSet.Tables.Add(table.Copy());
                }
            }
        }

        statusForm.StatusText = Resources.XmlExchangeSaveXmlFile;
        // A cancel, set either during the loop or while the last table was fetched, means no file
        // is written.
        if (!statusForm.Cancel)
        {
            try
            {
                SaveAsUTF8(dataSet, mExportFilename);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The status form is closed whether or not the write throws.
                statusForm.Close();
            }
        }
        else
        {
            statusForm.Close();
        }
    }

    /// <summary>
    /// The append argument false truncates an existing file. The inline schema lets ReadXml restore
    /// the column types on import instead of reading every column as a string.
    /// </summary>
    private void SaveAsUTF8(DataSet dataSet, string filename)
    {
        // !DONT CHANGE ENCODING TO TOPOBASE DEFAULT!
        using (var streamWriter = new System.IO.StreamWriter(filename, false, System.Text.Encoding.UTF8))
        {
            dataSet.WriteXml(streamWriter, XmlWriteMode.WriteSchema);
            streamWriter.Close();
        }
    }

    /// <summary>
    /// Lets the user pick a file and imports it; nothing happens on Cancel, and the success flag
    /// from Load(filename) is not returned.
    /// </summary>
    public void Load()
    {
        var fileDialog = new OpenFileDialog();
        fileDialog.Filter = "*.xml|*.xml|*.*|*.*";
        if (fileDialog.ShowDialog() != DialogResult.Cancel)
            Load(fileDialog.FileName);
    }

    /// <summary>
    /// Returns true only if the file's TB_RPT_REPORT table was inserted. A rejected FileType, more
    /// than one report row or a missing report table all give false.
    /// </summary>
    public bool Load(string filename)
    {
        mImportFilename = filename;
        ImportProgressExecute();
        return mImportedSucess;
    }

    /// <summary>
    /// Same import as Load, except that an existing report with the same name is deleted first. The
    /// flag is cleared afterwards so later Load calls go back to renaming.
    /// </summary>
    public bool Replace(string filename)
    {
        mImportFilename = filename;
        mReplace = true;
        ImportProgressExecute();
        mReplace = false;
        return mImportedSucess;
    }

    /// <summary>
    /// Case-insensitive match, because both the stored name and the argument are upper-cased before
    /// comparing.
    /// </summary>
    public bool Contains(string reportName)
    {
        return mConnectionTools.LngValue("select count(*) from TB_RPT_REPORT where upper(name)=:p1", 0L, reportName.ToUpper()) > 0L;
    }

    /// <summary>
    /// Reads the whole file and checks the first TB_RPT_REPORT row that has a non-empty NAME.
    /// Returns false when the file has no such table or no row with a name.
    /// </summary>
    public bool Contains(System.IO.FileInfo reportDefinitionFile)
    {
        var reportDefinitionDataSet = new DataSet("Topobase");
        reportDefinitionDataSet.ReadXml(reportDefinitionFile.FullName);
        var tableTbRptReport = reportDefinitionDataSet.Tables["TB_RPT_REPORT"];
        if (tableTbRptReport is null)
            return false;

        foreach (DataRow row in tableTbRptReport.Rows)
        {
            var reportName = Convert.ToString(row["NAME"]);
            reportDefinitionDataSet.Dispose();
            if (!string.IsNullOrEmpty(reportName))
            {
                return Contains(reportName);
            }
        }

        return false;
    }

    /// <summary>
    /// Lets the function import read CODE from files whose table has no such column; the value is
    /// returned as stored, so it can be DBNull.
    /// </summary>
    private object ReadStringItem(DataRow row, string columnName)
    {
        if (row.Table.Columns.Contains(columnName))
        {
            return row[columnName];
        }

        return "";
    }

    /// <summary>
    /// Processes the file's tables in the order they appear. newReportId is set in the
    /// TB_RPT_REPORT case, and every later report-level table uses it. The five hash tables map old
    /// IDs to new ones for page, group, section, zone and control; each one is filled before the
    /// next level down reads it.
    /// </summary>
    private void ImportProgressExecute()
    {
        long newReportId = 0L;
        mImportedSucess = false;
        var statusForm = new StatusForm();
        // Cancel is disabled because the import cannot be interrupted once it has started
        // inserting.
        statusForm.ButtonCancel.Enabled = false;
        statusForm.StatusText = Resources.XmlExchangeImportXml;
        statusForm.Show();

        var dataSet = new DataSet("Topobase");
        dataSet.ReadXml(mImportFilename);

        var hashTablePage = new Hashtable();
        var hashTableGroup = new Hashtable();
        var hashTableSection = new Hashtable();
        var hashTableZone = new Hashtable();
        var hashTableControl = new Hashtable();
        var reportUpdate = new ReportUpdate(mConnection);

        foreach (DataTable table in dataSet.Tables)
        {
            var tableName = table.TableName.ToUpper();

            switch (tableName ?? "")
            {
                // The version value is not checked.
                case "FORMS_VERSION":
                    {
                        break;
                    }

                case "FILEINFO":
                    {
                        // The comparison is binary, so "report" or "Reports" is rejected. In
                        // exported files FILEINFO comes before any data table, so a rejected file
                        // returns before anything is inserted.
                        var fileType = Conversions.ToString(table.Rows[0]["FILETYPE"]);
                        if (Operators.CompareString(fileType, "Report", false) != 0)
                        {
                            _ = Interaction.MsgBox(string.Format(Resources.NoReportFile, fileType), MsgBoxStyle.Information, Resources.Information);
                            statusForm.Cancel = true;
                            statusForm.Close();
                            return;
                        }

                        break;
                    }

                case "TB_RPT_REPORT":
                    {
                        // More than one report row makes the import fail silently, before any row
                        // of this table is inserted.
                        if (table.Rows.Count > 1)
                        {
                            mImportedSucess = false;
                            statusForm.Close();
                            return;
                        }

                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        foreach (DataRow row in table.Rows)
                        {
                            var oldID = Conversions.ToLong(row["ID"]);
                            var name = Conversions.ToString(row["NAME"]);

                            // Create id
                            newReportId = mConnectionTools.NextValue("TB_RPT_REPORT", "ID");

                            mReportNameNew = name;

                            // Rename name
                            var reportExist = mConnectionTools.LngValue("select id from TB_RPT_REPORT where upper(name)=:p1", 0L, mReportNameNew.ToUpper());
                            // Empty title?
                            if (table.Columns.Contains("CAPTION") && string.IsNullOrEmpty(Conversions.ToString(row["CAPTION"])))
                            {
                                row["CAPTION"] = mReportNameNew;
                            }
                            else if (!table.Columns.Contains("CAPTION"))
                            {
                                _ = table.Columns.Add("CAPTION");
                                row["CAPTION"] = mReportNameNew;
                            }

                            mReportCaption = Conversions.ToString(row["CAPTION"]);
                            if (reportExist > 0L)
                            {
                                if (mReplace)
                                {
                                    // Deletes the old report and its child rows before the new
                                    // rows are inserted, so the name stays unchanged.
                                    Remove(reportExist);
                                }
                                else
                                {
                                    // Tries upper-cased candidates "NAME 1", "NAME 2" and so on
                                    // until the count is 0. For example, with "Sales" and "SALES
                                    // 1" already present, i ends at 2 and the new name becomes
                                    // "Sales 2", keeping the file's letter case.
                                    int i = 0;
                                    string newName;
                                    do
                                    {
                                        i += 1;
                                        newName = mReportNameNew.ToUpper() + " " + i;
                                    }
                                    while (mConnectionTools.LngValue("select count(*) from TB_RPT_REPORT where upper(name)=:p1", 0L, newName) != 0L);

                                    // Update report caption if equals its report name
                                    if (string.Equals(mReportCaption, mReportNameNew, StringComparison.OrdinalIgnoreCase))
                                    {
                                        mReportCaption = mReportNameNew + " " + i;
                                        row["CAPTION"] = mReportCaption;
                                    }

                                    mReportNameNew = mReportNameNew + " " + i;
                                }
                            }

                            row["ID"] = newReportId;
                            row["NAME"] = mReportNameNew;
                        }

                        // Inserts every row of the table; the success flag is raised only after
                        // this call returns.
                        mConnectionTools.Insert(table);
                        mImportedSucess = true;
                        break;
                    }

                case "TB_RPT_PARAMETER":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        // NextValue is called once per table, and the IDs for the rows are counted
                        // up from it. For example, 41 with three rows gives 41, 42 and 43.
                        var newId = mConnectionTools.NextValue("TB_RPT_PARAMETER", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            row["ID"] = newId;
                            row["REPORT_ID"] = newReportId;
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_SQL":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        var newId = mConnectionTools.NextValue("TB_RPT_SQL", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            row["ID"] = newId;
                            row["REPORT_ID"] = newReportId;
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_SQL_CODE":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        var newId = mConnectionTools.NextValue("TB_RPT_SQL_CODE", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            row["ID"] = newId;
                            row["REPORT_ID"] = newReportId;
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_FUNCTION":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        var newId = mConnectionTools.NextValue("TB_RPT_FUNCTION", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            row["ID"] = newId;
                            row["REPORT_ID"] = newReportId;
                            // Function code is passed through ReplaceObsoleteMethods and written
                            // back only when that method reports a change.
                            var functionCode = Conversions.ToString(ReadStringItem(row, "CODE"));
                            var functionName = Conversions.ToString(row["NAME"]);
                            if (reportUpdate.ReplaceObsoleteMethods(functionName, ref functionCode))
                            {
                                row["CODE"] = functionCode;
                            }

                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_FUNCTION_CODE":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        var newId = mConnectionTools.NextValue("TB_RPT_FUNCTION_CODE", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            row["ID"] = newId;
                            row["REPORT_ID"] = newReportId;
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_PLUGIN":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        var newId = mConnectionTools.NextValue("TB_RPT_PLUGIN", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            row["ID"] = newId;
                            row["REPORT_ID"] = newReportId;
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_PAGE":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        long oldPageId;
                        var newId = mConnectionTools.NextValue("TB_RPT_PAGE", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            oldPageId = Conversions.ToLong(row["ID"]);
                            // The mapping is recorded before ID is overwritten. A duplicate old ID
                            // makes Hashtable.Add throw.
                            hashTablePage.Add(oldPageId, newId);
                            row["ID"] = newId;
                            row["REPORT_ID"] = newReportId;
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_GROUP":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        long oldGroupId;
                        var newId = mConnectionTools.NextValue("TB_RPT_GROUP", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            oldGroupId = Conversions.ToLong(row["ID"]);
                            hashTableGroup.Add(oldGroupId, newId);
                            row["ID"] = newId;
                            // Hashtable keys are boxed longs, so the lookup converts the file's
                            // value to long to match them.
                            row["PAGE_ID"] = hashTablePage[Conversions.ToLong(row["PAGE_ID"])];
                            // Only SQL text longer than 4000 characters is changed. Each CR LF
                            // pair becomes a lone CR, which removes one character per line break;
                            // for example, 4100 characters with 150 line breaks become 3950.
                            // Longer text can still be over 4000 after this.
                            if (table.Columns.Contains("SQL"))
                            {
                                var sql = row["SQL"].ToString() ?? "";
                                if (sql.Length > 4000)
                                {
                                    sql = sql.Replace("\r\n", "\r");
                                }
                                row["SQL"] = sql;
                            }
                            newId += 1L;
                        }

                        // Parent IDs are mapped in a second pass, after every group of the table
                        // is in hashTableGroup, because a parent row can come after its child.
                        // NULL and non-positive parents are left unchanged.
                        foreach (DataRow row in table.Rows)
                        {
                            if (!Convert.IsDBNull(row["PARENT_ID"]) && Conversions.ToLong(row["PARENT_ID"]) > 0L)
                            {
                                row["PARENT_ID"] = hashTableGroup[Conversions.ToLong(row["PARENT_ID"])];
                            }
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_SECTION":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        long oldSectionId;
                        var newId = mConnectionTools.NextValue("TB_RPT_SECTION", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            oldSectionId = Conversions.ToLong(row["ID"]);
                            hashTableSection.Add(oldSectionId, newId);
                            row["ID"] = newId;
                            // Sections can only be mapped after the group case has filled
                            // hashTableGroup, which relies on the file order.
                            row["GROUP_ID"] = hashTableGroup[Conversions.ToLong(row["GROUP_ID"])];
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_ZONE":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        long oldZoneId;
                        var newId = mConnectionTools.NextValue("TB_RPT_ZONE", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            oldZoneId = Conversions.ToLong(row["ID"]);
                            hashTableZone.Add(oldZoneId, newId);
                            row["ID"] = newId;
                            // Uses the section map built by the case above.
                            row["SECTION_ID"] = hashTableSection[Conversions.ToLong(row["SECTION_ID"])];
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_CONTROL":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        long oldControlId;
                        var newId = mConnectionTools.NextValue("TB_RPT_CONTROL", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            oldControlId = Conversions.ToLong(row["ID"]);
                            hashTableControl.Add(oldControlId, newId);
                            row["ID"] = newId;
                            // Uses the zone map; this case also fills the control map used by both
                            // chart tables.
                            row["ZONE_ID"] = hashTableZone[Conversions.ToLong(row["ZONE_ID"])];
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_CHART":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        var newId = mConnectionTools.NextValue("TB_RPT_CHART", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            var oldId = Conversions.ToLong(row["ID"]);
                            row["ID"] = newId;
                            // The chart's own old ID is not kept, because no later table refers to
                            // it.
                            row["CONTROL_ID"] = hashTableControl[Conversions.ToLong(row["CONTROL_ID"])];
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                case "TB_RPT_CHART_CODE":
                    {
                        statusForm.StatusText = string.Format(Resources.XmlExchangeImport, table.TableName, table.Rows.Count);
                        var newId = mConnectionTools.NextValue("TB_RPT_CHART_CODE", "ID");
                        foreach (DataRow row in table.Rows)
                        {
                            var oldId = Conversions.ToLong(row["ID"]);
                            row["ID"] = newId;
                            // Remapped the same way as TB_RPT_CHART, through the control map.
                            row["CONTROL_ID"] = hashTableControl[Conversions.ToLong(row["CONTROL_ID"])];
                            newId += 1L;
                        }

                        mConnectionTools.Insert(table);
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }
        statusForm.Close();
    }

    /// <summary>
    /// Returns the FileType from a FILEINFO table, or "" when the file cannot be read as XML or has
    /// no FILEINFO table.
    /// </summary>
    internal string GetFileType(string filename)
    {
        var fileType = "";
        var dataSet = new DataSet("Topobase");
        try
        {
            dataSet.ReadXml(filename);
        }
        catch (System.Xml.XmlException ex)
        {
            return fileType;
        }
        catch (System.Exception ex)
        {
            return fileType;
        }

        // If several tables match, the last FILEINFO table found wins.
        foreach (DataTable table in dataSet.Tables)
        {
            var tableName = table.TableName.ToUpper();
            if (Operators.CompareString(tableName, "FILEINFO", false) == 0)
            {
                fileType = Conversions.ToString(table.Rows[0]["FILETYPE"]);
            }
        }
        return fileType;
    }

    /// <summary>
    /// Imports every report in a "Reports" file. Invalid XML or another FileType shows a message
    /// and returns false. A file without a FILEINFO table passes the check, and exceptions other
    /// than XmlException propagate.
    /// </summary>
    public bool LoadAll(string filename)
    {
        var dataSet = new DataSet("Topobase");
        try
        {
            dataSet.ReadXml(filename);
        }
        catch (System.Xml.XmlException ex)
        {
            _ = Interaction.MsgBox(Resources.InvalidXML, MsgBoxStyle.Information, Resources.Information);
            return false;
        }

        foreach (DataTable table in dataSet.Tables)
        {
            var tableName = table.TableName.ToUpper();
            if (Operators.CompareString(tableName, "FILEINFO", false) == 0)
            {
                var fileType = Conversions.ToString(table.Rows[0]["FILETYPE"]);
                if (Operators.CompareString(fileType, "Reports", false) != 0)
                {
                    _ = Interaction.MsgBox(string.Format(Resources.NoReportsFile, fileType), MsgBoxStyle.Information, Resources.Information);
                    return false;
                }
            }
        }

        // The status form appears only after the file has passed validation.
        var statusForm = new StatusForm();
        statusForm.ButtonCancel.Enabled = false;
        statusForm.StatusText = Resources.XmlExchangeImportXml;
        statusForm.Show();

        var loaded = LoadAll(dataSet);

        statusForm.Close();

        return loaded;
    }

    /// <summary>
    /// Multi-report import. Unlike ImportProgressExecute, it takes a new ID for each row with
    /// NextValue and adds a report map, so child rows can belong to several reports. There is no
    /// replace mode, and the result is always true.
    /// </summary>
    public bool LoadAll(DataSet newDataSet)
    {
        bool result = true;

        var hashTableReport = new Hashtable();
        var hashTablePage = new Hashtable();
        var hashTableGroup = new HashMap<long, long>();
        var hashTableSection = new Hashtable();
        var hashTableZone = new Hashtable();
        var hashTableControl = new Hashtable();

        foreach (DataTable table in newDataSet.Tables)
        {
            var tableName = table.TableName.ToUpper();

            switch (tableName ?? "")
            {
                case "TB_RPT_REPORT":
                    {
                        // One writer is reused for all rows, with Clear between them.
                        var recordWriter = new RecordWriter(mConnection, "TB_RPT_REPORT");
                        foreach (DataRow row in table.Rows)
                        {
                            var oldId = Conversions.ToLong(GetData(row, "ID"));
                            var name = GetData(row, "NAME");
                            // Clashes are resolved as in single import, but the suffix is added to
                            // the file's name as written. For example, "Sales" with "SALES" and
                            // "SALES 1" present becomes "Sales 2", and the caption is not given
                            // the suffix.
                            if (mConnectionTools.LngValue("select count(*) from TB_RPT_REPORT where upper(name)=:p1", 0L, name.ToUpper()) > 0L)
                            {
                                int count = 0;
                                long nameCount;
                                do
                                {
                                    count += 1;
                                    nameCount = mConnectionTools.LngValue("select count(*) from TB_RPT_REPORT where upper(name)=:p1", 0L, name.ToUpper() + " " + count);
                                }
                                while (nameCount != 0L);

                                name += " " + count;
                            }

                            var newId = mConnectionTools.NextValue("TB_RPT_REPORT", "ID");
                            hashTableReport.Add(oldId, newId);

                            var caption = GetData(row, "CAPTION");
                            // An empty or missing caption takes the final name, including any
                            // suffix.
                            if (string.IsNullOrEmpty(caption))
                                caption = name;

                            recordWriter.Clear();
                            // ID, NAME and CAPTION are written after the row so the new values are
                            // the last ones set for these columns.
                            recordWriter.Write(row);
                            recordWriter.Write("ID", newId);
                            recordWriter.Write("NAME", name);
                            recordWriter.Write("CAPTION", caption);
                            recordWriter.Insert();
                        }

                        break;
                    }

                // These tables hang directly off the report, so only ID and REPORT_ID change.
                case "TB_RPT_PARAMETER":
                case "TB_RPT_SQL":
                case "TB_RPT_SQL_CODE":
                case "TB_RPT_FUNCTION":
                case "TB_RPT_PLUGIN":
                case "TB_RPT_FUNCTION_CODE":
                    {
                        var recordWriter = new RecordWriter(mConnection, table.TableName.ToUpper());
                        foreach (DataRow row in table.Rows)
                        {
                            long reportId = Conversions.ToLong(GetData(row, "REPORT_ID"));
                            // The report map makes each child follow its own report even when the
                            // file holds several reports.
                            reportId = Conversions.ToLong(hashTableReport[reportId]);
                            long newId = mConnectionTools.NextValue(table.TableName, "ID");
                            recordWriter.Clear();
                            recordWriter.Write(row);
                            recordWriter.Write("ID", newId);
                            recordWriter.Write("REPORT_ID", reportId);
                            recordWriter.Insert();
                        }

                        break;
                    }

                case "TB_RPT_PAGE":
                    {
                        var recordWriter = new RecordWriter(mConnection, "TB_RPT_PAGE");
                        foreach (DataRow row in table.Rows)
                        {
                            long oldId = Conversions.ToLong(GetData(row, "ID"));
                            long newId = mConnectionTools.NextValue("TB_RPT_PAGE", "ID");
                            // Recorded before the insert so the group case can translate PAGE_ID.
                            hashTablePage.Add(oldId, newId);

                            long reportId = Conversions.ToLong(GetData(row, "REPORT_ID"));
                            reportId = Conversions.ToLong(hashTableReport[reportId]);

                            recordWriter.Clear();
                            recordWriter.Write(row);
                            recordWriter.Write("ID", newId);
                            recordWriter.Write("REPORT_ID", reportId);
                            recordWriter.Insert();
                        }

                        break;
                    }

                case "TB_RPT_GROUP":
                    {
                        var recordWriter = new RecordWriter(mConnection, "TB_RPT_GROUP");
                        foreach (DataRow row in table.Rows)
                        {
                            long oldId = Conversions.ToLong(GetData(row, "ID"));
                            long newId = mConnectionTools.NextValue("TB_RPT_GROUP", "ID");
                            // A typed map is used here because the final parent pass needs
                            // TryGetValue over long keys.
                            hashTableGroup.Add(oldId, newId);

                            long pageId = Conversions.ToLong(GetData(row, "PAGE_ID"));
                            pageId = Conversions.ToLong(hashTablePage[pageId]);

                            recordWriter.Clear();
                            // PARENT_ID is copied unchanged from the file here, so it still holds
                            // an old ID until the pass after the loop.
                            recordWriter.Write(row);
                            recordWriter.Write("ID", newId);
                            recordWriter.Write("PAGE_ID", pageId);
                            recordWriter.Insert();
                        }

                        break;
                    }

                case "TB_RPT_SECTION":
                    {
                        var recordWriter = new RecordWriter(mConnection, "TB_RPT_SECTION");
                        foreach (DataRow row in table.Rows)
                        {
                            long oldId = Conversions.ToLong(GetData(row, "ID"));
                            long newId = mConnectionTools.NextValue("TB_RPT_SECTION", "ID");
                            hashTableSection.Add(oldId, newId);

                            long groupId = Conversions.ToLong(GetData(row, "GROUP_ID"));
                            groupId = hashTableGroup[groupId];

                            recordWriter.Clear();
                            recordWriter.Write(row);
                            recordWriter.Write("ID", newId);
                            recordWriter.Write("GROUP_ID", groupId);
                            recordWriter.Insert();
                        }

                        break;
                    }

                case "TB_RPT_ZONE":
                    {
                        var recordWriter = new RecordWriter(mConnection, "TB_RPT_ZONE");
                        foreach (DataRow row in table.Rows)
                        {
                            long oldId = Conversions.ToLong(GetData(row, "ID"));
                            long newId = mConnectionTools.NextValue("TB_RPT_ZONE", "ID");
                            // Filled for the control case below.
                            hashTableZone.Add(oldId, newId);

                            long sectionId = Conversions.ToLong(GetData(row, "SECTION_ID"));
                            sectionId = Conversions.ToLong(hashTableSection[sectionId]);

                            recordWriter.Clear();
                            recordWriter.Write(row);
                            recordWriter.Write("ID", newId);
                            recordWriter.Write("SECTION_ID", sectionId);
                            recordWriter.Insert();
                        }

                        break;
                    }

                case "TB_RPT_CONTROL":
                    {
                        var recordWriter = new RecordWriter(mConnection, "TB_RPT_CONTROL");
                        foreach (DataRow row in table.Rows)
                        {
                            long oldId = Conversions.ToLong(GetData(row, "ID"));
                            long newId = mConnectionTools.NextValue("TB_RPT_CONTROL", "ID");
                            // Filled for the two chart tables, which share the case below.
                            hashTableControl.Add(oldId, newId);

                            long zoneId = Conversions.ToLong(GetData(row, "ZONE_ID"));
                            zoneId = Conversions.ToLong(hashTableZone[zoneId]);

                            recordWriter.Clear();
                            recordWriter.Write(row);
                            recordWriter.Write("ID", newId);
                            recordWriter.Write("ZONE_ID", zoneId);
                            recordWriter.Insert();
                        }

                        break;
                    }

                case "TB_RPT_CHART":
                case "TB_RPT_CHART_CODE":
                    {
                        // Chart rows are not added to any map, because nothing below them refers
                        // to them.
                        var recordWriter = new RecordWriter(mConnection, table.TableName.ToUpper());
                        foreach (DataRow row in table.Rows)
                        {
                            long newId = mConnectionTools.NextValue(table.TableName.ToUpper(), "ID");

                            long controlId = Conversions.ToLong(GetData(row, "CONTROL_ID"));
                            controlId = Conversions.ToLong(hashTableControl[controlId]);

                            recordWriter.Clear();
                            recordWriter.Write(row);
                            recordWriter.Write("ID", newId);
                            recordWriter.Write("CONTROL_ID", controlId);
                            recordWriter.Insert();
                        }

                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        //Update tb_rpt_group.parent_id
        foreach (var newId in hashTableGroup.Values)
        {
            var reader = new RecordReader(mConnection);
            var updateWriter = new RecordWriter(mConnection, "TB_RPT_GROUP");
            reader.Open("select * from TB_RPT_GROUP where id=:p1", newId);

            while (reader.Read())
            {
                var oldParentId = reader.LngValue("parent_id");
                long newParentId = 0;
                // Null must be 0
                hashTableGroup.TryGetValue(oldParentId, out newParentId);

                updateWriter.Clear();
                updateWriter.WriteKey("ID", newId);
                updateWriter.Write("parent_id", newParentId);
                updateWriter.Update();
            }
            reader.Close();
        }
        return result;
    }

    /// <summary>
    /// Returns the column's text, "" for DBNull, or "" when the row has no such column, because the
    /// DataRow indexer throws ArgumentException for an unknown column name.
    /// </summary>
    private string GetData(DataRow row, string columnName)
    {
        string result;
        try
        {
            result = row[columnName].ToString() ?? "";
        }
        catch (ArgumentException ex)
        {
            result = "";
        }
        return result;
    }

    /// <summary>
    /// Writes every report in the database to one file marked "Reports", which LoadAll accepts and
    /// Load rejects. The status form has no cancel check, and the file is written after the form
    /// closes.
    /// </summary>
    public void SaveAll(string filename)
    {
        var dataSet = new DataSet("Topobase");

        // Save version
        var versionTable = new DataTable("FORMS_VERSION");
        versionTable.Columns.Add("Version", Type.GetType("System.String"));
        var versionRow = versionTable.NewRow();
        versionRow[0] = "0";
        versionTable.Rows.Add(versionRow);
        dataSet.Tables.Add(versionTable);

        // Save fileinfo
        var fileInfoTable = new DataTable("FILEINFO");
        fileInfoTable.Columns.Add("FileType", Type.GetType("System.String"));
        versionRow = fileInfoTable.NewRow();
        versionRow[0] = "Reports";
        fileInfoTable.Rows.Add(versionRow);
        dataSet.Tables.Add(fileInfoTable);

        var statusForm = new StatusForm();
        statusForm.Show();
        statusForm.StatusText = Resources.XmlExchangeExportXml;

        SaveAll(dataSet);

        statusForm.Close();

        SaveAsUTF8(dataSet, filename);
    }

    /// <summary>
    /// Adds one table per TB_RPT_* name, holding all of its rows, in the parent-before-child order
    /// the importers need. The caller's DataSet must not already hold tables with these names,
    /// because Tables.Add rejects duplicate names.
    /// </summary>
    public void SaveAll(DataSet documentDataset)
    {
        var sqlStatements = new ArrayList();
        var reader = new RecordReader(mConnection);

        // Zeroes the NULL columns before the selects, as in single-report export.
        PrepareExport();

        sqlStatements.Add("TB_RPT_REPORT");
        sqlStatements.Add("TB_RPT_PARAMETER");
        sqlStatements.Add("TB_RPT_SQL");
        sqlStatements.Add("TB_RPT_SQL_CODE");
        sqlStatements.Add("TB_RPT_FUNCTION");
        sqlStatements.Add("TB_RPT_FUNCTION_CODE");
        sqlStatements.Add("TB_RPT_PLUGIN");
        sqlStatements.Add("TB_RPT_PAGE");
        sqlStatements.Add("TB_RPT_GROUP");
        sqlStatements.Add("TB_RPT_SECTION");
        sqlStatements.Add("TB_RPT_ZONE");
        sqlStatements.Add("TB_RPT_CONTROL");
        sqlStatements.Add("TB_RPT_CHART");
        sqlStatements.Add("TB_RPT_CHART_CODE");

        foreach (string tableName in sqlStatements)
        {
            var command = mConnection.CreateCommand();
            command.CommandText = "select * from " + tableName;
            var adapter = mConnectionTools.CreateDataAdapter(command);
            var sqlDataSet = new DataSet();
            adapter.Fill(sqlDataSet);

            var recordSet = sqlDataSet.Tables[0];
            recordSet.TableName = tableName;
            // Copied because the filled table still belongs to sqlDataSet.
            documentDataset.Tables.Add(recordSet.Copy());
        }
    }

    /// <summary>
    /// Trimmed and upper-cased before matching; an unknown name gives 0, and then nothing is
    /// deleted.
    /// </summary>
    public void Remove(string reportName)
    {
        var reportId = mConnectionTools.LngValue("select id from TB_RPT_REPORT where upper(name)=:p1", 0L, reportName.Trim().ToUpper());
        if (reportId > 0L)
            Remove(reportId);
    }

    /// <summary>
    /// Deletes the report row and its report-level tables, then the layout from controls up to
    /// pages. That order matters: each layout delete finds its rows through subqueries over the
    /// parent tables, so deleting a parent first would leave its children unreachable.
    /// </summary>
    public void Remove(long reportId)
    {
        _ = mConnectionTools.ExecuteNonQuery("delete from tb_rpt_report where id=:p1", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from TB_RPT_FUNCTION where report_id=:p1", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from TB_RPT_FUNCTION_CODE where report_id=:p1", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from TB_RPT_PLUGIN where report_id=:p1", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from TB_RPT_PARAMETER where report_id=:p1", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from TB_RPT_SQL where report_id=:p1", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from TB_RPT_SQL_CODE where report_id=:p1", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from tb_rpt_control where zone_id in (select id from tb_rpt_zone where section_id in (select id from tb_rpt_section where group_id in (select id from tb_rpt_group where page_id in (select id from tb_rpt_page where report_id=:p1))))", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from tb_rpt_zone where section_id in (select id from tb_rpt_section where group_id in (select id from tb_rpt_group where page_id in (select id from tb_rpt_page where report_id=:p1)))", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from tb_rpt_section where group_id in (select id from tb_rpt_group where page_id in (select id from tb_rpt_page where report_id=:p1))", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from tb_rpt_group where page_id in (select id from tb_rpt_page where report_id=:p1)", reportId);
        _ = mConnectionTools.ExecuteNonQuery("delete from tb_rpt_page where report_id=:p1", reportId);
    }
}
