/*
 * Writes one configuration to an XML file that XMLImport can read back. It builds a DataSet named
 * TB2TB with a one-row VERSION table, a one-row FILEINFO table, and the TB_MIG_CONFIG row itself.
 * Next come all rows of seven mapping tables whose config_id matches the item. Each table is
 * filled from the database connection, and then the whole set is written in one call.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using System;
using System.Collections;
using System.Data;

namespace Autodesk.Map.IM.OracleDataImport
{
    class XMLExport
    {
        public void Run(Connection connection, string filename, ConfigItem configItem)
        {
            long configId = configItem.Id;

            ArrayList tableNames = new ArrayList();
            tableNames.Add("TB_MIG_MAPPING_TABLE");
            tableNames.Add("TB_MIG_MAPPING_COLUMN");
            tableNames.Add("TB_MIG_MAPPING_DOMAIN");
            tableNames.Add("TB_MIG_MAPPING_DOMAIN_ENTRY");
            tableNames.Add("TB_MIG_PRE_SQL");
            tableNames.Add("TB_MIG_POST_SQL");
            tableNames.Add("TB_MIG_PARAMETER");

            using (DataSet dataSet = new DataSet("TB2TB"))
            {
                // VERSION and FILEINFO each hold one constant row; XMLImport skips both by name.
                DataTable version = new DataTable("VERSION");
                version.Columns.Add("Version", Type.GetType("System.String"));
                DataRow row = version.NewRow();
                row[0] = "2.0.0";
                version.Rows.Add(row);
                dataSet.Tables.Add(version);
                DataTable fileInfo = new DataTable("FILEINFO");
                fileInfo.Columns.Add("FileType", Type.GetType("System.String"));
                row = fileInfo.NewRow();
                row[0] = "TB2TB";
                fileInfo.Rows.Add(row);
                dataSet.Tables.Add(fileInfo);
                DataTable configInfo = new DataTable("TB_MIG_CONFIG");
                // The config row is selected by its own ID; the mapping tables below are selected
                // by config_id.
                using (Command command = new Command(string.Format("select * from {0} where ID={1}", configInfo.TableName, configId), connection))
                {
                    using (DataAdapter myda = new DataAdapter(command))
                    {
                        myda.Fill(configInfo);
                        dataSet.Tables.Add(configInfo);
                    }
                }
                foreach (string tableName in tableNames)
                {
                    // Each DataTable is named after its database table, so the XML element names
                    // match the table names XMLImport switches on.
                    DataTable resultDataTable = new System.Data.DataTable(tableName);
                    using (Command command = new Command("select * from " + tableName + " where config_id=" + configId.ToString(), connection))
                    {
                        using (DataAdapter myda = new DataAdapter(command))
                        {
                            myda.Fill(resultDataTable);
                            dataSet.Tables.Add(resultDataTable);
                        }
                    }
                }
                // WriteXml with only a file name writes no schema, so reading the file back gives
                // string columns; XMLImport therefore parses the IDs from text.
                dataSet.WriteXml(filename);
            }
        }
    }
}
