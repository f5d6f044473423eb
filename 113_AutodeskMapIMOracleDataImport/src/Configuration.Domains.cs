/*
 * Manages domain mappings between source and target lookup tables in the configuration form.
 * Mappings are stored on the target connection in TB_MIG_MAPPING_DOMAIN, and their value pairs in
 * TB_MIG_MAPPING_DOMAIN_ENTRY. InitDomainMapping attaches the handlers and calls
 * RefreshDomainTables, which rebuilds the linked list and both table lists and then restores a
 * selection. A selection change runs RefreshDomainValues, which reloads the row, resets the column
 * boxes and calls RefreshItemData to list and colour the values. _LoadingState2 holds back
 * selection-driven refreshes while the list is rebuilt. Creating, unlinking and deleting write to
 * the database first and then call RefreshDomainTables, so the lists always show what is stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using ComboBox = System.Windows.Forms.ComboBox;
using Control = System.Windows.Forms.Control;
using Autodesk.Map.IM.OracleDataImport.Config;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// The domain tabs of the configuration window: the linked lookup tables
    /// (TB_MIG_MAPPING_DOMAIN), their key and caption columns, and the linked values
    /// (TB_MIG_MAPPING_DOMAIN_ENTRY) of the selected one.
    /// </summary>
    internal partial class Configuration : DocumentForm
    {
        /// <summary>
        /// Creates the domain settings window, joins its column lists and the domain buttons to
        /// their handlers, and loads the linked domain tables.
        /// </summary>
        private void InitDomainMapping(Document document)
        {
            _TargetDocument = document;
            // The settings form is built once, and its four column boxes are shared by every
            // mapping. SelectionChangeCommitted fires only on a user choice, so the Text
            // assignments in SetColumn do not trigger the handlers attached below.
            _DomainSettingsForm = new DomainSettingsForm(document.ApplicationObject);
            _DomainSettingsForm.listSourceKeyColumn.DropDown += listSourceKeyColumn_DropDown;
            _DomainSettingsForm.listTargetKeyColumn.DropDown += listTargetKeyColumn_DropDown;
            _DomainSettingsForm.listSourceCaptionColumn.DropDown += listSourceCaptionColumn_DropDown;
            _DomainSettingsForm.listTargetCaptionColumn.DropDown += listTargetCaptionColumn_DropDown;
            _DomainSettingsForm.listSourceKeyColumn.SelectionChangeCommitted += listSourceKeyColumn_SelectedIndexChanged;
            _DomainSettingsForm.listTargetKeyColumn.SelectionChangeCommitted += listTargetKeyColumn_SelectedIndexChanged;
            _DomainSettingsForm.listSourceCaptionColumn.SelectionChangeCommitted += listSourceCaptionColumn_SelectedIndexChanged;
            _DomainSettingsForm.listTargetCaptionColumn.SelectionChangeCommitted += listTargetCaptionColumn_SelectedIndexChanged;
            listLinkedDomainTables.SelectedIndexChanged += listLinkedDomainTables_SelectedIndexChanged;
            buttonItemUp.Click += buttonItemUp_Click;
            buttonItemDown.Click += buttonItemDown_Click;
            buttonCopyItem.Click += buttonCopyItem_Click;
            // This runs after the handler on listLinkedDomainTables is attached, so the selection
            // that RefreshDomainTables restores loads the values through that handler.
            RefreshDomainTables();
        }

        private void listLinkedDomainTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing and refilling the list inside RefreshDomainTables would fire this event for
            // every change. The flag skips those events, and RefreshDomainTables refreshes the
            // values itself once it has finished.
            if (!_LoadingState2)
                RefreshDomainValues();
        }

        /// <summary>
        /// Refills the source and target table lists of the domains tab and the linked domain
        /// tables, and the list of domain mappings the column properties offer. The row selected
        /// before stays selected.
        /// </summary>
        private void RefreshDomainTables()
        {
            _LoadingState2 = true;
            // The selection is remembered by position. With nothing selected this is 0, so the
            // first row gets selected after the refill.
            int selected = GetSelectedItem(listLinkedDomainTables);
            // Names are upper-cased because FillTableData compares them with upper-cased schema
            // names.
            ArrayList sourceTables = new ArrayList();
            ArrayList targetTables = new ArrayList();
            listLinkedDomainTables.Items.Clear();
            _DomainMappingList.Clear();
            // The mappings are reloaded from storage so that rows added or deleted just before
            // this call are included.
            _configItem.LinkedDomains.Refresh();
            bool complete = true;
            foreach (LinkedDomainsItem item in _configItem.LinkedDomains)
            {
                sourceTables.Add(item.SourceTableName.ToUpper());
                targetTables.Add(item.TargetTableName.ToUpper());
                // The first column is blank and carries only the icon. The id and the table names
                // follow as subitems.
                ListViewItem row = listLinkedDomainTables.Items.Add("");
                row.SubItems.Add(item.Id.ToString());
                row.SubItems.Add(item.SourceTableName);
                row.SubItems.Add(item.TargetTableName);
                row.Tag = item;
                row.ImageIndex = item.ImageIndex;
                row.ForeColor = item.Color;
                if (!item.CompleteDefined)
                    complete = false;
                // Each mapping is offered to the column properties dialog with its id as key and
                // "SOURCE -> TARGET" as caption.
                _DomainMappingList.Add(new KeyValueItem(item.Id.ToString(), item.SourceTableName + " -> " + item.TargetTableName));
            }
            listViewSourceDomainTable.Items.Clear();
            listViewTargetDomainTable.Items.Clear();
            // Only the source side's result decides the status label. The target fill is done for
            // display only.
            bool sourceLinked = FillTableData(listViewSourceDomainTable, sourceTables, SourceConnectionTools.Connection, false);
            FillTableData(listViewTargetDomainTable, targetTables, TargetConnectionTools.Connection, false);
            // The label shows linked only if there is at least one mapping and every listed source
            // table appears in a mapping. One unmapped source table is enough for not linked.
            labelStatusDomains.Text = sourceLinked && listLinkedDomainTables.Items.Count > 0
                ? Properties.Resources.StatusLinked
                : Properties.Resources.StatusNotLinked;
            // The values label needs at least one mapping, and every mapping's stored
            // COMPLETE_DEFINED must be set.
            labelStatusDomainValues.Text = complete && listLinkedDomainTables.Items.Count > 0
                ? Properties.Resources.StatusLinked
                : Properties.Resources.StatusNotLinked;
            // The flag is reset before the selection is restored, so SetSelectedItem's change
            // reaches the handler and loads the values.
            _LoadingState2 = false;
            // Example: with three rows and row 2 selected, deleting row 2 leaves two rows, so
            // index 2 is out of range. Then nothing is selected, and RefreshDomainValues clears
            // the value lists through its empty-selection branch.
            if (selected < listLinkedDomainTables.Items.Count && listLinkedDomainTables.Items.Count > 0)
                SetSelectedItem(listLinkedDomainTables, selected);
            else
                RefreshDomainValues();
        }

        /// <summary>
        /// Reads the settings of the selected linked domain table (tables, key and caption
        /// columns, key types), shows them in the domain settings window and refills the values.
        /// </summary>
        private void RefreshDomainValues()
        {
            // With no mapping selected, the table names are emptied so that later column fills and
            // value fills see no table.
            if (listLinkedDomainTables.SelectedItems.Count == 0)
            {
                _SourceTableName = "";
                _TargetTableName = "";
                listViewSourceDomainItem.Items.Clear();
                listViewTargetDomainItem.Items.Clear();
                listLinkedDomainValues.Items.Clear();
                return;
            }
            // The Tag is the LinkedDomainsItem that RefreshDomainTables attached to the row.
            LinkedDomainsItem item = (LinkedDomainsItem)listLinkedDomainTables.SelectedItems[0].Tag;
            RecordReader reader = new RecordReader(TargetConnectionTools.Connection);
            // The row is re-read so the item carries the latest stored column names and types, not
            // the ones from the last list refresh.
            reader.Open("select * from TB_MIG_MAPPING_DOMAIN where ID=" + item.Id);
            if (reader.Read())
                item.Load(reader);
            reader.Close();
            _SourceTableName = item.SourceTableName;
            _TargetTableName = item.TargetTableName;
            // A missing type is passed as an empty string. The two key types decide which KEY_
            // columns RefreshItemData reads.
            _SourceKeyType = GetDataType(item.SourceKeyColumnType ?? "");
            _TargetKeyType = GetDataType(item.TargetKeyColumnType ?? "");
            // Each box is left with no items and only its text set. RefreshItemData reads that
            // text as the column name.
            SetColumn(_DomainSettingsForm.listSourceKeyColumn, item.SourceKeyColumnName);
            SetColumn(_DomainSettingsForm.listSourceCaptionColumn, item.SourceCaptionColumnName);
            SetColumn(_DomainSettingsForm.listTargetKeyColumn, item.TargetKeyColumnName);
            SetColumn(_DomainSettingsForm.listTargetCaptionColumn, item.TargetCaptionColumnName);
            RefreshItemData();
        }

        private static void SetColumn(ComboBox list, string columnName)
        {
            list.Items.Clear();
            // A null stored name shows as an empty box.
            list.Text = columnName ?? "";
        }

        /// <summary>
        /// Refills the source and target values of the selected domain table and its linked
        /// values; linked values are shown green, the others red. Stores whether every source
        /// value is linked as the mapping's COMPLETE_DEFINED.
        /// </summary>
        private void RefreshItemData()
        {
            if (listLinkedDomainTables.SelectedItems.Count == 0)
                return;
            LinkedDomainsItem item = (LinkedDomainsItem)listLinkedDomainTables.SelectedItems[0].Tag;
            // Column names come from the box text, so they work even when the box has no items.
            // The item tables passed here are later read by ItemText to turn a key into its
            // caption.
            FillItems(listViewSourceDomainItem, SourceConnectionTools.Connection, _SourceTableName,
                ((Control)_DomainSettingsForm.listSourceKeyColumn).Text, ((Control)_DomainSettingsForm.listSourceCaptionColumn).Text, _SourceItemsList);
            FillItems(listViewTargetDomainItem, TargetConnectionTools.Connection, _TargetTableName,
                ((Control)_DomainSettingsForm.listTargetKeyColumn).Text, ((Control)_DomainSettingsForm.listTargetCaptionColumn).Text, _TargetItemsList);

            List<string> linkedSourceKeys = new List<string>();
            List<string> linkedTargetKeys = new List<string>();
            listLinkedDomainValues.Items.Clear();
            RecordReader reader = new RecordReader(TargetConnectionTools.Connection);
            // The rows are read in SEQ order, so the value list shows them in their stored order.
            reader.Open("select * from TB_MIG_MAPPING_DOMAIN_ENTRY where TABLE_ID=" + item.Id + " order by SEQ");
            while (reader.Read())
            {
                // Each side is chosen separately. A numeric source key reads KEY_NUMERIC_OLD,
                // while a text target key reads KEY_VARCHAR_NEW.
                string oldKey = _SourceKeyType == DataType.Number ? reader.StrValue("KEY_NUMERIC_OLD") : reader.StrValue("KEY_VARCHAR_OLD");
                string newKey = _TargetKeyType == DataType.Number ? reader.StrValue("KEY_NUMERIC_NEW") : reader.StrValue("KEY_VARCHAR_NEW");
                linkedSourceKeys.Add(oldKey);
                linkedTargetKeys.Add(newKey);
                ListViewItem row = listLinkedDomainValues.Items.Add(reader.StrValue("ID"));
                // ItemText shows the caption when the key is in the table, and otherwise the raw
                // key.
                row.SubItems.Add(ItemText(_SourceItemsList, oldKey));
                row.SubItems.Add(ItemText(_TargetItemsList, newKey));
            }
            reader.Close();

            // Only the source side decides completeness. Example: source keys "1", "2" and "" with
            // an entry for "1" only leave complete false because "2" is unlinked. If only "" were
            // unlinked, complete would stay true.
            bool complete = true;
            foreach (ColoredKeyValueListItem value in listViewSourceDomainItem.Items)
            {
                // MarkLinked is called before the key test, so every item is coloured even when
                // its key is empty.
                if (!MarkLinked(value, linkedSourceKeys) && value.Key != "")
                    complete = false;
            }
            // Target items are only coloured. Their result does not affect completeness.
            foreach (ColoredKeyValueListItem value in listViewTargetDomainItem.Items)
                MarkLinked(value, linkedTargetKeys);

            // The flag is written at once, and RefreshDomainTables later reads it for the values
            // status label.
            TargetConnectionTools.Execute("update TB_MIG_MAPPING_DOMAIN set COMPLETE_DEFINED=" + (complete ? "1" : "0") + " where ID=" + item.Id);
        }

        private static string ItemText(Hashtable keyValueList, string key)
        {
            // A null key is looked up as "". The result is null when the key is missing or the
            // entry is of another type.
            ColoredKeyValueListItem item = keyValueList[key ?? ""] as ColoredKeyValueListItem;
            return item == null ? key : item.Value;
        }

        private static bool MarkLinked(ColoredKeyValueListItem value, List<string> linkedKeys)
        {
            // The test is an exact, case-sensitive string comparison against the keys read from
            // the entry table.
            bool linked = linkedKeys.Contains(value.Key);
            value.State = linked ? ItemState.Linked : ItemState.NotLinked;
            // An item with an empty key keeps its current colour but still gets the state and the
            // matching icon.
            if (value.Key != "")
                value.Color = MigrationManager.UseColor(linked ? System.Drawing.Color.Green : System.Drawing.Color.Red);
            value.ForeColor = value.Color;
            // The icon is found by the name of the state.
            value.ImageIndex = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex(value.State.ToString());
            return linked;
        }

        /// <summary>
        /// Offers the columns of the selected source or target domain table ("SOURCE" or
        /// "TARGET") in a column list of the domain settings window, keeping its text.
        /// </summary>
        private void FillColumnData(ComboBox list, Connection connection, string side)
        {
            // The current text is saved and put back, so the refill keeps the chosen column name.
            string text = list.Text;
            // Any value other than "SOURCE" selects the target table.
            string tableName = side == "SOURCE" ? _SourceTableName : _TargetTableName;
            list.Items.Clear();
            foreach (IAttribute attribute in GetSortedAttributes(connection, tableName))
                list.Items.Add(attribute.Name.ToUpper());
            list.Text = text;
        }

        /// <summary>
        /// Links the selected source domain table to the selected target domain table.
        /// </summary>
        private void buttonLinkDomains_Click(object sender, EventArgs e)
        {
            // Both a source and a target table must be selected. Otherwise the click does nothing.
            if (listViewSourceDomainTable.SelectedItems.Count > 0 && listViewTargetDomainTable.SelectedItems.Count > 0)
            {
                ColoredListItem source = (ColoredListItem)listViewSourceDomainTable.SelectedItems[0];
                ColoredListItem target = (ColoredListItem)listViewTargetDomainTable.SelectedItems[0];
                string sql = "select count(*) from TB_MIG_MAPPING_DOMAIN where CONFIG_ID=" + _ConfigId + " and SOURCE_TABLE_NAME='" + EscapeSqlLiteral(source.Value) + "' and TARGET_TABLE_NAME='" + EscapeSqlLiteral(target.Value) + "'";
                // The same table pair may be linked only once per configuration. A second attempt
                // shows a message and writes nothing.
                if (TargetConnectionTools.LngValue(sql) > 0)
                {
                    Application.MessageBox(Properties.Resources.EntryAlreadyExists);
                    return;
                }
                CreateEntry(source.Value, target.Value);
            }
        }

        /// <summary>
        /// Adds a domain mapping of the two lookup tables to this configuration and selects it.
        /// Its key column is the table's ID column and its caption the VALUE column (Topobase
        /// domain tables), else the first and the second column. Returns the new mapping's id.
        /// </summary>
        private long CreateEntry(string sourceTable, string targetTable)
        {
            string sourceKey, sourceCaption, targetKey, targetCaption;
            GuessDomainColumns(SourceConnectionTools.Connection, sourceTable, out sourceKey, out sourceCaption);
            GuessDomainColumns(TargetConnectionTools.Connection, targetTable, out targetKey, out targetCaption);
            // Without a key column, the key type defaults to Number, so RefreshItemData reads the
            // numeric key columns.
            DataType sourceKeyType = sourceKey == "" ? DataType.Number : SourceConnectionTools.GetDataType(sourceTable, sourceKey);
            DataType targetKeyType = targetKey == "" ? DataType.Number : TargetConnectionTools.GetDataType(targetTable, targetKey);

            // The new mapping goes to the end. Example: with SEQ values 1 to 4 it gets 5.
            long seq = TargetConnectionTools.LngValue("select max(SEQ) from TB_MIG_MAPPING_DOMAIN where CONFIG_ID=" + _ConfigId) + 1;
            RecordWriter writer = new RecordWriter(TargetConnectionTools.Connection, "TB_MIG_MAPPING_DOMAIN");
            writer.WriteNext("ID");
            writer.Write("SEQ", seq);
            writer.Write("CONFIG_ID", _ConfigId);
            writer.Write("SOURCE_TABLE_NAME", sourceTable);
            writer.Write("TARGET_TABLE_NAME", targetTable);
            writer.Write("SOURCE_KEY_COLUMN_NAME", sourceKey);
            writer.Write("SOURCE_CAPTION_COLUMN_NAME", sourceCaption);
            writer.Write("TARGET_KEY_COLUMN_NAME", targetKey);
            writer.Write("TARGET_CAPTION_COLUMN_NAME", targetCaption);
            writer.Write("SOURCE_KEY_COLUMN_TYPE", GetDataTypeName(sourceKeyType));
            writer.Write("TARGET_KEY_COLUMN_TYPE", GetDataTypeName(targetKeyType));
            // A new mapping starts as incomplete until RefreshItemData checks its values.
            writer.Write("COMPLETE_DEFINED", false);
            writer.Insert();

            // The new row's id is taken as the highest ID within this configuration.
            long id = TargetConnectionTools.LngValue("select max(ID) from TB_MIG_MAPPING_DOMAIN where CONFIG_ID=" + _ConfigId);
            // The refresh must come first so the new row exists in the list before
            // SelectDomainTable looks for it. Selecting it then loads its values through the
            // handler.
            RefreshDomainTables();
            SelectDomainTable(id);
            return id;
        }

        private void GuessDomainColumns(Connection connection, string tableName, out string keyColumn, out string captionColumn)
        {
            // Both outputs start empty, so a table without columns yields two empty names.
            keyColumn = "";
            captionColumn = "";
            List<string> names = new List<string>();
            foreach (IAttribute attribute in GetSortedAttributes(connection, tableName))
                names.Add(attribute.Name.ToUpper());
            if (names.Count == 0)
                return;
            // Example: with columns CODE, ID and VALUE, the key is ID and the caption VALUE. With
            // CODE and NAME, the key is CODE and the caption NAME. A single column X gives key X
            // and an empty caption.
            keyColumn = names.Contains("ID") ? "ID" : names[0];
            if (names.Contains("VALUE"))
                captionColumn = "VALUE";
            else
                foreach (string name in names)
                    if (name != keyColumn)
                    {
                        captionColumn = name;
                        break;
                    }
        }

        private void SelectDomainTable(long id)
        {
            // Clearing first leaves at most one row selected. If no row has the id, the selection
            // stays empty and the value lists are cleared through the selection handler.
            listLinkedDomainTables.SelectedItems.Clear();
            foreach (ListViewItem row in listLinkedDomainTables.Items)
            {
                if (((LinkedDomainsItem)row.Tag).Id == id)
                {
                    row.Selected = true;
                    row.EnsureVisible();
                    break;
                }
            }
        }

        /// <summary>
        /// Selects the domain mapping that the column link with the given id uses.
        /// </summary>
        private void ActivateItem(string columnMappingId)
        {
            // The id string must be numeric, because long.Parse throws otherwise. A result of 0,
            // which DeleteDomainEntry leaves in unlinked columns, keeps the current selection.
            long id = TargetConnectionTools.LngValue("select DOMAIN_MAPPING_ID from TB_MIG_MAPPING_COLUMN where ID=" + long.Parse(columnMappingId), 0);
            if (id > 0)
                SelectDomainTable(id);
        }

        /// <summary>
        /// Removes the links of the selected source and target domain tables.
        /// </summary>
        private void buttonUnLinkDomainTable_Click(object sender, EventArgs e)
        {
            if (listViewSourceDomainTable.SelectedItems.Count > 0 && listViewTargetDomainTable.SelectedItems.Count > 0)
            {
                ColoredListItem source = (ColoredListItem)listViewSourceDomainTable.SelectedItems[0];
                ColoredListItem target = (ColoredListItem)listViewTargetDomainTable.SelectedItems[0];
                RecordReader reader = new RecordReader(TargetConnectionTools.Connection);
                reader.Open("select ID from TB_MIG_MAPPING_DOMAIN where CONFIG_ID=" + _ConfigId + " and SOURCE_TABLE_NAME='" + EscapeSqlLiteral(source.Value) + "' and TARGET_TABLE_NAME='" + EscapeSqlLiteral(target.Value) + "'");
                // Every mapping of the pair is collected, and the reader is closed before any
                // delete runs on the same connection.
                List<long> ids = new List<long>();
                while (reader.Read())
                    ids.Add(reader.LngValue("ID"));
                reader.Close();
                foreach (long id in ids)
                    DeleteDomainEntry(id);
                RefreshDomainTables();
            }
        }

        /// <summary>
        /// Removes the selected linked domain table.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (listLinkedDomainTables.SelectedItems.Count > 0)
            {
                // The refresh then restores the selection by position, so the row after the
                // deleted one, if any, becomes selected.
                DeleteDomainEntry(((LinkedDomainsItem)listLinkedDomainTables.SelectedItems[0].Tag).Id);
                RefreshDomainTables();
            }
        }

        /// <summary>
        /// Deletes a domain mapping with its values; the column links that used it use none.
        /// </summary>
        private void DeleteDomainEntry(long id)
        {
            // Entries go first, then the mapping. Column links are reset to 0, which the column
            // properties dialog and ActivateItem read as no mapping.
            TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_DOMAIN_ENTRY where TABLE_ID=" + id);
            TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_DOMAIN where ID=" + id);
            TargetConnectionTools.Execute("update TB_MIG_MAPPING_COLUMN set DOMAIN_MAPPING_ID=0 where DOMAIN_MAPPING_ID=" + id);
        }

        /// <summary>
        /// Copies the selected source domain table into the target, as the table clone does.
        /// </summary>
        private void buttonCopyDomain_Click(object sender, EventArgs e)
        {
            if (listViewSourceDomainTable.SelectedItems.Count > 0)
            {
                string tableName = ((ColoredListItem)listViewSourceDomainTable.SelectedItems[0]).Value;
                // Cloning is refused when the target already has an object of that name.
                if (TargetConnectionTools.ObjectExists(tableName))
                {
                    Application.MessageBox(string.Format(Properties.Resources.TableCanNotBeCloned, tableName));
                    return;
                }
                CloneTable(tableName);
            }
        }

        /// <summary>
        /// Removes the links of the selected source and target tables.
        /// </summary>
        private void buttonUnlinkTableEntry_Click(object sender, EventArgs e)
        {
            if (listViewSourceTable.SelectedItems.Count > 0 && listViewTargetTable.SelectedItems.Count > 0)
            {
                ColoredListItem source = (ColoredListItem)listViewSourceTable.SelectedItems[0];
                ColoredListItem target = (ColoredListItem)listViewTargetTable.SelectedItems[0];
                // The tables are refreshed only when UnLinkTables reports true.
                if (UnLinkTables(source.Value, target.Value))
                    RefreshTables();
            }
        }
    }
}
