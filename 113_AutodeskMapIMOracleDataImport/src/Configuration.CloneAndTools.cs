/*
 * Clones columns and tables from the source connection into the target, recomputes how completely
 * each mapped table is defined, edits the per-configuration pre/post SQL and placeholder
 * parameters, moves configurations to and from XML, and keeps the status labels and tab layout
 * current. The clone handlers change the target schema, either with plain DDL or through the
 * data-model objects of Document.Connection, and then call RefreshColumns, RefreshTables or
 * RefreshDomainTables so the lists show the new schema. FindMissingDefinitions builds upper-case
 * column lists for both connections with GetAllTableColums, reads them back through GetCols, and
 * compares them with the mapped columns to set COMPLETE_DEFINED. _ConfigId scopes the
 * configuration-level TB_MIG_* queries. _SourceTBConnection is opened lazily by CloneTable and
 * then reused by later clones and by the relation copy. The _State* fields carry progress values
 * from UpdateStatusbar to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.OracleDataImport.Config;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.OracleDataImport
{
    internal partial class Configuration : DocumentForm
    {
        /// <summary>
        /// Lists the usable source columns of the selected linked table in a CloneColumnForm,
        /// seeding each row with the source name as both source and target name. For each row the
        /// user checks, it adds a column to the target table named by that row's TargetColumnName
        /// and typed by its TypeDefinition. A failing ALTER TABLE is reported and the loop moves on
        /// to the next row.
        /// </summary>
        private void buttonCloneColumn_Click(object sender, EventArgs e)
        {
            // The cast of SelectedLinkedTableItem below relies on a selected item, so the handler
            // returns when there is none.
            if (listLinkedTables.SelectedItems.Count == 0) return;
            CloneColumnForm Msg = new CloneColumnForm();
            LinkedTablesItem LT = (LinkedTablesItem) SelectedLinkedTableItem;
            string sTableName = LT.SourceTableName;
            string dTableName = LT.TargetTableName;

            foreach (ColoredColumnListItem ColumnItem in listViewSourceColumn.Items)
            {
                // Leaves out the "NULL" placeholder entry and columns with no Attribute, so only
                // real source columns reach the dialog.
                if ((ColumnItem.ColumnName != "NULL") && (ColumnItem.Attribute != null))
                {
                    Msg.AddRow(false, ColumnItem.ColumnName, ColumnItem.ColumnName, ColumnItem.TypeDefinition());

                }
            }
            if (Msg.ShowDialog() == DialogResult.OK)
            {
                DataTable dt = Msg.GetDataTable;
                foreach (DataRow d in dt.Rows)
                {
                    bool bbb = (bool) d["IsChecked"];
                    string s = (string) d["SourceColumnName"];
                    string t = (string) d["TargetColumnName"];
                    string u = (string) d["TypeDefinition"];
                    if (bbb)
                    {
                        // Example: target table ROADS, row target name WIDTH and type text
                        // NUMBER(5) give "alter table ROADS add (WIDTH NUMBER(5))".
                        string sqlItem = "alter table " + dTableName + " add (" + t + " " + u + ")";
                        try
                        {
                            TargetConnectionTools.Execute(sqlItem);
                        }
                        catch (System.Exception ex)
                        {
                            Application.MessageBox(sqlItem + "\n" + Properties.Resources.Error + ":" + ex.Message);
                        }
                    }
                }
                // Re-reads the column lists so the new target columns appear; this runs once after
                // all checked rows, including any that failed.
                RefreshColumns();
            }
        }


        /// <summary>
        /// Recomputes COMPLETE_DEFINED for the mapping tables of this configuration. It first
        /// resets all of them to 0. A table is raised back to 1 only when every schema column of
        /// its source table is among the mapped source values and every schema column of its target
        /// table is among the mapped target names. A table name absent from the schema yields an
        /// empty column list, which passes its check.
        /// </summary>
        private void FindMissingDefinitions()
        {
            Hashtable sourceTables = GetAllTableColums(SourceConnectionTools.Connection);
            Hashtable targetTables = GetAllTableColums(TargetConnectionTools.Connection);

            RecordReader r = new RecordReader(TargetConnectionTools.Connection);
            // A second reader is needed for the nested column query because r stays open while the
            // mapping tables are iterated.
            RecordReader rc = new RecordReader(TargetConnectionTools.Connection);

            // Resetting first means a table that no longer qualifies drops to 0 rather than
            // keeping an old 1.
            string sql = "update TB_MIG_MAPPING_TABLE set COMPLETE_DEFINED=0 where CONFIG_ID=" + this._ConfigId.ToString();
            TargetConnectionTools.Execute(sql);
            //select from mapping tables
            sql = "select * from TB_MIG_MAPPING_TABLE where CONFIG_ID=" + this._ConfigId.ToString() + " order by id";

            r.Open(sql);
            while (r.Read())
            {
                int id = r.IntValue("ID");
                string sourceTableName = r.StrValue("SOURCE_TABLE_NAME");
                string targetTableName = r.StrValue("TARGET_TABLE_NAME");

                // Lookup is by exact key, and GetAllTableColums stores upper-case names; a name
                // that is not a key gives an empty list.
                ArrayList cS = GetCols(sourceTables, sourceTableName);
                ArrayList cT = GetCols(targetTables, targetTableName);

                //get mapping columns from id
                ArrayList mapS = new ArrayList();
                ArrayList mapT = new ArrayList();
                sql = "select * from TB_MIG_MAPPING_COLUMN where table_id=" + id.ToString();
                rc.Open(sql);
                while (rc.Read())
                {
                    string SOURCE_COLUMN_VALUE = rc.StrValue("SOURCE_COLUMN_VALUE");
                    string TARGET_COLUMN_NAME = rc.StrValue("TARGET_COLUMN_NAME");
                    // The literal "NULL" marks an unmapped side, so it is kept out of both lists
                    // and cannot satisfy a column check.
                    if (SOURCE_COLUMN_VALUE != "NULL")
                    {
                        mapS.Add(SOURCE_COLUMN_VALUE);
                    }
                    if (TARGET_COLUMN_NAME != "NULL")
                    {
                        mapT.Add(TARGET_COLUMN_NAME);
                    }
                }
                rc.Close();
                
                // Example: source columns ID and NAME with only ID mapped leave NAME missing, so
                // COMPLETE becomes false, the target check is skipped and the row stays at 0.
                bool COMPLETE = true;
                //are all column in the mapping
                foreach (string colName in cS)
                {
                    if (!ContainsColumn(mapS, colName))
                    {
                        COMPLETE = false;
                        break;
                    }
                }
                //same for the target table

                if (COMPLETE)
                {
                    foreach (string colName in cT)
                    {
                        if (!ContainsColumn(mapT, colName))
                        {
                            COMPLETE = false;
                            break;
                        }
                    }
                }
                //if complet update row
                if (COMPLETE)
                {
                    sql = "update TB_MIG_MAPPING_TABLE set COMPLETE_DEFINED=1 where id=" + id.ToString();
                    TargetConnectionTools.Execute(sql);
                }
            }

            r.Close();
        }
        /// <summary>
        /// Returns the column list stored for the table name, or a new empty list when the name is
        /// not a key. The stored ArrayList itself is returned, so changes to it would change the
        /// map.
        /// </summary>
        private ArrayList GetCols(Hashtable tabColumns, string tablename)
        {
            //return the columns of the given table
            if (tabColumns.ContainsKey(tablename))
            {
                return (ArrayList)tabColumns[tablename];
            }
            else
            {
                return new ArrayList();
            }
        }

        /// <summary>
        /// Maps each upper-case table name from the connection's schema info to an ArrayList of its
        /// upper-case column names. Columns beginning with "T2T" and the ROWID column are skipped,
        /// and duplicate names within a table are stored once. A table whose columns are all
        /// skipped gets no entry, so GetCols returns an empty list for it.
        /// </summary>
        private Hashtable GetAllTableColums(Data.Provider.Connection connection)
        {
            Hashtable collection = new Hashtable();
            IEnumerable<Data.DAL.Schema.ITable> tables = connection.GetSchemaInfo().GetAllTables();
            foreach (Data.DAL.Schema.ITable tab in tables)
            {
                foreach (Data.DAL.Schema.IAttribute attr in tab.Attributes)
                {
                    string tablename = tab.Name.ToUpper();
                    string columnName = attr.Name.ToUpper();
                    // The names are already upper case, so a column such as "t2t_x" is also
                    // skipped by this ordinal check.
                    if (!columnName.StartsWith("T2T", StringComparison.Ordinal) && columnName != "ROWID")
                    {
                        //add all columns except the TDMC2TDMC columns and ROWID
                        ArrayList cols = null;
                        if (!collection.ContainsKey(tablename))
                        {
                            collection.Add(tablename, new ArrayList());
                        }

                        cols = (ArrayList) collection[tablename];
                        if (!cols.Contains(columnName))
                        {
                            cols.Add(columnName);
                        }
                    }
                }
            }
            return collection;
        }


        private void buttonAutoNull_Click(object sender, EventArgs e)
        {
        }


        private void buttonAutoNullEmpty_Click(object sender, EventArgs e)
        {
        }


        private void listLinkedTables_KeyPress(object sender, KeyPressEventArgs e)
        {
        }


        /// <summary>
        /// The Delete key on the linked-table list removes the selected table mapping through
        /// DeleteTableEntry.
        /// </summary>
        private void listLinkedTables_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteTableEntry();
                
            }
        }


        /// <summary>
        /// The Delete key on the linked-column list removes the selected column mapping through
        /// DeleteColumnEntry.
        /// </summary>
        private void listLinkedColumns_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteColumnEntry();
            }
        }


        /// <summary>
        /// Stores the text and progress values in fields, then applies them on the UI thread. When
        /// called from another thread it goes through Invoke, which waits until
        /// UpdateStatusbarThreadSafe has run. The values travel through the fields because
        /// MethodInvoker takes no arguments.
        /// </summary>
        public void UpdateStatusbar(string text, long index, long max)
        {
            _StateText = text;
            _StateIndex = index;
            _StateMax = max;
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateStatusbarThreadSafe));
            }
            else
            {
                UpdateStatusbarThreadSafe();
            }
        }


        /// <summary>
        /// Must run on the UI thread. The bar's Minimum is 1 and Maximum is set before Value, so
        /// _StateIndex has to lie between 1 and _StateMax; for example, an index of 0 makes the
        /// Value assignment throw. Both longs are cast to int. The bar hides when index equals max
        /// (10 of 10) and shows again for the next value below max.
        /// </summary>
        public void UpdateStatusbarThreadSafe()
        {
            labelStatus.Text = _StateText;
            labelStatus.Refresh();
            progressBar1.Minimum = 1;
            progressBar1.Maximum = (int) _StateMax;
            progressBar1.Value = (int) _StateIndex;
            if (_StateMax == _StateIndex)
            {
                progressBar1.Visible = false;
            }
            else
            {
                if (progressBar1.Visible == false)
                {
                    progressBar1.Visible = true;
                }
            }
            progressBar1.Refresh();
        }


        /// <summary>
        /// Copies the edited mapping name back to _configItem on close, writing only when the text
        /// differs.
        /// </summary>
        private void Configuration_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_configItem.Name != textBoxMappingName.Text)
            {
                _configItem.Name = textBoxMappingName.Text;
            }
        }

        private void buttonRefreshColumns_Click(object sender, EventArgs e)
        {
            RefreshColumns();
        }

        /// <summary>
        /// Clones the first selected source table. If an object with that name already exists in
        /// the target, it reports this and stops.
        /// </summary>
        private void buttonCloneTable_Click(object sender, EventArgs e)
        {
            if (listViewSourceTable.SelectedItems.Count > 0)
            {
                ColoredListItem lItem = (ColoredListItem) listViewSourceTable.SelectedItems[0];
                String tableName = lItem.Value;
                if (TargetConnectionTools.ObjectExists(tableName))
                {
                    Application.MessageBox(string.Format(Properties.Resources.TableCanNotBeCloned, tableName));
                    return;
                }

                CloneTable(tableName);
            }
        }

        /// <summary>
        /// When the source holds TB_DICTIONARY and TB_GN_DIALOG, it opens a data-model connection
        /// on the source once and copies either a feature class (topic, parent and attributes) or a
        /// domain definition into the target model. Otherwise it creates a bare table with only an
        /// FID or ID column. Any table not cloned as a feature class then goes through
        /// CloneNoneFeatureClassTable. After that, relations in which this table is the child and
        /// the parent is a source domain are recreated. Finally the schema cache is cleared, the
        /// lists are refreshed and the collected messages are shown together.
        /// </summary>
        private void CloneTable(string tableName)
        {
            string error;
            StringBuilder errMsg = new StringBuilder();
            // Upper-cased before it is looked up in the feature class and domain collections and
            // compared with r.ChildTableName; the click handler ran ObjectExists with the name as
            // listed.
            tableName = tableName.ToUpper();
            TBConnection targetdb = Document.Connection;
            bool isFeatureClass = false;
            if (SourceConnectionTools.ObjectExists("TB_DICTIONARY") && SourceConnectionTools.ObjectExists("TB_GN_DIALOG"))
            {
                // The anonymous delegate below captures this local and writes an open failure into
                // it.
                error = null;
                var connection = SourceConnectionTools.Connection;
                // The source data-model connection is created only once per form and reused by
                // later clones. It is opened inside a modal StatusForm that shows progress. Only
                // OpenTBConnectionFailedException is turned into the error text.
                if (_SourceTBConnection == null)
                {
                    _SourceTBConnection = new TBConnection(connection.Identifier, Application.Connection);
                    StatusForm<object> f = new StatusForm<object>(
                        delegate(IStatusDisplay status, object[] parameters)
                        {
                            try
                            {
                                _SourceTBConnection.Open(status, null);
                            }
                            catch (OpenTBConnectionFailedException ex)
                            {
                                error = ex.Message;
                            }
                        });
                    f.ShowDialog(this);
                }
                if (!String.IsNullOrEmpty(error))
                {
                    Application.MessageBox(error);
                }
                // Stops the clone whenever the source connection is not open, whether or not an
                // error text was captured.
                if (!_SourceTBConnection.IsOpen)
                {
                    Application.MessageBox(Properties.Resources.CanNotOpenSourceConnection);
                    return;
                }
                if (_SourceTBConnection.FeatureClasses.Contains(tableName))
                {
                    FeatureClass fci = (FeatureClass) _SourceTBConnection.FeatureClasses[tableName];
                    FeatureClass fc = null;
                    // A name ending in "_TBL" is handled as a child feature class. The target must
                    // already hold a class named like the source parent, and its ID becomes the
                    // new class's parent; for example, cloning X_TBL whose source parent is X
                    // requires X in the target.
                    if (tableName.EndsWith("_TBL", StringComparison.Ordinal))
                    {
                        fc = Document.Connection.FeatureClasses[fci.ParentFeatureClass.Name];
                        if (fc == null)
                        {
                            Application.MessageBox(Properties.Resources.ParentMissing);
                            return;
                        }
                    }
                    // The topic is looked up in the target by the source topic's name and created
                    // when missing.
                    Topic t = Document.Connection.Topics[fci.ParentTopic.Name];
                    if (t == null)
                    {
                        t = Document.Connection.Topics.Add(fci.ParentTopic.Name);
                    }

                    FeatureClass y;
                    if (fc == null)
                    {
                        y = new FeatureClass(targetdb, tableName, fci.Type, t);
                    }
                    else
                    {
                        y = new FeatureClass(targetdb, tableName, fci.Type, t, fc.ID);
                    }
                    y.Caption = fci.Caption;
                    Document.Connection.FeatureClasses.Add(y);
                    // Attributes are added after the class is registered, and names the new class
                    // already has are skipped.
                    foreach (Autodesk.Map.IM.Data.Attribute attribut in fci.Attributes)
                    {
                        if (!y.Attributes.Contains(attribut.Name))
                        {
                            // A length of 0 falls back to precision; for example, length 0 and
                            // precision 10 pass 10 as the length.
                            int length = attribut.Length;
                            if (length == 0)
                            {
                                length = attribut.Precision;
                            }

                            y.Attributes.Add(
                            attribut.Name,
                            attribut.Caption,
                            attribut.Description,
                            attribut.Unit.UnitType,
                            attribut.Type,
                            length,
                            attribut.Scale,
                            attribut.Nullable,
                            attribut.Default);
                        }
                    }

                    // Set only here, so the generic column copy below is skipped for feature
                    // classes.
                    isFeatureClass = true;
                }
                else if (_SourceTBConnection.Domains.Contains(tableName))
                {
                    // For a domain, a "_TBD" suffix is removed (the check ignores case) from the
                    // name, so ROADTYPE_TBD becomes ROADTYPE. The caption is made unique among the
                    // target domains, ignoring case. If "Road type" is taken, it tries "Road
                    // type_1", then "Road type_2", and so on, always appending to the original
                    // caption.
                    Domain d = (Domain) _SourceTBConnection.Domains[tableName];
                    string newName = d.Name;
                    if (newName.ToUpper().EndsWith("_TBD", StringComparison.Ordinal))
                    {
                        newName = newName.Substring(0, newName.Length - 4); //remove _TBD
                    }

                    string newCaption = d.Caption;
                    //find unique caption
                    int n = 0;
                    while (true)
                    {
                        bool found = false;
                        foreach (Domain dd in targetdb.Domains)
                        {
                            if (dd.Caption.ToUpper() == newCaption.ToUpper())
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            break;
                        }
                        n++;
                        newCaption = d.Caption + "_" + n;
                    }
                    // Only the domain definition is added here; isFeatureClass stays false, so its
                    // columns come from CloneNoneFeatureClassTable.
                    targetdb.Domains.Add(newName, newCaption);
                }
            }
            else
            {
                // try to create the table according to the source table
                // but only use the ID or FID column
                if (SourceConnectionTools.ObjectExists(tableName, "FID"))
                {
                    // Without the data-model tables, the target gets a one-column integer table
                    // keyed by FID if the source table has FID, otherwise by ID.
                    TargetConnectionTools.DataStructure.CreateTable(tableName, "FID", DataType.Integer, 10, 0, false, "");
                }
                else
                {
                    TargetConnectionTools.DataStructure.CreateTable(tableName, "ID", DataType.Integer, 10, 0, false, "");
                }
            }

            // Reached for domains, plain tables, and data-model tables that are neither feature
            // classes nor domains.
            if (!isFeatureClass)
            {
                CloneNoneFeatureClassTable(tableName, errMsg);
            }

            // For each relation whose child is this table and whose parent is a source domain, a
            // parent domain missing from the target is created with the source caption, its rows
            // are copied and a note is added to the messages. The relation is then added to the
            // target.
            if (_SourceTBConnection != null && SourceConnectionTools.ObjectExists("TB_RELATIONS") && SourceConnectionTools.ObjectExists("TB_DOMAIN"))
            {
                foreach (Autodesk.Map.IM.Data.Relation r in _SourceTBConnection.Relations)
                {
                    if (r.ChildTableName == tableName)
                    {
                        string pt = r.ParentTableName;
                        if (_SourceTBConnection.Domains.Contains(pt))
                        {
                            if (!targetdb.Domains.Contains(pt))
                            {
                                Domain d = (Domain) _SourceTBConnection.Domains[pt];
                                targetdb.Domains.Add(pt, d.Caption);
                                CopyDomainData(pt, errMsg);
                                errMsg.Append(string.Format(Properties.Resources.DomainTableCreated, pt));
                            }
                            // Added whether the parent domain was just created or already existed
                            // in the target.
                            targetdb.Relations.Add(r.ChildTableName, r.ChildColumnName, r.ParentTableName, r.RelationType);
                        }
                    }
                }
            }

            // Clears the cached schema so the refreshes below see the new table and columns.
            TargetConnectionTools.Connection.ClearCachedSchemaInfo();
            RefreshTables();
            RefreshDomainTables();
            if (errMsg.Length > 0)
            {
                Application.MessageBox(errMsg.ToString(), Properties.Resources.Information, true);
            }
        }

        /// <summary>
        /// Asks the user first. On yes, it defines a target table of the same name from the source
        /// columns, leaving out ROWID and any column the target table already has, such as the key
        /// column CloneTable created. The key is the source primary key unless that is missing or
        /// ROWID; it then falls back to ID and then to FID. With none of these, a message is added
        /// and nothing is created. Errors for single columns and from Create are appended to msg
        /// rather than thrown.
        /// </summary>
        private void CloneNoneFeatureClassTable(string tableName, StringBuilder msg)
        {
            DBTable t = new DBTable(SourceConnection, tableName);
            if (t != null)
            {
                if (MessageBox.Show(Properties.Resources.WantToCreateTableView, Properties.Resources.Information, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Autodesk.Map.IM.Data.Attribute pKey = t.Attributes.PrimaryKey;
                    if (pKey == null || pKey.Name == "ROWID")
                    {
                        pKey = t.Attributes["ID"];
                        if (pKey == null)
                        {
                            pKey = t.Attributes["FID"];
                        }
                    }
                    if (pKey == null)
                    {
                        msg.AppendLine(Properties.Resources.TablesWithoutPrimaryKeyCanNotBeCopied);
                        return;
                    }
                    DBTable tt = new DBTable(TargetConnection, tableName);
                    foreach (Autodesk.Map.IM.Data.Attribute attr in t.Attributes)
                    {
                        if (attr.Name != "ROWID" && !tt.Attributes.Contains(attr.Name))
                        {
                            try
                            {
                                Autodesk.Map.IM.Data.Attribute c = new Autodesk.Map.IM.Data.Attribute(tt, attr.Name, attr.Type);
                                c.Nullable = attr.Nullable;
                                c.Default = attr.Default;
                                c.Precision = attr.Precision;
                                c.Scale = attr.Scale;
                                c.Length = attr.Length;

                                // The second argument is true only for the key column chosen
                                // above.
                                tt.Attributes.AddSimple(c, (attr.Name == pKey.Name));
                            }
                            catch (System.Exception e)
                            {
                                msg.AppendLine(e.Message);
                            }
                        }
                    }
                    // Create runs even when some columns failed to be added; its own error is
                    // appended as well.
                    try
                    {
                        tt.Create();
                    }
                    catch (System.Exception ex)
                    {
                        msg.AppendLine(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the rows of a domain table from source to target. rT is opened with "where (1=0)"
        /// only to learn which columns the target table has. When both database types are "Oracle",
        /// a single INSERT ... SELECT runs on the source into the target user's table. Otherwise
        /// rows are copied one by one through a RecordWriter. Only columns present on both sides
        /// are copied.
        /// </summary>
        private void CopyDomainData(string tableName, StringBuilder errMsg)
        {
            string colString = "";
            RecordReader rS = new RecordReader(SourceConnectionTools.Connection);
            RecordReader rT = new RecordReader(TargetConnectionTools.Connection);
            rT.Open("select * from " + tableName + " where (1=0)");
            
            var sourceConnection = SourceConnection;
            var targetConnection = TargetConnection;

            if ((sourceConnection.Identifier.DatabaseType == "Oracle") && (targetConnection.Identifier.DatabaseType == "Oracle"))
            {
                string sUserName = ((ConnectionIdentifier.Oracle) sourceConnection.Identifier).UserName;
                string TUserName = ((ConnectionIdentifier.Oracle) targetConnection.Identifier).UserName;
                rS.Open("select * from " + tableName + " where (1=0)");
                //grant access on tabelle
                TargetConnectionTools.Execute("grant select,insert,update,delete ON " + tableName + " TO " + sUserName);
                //mapping columns
                for (int i = 0; i < rS.FieldCount; i++)
                {
                    string columnName = rS.GetName(i);
                    if (rT.Contains(columnName))
                    {
                        // Builds ",A,B" and then strips the leading comma. Example: source ID,
                        // VALUE, EXTRA and target ID, VALUE give "INSERT into T.DOM(ID,VALUE)
                        // select ID,VALUE from DOM". With no shared column, nothing is inserted.
                        colString = colString + "," + columnName;
                    }
                }
                if (colString.Length > 0)
                {
                    colString = colString.Substring(1);
                    string newSql = "INSERT into " + TUserName + "." + tableName + "(" + colString + ") select " + colString + " from " + tableName;
                    SourceConnectionTools.Execute(newSql);
                }
                rS.Close();
            }
            else
            {
                RecordWriter wT = new RecordWriter(TargetConnection, tableName);
                rS.Open("select * from " + tableName);
                while (rS.Read())
                {
                    // Cleared for each row so values from the previous row do not carry over.
                    wT.Clear();
                    for (int i = 0; i < rS.FieldCount; i++)
                    {
                        string columnName = rS.GetName(i);
                        if (rT.Contains(columnName))
                        {
                            // Values are written as strings together with the source column's data
                            // type.
                            wT.Write(columnName, rS.StrValue(columnName),rS.DataType(columnName));
                        }
                    }
                    try
                    {
                        wT.Insert();
                    }
                    catch (System.Exception ex)
                    {
                        // A failed row is reported with "ID=" and its ID when the source has an ID
                        // column, followed by the exception text; the copy continues with the next
                        // row.
                        if (rS.Contains("ID"))
                        {
                            errMsg.Append("ID=" + rS.LngValue("ID"));
                        }
                        errMsg.AppendLine(ex.Message);
                    }
                }
                rS.Close();
            }
            rT.Close();
        }


        private void buttonViewPreSql_Click(object sender, EventArgs e)
        {
            ViewPreSqls();
        }


        private void postSQLsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewPostSqls();
        }

        private void buttonViewPostSQL_Click(object sender, EventArgs e)
        {
            ViewPostSqls();
        }

        private void buttonViewPlaceholder_Click(object sender, EventArgs e)
        {
            ViewPlaceholders();
        }


        private void preSQLsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewPreSqls();
        }

        /// <summary>
        /// The dialog edits TB_MIG_PRE_SQL rows for this configuration, and the status labels are
        /// refreshed however it closes.
        /// </summary>
        private void ViewPreSqls()
        {
            var form = new PrePostSqlForm(Document.ApplicationObject);
            form.Init("TB_MIG_PRE_SQL", Document.Connection, _ConfigId);
            form.ShowDialog();
            RefreshStatus();
        }

        /// <summary>
        /// Uses the same form as ViewPreSqls, retitled and pointed at TB_MIG_POST_SQL.
        /// </summary>
        private void ViewPostSqls()
        {
            var form = new PrePostSqlForm(Document.ApplicationObject);
            form.Text = Properties.Resources.PostSQL;
            form.labelInfo.Text = Properties.Resources.RunaPostSQL;
            form.Init("TB_MIG_POST_SQL", Document.Connection, _ConfigId);
            form.ShowDialog();
            RefreshStatus();
        }

        private void parametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewPlaceholders();
        }
        /// <summary>
        /// Loads this configuration's parameters, ordered by name, into the grid. On OK it deletes
        /// all of them and writes back each row whose name is not blank, so rows removed in the
        /// grid disappear. Names are trimmed, upper-cased and wrapped in braces: " date " becomes
        /// "{DATE}" and "{x" becomes "{X}". Status is refreshed only on OK.
        /// </summary>
        private void ViewPlaceholders()
        {
            ParameterForm form = new ParameterForm(Application);
            RecordReader reader = new RecordReader(Document.Connection);
            reader.Open("select * from TB_MIG_PARAMETER where config_id=" + _ConfigId + " order by name");
            while (reader.Read())
            {
                form.DataGridView.Rows.Add(new object[] { reader.StrValue("NAME"), reader.StrValue("VALUE") });
            }
            reader.Close();

            if (form.ShowDialog() == DialogResult.OK)
            {
                TargetConnectionTools.Execute("delete from TB_MIG_PARAMETER where config_id=" + _ConfigId);
                RecordWriter writer = new RecordWriter(Document.Connection, "TB_MIG_PARAMETER");
                foreach (DataGridViewRow item in form.DataGridView.Rows)
                {
                    if (!item.IsNewRow)
                    {
                        // Empty cells become empty strings, so a row with a name but no value is
                        // saved with an empty value.
                        string name = "", val = "";

                        if (item.Cells[0].Value != null)
                        {
                            name = item.Cells[0].Value.ToString();
                        }
                        if (item.Cells[1].Value != null)
                        {
                            val = item.Cells[1].Value.ToString();
                        }

                        name = name.ToUpper().Trim();

                        if (name.Length > 0)
                        {
                            if (!name.StartsWith("{", StringComparison.Ordinal))
                            {
                                name = "{" + name;
                            }
                            if (!name.EndsWith("}", StringComparison.Ordinal))
                            {
                                name = name + "}";
                            }

                            writer.Clear();
                            writer.WriteNext("ID");
                            writer.WriteKey("Name", name);
                            writer.Write("Value", val);
                            writer.Write("config_id", _ConfigId);
                            writer.UpdateOrInsert();
                        }
                    }
                }
                RefreshStatus();
            }
        }


        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {}


        /// <summary>
        /// Toggles the menu, opening it just below the button's bottom-left corner.
        /// </summary>
        private void buttonAdvancedSettings_Click(object sender, EventArgs e)
        {
            if (!contextMenuStripAdvancedSettings.Visible)
            {
                contextMenuStripAdvancedSettings.Show(buttonAdvancedSettings, new System.Drawing.Point(0, buttonAdvancedSettings.Height));
            }
            else
            {
                contextMenuStripAdvancedSettings.Hide();
            }
        }


        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Properties.Resources.help_ConfigForm);
        }


        /// <summary>
        /// Writes the configuration in _configItem, read through Document.Connection, to the chosen
        /// file with XMLExport, then reports the file name.
        /// </summary>
        private void buttonExportXML_Click(object sender, EventArgs e)
        {
            SaveFileDialog OpenDialog = new SaveFileDialog();
            OpenDialog.Filter = (@"*.xml|*.xml|*.*|*.*");
            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
                XMLExport export = new XMLExport();
                export.Run(Document.Connection, OpenDialog.FileName, _configItem);
                Application.MsgBox(string.Format(Properties.Resources.DataSavedToFile, OpenDialog.FileName));
            }
        }


        /// <summary>
        /// Accepts only files whose XML type is "TB2TB". After confirmation it records the file
        /// name without its directory as CreatedFrom and runs XMLImport with a log in the temp
        /// directory. If the import reports failure, it shows the log. Then it refreshes every
        /// view.
        /// </summary>
        private void buttonImportXML_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenDialog = new OpenFileDialog();
            OpenDialog.Filter = (@"*.xml|*.xml|*.*|*.*");
            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
                string type = Forms.Tools.GetXMLFileType(OpenDialog.FileName);
                if (type != "TB2TB")
                {
                    TaskDialog.Show(
                        string.Format(Properties.Resources.InvalidXmlFile, OpenDialog.FileName), 
                        Properties.Resources.MsgboxImportXMLTitle,
                        TaskDialogButtons.Cancel,
                        TaskDialogIcons.Information);
                    return;
                }
                
                TaskDialogResult dResult = TaskDialog.Show(
                    Properties.Resources.MsgboxImportXMLText,
                    Properties.Resources.MsgboxImportXMLTitle,
                    TaskDialogButtons.YesNo,
                    TaskDialogIcons.Information);
                
                if (dResult == TaskDialogResult.Yes)
                {
                    string logFile = Application.TempDirectory + "OracleDataImport.log";

                    string seq_File = OpenDialog.FileName;
                    // Example: "C:\cfg\map.xml" has its last backslash at 6, so i is 7 and
                    // "map.xml" is kept; a name with no backslash gives -1 + 1 = 0 and stays
                    // whole.
                    int i = seq_File.LastIndexOf("\\", StringComparison.Ordinal) + 1;
                    if (i < 0)
                    {
                        i = 0;
                    }
                    seq_File = seq_File.Substring(i);
                    labelCreatedFrom.Text = seq_File;
                    _configItem.CreatedFrom = seq_File;

                    XMLImport import = new XMLImport();
                    if (!import.Run(SourceConnection, Document.Connection, OpenDialog.FileName, logFile, _configItem))
                    {
                        Application.MsgBox(string.Format(Properties.Resources.InvalidEntries, logFile));
                        Application.Desktop.ShowDocument(logFile);
                    }
                    RefreshAll();

                    Application.MsgBox(string.Format(Properties.Resources.FileLoaded, OpenDialog.FileName));
                }
            }
        }


        /// <summary>
        /// A single listLinkedTables control is shared by the tables and attributes tabs, and
        /// listLinkedDomainTables by the domain and domain-value tabs. Adding a control to another
        /// panel's Controls moves it there. The completion column is hidden (width 0) on the first
        /// tab of each pair and shown on the second. The overview tab refreshes the status labels,
        /// and RefreshSize runs for every tab.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlMain.SelectedTab == tabPageTables)
            {
                ColumnCompleted.Width = 0;
                panelHostLinkedTables1.Controls.Add(listLinkedTables);
            }
            else
                if (tabControlMain.SelectedTab == tabPageAttributes)
                {
                    ColumnCompleted.Width = 65;
                    panelHostLinkedTables2.Controls.Add(listLinkedTables);
                }
                else
                    if (tabControlMain.SelectedTab == tabPageDomains)
                    {
                        panelHostLinkedDomains1.Controls.Add(listLinkedDomainTables);
                        ColumnTableCompleted.Width = 0;
                    }
                    else
                        if (tabControlMain.SelectedTab == tabPageDomainValues)
                        {
                            panelHostLinkedDomains2.Controls.Add(listLinkedDomainTables);
                            ColumnTableCompleted.Width = 62;
                        }
                        else
                            if (tabControlMain.SelectedTab == tabPagOverview)
                            {
                                RefreshStatus();
                            }
            RefreshSize();
        }

        private void buttonViewFeatureClasses_Click(object sender, EventArgs e)
        {
            tabControlMain.SelectedTab = tabPageTables;
        }

        private void buttonViewDomains_Click(object sender, EventArgs e)
        {
            tabControlMain.SelectedTab = tabPageDomains;
        }

        private void buttonViewDomainValues_Click(object sender, EventArgs e)
        {
            tabControlMain.SelectedTab = tabPageDomainValues;
        }

        private void buttonViewAttributes_Click(object sender, EventArgs e)
        {
            tabControlMain.SelectedTab = tabPageAttributes;
        }

        /// <summary>
        /// Each label starts as not created and switches to created when at least one row exists
        /// for this configuration. The domain-value label reads linked only when domain mappings
        /// exist and none has COMPLETE_DEFINED=0. For example, three rows all at 1 read linked,
        /// while no rows or any row at 0 read not linked.
        /// </summary>
        private void RefreshStatus()
        {
            labelStatusPreSql.Text = Properties.Resources.StatusNotCreated;
            labelStatusPostSql.Text = Properties.Resources.StatusNotCreated;
            labelStatusPlaceholder.Text = Properties.Resources.StatusNotCreated;

            string sql = "select count(*) from TB_MIG_PRE_SQL where config_id=" + _ConfigId.ToString();
            if (Document.ConnectionTools.LngValue(sql) > 0)
            {
                labelStatusPreSql.Text = Properties.Resources.StatusCreated;
            }

            sql = "select count(*) from TB_MIG_POST_SQL where config_id=" + _ConfigId.ToString();
            if (Document.ConnectionTools.LngValue(sql) > 0)
            {
                labelStatusPostSql.Text = Properties.Resources.StatusCreated;
            }

            sql = "select count(*) from TB_MIG_PARAMETER where config_id=" + _ConfigId.ToString();
            if (Document.ConnectionTools.LngValue(sql) > 0)
            {
                labelStatusPlaceholder.Text = Properties.Resources.StatusCreated;
            }


            //domain
            sql = "select count(*) from TB_MIG_MAPPING_DOMAIN where COMPLETE_DEFINED=0 and CONFIG_ID=" + _ConfigId.ToString();
            if (Document.ConnectionTools.LngValue(sql) == 0)
            {
                sql = "select count(*) from TB_MIG_MAPPING_DOMAIN where CONFIG_ID=" + _ConfigId.ToString();
                if (Document.ConnectionTools.LngValue(sql) == 0)
                {
                    labelStatusDomainValues.Text = Properties.Resources.StatusNotLinked;
                }
                else
                {
                    labelStatusDomainValues.Text = Properties.Resources.StatusLinked;
                }
            }
            else
            {
                labelStatusDomainValues.Text = Properties.Resources.StatusNotLinked;
            }
        }

        /// <summary>
        /// Shows the shared domain settings form without blocking, so this handler returns at once.
        /// </summary>
        private void buttonDomainSettings_Click(object sender, EventArgs e)
        {
            _DomainSettingsForm.Show();
        }
    }
}
