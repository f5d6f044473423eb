/*
 * Manages the domain-value part of a migration mapping setup. It fills the source and target item
 * lists from lookup tables and stores links between source and target keys as rows of
 * TB_MIG_MAPPING_DOMAIN_ENTRY. Those rows can be removed, reordered by swapping their seq values,
 * or created automatically by matching captions. Source items can also be copied into the target
 * table. SaveChanges writes the chosen key and caption columns to TB_MIG_MAPPING_DOMAIN and sets
 * _SourceKeyType and _TargetKeyType, which the link, unlink and copy code read to pick numeric or
 * varchar key columns and quoting. The rest covers F5 reloads, column widths and the
 * coordinate-transformation notice.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.OracleDataImport.Config;
using Autodesk.Map.IM.OracleDataImport.Properties;
using Autodesk.Map.IM.Update;
using System.Linq;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

using Control = System.Windows.Forms.Control;

namespace Autodesk.Map.IM.OracleDataImport
{
    internal partial class Configuration : DocumentForm
    {
        /// <summary>
        /// Rebuilds a list and its key lookup from scratch. A gray NULL entry with an empty key
        /// always comes first. Then, if both column names are set, it adds one entry per table row,
        /// ordered by caption and then key. The key and caption columns are aliased C_1 and C_2 and
        /// read by position. If the query or a read throws, the fill stops and keeps the entries
        /// added so far.
        /// </summary>
        private void FillItems(ListView listControl, Connection connection, string tablename, string keyColumn,
            string captionColumn, Hashtable keyValueList)
        {
            listControl.Items.Clear();
            keyValueList.Clear();
            // An empty key stands for "no value" in the other methods. Linking and unlinking turn
            // it into IS NULL tests, and auto-linking skips a target with an empty key.
            var coloredKeyValueListItemNULL = new ColoredKeyValueListItem();
            coloredKeyValueListItemNULL.Key = "";
            coloredKeyValueListItemNULL.Value = "NULL";
            coloredKeyValueListItemNULL.Caption = "NULL";
            coloredKeyValueListItemNULL.Color = System.Drawing.Color.Gray;
            listControl.Items.Add(coloredKeyValueListItemNULL);
            keyValueList.Add(coloredKeyValueListItemNULL.Key, coloredKeyValueListItemNULL);
            // If either column name is empty, the list holds only the NULL entry.
            if ((keyColumn != "") & (captionColumn != ""))
            {
                var sql = "select " + keyColumn + " as C_1," + captionColumn + " as C_2 from " + tablename +
                          " order by  " + captionColumn + "," + keyColumn;
                var recordReader = new RecordReader(connection);
                try
                {
                    recordReader.Open(sql);
                    while (recordReader.Read())
                    {
                        var coloredKeyValueListItem = new ColoredKeyValueListItem();
                        coloredKeyValueListItem.Key = recordReader.StrValue(0);
                        // Value joins key and caption, for example key 3 and caption "Oak" give "3
                        // - Oak".
                        coloredKeyValueListItem.Value = recordReader.StrValue(0) + " - " + recordReader.StrValue(1);
                        coloredKeyValueListItem.Caption = recordReader.StrValue(1);
                        // With duplicate keys the lookup keeps the first entry, while the list
                        // view still shows every row.
                        if (!keyValueList.ContainsKey(coloredKeyValueListItem.Key))
                            keyValueList.Add(coloredKeyValueListItem.Key, coloredKeyValueListItem);
                        listControl.Items.Add(coloredKeyValueListItem);
                    }

                    // Close sits inside the try, so it runs only when every row was read without
                    // an error.
                    recordReader.Close();
                }
                catch
                {
                }
            }
        }

        #region Domains

        #region Methods

        /// <summary>
        /// Links the first selected item of each list. Nothing happens unless both lists have a
        /// selection.
        /// </summary>
        private void buttonLinkDomainValues_Click(object sender, EventArgs e)
        {
            if ((listViewSourceDomainItem.SelectedItems.Count > 0) & (listViewTargetDomainItem.SelectedItems.Count > 0))
            {
                var sourceItem = (ColoredKeyValueListItem) listViewSourceDomainItem.SelectedItems[0];
                var targetItem = (ColoredKeyValueListItem) listViewTargetDomainItem.SelectedItems[0];
                LinkDomainValues(sourceItem, targetItem, true);
            }
        }

        /// <summary>
        /// Adds one mapping row for the selected domain table after two checks. First it refuses if
        /// the source key is already mapped in this table. Then it refuses if the exact
        /// source/target pair already exists. For an empty source key the first query gets "and
        /// (1=0)", so it counts zero and never blocks. The NULL source can therefore be linked to
        /// several different targets, and only the second, IS NULL-based check stops repeats. With
        /// interactive false, both refusals are silent and no refresh happens.
        /// </summary>
        private void LinkDomainValues(ColoredKeyValueListItem sourceItem, ColoredKeyValueListItem targetItem,
            bool interactive)
        {
            // Expects a row in listLinkedDomainTables to be selected. Its Tag holds the
            // LinkedDomainsItem whose Id becomes table_id.
            var itemIdx = listLinkedDomainTables.SelectedItems[0].Index;
            var linkedItem = (LinkedDomainsItem) listLinkedDomainTables.Items[itemIdx].Tag;
            var tableId = linkedItem.Id.ToString();

            var sql = "select count(*) from TB_MIG_MAPPING_DOMAIN_ENTRY where table_id=" + tableId;
            if (sourceItem.Key == "")
                sql += " and (1=0)";
            else if (_SourceKeyType == DataType.Number)
                sql += " and key_numeric_old=" + sourceItem.Key + "";
            else
                sql += " and key_varchar_old='" + Forms.Tools.ToSQLValue(sourceItem.Key) + "'";
            if (TargetConnectionTools.LngValue(sql) == 0)
            {
                // Example with numeric keys, target 5, empty source and table 7:
                // "key_numeric_new=5 and key_numeric_old is null and table_id=7".
                sql = "select count(*) from TB_MIG_MAPPING_DOMAIN_ENTRY where ";
                if (_TargetKeyType == DataType.Number)
                    sql += " key_numeric_new";
                else
                    sql += " key_varchar_new";
                if (targetItem.Key == "")
                    sql += " is null";
                else if (_TargetKeyType == DataType.Number)
                    sql += "=" + targetItem.Key + "";
                else
                    sql += "='" + Forms.Tools.ToSQLValue(targetItem.Key) + "'";
                if (_SourceKeyType == DataType.Number)
                    sql += " and key_numeric_old";
                else
                    sql += " and key_varchar_old";
                if (sourceItem.Key == "")
                    sql += " is null";
                else if (_SourceKeyType == DataType.Number)
                    sql += "=" + sourceItem.Key + "";
                else
                    sql += "='" + Forms.Tools.ToSQLValue(sourceItem.Key) + "'";
                sql += " and table_id=" + tableId;
                if (TargetConnectionTools.LngValue(sql) == 0)
                {
                    // The new entry goes after the current highest seq of this table, for example
                    // max 4 gives seq 5. SwapDomainValues later changes this seq.
                    var seq = TargetConnectionTools.LngValue(
                        "select max(seq) from TB_MIG_MAPPING_DOMAIN_ENTRY where table_id=" + tableId) + 1;
                    var recordWriter = new RecordWriter(TargetConnectionTools.Connection,
                        "TB_MIG_MAPPING_DOMAIN_ENTRY");

                    recordWriter.WriteNext("ID");
                    recordWriter.Write("TABLE_ID", tableId);
                    recordWriter.Write("SEQ", seq);
                    // Each key goes only into the numeric or the varchar column that matches the
                    // key types last set by SaveChanges.
                    if (_SourceKeyType == DataType.Number)
                        recordWriter.Write("key_numeric_old", sourceItem.Key);
                    else
                        recordWriter.Write("key_varchar_old", sourceItem.Key);
                    if (_TargetKeyType == DataType.Number)
                        recordWriter.Write("key_numeric_new", targetItem.Key);
                    else
                        recordWriter.Write("key_varchar_new", targetItem.Key);
                    recordWriter.Write("CONFIG_ID", _ConfigId);
                    recordWriter.Insert();
                    // Auto-linking passes false, so it avoids one reload per link and refreshes
                    // once at the end.
                    if (interactive)
                        RefreshDomainValues();
                }
                else
                {
                    if (interactive)
                        Application.MessageBox(Resources.EntryAlreadyExists);
                }
            }
            else if (interactive)
            {
                Application.MessageBox(Resources.ThereIsAlreadyAEntry);
            }
        }

        /// <summary>
        /// Deletes the entry whose id is the text of the selected row's first column, then reloads
        /// the list.
        /// </summary>
        private void buttonUnlinkDomainValuesBottom_Click(object sender, EventArgs e)
        {
            if (listLinkedDomainValues.SelectedItems.Count > 0)
            {
                var itemIndex = listLinkedDomainValues.SelectedItems[0].Index;
                var Id = listLinkedDomainValues.Items[itemIndex].Text;
                TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_DOMAIN_ENTRY where id=" + Id);
                RefreshDomainValues();
            }
        }

        /// <summary>
        /// Removes the pair formed by the selected items of the two item lists, with the same
        /// selection rules as linking.
        /// </summary>
        private void buttonUnlinkDomainValuesTop_Click(object sender, EventArgs e)
        {
            if ((listViewSourceDomainItem.SelectedItems.Count > 0) & (listViewTargetDomainItem.SelectedItems.Count > 0))
            {
                var sourceItem = (ColoredKeyValueListItem) listViewSourceDomainItem.SelectedItems[0];
                var targetItem = (ColoredKeyValueListItem) listViewTargetDomainItem.SelectedItems[0];
                UnLinkDomainValues(sourceItem, targetItem, true);
            }
        }

        /// <summary>
        /// Deletes by configuration id plus both keys, not by domain table id. Every row in this
        /// configuration with that key pair is removed. An empty key becomes an IS NULL test on the
        /// column that matches its key type. The list is reloaded whatever the interactive flag.
        /// </summary>
        private void UnLinkDomainValues(ColoredKeyValueListItem sourceItem, ColoredKeyValueListItem targetItem,
            bool interactive)
        {
            var sql = "delete from TB_MIG_MAPPING_DOMAIN_ENTRY where CONFIG_ID=" + _configItem.Id.ToString();
            if (sourceItem.Key == "")
                sql += _SourceKeyType == DataType.Number ? " and key_numeric_old is null" : " and key_varchar_old is null";
            else if (_SourceKeyType == DataType.Number)
                sql += " and key_numeric_old=" + sourceItem.Key + "";
            else
                sql += " and key_varchar_old='" + Forms.Tools.ToSQLValue(sourceItem.Key) + "'";
            if (targetItem.Key == "")
                sql += _TargetKeyType == DataType.Number ? " and key_numeric_new is null" : " and key_varchar_new is null";
            else if (_TargetKeyType == DataType.Number)
                sql += " and key_numeric_new=" + targetItem.Key + "";
            else
                sql += " and key_varchar_new='" + Forms.Tools.ToSQLValue(targetItem.Key) + "'";
            TargetConnectionTools.Execute(sql);
            RefreshDomainValues();
        }

        /// <summary>
        /// Reads the first selected entry. At the top row idx - 1 is -1, which SwapDomainValues
        /// ignores.
        /// </summary>
        private void buttonItemUp_Click(object sender, EventArgs e)
        {
            var idx = listLinkedDomainValues.SelectedItems[0].Index;
            SwapDomainValues(idx, idx - 1);
        }

        /// <summary>
        /// At the bottom row idx + 1 equals the item count, which SwapDomainValues ignores.
        /// </summary>
        private void buttonItemDown_Click(object sender, EventArgs e)
        {
            var idx = listLinkedDomainValues.SelectedItems[0].Index;
            SwapDomainValues(idx, idx + 1);
        }

        /// <summary>
        /// Exchanges the seq values of the two entries, found by the ids shown in the rows' first
        /// column. It then reloads and selects the row at idx2. Example: ids 11 and 12 with seq 3
        /// and 4 end with seq 4 and 3.
        /// </summary>
        private void SwapDomainValues(int idx1, int idx2)
        {
            // Both indexes must lie in [0, Count), so moves past either end do nothing.
            if (((idx1 >= 0) & (idx1 < listLinkedDomainValues.Items.Count)) &
                ((idx2 >= 0) & (idx2 < listLinkedDomainValues.Items.Count)))
            {
                var id1 = listLinkedDomainValues.Items[idx1].Text;
                var id2 = listLinkedDomainValues.Items[idx2].Text;
                // Both seq values are read before either update, so the second update still has
                // the first entry's old value.
                var seq1 = TargetConnectionTools.StrValue("select seq from TB_MIG_MAPPING_DOMAIN_ENTRY where id=" +
                                                          id1);
                var seq2 = TargetConnectionTools.StrValue("select seq from TB_MIG_MAPPING_DOMAIN_ENTRY where id=" +
                                                          id2);
                TargetConnectionTools.Execute("update TB_MIG_MAPPING_DOMAIN_ENTRY set seq=" + seq2 + " where id=" +
                                              id1);
                TargetConnectionTools.Execute("update TB_MIG_MAPPING_DOMAIN_ENTRY set seq=" + seq1 + " where id=" +
                                              id2);
                RefreshDomainValues();
                listLinkedDomainValues.Items[idx2].Selected = true;
                listLinkedDomainValues.Items[idx2].EnsureVisible();
            }
        }

        private void buttonAutoLinkDomanValues_Click(object sender, EventArgs e)
        {
            AutoLinkDomainValues();
        }

        /// <summary>
        /// Tries to link every target item to one source item by caption, compared upper-cased and
        /// trimmed. Each target is first colored red. It then tries three passes in order and stops
        /// at the first source that matches: equal captions, one caption containing the other, then
        /// equal Soundex codes. The target counts as done even when LinkDomainValues refuses the
        /// link, so later candidates for that target are not tried. Links need a selected domain
        /// table, as in LinkDomainValues.
        /// </summary>
        private void AutoLinkDomainValues()
        {
            foreach (ColoredKeyValueListItem targetItem in listViewTargetDomainItem.Items)
            {
                var done = false;
                targetItem.Color = MigrationManager.UseColor(System.Drawing.Color.Red);
                var targetCaption = targetItem.Caption.ToUpper().Trim();
                // The NULL target (empty key) is never matched automatically.
                if (targetItem.Key == "")
                    done = true;
                if (!done)
                {
                    // link same value
                    foreach (ColoredKeyValueListItem sourceItem in listViewSourceDomainItem.Items)
                    {
                        var sourceCaption = sourceItem.Caption.ToUpper().Trim();
                        if (targetCaption == sourceCaption)
                        {
                            LinkDomainValues(sourceItem, targetItem, false);
                            done = true;
                            break;
                        }
                    }
                }
                if (!done)
                {
                    // link contains
                    foreach (ColoredKeyValueListItem sourceItem in listViewSourceDomainItem.Items)
                    {
                        var sourceCaption = sourceItem.Caption.ToUpper().Trim();
                        // Example: target "OAK TREE" and source "OAK" match here. An empty target
                        // caption matches the first source item, because every string contains the
                        // empty string.
                        if (targetCaption.Contains(sourceCaption) | sourceCaption.Contains(targetCaption))
                        {
                            LinkDomainValues(sourceItem, targetItem, false);
                            done = true;
                            break;
                        }
                    }
                }
                if (!done)
                {
                    // link soundex
                    var targetSoundex = Soundex.ToSoundexCode(targetCaption);
                    foreach (ColoredKeyValueListItem sourceItem in listViewSourceDomainItem.Items)
                    {
                        var sourceCaption = sourceItem.Caption.ToUpper().Trim();
                        var sourceSoundex = Soundex.ToSoundexCode(sourceCaption);
                        if (sourceSoundex == targetSoundex)
                        {
                            LinkDomainValues(sourceItem, targetItem, false);
                            done = true;
                            break;
                        }
                    }
                }
            }
            // One reload after all links, since every link above was made non-interactively.
            RefreshDomainValues();
        }

        /// <summary>
        /// Copies each selected source item into the target domain table, unless a target row
        /// already has the same caption. The copy is refused outright when the target key and
        /// caption columns are the same column. An insert error is shown and the loop goes on with
        /// the next item. RefreshItemData runs once at the end.
        /// </summary>
        private void buttonCopyItem_Click(object sender, EventArgs e)
        {
            if (((Control) _DomainSettingsForm.listTargetKeyColumn).Text ==
                ((Control) _DomainSettingsForm.listTargetCaptionColumn).Text)
            {
                Application.MessageBox(Resources.CanNotCopyItem);
                return;
            }
            foreach (ColoredKeyValueListItem item in listViewSourceDomainItem.SelectedItems)
            {
                var coloredKeyValueListItem = item;
                var caption = coloredKeyValueListItem.Caption;
                var key = coloredKeyValueListItem.Key;
                var sql = "select count(*) from " + _TargetTableName + " where " +
                    ((Control) _DomainSettingsForm.listTargetCaptionColumn).Text + "='" +
                    Forms.Tools.ToSQLValue(caption) + "'";
                if (TargetConnectionTools.LngValue(sql) == 0)
                {
                    var recordWriter = new RecordWriter(TargetConnectionTools.Connection, _TargetTableName);
                    recordWriter.Clear();
                    if (_TargetKeyType == DataType.Number)
                    {
                        // For numeric targets the source key is dropped. The new key is 10001 if
                        // that value is free; otherwise WriteNext fills the key column.
                        key = "10001";
                        sql = "select count(*) from " + _TargetTableName + " where " +
                            ((Control) _DomainSettingsForm.listTargetKeyColumn).Text + "=" + key + "";
                        if (TargetConnectionTools.LngValue(sql) == 0)
                            recordWriter.Write(((Control) _DomainSettingsForm.listTargetKeyColumn).Text, key);
                        else
                            recordWriter.WriteNext(((Control) _DomainSettingsForm.listTargetKeyColumn).Text);
                    }
                    else
                    {
                        // For text targets the source key is kept if free. Otherwise the first
                        // unused string "1", "2", ... is taken. Example: "A", "1" and "2" in use
                        // give "3".
                        sql = "select count(*) from " + _TargetTableName + " where " +
                            ((Control) _DomainSettingsForm.listTargetKeyColumn).Text + "='" + Forms.Tools.ToSQLValue(key) +
                            "'";
                        if (TargetConnectionTools.LngValue(sql) > 0)
                        {
                            var i = 0;
                            do
                            {
                                i++;
                                sql = "select count(*) from " + _TargetTableName + " where " +
                                    ((Control) _DomainSettingsForm.listTargetKeyColumn).Text + "='" + i.ToString() +
                                    "'";
                            } while (TargetConnectionTools.LngValue(sql) != 0);
                            key = i.ToString();
                        }
                        recordWriter.Write(((Control) _DomainSettingsForm.listTargetKeyColumn).Text, key);
                    }
                    recordWriter.Write(((Control) _DomainSettingsForm.listTargetCaptionColumn).Text,
                        caption);
                    // copy the short value if possible
                    var sourceShortValue = "";
                    // Looks for a SHORT_VALUE column first, then KENNUNG, in the source table.
                    if (SourceConnectionTools.ObjectExists(_SourceTableName, "SHORT_VALUE"))
                        sourceShortValue = "SHORT_VALUE";
                    else if (SourceConnectionTools.ObjectExists(_SourceTableName, "KENNUNG"))
                        sourceShortValue = "KENNUNG";
                    if (sourceShortValue != "")
                    {
                        var sqlSourceShortValue = "select " + sourceShortValue + " from " +
                                                  _SourceTableName + " where " +
                                                  ((Control) _DomainSettingsForm.listSourceKeyColumn).Text + "=";
                        // Uses item.Key, the original source key, because key may have been
                        // replaced above.
                        if (_SourceKeyType == DataType.Number)
                            sqlSourceShortValue += item.Key + "";
                        else
                            sqlSourceShortValue += "'" + Forms.Tools.ToSQLValue(item.Key) + "'";
                        var shortValue = SourceConnectionTools.StrValue(sqlSourceShortValue);
                        // The short value is read in any case but written only when the target
                        // table has a SHORT_VALUE column.
                        if (TargetConnectionTools.ObjectExists(_TargetTableName, "SHORT_VALUE"))
                        {
                            recordWriter.Write("SHORT_VALUE", shortValue);
                        }
                    }
                    try
                    {
                        recordWriter.Insert();
                    }
                    catch (System.Exception ex)
                    {
                        Application.MessageBox(Resources.Error + ":" + ex.Message);
                    }
                }
                else
                {
                    Application.MessageBox(Resources.AItemWithThatValueAlreadyExists);
                }
            }
            RefreshItemData();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns the upper-cased enum name, e.g. Number becomes "NUMBER". GetDataType parses it
        /// back case-insensitively.
        /// </summary>
        private string GetDataTypeName(DataType dataType)
        {
            var dataTypeName = dataType.ToString().ToUpper();
            // A name containing a dot is cut to the part starting at its last dot.
            if (dataTypeName.Contains("."))
                dataTypeName = dataTypeName.Substring(dataTypeName.LastIndexOf(".", StringComparison.Ordinal));
            return dataTypeName;
        }

        /// <summary>
        /// An empty name means Number, the same default SaveChanges uses for an unset key column.
        /// Any other name that is not a DataType member makes Enum.Parse throw.
        /// </summary>
        private DataType GetDataType(string dataTypeName)
        {
            if (dataTypeName.Length == 0)
                return DataType.Number;
            var d = (DataType) Enum.Parse(typeof(DataType), dataTypeName, true);
            return d;
        }

        /// <summary>
        /// Stores the four column choices for the selected domain table. It also recomputes the key
        /// types that linking and unlinking use to choose between the numeric and varchar columns.
        /// Runs on every column change; with no table selected, nothing is saved. An empty key
        /// column counts as Number.
        /// </summary>
        private void SaveChanges()
        {
            if (listLinkedDomainTables.SelectedItems.Count > 0)
            {
                // Key types are set before anything is written, so the stored type names match the
                // values that linking reads.
                if (((Control) _DomainSettingsForm.listSourceKeyColumn).Text == "")
                    _SourceKeyType = DataType.Number;
                else
                    _SourceKeyType = SourceConnectionTools.GetDataType(_SourceTableName,
                        ((Control) _DomainSettingsForm.listSourceKeyColumn).Text);
                if (((Control) _DomainSettingsForm.listTargetKeyColumn).Text == "")
                    _TargetKeyType = DataType.Number;
                else
                    _TargetKeyType = TargetConnectionTools.GetDataType(_TargetTableName,
                        ((Control) _DomainSettingsForm.listTargetKeyColumn).Text);
                var itemIdx = listLinkedDomainTables.SelectedItems[0].Index;
                var linkedItem = (LinkedDomainsItem) listLinkedDomainTables.Items[itemIdx].Tag;
                var id = linkedItem.Id.ToString();
                var recordWriter = new RecordWriter(TargetConnectionTools.Connection, "TB_MIG_MAPPING_DOMAIN");
                // WriteKey with Update changes the existing TB_MIG_MAPPING_DOMAIN row of the
                // selected table rather than adding one.
                recordWriter.WriteKey("ID", long.Parse(id));
                recordWriter.Write("SOURCE_KEY_COLUMN_NAME", ((Control) _DomainSettingsForm.listSourceKeyColumn).Text);
                recordWriter.Write("SOURCE_CAPTION_COLUMN_NAME",
                    ((Control) _DomainSettingsForm.listSourceCaptionColumn).Text);
                recordWriter.Write("TARGET_KEY_COLUMN_NAME", ((Control) _DomainSettingsForm.listTargetKeyColumn).Text);
                recordWriter.Write("TARGET_CAPTION_COLUMN_NAME",
                    ((Control) _DomainSettingsForm.listTargetCaptionColumn).Text);
                recordWriter.Write("SOURCE_KEY_COLUMN_TYPE", GetDataTypeName(_SourceKeyType));
                recordWriter.Write("TARGET_KEY_COLUMN_TYPE", GetDataTypeName(_TargetKeyType));
                recordWriter.Write("CONFIG_ID", _ConfigId);
                recordWriter.Update();
                RefreshItemData();
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Each of the four column boxes saves right away when its selection changes.
        /// </summary>
        private void listSourceKeyColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveChanges();
        }

        private void listTargetKeyColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveChanges();
        }

        private void listSourceCaptionColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveChanges();
        }

        private void listTargetCaptionColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveChanges();
        }

        /// <summary>
        /// The drop-down lists are filled only when opened, with columns from the source or the
        /// target connection as tagged.
        /// </summary>
        private void listSourceKeyColumn_DropDown(object sender, EventArgs e)
        {
            FillColumnData(_DomainSettingsForm.listSourceKeyColumn, SourceConnectionTools.Connection, "SOURCE");
        }

        private void listTargetKeyColumn_DropDown(object sender, EventArgs e)
        {
            FillColumnData(_DomainSettingsForm.listTargetKeyColumn, TargetConnectionTools.Connection, "TARGET");
        }

        private void listSourceCaptionColumn_DropDown(object sender, EventArgs e)
        {
            FillColumnData(_DomainSettingsForm.listSourceCaptionColumn, SourceConnectionTools.Connection, "SOURCE");
        }

        private void listTargetCaptionColumn_DropDown(object sender, EventArgs e)
        {
            FillColumnData(_DomainSettingsForm.listTargetCaptionColumn, TargetConnectionTools.Connection, "TARGET");
        }

        /// <summary>
        /// Clears any previous error first, so the mark disappears once the name no longer matches
        /// an existing configuration name.
        /// </summary>
        private void textBoxMappingName_TextChanged(object sender, EventArgs e)
        {
            errorProvider1.Clear();
            if (_ConfigNames.Contains(textBoxMappingName.Text))
                errorProvider1.SetError(textBoxMappingName, Resources.InvalidMappingDefinitionName);
        }

        #region Resize

        private void listViewSourceTable_SizeChanged(object sender, EventArgs e)
        {
            // The single column follows the list width, kept 30 pixels narrower.
            columnHeaderSourceTable.Width = listViewSourceTable.Width - 30;
        }

        private void listViewTargetTable_SizeChanged(object sender, EventArgs e)
        {
            columnHeaderTargetTable.Width = listViewTargetTable.Width - 30;
        }

        private void listViewSourceDomainTable_SizeChanged(object sender, EventArgs e)
        {
            columnHeaderSourceDomainTable.Width = listViewSourceDomainTable.Width - 30;
        }

        private void listViewTargetDomainTable_SizeChanged(object sender, EventArgs e)
        {
            columnHeaderTargetDomainTable.Width = listViewTargetDomainTable.Width - 30;
        }

        private void listViewSourceColumn_SizeChanged(object sender, EventArgs e)
        {
            columnHeaderSourceColumns.Width = listViewSourceColumn.Width - 30;
        }

        private void listViewTargetColumn_SizeChanged(object sender, EventArgs e)
        {
            columnHeaderTargetColumns.Width = listViewTargetColumn.Width - 30;
        }

        private void listViewSourceDomainItem_SizeChanged(object sender, EventArgs e)
        {
            columnHeaderSourceDomainItem.Width = listViewSourceDomainItem.Width - 30;
        }

        private void listViewTargetDomainItem_SizeChanged(object sender, EventArgs e)
        {
            columnHeaderTargetDomainItem.Width = listViewTargetDomainItem.Width - 30;
        }

        private void listLinkedColumns_SizeChanged(object sender, EventArgs e)
        {
            RefreshSize();
        }

        private void listLinkedTables_SizeChanged(object sender, EventArgs e)
        {
            RefreshSize();
        }

        private void listLinkedDomainValues_SizeChanged(object sender, EventArgs e)
        {
            RefreshSize();
        }

        private void listLinkedDomainTables_SizeChanged(object sender, EventArgs e)
        {
            RefreshSize();
        }

        /// <summary>
        /// Gives the last column of each of the four mapping lists whatever width the fixed columns
        /// and a 30 pixel margin leave. Example: a 400 pixel wide value list with a 150 pixel
        /// old-item column gives a 220 pixel new-item column. A result of zero or less leaves the
        /// width unchanged.
        /// </summary>
        private void RefreshSize()
        {
            Int32 width = 0;
            width = listLinkedColumns.Width - columnAttributesPriority.Width - ColumnSourceColumn.Width -
                    ColumnTargetColumn.Width - 30;
            if (width > 0)
                ColumnRel.Width = width;

            width = listLinkedTables.Width - ColumnCompleted.Width - ColumnPriority.Width -
                    ColumnSourceTable.Width - ColumnTargetTable.Width - 30;
            if (width > 0)
                ColumnProperties.Width = width;

            width = listLinkedDomainValues.Width - columnItemOld.Width - 30;
            if (width > 0)
                columnItemNew.Width = width;

            width = listLinkedDomainTables.Width - ColumnTableCompleted.Width - ColumnTableId.Width -
                    ColumnTableSource.Width - 30;
            if (width > 0)
                ColumnTableTarget.Width = width;

        }

        private void progressBar1_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #endregion

        #endregion

        #region Refresh

        /// <summary>
        /// F5 clears the cached schema of both connections before reloading, so new or changed
        /// tables and columns appear rather than cached ones.
        /// </summary>
        private void listViewSourceTable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                SourceConnection.ClearCachedSchemaInfo();
                TargetConnection.ClearCachedSchemaInfo();
                RefreshTables();
            }
        }

        private void listViewTargetTable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                SourceConnection.ClearCachedSchemaInfo();
                TargetConnection.ClearCachedSchemaInfo();
                RefreshTables();
            }
        }

        private void listViewSourceDomainTable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                SourceConnection.ClearCachedSchemaInfo();
                TargetConnection.ClearCachedSchemaInfo();
                RefreshDomainTables();
            }
        }

        private void listViewTargetDomainTable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                SourceConnection.ClearCachedSchemaInfo();
                TargetConnection.ClearCachedSchemaInfo();
                RefreshDomainTables();
            }
        }

        private void listViewSourceDomainItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                SourceConnection.ClearCachedSchemaInfo();
                TargetConnection.ClearCachedSchemaInfo();
                RefreshDomainValues();
            }
        }

        private void listViewTargetDomainItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                SourceConnection.ClearCachedSchemaInfo();
                TargetConnection.ClearCachedSchemaInfo();
                RefreshDomainValues();
            }
        }

        private void listViewSourceColumn_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                SourceConnection.ClearCachedSchemaInfo();
                TargetConnection.ClearCachedSchemaInfo();
                RefreshColumns();
            }
        }

        private void listViewTargetColumn_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                SourceConnection.ClearCachedSchemaInfo();
                TargetConnection.ClearCachedSchemaInfo();
                RefreshColumns();
            }
        }

        /// <summary>
        /// F5 anywhere on the form reloads all four areas.
        /// </summary>
        private void Configuration_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
                RefreshAll();
        }

        /// <summary>
        /// The caches are cleared once, before all four reloads, so every list reads fresh schema
        /// information.
        /// </summary>
        private void RefreshAll()
        {
            SourceConnection.ClearCachedSchemaInfo();
            TargetConnection.ClearCachedSchemaInfo();
            RefreshTables();
            RefreshColumns();
            RefreshDomainTables();
            RefreshDomainValues();
        }

        #endregion

        #region Transformation Geometries Notice

        /// <summary>
        /// Chooses the notice in this order: missing application coordinate system, missing source
        /// coordinate system, equal systems (no transformation), otherwise a message naming the
        /// source system first and the application system second, plus a second line with the API
        /// note.
        /// </summary>
        private void SetTransformationGeometriesStatus()
        {
            var appCs = Document.Connection.DefaultCoordinateSystem;
            var dbCs = _AnalyseTables.DefaultCoordinateSystem;

            String noticeText;
            if (appCs == null)
            {
                noticeText = Autodesk.Map.IM.OracleDataImport.Properties.Resources
                    .CoordinateTransformationIsNotSupportedDueUndefinedCoordinateSystem;
            }
            else if (dbCs == null)
            {
                noticeText = Autodesk.Map.IM.OracleDataImport.Properties.Resources
                    .CoordinateTransformationIsNotSupportedDueUndefinedSourceCoordinateSystem;
            }
            else
            {
                if (appCs.Equals(dbCs))
                {
                    noticeText = Autodesk.Map.IM.OracleDataImport.Properties.Resources
                        .CoordinateTransformationIsNotNeeded;
                }
                else
                {
                    noticeText = String.Format(Autodesk.Map.IM.OracleDataImport.Properties.Resources
                        .TransformGeometriesFromCoordinateSystemAToCoordinateSystemB, dbCs.Name, appCs.Name);
                    noticeText += System.Environment.NewLine;
                    noticeText += Autodesk.Map.IM.OracleDataImport.Properties.Resources
                        .TransformationIsOnlySupportedWhenUsingTheTopobaseAPI;
                }
            }

            labelTransformGeometriesNotice.Text = noticeText;
        }

        #endregion

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
