/*
 * Builds and removes table-to-table and column-to-column links for a migration configuration,
 * storing them as rows in TB_MIG_MAPPING_TABLE and TB_MIG_MAPPING_COLUMN on the target connection
 * and scoped by _ConfigId. A column link starts from the three list views: the selected linked
 * table and the selected source and target columns. LinkColumns checks for duplicates, checks
 * whether the data types can be overlaid, and derives FID-relation post SQL and domain mappings
 * from TB_RELATIONS. It then inserts the row, and RefreshColumns redraws every list from the
 * stored rows. RefreshColumns also writes each table's COMPLETE_DEFINED flag back, so the database
 * and the icons stay in step after every change. SQL is assembled by string concatenation, with
 * text values passed through EscapeSqlLiteral.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.OracleDataImport.Config;
using Autodesk.Map.IM.OracleDataImport.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.OracleDataImport
{
    partial class Configuration : DocumentForm
    {

        #region " Tables "

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, for example
        /// A'B becomes A''B. A null input yields null, which concatenates as an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Finds every mapping row of this configuration whose source and target table names match
        /// exactly and hands each ID to the integer overload. It returns true if at least one row
        /// matched, false if none did.
        /// </summary>
        private bool UnLinkTables(string sourceTable, string targetTable)
        {
            bool retVal = false;
            // The comparison is case-sensitive here, unlike the upper() comparisons used elsewhere
            // in this file.
            string sSql = "select id from TB_MIG_MAPPING_TABLE where CONFIG_ID=" + _ConfigId.ToString() + " and SOURCE_TABLE_NAME='" + EscapeSqlLiteral(sourceTable) + "' and TARGET_TABLE_NAME='" + EscapeSqlLiteral(targetTable) + "'";
            RecordReader reader = new RecordReader(TargetConnectionTools.Connection);
            reader.Open(sSql);
            while (reader.Read())
            {
                retVal = true;
                // Runs once per matching ID while the reader is still open, so several identical
                // table links are all removed.
                UnLinkTables(reader.IntValue("ID"));
            }
            reader.Close();
            return retVal;
        }
        /// <summary>
        /// Inserts a new table link for the current configuration and returns true. When
        /// checkIfExisting is set and the count query finds an existing link, it returns false and
        /// writes nothing.
        /// </summary>
        private bool LinkTables(string sourceTable, string targetTable, bool checkIfExisting, bool useTopobaseApi)
        {
            bool doit = true;
            if (checkIfExisting)
            {
                string sSql = "select count(*) from TB_MIG_MAPPING_TABLE where config_id=" + _ConfigId.ToString() + " and upper(SOURCE_TABLE_NAME)='" + EscapeSqlLiteral(sourceTable) + "' and upper(TARGET_TABLE_NAME)='" + EscapeSqlLiteral(targetTable) + "'";
                // The link is written only when no existing row is counted; with checkIfExisting
                // false the insert happens unconditionally.
                doit = (TargetConnectionTools.LngValue(sSql) == 0);
            }
            if (doit)
            {
                RecordWriter writer = new RecordWriter(TargetConnectionTools.Connection, "TB_MIG_MAPPING_TABLE");
                // ID and SEQ are filled by the writer's WriteNext rather than by explicit values
                // from this code.
                writer.WriteNext("ID");
                writer.WriteNext("SEQ");
                writer.Write("SOURCE_TABLE_NAME", sourceTable);
                writer.Write("TARGET_TABLE_NAME", targetTable);
                writer.Write("FILTER", "");
                writer.Write("CONFIG_ID", _ConfigId);

                // The literal string "NULL" is used as a placeholder table name. A link with a
                // placeholder on either side is stored but marked inactive.
                if (sourceTable == "NULL" | targetTable == "NULL")
                {
                    writer.Write("ACTIVE", false);
                }
                else
                {
                    writer.Write("ACTIVE", true);
                }
                // USE_API is written only when requested; otherwise this insert leaves the column
                // to whatever the table provides.
                if (useTopobaseApi == true)
                {
                    writer.Write("USE_API", true);
                }
                writer.Write("USE_LOADER", false);
                writer.Insert();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Button handler for manual linking: interactive, so messages and confirmations are shown,
        /// and domain values are not auto-linked.
        /// </summary>
        private void buttonLinkColumns_Click(object sender, System.EventArgs e)
        {
            LinkColumns(true, false);
        }



        /// <summary>
        /// Returns the LinkedTablesItem kept in the Tag of the first selected linked-table row.
        /// Indexing SelectedItems[0] throws when nothing is selected, so callers check
        /// SelectedItems.Count first.
        /// </summary>
        LinkedTablesItem SelectedLinkedTableItem
        {
            get
            {
                return (LinkedTablesItem)listLinkedTables.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Deletes the column link between the selected source and target columns of the selected
        /// table link, then reloads the lists. Nothing happens unless all three lists have a
        /// selection.
        /// </summary>
        private void buttonUnlinkFeatureAttributesTop_Click(object sender, System.EventArgs e)
        {
            if (listViewSourceColumn.SelectedItems.Count > 0
                        & listViewTargetColumn.SelectedItems.Count > 0
                        & listLinkedTables.SelectedItems.Count > 0)
            {

                LinkedTablesItem linkedTablesItem = SelectedLinkedTableItem;
                string sId = linkedTablesItem.Id.ToString();
                ColoredColumnListItem colToDelete = (ColoredColumnListItem)listViewSourceColumn.SelectedItems[0];
                ColoredColumnListItem targetColum = (ColoredColumnListItem)listViewTargetColumn.SelectedItems[0];

                // The match uses table ID, configuration, target column name and source value
                // together, so other links sharing one of the columns are kept.
                string sSql = "delete from TB_MIG_MAPPING_COLUMN where config_id=" + _ConfigId.ToString() + " and TABLE_ID=" + sId + " and upper(TARGET_COLUMN_NAME)='" + EscapeSqlLiteral(targetColum.ColumnName) + "' and upper(SOURCE_COLUMN_VALUE)='" + EscapeSqlLiteral(colToDelete.ColumnName) + "'";
                TargetConnectionTools.Execute(sSql);
                RefreshColumns();
            }
        }
        /// <summary>
        /// Creates one TB_MIG_MAPPING_COLUMN row from the selected source column to the selected
        /// target column of the selected table link. When interactive is false, no messages or
        /// confirmation dialogs appear, warnings are not overridden by the user, and RefreshColumns
        /// is not called. When linkDomainValues is set and a new domain mapping gets created,
        /// domain values are auto-linked as well.
        /// </summary>
        private void LinkColumns(bool interactive, bool linkDomainValues)
        {
            if (listViewSourceColumn.SelectedItems.Count > 0
                        && listViewTargetColumn.SelectedItems.Count > 0
                        && listLinkedTables.SelectedItems.Count > 0)
            {
                LinkedTablesItem linkedTablesItem = SelectedLinkedTableItem;
                string sId = linkedTablesItem.Id.ToString();
                string sSourceTableName = linkedTablesItem.SourceTableName;
                string sTargetTableName = linkedTablesItem.TargetTableName;

                ColoredColumnListItem sourceCol = (ColoredColumnListItem)listViewSourceColumn.SelectedItems[0];
                ColoredColumnListItem targetColum = (ColoredColumnListItem)listViewTargetColumn.SelectedItems[0];

                // First guard: a target column may be fed by only one link per table, except the
                // "NULL" placeholder, which may appear any number of times.
                string sSql = "select count(*) from TB_MIG_MAPPING_COLUMN where config_id=" + _ConfigId.ToString() + " and upper(TARGET_COLUMN_NAME)='" + EscapeSqlLiteral(targetColum.ColumnName) + "' and TABLE_ID=" + sId;
                if ((TargetConnectionTools.LngValue(sSql) > 0) && targetColum.ColumnName != "NULL")
                {
                    if (interactive)
                    {
                        Application.MessageBox(string.Format(Resources.EntryForTargetColumAlreadyExists, targetColum.ColumnName));
                    }
                }
                else
                {
                    // Second guard: the exact source/target pair must not already exist for this
                    // table link.
                    sSql = "select count(*) from TB_MIG_MAPPING_COLUMN where config_id=" + _ConfigId.ToString() + " and upper(SOURCE_COLUMN_VALUE)='" + EscapeSqlLiteral(sourceCol.ColumnName) + "' and upper(TARGET_COLUMN_NAME)='" + EscapeSqlLiteral(targetColum.ColumnName) + "' and TABLE_ID=" + sId;

                    if (TargetConnectionTools.LngValue(sSql) == 0)
                    {
                        // sColumnValue starts as the plain source column name. The legality check
                        // may replace it with an SQL expression, such as a null decode or a number
                        // conversion, which is then stored as SOURCE_COLUMN_VALUE.
                        string sColumnValue = sourceCol.ColumnName;
                        // Warning levels: 0 means the link is fine, 1 means it may cause type
                        // problems, 2 means the link is refused and nothing is inserted.
                        int iWarningLevel = 0;
                        #region "check if orientation columns are nummeric with precision"

                        // For ORIENTATION mapped to ORIENTATION, when the source column is
                        // NUMBER(20,8) the target column may be altered to that precision and
                        // scale first. Any failure while altering is swallowed, and the link
                        // proceeds with the old type.
                        if (targetColum.ColumnName == "ORIENTATION" & sourceCol.ColumnName == "ORIENTATION")
                        {
                            if (!(targetColum.TypePrecision == 20) & !(targetColum.TypeScale == 8)
                                            && (sourceCol.TypePrecision == 20 & sourceCol.TypeScale == 8))
                            {
                                try
                                {
                                    TargetConnectionTools.DataStructure.ModifyColumn(sTargetTableName, "ORIENTATION", DataType.Number, 20, 8, true, "");
                                    TargetConnectionTools.Execute(sSql);
                                    // Updating the cached list item keeps the later type
                                    // comparison in step with the altered column.
                                    targetColum.TypePrecision = 20;
                                    targetColum.TypeScale = 8;
                                }
                                catch
                                {
                                }
                            }
                        }
                        #endregion







                        #region "overlaying datatypes"
                        string SourceParentTableName = "";
                        string SourceParentTableColumn = "";
                        string DestinationParentTableName = "";
                        string DestinationParentTableColumn = "";
                        // Looks up the parent relation of each side in its own database's
                        // TB_RELATIONS; empty strings mean no relation was found.
                        GetParentRelation(SourceConnectionTools.Connection, sSourceTableName, sourceCol.ColumnName, out SourceParentTableName, out SourceParentTableColumn);
                        GetParentRelation(TargetConnectionTools.Connection, sTargetTableName, targetColum.ColumnName, out DestinationParentTableName, out DestinationParentTableColumn);
                        // When both columns are foreign keys to a parent table, type checking is
                        // skipped and the link keeps level 0 with the plain source name. Otherwise
                        // CheckIfColumLinkIsLegal may raise the level or rewrite sColumnValue.
                        if (!(SourceParentTableName != "" & DestinationParentTableName != ""))
                        {
                            CheckIfColumLinkIsLegal(sourceCol, targetColum, ref iWarningLevel, ref sColumnValue, interactive);
                        }

                        //Abort 
                        if (iWarningLevel != 2)
                        {
                            #endregion

                            // sPostSql collects SQL meant to run after the data load, used here to
                            // remap foreign keys that pointed at FID values.
                            string sPostSql = "";
                            #region "FID Relations"
                            string sTempColumnName = "";
                            // Number of TB_RELATIONS rows in which this target column references
                            // the FID of some parent table; it stays 0 when TB_RELATIONS does not
                            // exist.
                            long multiRelations = 0;
                            string sResultPostSql = "";
                            // Ends up as the TB_MIG_MAPPING_DOMAIN ID stored in DOMAIN_MAPPING_ID,
                            // or 0 when no domain mapping applies.
                            long multiRelationsToParentTable = 0;
                            if (_TbRelationExists)
                            {
                                sSql = "select count(*) from TB_RELATIONS where UPPER(CHILD_TABLE_NAME)='" + EscapeSqlLiteral(sTargetTableName) +
                                       "' and UPPER(CHILD_COLUMN_NAME)='" + EscapeSqlLiteral(targetColum.ColumnName) + "' and UPPER(PARENT_COLUMN_NAME)='FID'";
                                multiRelations = TargetConnectionTools.LngValue(sSql);
                            }
                            if (multiRelations > 0)
                            {
                                // With exactly one FID parent, the update SQL is built against
                                // that parent table. With several, it is built against a union of
                                // all of them.
                                if (multiRelations == 1)
                                {
                                    #region "Just one relation to feature data source"
                                    sSql = "select * from TB_RELATIONS where UPPER(CHILD_TABLE_NAME)='" + EscapeSqlLiteral(sTargetTableName) +
                                                   "' and UPPER(CHILD_COLUMN_NAME)='" + EscapeSqlLiteral(targetColum.ColumnName) + "' and UPPER(PARENT_COLUMN_NAME)='FID'";
                                    RecordReader tmpReader = new RecordReader(TargetConnectionTools.Connection);
                                    tmpReader.Open(sSql);
                                    if (tmpReader.Read())
                                    {
                                        string sRelTableName = tmpReader.StrValue("PARENT_TABLE_NAME");
                                        // The temporary column is meant to hold the old FID
                                        // values. Its name is "T2T_" plus the column name, cut to
                                        // 30 characters; for example OWNER_FID gives T2T_OWNER_FID
                                        // (13 characters), while a 28-character column name would
                                        // give 32 characters and lose its last 2.
                                        sTempColumnName = "T2T_" + targetColum.ColumnName;
                                        if (sTempColumnName.Length > 30)
                                        {
                                            sTempColumnName = sTempColumnName.Substring(0, 30);
                                        }
                                        // The database-specific helper builds the UPDATE statement
                                        // that maps the stored old FIDs to the new ones through
                                        // the parent table.
                                        sPostSql = this._manager.TargetConnectionDbSpecific.GetRelationUpdateSql(sTargetTableName, targetColum.ColumnName, sRelTableName, sTempColumnName);
                                        string sMsg = string.Format(Resources.RelationFoundToTable, sRelTableName) + "\n\n"
                                                            + string.Format(Resources.AColumnWillBeCreatedToStoreOldFid, sTempColumnName) + "\n"
                                                            + string.Format(Resources.TheColumnWillBeCreated, targetColum.ColumnName) + "\n\n" + sPostSql;
                                        if (interactive)
                                        {
                                            if (MessageBox.Show(sMsg, Resources.FidRelation,
                                                           MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                            {
                                                // Cancelling clears both the post SQL and the
                                                // temporary column, so the link is still created,
                                                // just without FID remapping.
                                                sPostSql = "";
                                                sTempColumnName = "";
                                            }
                                        }
                                    }
                                    tmpReader.Close();
                                    #endregion
                                }
                                else
                                {
                                    #region "A relation feature table to more other tables (multirelations)"
                                    sTempColumnName = "T2T_" + targetColum.ColumnName;
                                    if (sTempColumnName.Length > 30)
                                    {
                                        sTempColumnName = sTempColumnName.Substring(0, 30);
                                    }
                                    sPostSql = "";
                                    sSql = "select * from TB_RELATIONS where UPPER(CHILD_TABLE_NAME)='" + EscapeSqlLiteral(sTargetTableName) +
                                                   "' and UPPER(CHILD_COLUMN_NAME)='" + EscapeSqlLiteral(targetColum.ColumnName) + "' and UPPER(PARENT_COLUMN_NAME)='FID'";
                                    RecordReader reader = new RecordReader(TargetConnectionTools.Connection);
                                    reader.Open(sSql);
                                    while (reader.Read())
                                    {
                                        string sRelTableName = reader.StrValue("PARENT_TABLE_NAME");
                                        // Each parent contributes "union select fid, t2t_fid from
                                        // <table>". For parents A and B this yields "union select
                                        // fid, t2t_fid from A \r\nunion select fid, t2t_fid from B
                                        // \r\n".
                                        sPostSql = sPostSql + "union select fid, t2t_fid from " + sRelTableName + " \r\n";
                                    }
                                    reader.Close();
                                    // Drops the leading "union " of the first piece. This relies
                                    // on the earlier count being above one, so the loop has
                                    // produced at least one piece.
                                    sPostSql = sPostSql.Substring("union ".Length);
                                    // The union is wrapped in parentheses so the helper can use it
                                    // where a single parent table name would go.
                                    sPostSql = this._manager.TargetConnectionDbSpecific.GetRelationUpdateSql(sTargetTableName, targetColum.ColumnName, "(" + sPostSql + ")", sTempColumnName);
                                    if (interactive)
                                    {
                                        string sMsg = Resources.MultirelationsFound + "\n\n"
                                                            + string.Format(Resources.AColumnWillBeCreatedToStoreOldFid, sTempColumnName) + "\n"
                                                            + string.Format(Resources.TheColumnWillBeCreated, targetColum.ColumnName) + "\n\n" + sPostSql;
                                        // The multi-relation message can contain long SQL, so it
                                        // goes through MessageBoxCourier with a cancel button
                                        // instead of a plain message box.
                                        MessageBoxCourier courier = new MessageBoxCourier();
                                        courier.Text = Resources.FidRelation;
                                        courier.ShowCancelButton = true;
                                        courier.Message = sMsg;

                                        if (courier.ShowDialog() == DialogResult.Cancel)
                                        {
                                            sPostSql = "";
                                            sTempColumnName = "";
                                        }

                                    }
                                    #endregion
                                }
                            }
                            #endregion
                            #region "Parent table relation"
                            string sParentTableName = "";
                            if (_TbRelationExists)
                            {
                                // A non-FID parent relation on the target column marks the column
                                // as a reference into a domain or lookup table.
                                sSql = "select PARENT_TABLE_NAME from TB_RELATIONS where UPPER(CHILD_TABLE_NAME)='" + EscapeSqlLiteral(sTargetTableName) +
                                               "' and UPPER(CHILD_COLUMN_NAME)='" + EscapeSqlLiteral(targetColum.ColumnName) + "' and UPPER(PARENT_COLUMN_NAME)!='FID'";
                                sParentTableName = TargetConnectionTools.StrValue(sSql);
                            }
                            if (sParentTableName != "")
                            {
                                //This column should be transfered to a domain table ->
                                sColumnValue = sourceCol.ColumnName;
                                string sSourceParentTableName = "";
                                // Unlike the target lookup, this query on the source connection
                                // runs without checking _TbRelationExists.
                                sSql = "select PARENT_TABLE_NAME from TB_RELATIONS where UPPER(CHILD_TABLE_NAME)='" + EscapeSqlLiteral(sSourceTableName) +
                                               "' and UPPER(CHILD_COLUMN_NAME)='" + EscapeSqlLiteral(sourceCol.ColumnName) + "'";
                                sSourceParentTableName = SourceConnectionTools.StrValue(sSql);
                                if (sSourceParentTableName != "")
                                {
                                    //This column was parent in source table too -> check if parent table names are same
                                    //no setting of MAPPING_TABLE then
                                    bool DomainColumn = false;
                                    // The two alignment reference columns, mapped to themselves
                                    // with the same parent table, are exempt from creating a
                                    // domain mapping.
                                    if (sParentTableName == sSourceParentTableName & sourceCol.ColumnName == targetColum.ColumnName)
                                    {
                                        if (sSourceParentTableName == "TB_VER_ALIGNMENT_TBD" & sourceCol.ColumnName == "VERTICAL_ALIGNMENT")
                                        {
                                            DomainColumn = true;
                                        }
                                        if (sSourceParentTableName == "TB_HOR_ALIGNMENT_TBD" & sourceCol.ColumnName == "HORIZONTAL_ALIGNMENT")
                                        {
                                            DomainColumn = true;
                                        }
                                    }

                                    if (!DomainColumn)
                                    {
                                        // Reuses an existing domain mapping between the two parent
                                        // tables if one exists for this configuration; its ID is
                                        // stored on the column link.
                                        sSql = "select id from TB_MIG_MAPPING_DOMAIN where CONFIG_ID=" + _ConfigId.ToString() + " AND TARGET_TABLE_NAME='" + EscapeSqlLiteral(sParentTableName) + "' AND SOURCE_TABLE_NAME='" + EscapeSqlLiteral(sSourceParentTableName) + "'";
                                        multiRelationsToParentTable = TargetConnectionTools.LngValue(sSql);
                                        if (multiRelationsToParentTable == 0)
                                        {
                                            sColumnValue = sourceCol.ColumnName;
                                            // When no domain mapping exists yet, the domain tab is
                                            // shown and CreateEntry creates one; its returned ID
                                            // is kept for DOMAIN_MAPPING_ID. DoEvents lets each
                                            // tab switch paint before the next step runs, and the
                                            // attributes tab is selected again at the end.
                                            ShowDomainMappingForm();
                                            tabControlMain.SelectedTab = tabPageDomains;
                                            System.Windows.Forms.Application.DoEvents();
                                            multiRelationsToParentTable = CreateEntry(sSourceParentTableName, sParentTableName);
                                            if (linkDomainValues)
                                            {
                                                tabControlMain.SelectedTab = tabPageDomainValues;
                                                System.Windows.Forms.Application.DoEvents();
                                                AutoLinkDomainValues();
                                            }
                                            tabControlMain.SelectedTab = tabPageAttributes;
                                            System.Windows.Forms.Application.DoEvents();
                                        }
                                    }
                                }
                            }
                            #endregion
                            //FID HANDLING
                            if (sColumnValue == "FID" & targetColum.ColumnName == "FID")
                            {
                                //add Column T2T_FID when FID to FID is mapped manually
                                sTempColumnName = "T2T_FID";
                            }

                            // Post SQL longer than 4000 characters is saved through
                            // Utils.SaveSqlText into TB_MIG_POST_SQL for this configuration. The
                            // column then keeps only an SQL comment line holding the "too large"
                            // notice.
                            if (sPostSql.Length > 4000)
                            {
                                Utils.SaveSqlText(this.TargetConnection, "TB_MIG_POST_SQL", this._ConfigId, sPostSql);
                                sPostSql = "--" + Resources.TheSqlIsTooLarge;
                            }
                            sSql = "select max(seq) from TB_MIG_MAPPING_COLUMN where table_id=" + sId;
                            // The new link is appended after the highest existing sequence of this
                            // table link; for sequences 1, 2 and 3 it gets 4.
                            long lSeq = TargetConnectionTools.LngValue(sSql) + 1;
                            RecordWriter writer = new RecordWriter(TargetConnectionTools.Connection, "TB_MIG_MAPPING_COLUMN");
                            writer.WriteNext("ID");
                            writer.Write("TABLE_ID", sId);
                            writer.Write("SEQ", lSeq);
                            writer.Write("SOURCE_COLUMN_VALUE", sColumnValue);
                            writer.Write("TARGET_COLUMN_NAME", targetColum.ColumnName);
                            writer.Write("TARGET_TMP_COLUMN_NAME", sTempColumnName);
                            writer.Write("DOMAIN_MAPPING_ID", multiRelationsToParentTable);
                            writer.Write("POST_SQL", sPostSql);
                            writer.Write("CONFIG_ID", _ConfigId);

                            // A link using the "NULL" placeholder on either side is stored but
                            // inactive, matching the rule for table links.
                            if (sColumnValue == "NULL" | targetColum.ColumnName == "NULL")
                            {
                                writer.Write("ACTIVE", false);
                            }
                            else
                            {
                                writer.Write("ACTIVE", true);
                            }




                            writer.Insert();
                        }
                        // The lists are refreshed even when the link was refused at warning level
                        // 2, which leaves the view as it was.
                        if (interactive)
                        {
                            RefreshColumns();
                        }
                    }
                    else
                    {
                        if (interactive)
                        {
                            Application.MessageBox(Resources.EntryAlreadyExists);
                        }
                    }
                }
            }
        }
        
        #endregion





        #region " Genering overlaying / Datatype checking"
        /// <summary>
        /// Returns, through the out parameters, the parent table and column of the first
        /// TB_RELATIONS row for the given child column on the given connection, trimmed and
        /// upper-cased. Both stay empty when TB_RELATIONS is absent or no row matches.
        /// </summary>
        private void GetParentRelation(Connection connection, string childTableName, string childColumnName, out string parentTableName, out string parentColumnName)
        {
            parentTableName = "";
            parentColumnName = "";

            if (_TbRelationExists)
            {
                // The child names are trimmed and upper-cased before quoting, so they match
                // regardless of the case or padding the caller passes in.
                string sSql = "select PARENT_TABLE_NAME, PARENT_COLUMN_NAME from TB_RELATIONS where UPPER(CHILD_TABLE_NAME)='" + EscapeSqlLiteral(childTableName.Trim().ToUpper()) +
                              "' and UPPER(CHILD_COLUMN_NAME)='" + EscapeSqlLiteral(childColumnName.Trim().ToUpper()) + "'";
                RecordReader reader = new RecordReader(connection);
                reader.Open(sSql);
                if (reader.Read())
                {
                    parentTableName = reader.StrValue("PARENT_TABLE_NAME").Trim().ToUpper();
                    parentColumnName = reader.StrValue("PARENT_COLUMN_NAME").Trim().ToUpper();
                }
                reader.Close();
            }
        }
        /// <summary>
        /// Decides whether a source column can be overlaid onto a target column. It sets
        /// warningLevel to 0 (fine), 1 (possible type problems) or 2 (refused). It may also replace
        /// columnValue with an SQL expression that converts or defaults the source value. When
        /// interactive and any warning text was produced, the user's Yes or No answer replaces the
        /// computed level with 0 or 2.
        /// </summary>
        private void CheckIfColumLinkIsLegal(ColoredColumnListItem sourceItem, ColoredColumnListItem targetItem, ref int warningLevel, ref string columnValue, bool interactive)
        {
            int iWarningLevel = 0;
            // columnValue is reset to the plain source name first, so a value left over from an
            // earlier step never leaks through.
            columnValue = sourceItem.ColumnName;
            // An identical type definition, compared as a string of type and size, needs no checks
            // at all.
            if (sourceItem.TypeDefinition() == targetItem.TypeDefinition())
            {
                //Same type and same length WarningLevel 0 OK
                iWarningLevel = 0;
            }
            else
            {

                if (sourceItem.ColumnName == "NULL" | targetItem.ColumnName == "NULL")
                {
                    iWarningLevel = 0;
                }
                else
                {
                    //Default Coversion to "" 
                    iWarningLevel = 0;
                    string s = "";

                    // Nullable into NOT NULL raises the level to 1 and wraps the source in a
                    // decode that turns null into 0 for numbers or '?' for text. Other target
                    // types get the level and message but keep the plain column name.
                    if ((targetItem.TypeIsNullable == false) & sourceItem.TypeIsNullable == true && iWarningLevel != 2)
                    {
                        iWarningLevel = 1;
                        s = s + Resources.TargetNotNullable;
                        switch (targetItem.DataType)
                        {
                            case Autodesk.Map.IM.Data.DataType.Number:
                                columnValue = SourceConnection.CreateSqlBuilder().BuildDecodeCondition(sourceItem.ColumnName, new Dictionary<string, string>() { { "null", "0" } }, sourceItem.ColumnName);
                                break;
                            case Autodesk.Map.IM.Data.DataType.Text:
                            case Autodesk.Map.IM.Data.DataType.Varchar2:
                                columnValue = SourceConnection.CreateSqlBuilder().BuildDecodeCondition(sourceItem.ColumnName, new Dictionary<string, string>() { { "null", "'?'" } }, sourceItem.ColumnName);
                                break;
                        }

                    }



                    #region "Dit CHECKING"
                    // Same base type but a different definition is compared by size. A longer
                    // text, or a number with higher precision or scale, is refused; a smaller
                    // source gives no message and keeps the current level.
                    if ((sourceItem.DataType == targetItem.DataType))
                    {

                        //Gleiche Typen
                        switch (sourceItem.DataType)
                        {
                            case Autodesk.Map.IM.Data.DataType.Text:
                            case Autodesk.Map.IM.Data.DataType.Varchar2:
                                if ((sourceItem.TypeLength > targetItem.TypeLength))
                                {
                                    iWarningLevel = 2;
                                    s = s + Resources.TargetSizeSmallerThanSourceSize + "\n";
                                }
                                break;
                            case Autodesk.Map.IM.Data.DataType.Number:
                                if ((sourceItem.TypePrecision > targetItem.TypePrecision) | (sourceItem.TypeScale > targetItem.TypeScale))
                                {
                                    iWarningLevel = 2;
                                    s = s + Resources.TargetSizeSmallerThanSourceSize + "\n";
                                }
                                break;
                        }
                    }
                    #endregion  
                    else
                    {
                        switch (sourceItem.DataType)
                        {
                            case Autodesk.Map.IM.Data.DataType.Geometry:
                                s += string.Format(Resources.YouCanNotConvertTypeXToTypeY, "SDO_GEOMETRY", targetItem.DataType.ToString());
                                iWarningLevel = 2;
                                break;
                            case Autodesk.Map.IM.Data.DataType.Number:
                                switch (targetItem.DataType)
                                {
                                    case Autodesk.Map.IM.Data.DataType.Geometry:
                                        s += string.Format(Resources.YouCanNotConvertTypeXToTypeY, "NUMBER", "SDO_GEOMETRY");
                                        iWarningLevel = 2;
                                        break;
                                    case Autodesk.Map.IM.Data.DataType.Text:
                                    case Autodesk.Map.IM.Data.DataType.Varchar2:
                                        // A number going into text is refused when its precision
                                        // exceeds the text length; for example NUMBER(10) into
                                        // VARCHAR2(8) gives level 2, while VARCHAR2(12) would give
                                        // only a notice at level 1.
                                        if (sourceItem.TypePrecision > targetItem.TypeLength)
                                        {
                                            s += Resources.TypesAreDifferentAndSizeIsToSmall;
                                            iWarningLevel = 2;
                                        }
                                        else
                                        {
                                            s += Resources.NoticeThatTheTypesAreDifferent;
                                            iWarningLevel = 1;
                                        }
                                        break;
                                    default:
                                        s += string.Format(Resources.YouCanNotConvertTypeXToTypeY, sourceItem.DataType.ToString(), "NUMBER");
                                        iWarningLevel = 2;
                                        break;
                                }
                                break;
                            case Autodesk.Map.IM.Data.DataType.Text:
                            case Autodesk.Map.IM.Data.DataType.Varchar2:
                                switch (targetItem.DataType)
                                {
                                    case Autodesk.Map.IM.Data.DataType.Number:
                                        // Text going into a number is allowed when the target
                                        // precision covers the text length. For example,
                                        // VARCHAR2(10) into NUMBER(12) uses a conversion
                                        // expression from the source database helper, and that
                                        // expression replaces any null decode set above. The level
                                        // stays whatever the nullability check left.
                                        if ((targetItem.TypePrecision >= sourceItem.TypeLength))
                                        {
                                            columnValue = this._manager.SourceConnectionDbSpecific.CreateToNumberConversionExpression(sourceItem.ColumnName, targetItem.TypeIsNullable);
                                        }
                                        else
                                        {
                                            iWarningLevel = 2;
                                            s += Resources.TypesAreDifferentAndSizeIsToSmall;
                                        }
                                        break;
                                    case Autodesk.Map.IM.Data.DataType.Geometry:
                                        iWarningLevel = 2;
                                        s += string.Format(Resources.YouCanNotConvertTypeXToTypeY, "VARCHAR2", "SDO_GEOMETRY");
                                        break;
                                    default:
                                        iWarningLevel = 2;
                                        s += string.Format(Resources.YouCanNotConvertTypeXToTypeY, sourceItem.DataType.ToString(), "NUMBER");
                                        break;
                                }
                                break;
                            case Autodesk.Map.IM.Data.DataType.Date:
                                switch (targetItem.DataType)
                                {
                                    case Autodesk.Map.IM.Data.DataType.Geometry:
                                        iWarningLevel = 2;
                                        s += string.Format(Resources.YouCanNotConvertTypeXToTypeY, "DATE", "SDO_GEOMETRY");
                                        break;
                                    case Autodesk.Map.IM.Data.DataType.Text:
                                    case Autodesk.Map.IM.Data.DataType.Varchar2:
                                        iWarningLevel = 1;
                                        s += Resources.TypesAreDifferent;
                                        break;
                                    case Autodesk.Map.IM.Data.DataType.Number:
                                        // A date going into a number is refused only when the
                                        // target precision is below the source length; otherwise
                                        // it passes without a message.
                                        if ((targetItem.TypePrecision < sourceItem.TypeLength))
                                        {
                                            iWarningLevel = 2;
                                            s += Resources.TypesAreDifferentAndSizeIsToSmall;
                                        }
                                        break;
                                    default:
                                        s += string.Format(Resources.YouCanNotConvertTypeXToTypeY, sourceItem.DataType.ToString(), "NUMBER");
                                        iWarningLevel = 2;
                                        break;
                                }
                                break;
                        }
                    }
                    //iWarningLevel : 0 - can be overlayed without worry , 1 - may result in problem caused by datatypes , 2 - can not be overlayed without error
                    if (s != "")
                    {
                        // When there is any warning text, it is prefixed with both column names
                        // and their type definitions before it is shown.
                        s = string.Format(Resources.SourceColumnIsXTargetColumnIsY, sourceItem.ColumnName, sourceItem.TypeDefinition(), targetItem.ColumnName, targetItem.TypeDefinition()) + s;
                        if (interactive)
                        {
                            s = s + "\n " + Resources.CreateEntryAnyway;
                            // Answering Yes accepts the link at level 0 whatever was computed,
                            // including level 2. Answering No forces level 2, which makes
                            // LinkColumns skip the insert.
                            if (MessageBox.Show(s, Resources.Warning, MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                warningLevel = 0;
                                iWarningLevel = 0;
                            }
                            else
                            {
                                iWarningLevel = 2;
                            }
                        }
                    }

                }
            }
            // Without a dialog, the computed level is returned unchanged, so level 2 blocks the
            // link in non-interactive runs.
            warningLevel = iWarningLevel;
        }
        #endregion






        #region "Columns"

        /// <summary>
        /// Reloads the column lists for the newly selected table link, except while _LoadingState
        /// suppresses it. The table-entry buttons are enabled only while a row is selected.
        /// </summary>
        private void listLinkedTables_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!(_LoadingState))
            {
                RefreshColumns();
            }

            bool itemsSelected = listLinkedTables.SelectedItems.Count > 0;

            this.buttonTableUp.Enabled = itemsSelected;
            this.buttonTableDown.Enabled = itemsSelected;
            this.buttonDeleteTableEntry.Enabled = itemsSelected;
            this.buttonEditTableEntry.Enabled = itemsSelected;
        }

        /// <summary>
        /// Load Tables details
        /// </summary>
        private void RefreshColumns()
        {
            // Does nothing when no table link is selected, leaving the lists as they are.
            if (listLinkedTables.SelectedItems.Count > 0)
            {
                LinkedTablesItem linkedTablesItem = SelectedLinkedTableItem;
                string sSourceTableName = linkedTablesItem.SourceTableName;
                string sTargetTableName = linkedTablesItem.TargetTableName;
                //Fill columns that are already used in mapping in a tmp array/list to prevent
                //user from filling datafields double
                ArrayList saSourceColumnUsedInMapping = new ArrayList();
                ArrayList saTargetColumnUsedInMapping = new ArrayList();
                #region "Populating source and target list with linked columns"
                this.listViewTargetColumn.Items.Clear();
                this.listViewSourceColumn.Items.Clear();

                string sColValue;
                RecordReader reader = new RecordReader(this.TargetConnectionTools.Connection);
                // First pass over the table's links collects the used names. A second, separate
                // pass below builds the linked-columns list, because the column lists have to be
                // filled in between.
                reader.Open("select * from TB_MIG_MAPPING_COLUMN where table_id=" + linkedTablesItem.Id + " order by SEQ");
                while (reader.Read())
                {
                    sColValue = reader.StrValue("SOURCE_COLUMN_VALUE");
                    if (!(saSourceColumnUsedInMapping.Contains(sColValue)))
                    {
                        saSourceColumnUsedInMapping.Add(sColValue);
                    }
                    sColValue = reader.StrValue("TARGET_COLUMN_NAME");
                    if (!(saTargetColumnUsedInMapping.Contains(sColValue)))
                    {
                        saTargetColumnUsedInMapping.Add(sColValue);
                    }
                }
                reader.Close();
                //Fill columns'
                bool isTargetColumnDataValid = FillColumnData(this.listViewTargetColumn, saTargetColumnUsedInMapping, TargetConnectionTools.Connection, sTargetTableName, false);
                //Fill columns'
                bool isSourceColumnDataValid = FillColumnData(this.listViewSourceColumn, saSourceColumnUsedInMapping, SourceConnectionTools.Connection, sSourceTableName, true);

                this.listLinkedColumns.Items.Clear();
                #endregion

                #region "Create attribute entry for every link change in mapping table"
                reader = new RecordReader(TargetConnectionTools.Connection);
                reader.Open("select * from TB_MIG_MAPPING_COLUMN where table_id=" + linkedTablesItem.Id + " order by SEQ");

                
                while (reader.Read())
                {
                    string sItemMapping = "";
                    
                    string sTargetColumnName = reader.StrValue("TARGET_COLUMN_NAME");
                    string stempColumnName = reader.StrValue("TARGET_TMP_COLUMN_NAME");
                    string sPostSql = reader.StrValue("POST_SQL");
                    // The mapping column shows the domain text when a domain mapping ID is set and
                    // the post-script text when post SQL is stored, joined by " / " when both
                    // apply.
                    if (reader.LngValue("DOMAIN_MAPPING_ID") > 0)
                    {
                        sItemMapping += Resources.InfoDomain;
                    }
                    if (sPostSql != "")
                    {
                        if (sItemMapping.Length > 0)
                        {
                            sItemMapping += " / ";
                        }
                        sItemMapping += Resources.InfoPostScript;
                    }
                    if (stempColumnName != "")
                    {
                        // A temporary FID column is shown beside the target name; for example
                        // OWNER with T2T_OWNER displays as "OWNER (T2T_OWNER)".
                        sTargetColumnName = sTargetColumnName + " (" + stempColumnName + ")";
                    }
                    System.Windows.Forms.ListViewItem itm = listLinkedColumns.Items.Add(reader.StrValue("SEQ"));
                    // The Tag holds the mapping row ID as a string, and the first cell shows SEQ,
                    // since rows are read in SEQ order.
                    itm.Tag = reader.StrValue("ID");
                    System.Windows.Forms.ListViewItem.ListViewSubItem lvsiSourceColumn = itm.SubItems.Add(reader.StrValue("SOURCE_COLUMN_VALUE"));
                    System.Windows.Forms.ListViewItem.ListViewSubItem lvsiTargetColumn = itm.SubItems.Add(sTargetColumnName);
                    System.Windows.Forms.ListViewItem.ListViewSubItem lvsiMapping = itm.SubItems.Add(sItemMapping);
                    // Inactive links, such as those using the "NULL" placeholder, are greyed out
                    // in every cell.
                    if (reader.BoolValue("Active") == false)
                    {
                        itm.ForeColor = MigrationManager.UseColor(Color.Gray);
                        lvsiSourceColumn.ForeColor = MigrationManager.UseColor(Color.Gray);
                        lvsiTargetColumn.ForeColor = MigrationManager.UseColor(Color.Gray);
                        lvsiMapping.ForeColor = MigrationManager.UseColor(Color.Gray);
                    }
                }

                reader.Close();
                #endregion

                #region "If listview linked columns is not empty select last selected entry and enable button panel"

                if (listLinkedColumns.Items.Count > 0)
                {
                    // Selecting and scrolling to the last row brings a link just added by
                    // LinkColumns, which gets the highest SEQ, into view.
                    listLinkedColumns.Items[listLinkedColumns.Items.Count - 1].Selected = true;
                    listLinkedColumns.Items[listLinkedColumns.Items.Count - 1].EnsureVisible();
                    this.panelButtonsFeatureAttributes.Enabled = true;
                }
                else
                {
                    this.panelButtonsFeatureAttributes.Enabled = false;
                }

                #endregion

                #region "Define Migrationtable color and image depending on Source and Target datatype missmatch"
                // Writes COMPLETE_DEFINED as 1 only when both column lists reported valid data,
                // otherwise 0. The selected table row's icon is switched to the complete or error
                // image to match.
                string sSql = "update TB_MIG_MAPPING_TABLE set COMPLETE_DEFINED=";
                Color col = MigrationManager.UseColor(Color.Green);
                if (isTargetColumnDataValid && isSourceColumnDataValid)
                {
                    sSql = sSql + "1";
                    listLinkedTables.SelectedItems[0].ImageIndex = ImageListProvider.GetImageIndex(ItemState.Complete.ToString());
                }
                else
                {
                    sSql = sSql + "0";
                    col = MigrationManager.UseColor(Color.Red);
                    listLinkedTables.SelectedItems[0].ImageIndex = ImageListProvider.GetImageIndex("TiError");
                }
                sSql = sSql + " where id=" + linkedTablesItem.Id;
                TargetConnectionTools.Execute(sSql);
                #endregion
            }
        }
        #endregion

        /// <summary>
        /// Returns the table's attributes without ROWID (matched case-insensitively), sorted by
        /// name. An unknown table name yields an empty list rather than an error.
        /// </summary>
        private IList<IAttribute> GetSortedAttributes(Connection connection, string tablename)
        {
            var list = new List<IAttribute>();
            ITable table = null;
            if (connection.GetSchemaInfo().TryGetTable(tablename, out table))
            {
                foreach (var attr in table.Attributes)
                {
                    if (!string.Equals(attr.Name, "ROWID", StringComparison.OrdinalIgnoreCase))
                    {
                        list.Add(attr);
                    }
                }
            }

            // Ordinal comparison sorts by character code, so "B" comes before "a" and the order
            // does not depend on culture.
            list.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));

            return list;
        }

    }
}
