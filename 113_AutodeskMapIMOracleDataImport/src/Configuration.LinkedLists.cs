/*
 * Builds and edits the table and column links of a migration configuration. The links are stored
 * as rows in TB_MIG_MAPPING_TABLE and TB_MIG_MAPPING_COLUMN on the target connection, and the
 * form's list views show them with colors. FillTableData and FillColumnData list schema tables or
 * columns behind a leading NULL placeholder, color each one as linked, unlinked, or unlinked and
 * empty, and report whether all of them are linked. The swap, delete and edit handlers change
 * mapping rows with SQL and then rebuild the lists through RefreshTables or RefreshColumns. The
 * auto-link routines first collect pairs, then select each pair in the two column lists and call
 * LinkColumns, which takes its columns from that selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.DAL.Oracle;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.DAL;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.OracleDataImport
{
    internal partial class Configuration : DocumentForm
    {
        /// <summary>
        /// Fills a column list for one table and returns true only when every listed column appears
        /// in linkedColumns. A column counts as linked either by exact match or by appearing as a
        /// token inside a mapped expression (see ContainsColumn). With markEmptyColumns set,
        /// unlinked columns are split into used (red, NotLinked) and unused (violet,
        /// EmptyNotLinked) via _AnalyseTables; without it every unlinked column is red.
        /// </summary>
        private bool FillColumnData(ListView listControl, ArrayList linkedColumns, Connection connection, string tablename, bool markEmptyColumns)
        {
            bool result = true;
            // The gray NULL entry is always added first, so it sits at index 0. The auto-null
            // routines rely on that position to pair a column with NULL.
            ColoredColumnListItem coloredColumnListItem = new ColoredColumnListItem();
            coloredColumnListItem.Value = "NULL";
            coloredColumnListItem.ColumnName = "NULL";
            coloredColumnListItem.Color = System.Drawing.Color.Gray;
            coloredColumnListItem.Text = coloredColumnListItem.Value;
            coloredColumnListItem.ForeColor = coloredColumnListItem.Color;
            listControl.Items.Add(coloredColumnListItem);
            // Columns are taken in the order returned by GetSortedAttributes, so list positions
            // follow that order.
            IAttribute[] sortedAttributes = GetSortedAttributes(connection, tablename).ToArray();
            foreach (IAttribute attribute in sortedAttributes)
            {
                string text = attribute.Name.ToUpper();
                // Columns whose upper-cased name starts with T2T, and the ROWID pseudo-column, are
                // never listed. They also never affect the returned flag.
                if (!(text.StartsWith("T2T", StringComparison.Ordinal)) & !(string.Equals(attribute.Name, "ROWID", System.StringComparison.OrdinalIgnoreCase)))
                {
                    ColoredColumnListItem coloredColumnListItem2 = new ColoredColumnListItem();
                    coloredColumnListItem2.ColumnName = text;
                    coloredColumnListItem2.Attribute = attribute;
                    // Missing size, precision or scale become 0, so every type field has a value
                    // even when the schema gives none.
                    coloredColumnListItem2.TypeLength = (attribute.Size.HasValue ? attribute.Size.Value : 0);
                    coloredColumnListItem2.TypePrecision = (attribute.Precision.HasValue ? attribute.Precision.Value : 0);
                    coloredColumnListItem2.TypeScale = (attribute.Scale.HasValue ? attribute.Scale.Value : 0);
                    // The display text is built before the Number precision fallback below, so it
                    // shows the precision as the schema reported it.
                    coloredColumnListItem2.Value = text + " " + coloredColumnListItem2.TypeDefinition();
                    coloredColumnListItem2.Text = coloredColumnListItem2.Value;
                    // For a Number column with no precision, the length is copied into
                    // TypePrecision. Example: size 10 with precision 0 gives TypePrecision 10.
                    if (coloredColumnListItem2.DataType == DataType.Number && coloredColumnListItem2.TypePrecision == 0)
                    {
                        coloredColumnListItem2.TypePrecision = coloredColumnListItem2.TypeLength;
                    }
                    // The name checked here is upper-case, while ContainsColumn's first check is
                    // an exact ordinal match. Stored mappings therefore match directly only when
                    // they are upper-case too.
                    if (!(ContainsColumn(linkedColumns, text)))
                    {
                        result = false;
                        bool isUsed = true;
                        if (markEmptyColumns)
                        {
                            isUsed = _AnalyseTables.IsColumnUsed(tablename, text);
                        }
                        if (isUsed)
                        {
                            coloredColumnListItem2.Color = MigrationManager.UseColor(System.Drawing.Color.Red);
                            coloredColumnListItem2.State = ItemState.NotLinked;
                        }
                        else
                        {
                            coloredColumnListItem2.Color = MigrationManager.UseColor(System.Drawing.Color.Violet);
                            coloredColumnListItem2.State = ItemState.EmptyNotLinked;
                        }
                    }
                    else
                    {
                        coloredColumnListItem2.Color = MigrationManager.UseColor(System.Drawing.Color.Green);
                        coloredColumnListItem2.State = ItemState.Linked;
                    }
                    coloredColumnListItem2.ForeColor = coloredColumnListItem2.Color;
                    // The image is looked up by the enum name of State, so ImageListProvider must
                    // hold images keyed Linked, NotLinked and EmptyNotLinked.
                    coloredColumnListItem2.ImageIndex = ImageListProvider.GetImageIndex(coloredColumnListItem2.State.ToString());
                    listControl.Items.Add(coloredColumnListItem2);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true if columnName is an entry of list, or appears as a whole token in any
        /// upper-cased entry. Brackets, commas, +, -, * and / are replaced by spaces, and the entry
        /// is padded with spaces at both ends. Example: "nvl(name,'x')" becomes " NVL NAME 'X'  ",
        /// which contains " NAME ", so NAME counts as linked. Underscores and dots are not
        /// separators, so FIRST_NAME or T.NAME do not match NAME. columnName itself is not
        /// upper-cased, so callers pass it upper-case.
        /// </summary>
        public bool ContainsColumn(ArrayList list, string columnName)
        {
            if (list.Contains(columnName))
            {
                return true;
            }
            foreach (string item in list)
            {
                string text = item.ToUpper();
                text = text.Replace("(", " ");
                text = text.Replace(")", " ");
                text = text.Replace(",", " ");
                text = text.Replace("+", " ");
                text = text.Replace("-", " ");
                text = text.Replace("*", " ");
                text = text.Replace("/", " ");
                text = text.Replace("/", " ");
                text = " " + text + " ";
                if (text.Contains(" " + columnName + " "))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the source and target table lists, the source views and the linked-table grid
        /// from the database, then updates both status labels and the button panels. _LoadingState
        /// is true while the lists are rebuilt and is reset before the last linked row is selected.
        /// </summary>
        private void RefreshTables()
        {
            _LoadingState = true;
            ArrayList sourceTableNames = new ArrayList();
            ArrayList targetTableNames = new ArrayList();
            // The selected positions are saved before clearing (0 when nothing is selected) and
            // restored at the end by index, not by name. If rows are added or removed, the
            // selection lands on whatever now sits at that index.
            int selectedTargetIndex = GetSelectedItem(listViewTargetTable);
            int selectedSourceIndex = GetSelectedItem(listViewSourceTable);
            sourceTableNames.Clear();
            targetTableNames.Clear();
            listViewTargetTable.Items.Clear();
            listViewSourceTable.Items.Clear();
            RecordReader recordReader = new RecordReader(TargetConnectionTools.Connection);
            // Mapping rows of this configuration are read in SEQ order. Source and target names
            // are collected upper-case and without duplicates, because a table may appear in
            // several links.
            recordReader.Open("select * from TB_MIG_MAPPING_TABLE where CONFIG_ID=" + _ConfigId.ToString() + " order by SEQ");
            while (recordReader.Read())
            {
                string item = recordReader.StrValue("SOURCE_TABLE_NAME").ToUpper();
                if (!(sourceTableNames.Contains(item)))
                {
                    sourceTableNames.Add(item);
                }
                item = recordReader.StrValue("TARGET_TABLE_NAME").ToUpper();
                if (!(targetTableNames.Contains(item)))
                {
                    targetTableNames.Add(item);
                }
            }
            recordReader.Close();
            // Only the source list gets empty-table coloring. The target list marks every unlinked
            // table red.
            bool targetTablesLinked = FillTableData(listViewTargetTable, targetTableNames, TargetConnectionTools.Connection, false);
            bool sourceTablesLinked = FillTableData(listViewSourceTable, sourceTableNames, SourceConnectionTools.Connection, true);
            if (targetTablesLinked & sourceTablesLinked)
            {
                labelStatusFeatureClasses.Text = Properties.Resources.StatusLinked;
            }
            else
            {
                labelStatusFeatureClasses.Text = Properties.Resources.StatusNotLinked;
            }
            // Source views are appended after the tables, sorted with ITable's default ordering.
            // Views starting with TB_ are left out. Views already used by a mapping are gray and
            // the rest light pink.
            List<ITable> views = new List<ITable>(SourceConnectionTools.Connection.GetSchemaInfo().GetAllViews());
            views.Sort();
            foreach (ITable view in views)
            {
                string viewName = view.Name.ToUpper();
                if (!(viewName.StartsWith("TB_", StringComparison.Ordinal)))
                {
                    ColoredListItem coloredListItem = new ColoredListItem();
                    coloredListItem.Value = viewName;
                    listViewSourceTable.Items.Add(coloredListItem);
                    if (!(sourceTableNames.Contains(viewName)))
                    {
                        coloredListItem.Color = MigrationManager.UseColor(System.Drawing.Color.LightPink);
                    }
                    else
                    {
                        coloredListItem.Color = MigrationManager.UseColor(System.Drawing.Color.Gray);
                    }
                    coloredListItem.ImageIndex = ImageListProvider.GetImageIndex("ObjectView");
                }
            }
            recordReader.Close();
            listLinkedTables.Items.Clear();
            // The configuration's link collection is reloaded so the grid shows the rows just
            // changed in the database. Each row's Tag holds its LinkedTablesItem, which the swap
            // and edit handlers read back.
            _configItem.LinkedTables.Refresh();
            bool allLinksComplete = true;
            foreach (Config.LinkedTablesItem linkedTablesItem in _configItem.LinkedTables)
            {
                ListViewItem row = listLinkedTables.Items.Add("");
                row.SubItems.Add(linkedTablesItem.Seq.ToString());
                row.SubItems.Add(linkedTablesItem.SourceTableName);
                row.SubItems.Add(linkedTablesItem.TargetTableName);
                row.SubItems.Add(linkedTablesItem.PropertyInfo);
                row.Tag = linkedTablesItem;
                row.ImageIndex = linkedTablesItem.ImageIndex;
                row.ForeColor = linkedTablesItem.Color;
                if (!linkedTablesItem.CompleteDefined)
                {
                    allLinksComplete = false;
                }
            }
            // With no links at all, attributes are reported as not linked, and both button panels
            // are disabled because their actions need a selected link.
            if (_configItem.LinkedTables.Count == 0)
            {
                allLinksComplete = false;
                panelButtonsLinkFeatureClasses.Enabled = false;
            }
            else
            {
                panelButtonsLinkFeatureClasses.Enabled = true;
            }
            panelButtonsLinkFeatureAttributes.Enabled = _configItem.LinkedTables.Count > 0;
            if (allLinksComplete)
            {
                labelStatusAttributes.Text = Properties.Resources.StatusLinked;
            }
            else
            {
                labelStatusAttributes.Text = Properties.Resources.StatusNotLinked;
            }
            _LoadingState = false;
            // The last link is selected and scrolled into view. AutoLinkTables depends on this to
            // continue with a link it just created, which shows up as the last row.
            if (listLinkedTables.Items.Count > 0)
            {
                listLinkedTables.Items[listLinkedTables.Items.Count - 1].Selected = true;
                listLinkedTables.Items[listLinkedTables.Items.Count - 1].EnsureVisible();
            }
            listLinkedTables.Refresh();
            SetSelectedItem(listViewTargetTable, selectedTargetIndex);
            SetSelectedItem(listViewSourceTable, selectedSourceIndex);
        }

        /// <summary>
        /// Returns the index of the first selected row, or 0 when nothing is selected.
        /// </summary>
        private int GetSelectedItem(ListView listview)
        {
            if (listview.SelectedItems.Count > 0)
            {
                return listview.SelectedItems[0].Index;
            }
            return 0;
        }

        /// <summary>
        /// Restores a selection by position. An index at or past the item count is ignored, so a
        /// list that shrank keeps no selection.
        /// </summary>
        private void SetSelectedItem(ListView listview, int selectedItemIndex)
        {
            if (selectedItemIndex < listview.Items.Count)
            {
                listview.SelectedIndices.Add(selectedItemIndex);
                if (listview.SelectedItems.Count > 0)
                {
                    listview.SelectedItems[0].EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Lists physical tables of a connection after the NULL placeholder and returns true only
        /// when each listed table name is in linkedTables. Views, synonyms, names containing $,
        /// names starting with TB_, and JOB_SWITCH are skipped. Linked tables end up black,
        /// overriding the green set first; unlinked tables are violet when colorEmptyTables is set
        /// and _AnalyseTables lists them as having no records, and red otherwise.
        /// </summary>
        private bool FillTableData(ListView listControl, ArrayList linkedTables, Connection connection, bool colorEmptyTables)
        {
            bool result = true;
            ColoredListItem coloredListItem = new ColoredListItem();
            coloredListItem.Value = "NULL";
            coloredListItem.Color = System.Drawing.Color.Gray;
            coloredListItem.Text = coloredListItem.Value;
            listControl.Items.Add(coloredListItem);
            IEnumerable<ITable> allTables = connection.GetSchemaInfo().GetAllTables();
            foreach (ITable table in allTables)
            {
                string text = table.Name.ToUpper();
                if (!(table.IsView) & !(table.IsSynonym) && !(text.Contains("$")) & !(text.StartsWith("TB_", StringComparison.Ordinal)) & !(text.ToUpper() == "JOB_SWITCH"))
                {
                    ColoredListItem coloredListItem2 = new ColoredListItem();
                    coloredListItem2.Value = text;
                    coloredListItem2.Text = coloredListItem2.Value;
                    coloredListItem2.Color = MigrationManager.UseColor(System.Drawing.Color.Green);
                    coloredListItem2.State = ItemState.Linked;
                    if (!(linkedTables.Contains(text)))
                    {
                        if ((_AnalyseTables.TablesWithoutRecords.Contains(text)) & colorEmptyTables)
                        {
                            coloredListItem2.Color = MigrationManager.UseColor(System.Drawing.Color.Violet);
                            coloredListItem2.State = ItemState.EmptyNotLinked;
                        }
                        else
                        {
                            coloredListItem2.Color = MigrationManager.UseColor(System.Drawing.Color.Red);
                            coloredListItem2.State = ItemState.NotLinked;
                        }
                        result = false;
                    }
                    else
                    {
                        coloredListItem2.Color = System.Drawing.Color.Black;
                        coloredListItem2.State = ItemState.Linked;
                    }
                    coloredListItem2.ImageIndex = ImageListProvider.GetImageIndex(coloredListItem2.State.ToString());
                    coloredListItem2.ForeColor = coloredListItem2.Color;
                    listControl.Items.Add(coloredListItem2);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads SelectedItems[0], so a linked table row must be selected when this runs. Moving
        /// the first row up is ignored by the bounds check in SwapTableEntries.
        /// </summary>
        private void buttonTableUp_Click(object sender, EventArgs e)
        {
            int index = listLinkedTables.SelectedItems[0].Index;
            SwapTableEntries(index, index - 1);
        }

        private void buttonTableDown_Click(object sender, EventArgs e)
        {
            int index = listLinkedTables.SelectedItems[0].Index;
            SwapTableEntries(index, index + 1);
        }

        /// <summary>
        /// Swaps the SEQ values of two table mappings in the database and rebuilds the grid, which
        /// lists links in that order. Both indexes must be inside the grid, otherwise nothing
        /// happens. Example: rows with SEQ 10 and 20 get 20 and 10. Position idx2 is then selected,
        /// where the moved entry now sits.
        /// </summary>
        private void SwapTableEntries(int idx1, int idx2)
        {
            if (idx1 >= 0 & idx1 < listLinkedTables.Items.Count & idx2 >= 0 & idx2 < listLinkedTables.Items.Count)
            {
                Config.LinkedTablesItem linkedTablesItem = (Config.LinkedTablesItem)listLinkedTables.Items[idx1].Tag;
                Config.LinkedTablesItem linkedTablesItem2 = (Config.LinkedTablesItem)listLinkedTables.Items[idx2].Tag;
                string id1 = linkedTablesItem.Id.ToString();
                string id2 = linkedTablesItem2.Id.ToString();
                // Both SEQ values are read before either update. Writing first would overwrite the
                // value that the second statement needs.
                string seq1 = TargetConnectionTools.StrValue("select seq from TB_MIG_MAPPING_TABLE where id=" + id1);
                string seq2 = TargetConnectionTools.StrValue("select seq from TB_MIG_MAPPING_TABLE where id=" + id2);
                TargetConnectionTools.Execute("update TB_MIG_MAPPING_TABLE set seq=" + seq2 + " where id=" + id1);
                TargetConnectionTools.Execute("update TB_MIG_MAPPING_TABLE set seq=" + seq1 + " where id=" + id2);
                RefreshTables();
                listLinkedTables.Items[idx2].Selected = true;
                listLinkedTables.Items[idx2].EnsureVisible();
            }
        }

        private void buttonColumnUp_Click(object sender, EventArgs e)
        {
            int index = listLinkedColumns.SelectedItems[0].Index;
            SwapColumnEntries(index, index - 1);
        }

        private void buttonColumnDown_Click(object sender, EventArgs e)
        {
            int index = listLinkedColumns.SelectedItems[0].Index;
            SwapColumnEntries(index, index + 1);
        }

        /// <summary>
        /// Same swap as SwapTableEntries, but for column mappings. Each column row's Tag holds the
        /// TB_MIG_MAPPING_COLUMN id, and the list is rebuilt by RefreshColumns.
        /// </summary>
        private void SwapColumnEntries(int idx1, int idx2)
        {
            if (idx1 >= 0 & idx1 < listLinkedColumns.Items.Count & idx2 >= 0 & idx2 < listLinkedColumns.Items.Count)
            {
                string id1 = listLinkedColumns.Items[idx1].Tag.ToString();
                string id2 = listLinkedColumns.Items[idx2].Tag.ToString();
                string seq1 = TargetConnectionTools.StrValue("select seq from TB_MIG_MAPPING_COLUMN where id=" + id1);
                string seq2 = TargetConnectionTools.StrValue("select seq from TB_MIG_MAPPING_COLUMN where id=" + id2);
                TargetConnectionTools.Execute("update TB_MIG_MAPPING_COLUMN set seq=" + seq2 + " where id=" + id1);
                TargetConnectionTools.Execute("update TB_MIG_MAPPING_COLUMN set seq=" + seq1 + " where id=" + id2);
                RefreshColumns();
                listLinkedColumns.Items[idx2].Selected = true;
                listLinkedColumns.Items[idx2].EnsureVisible();
            }
        }

        private void buttonDeleteTableEntry_Click(object sender, EventArgs e)
        {
            DeleteTableEntry();
        }

        /// <summary>
        /// Removes the selected table link and all of its column mappings, then rebuilds the table
        /// lists. Does nothing when no link is selected.
        /// </summary>
        private void DeleteTableEntry()
        {
            if (listLinkedTables.SelectedItems.Count > 0)
            {
                Config.LinkedTablesItem selectedLinkedTableItem = SelectedLinkedTableItem;
                int id = selectedLinkedTableItem.Id;
                UnLinkTables(id);
                RefreshTables();
            }
        }

        /// <summary>
        /// The table mapping row is deleted first, then every column mapping that points to it
        /// through table_id. The three column lists are cleared because they showed the columns of
        /// the removed link.
        /// </summary>
        private void UnLinkTables(int id)
        {
            TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_TABLE where id=" + id.ToString());
            TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_COLUMN where table_id=" + id.ToString());
            listViewTargetColumn.Items.Clear();
            listViewSourceColumn.Items.Clear();
            listLinkedColumns.Items.Clear();
        }

        private void buttonDeleteColumnEntry_Click(object sender, EventArgs e)
        {
            DeleteColumnEntry();
        }

        private void DeleteColumnEntry()
        {
            if (listLinkedColumns.SelectedItems.Count > 0)
            {
                int index = listLinkedColumns.SelectedItems[0].Index;
                string text = listLinkedColumns.Items[index].Tag.ToString();
                TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_COLUMN where id=" + text);
                RefreshColumns();
            }
        }

        /// <summary>
        /// Source connection of the migration, taken from the source connection tools.
        /// </summary>
        private Connection SourceConnection
        {
            get
            {
                return _SourceConnectionTools.Connection;
            }
        }

        /// <summary>
        /// Target connection, which is the connection of the hosting document.
        /// </summary>
        private Connection TargetConnection
        {
            get
            {
                return base.Document.Connection;
            }
        }

        /// <summary>
        /// Loads the selected table mapping into TablePropertiesForm and, on OK, writes the
        /// editable flags and filters back by ID before refreshing. If the row is not found, the
        /// dialog opens with its defaults. Source and target table names are shown but not written
        /// back, so this dialog cannot change which tables are linked.
        /// </summary>
        private void buttonEditTableEntry_Click(object sender, EventArgs e)
        {
            if (listLinkedTables.SelectedItems.Count > 0)
            {
                TablePropertiesForm tablePropertiesForm = new TablePropertiesForm(base.Application);
                Config.LinkedTablesItem linkedTablesItem = (Config.LinkedTablesItem)listLinkedTables.SelectedItems[0].Tag;
                RecordReader recordReader = new RecordReader(TargetConnectionTools.Connection);
                recordReader.Open("select * from TB_MIG_MAPPING_TABLE where id=" + linkedTablesItem.Id.ToString());
                if (recordReader.Read())
                {
                    tablePropertiesForm.SourceDatabaseName = SourceConnection.Identifier.ShortConnectionString;
                    tablePropertiesForm.TargetDatabaseName = TargetConnection.Identifier.ShortConnectionString;
                    tablePropertiesForm.SourceTable = recordReader.StrValue("SOURCE_TABLE_NAME");
                    tablePropertiesForm.TargetTable = recordReader.StrValue("TARGET_TABLE_NAME");
                    tablePropertiesForm.Commentary = recordReader.StrValue("COMMENTARY");
                    tablePropertiesForm.Filter = recordReader.StrValue("FILTER");
                    tablePropertiesForm.Active = recordReader.BoolValue("ACTIVE");
                    tablePropertiesForm.UseLoader = recordReader.BoolValue("USE_LOADER");
                    tablePropertiesForm.UseApi = recordReader.BoolValue("USE_API");
                    tablePropertiesForm.UseDistinct = recordReader.BoolValue("USE_DISTINCT");
                    tablePropertiesForm.UseUpdate = recordReader.BoolValue("USE_UPDATE");
                    tablePropertiesForm.UpdateFilter = recordReader.StrValue("UPDATE_FILTER");
                }
                recordReader.Close();
                if (tablePropertiesForm.ShowDialog() == DialogResult.OK)
                {
                    RecordWriter recordWriter = new RecordWriter(TargetConnectionTools.Connection, "TB_MIG_MAPPING_TABLE");
                    recordWriter.WriteKey("ID", linkedTablesItem.Id);
                    recordWriter.Write("COMMENTARY", tablePropertiesForm.Commentary);
                    recordWriter.Write("FILTER", tablePropertiesForm.Filter);
                    recordWriter.Write("ACTIVE", tablePropertiesForm.Active);
                    recordWriter.Write("USE_LOADER", tablePropertiesForm.UseLoader);
                    recordWriter.Write("USE_DISTINCT", tablePropertiesForm.UseDistinct);
                    recordWriter.Write("USE_UPDATE", tablePropertiesForm.UseUpdate);
                    recordWriter.Write("USE_API", tablePropertiesForm.UseApi);
                    recordWriter.Write("UPDATE_FILTER", tablePropertiesForm.UpdateFilter);
                    recordWriter.Update();
                    RefreshTables();
                }
            }
        }

        /// <summary>
        /// Loads the selected column mapping into ColumnPropertiesForm, offers the domain mappings,
        /// and on OK writes the edited fields back by ID before rebuilding the columns. The Tag
        /// must hold a numeric id, because long.Parse is used on it when saving. TARGET_COLUMN_NAME
        /// is displayed but not saved.
        /// </summary>
        private void buttonEditColumnEntry_Click(object sender, EventArgs e)
        {
            if (listLinkedColumns.SelectedItems.Count > 0)
            {
                ColumnPropertiesForm columnPropertiesForm = new ColumnPropertiesForm(base.Application);
                int index = listLinkedColumns.SelectedItems[0].Index;
                string text = listLinkedColumns.Items[index].Tag.ToString();
                long domainMappingId = 0L;
                RecordReader recordReader = new RecordReader(TargetConnectionTools.Connection);
                recordReader.Open("select * from TB_MIG_MAPPING_COLUMN where id=" + text);
                if (recordReader.Read())
                {
                    columnPropertiesForm.textBoxCommentary.Text = recordReader.StrValue("COMMENTARY");
                    columnPropertiesForm.textBoxSourceValue.Text = recordReader.StrValue("SOURCE_COLUMN_VALUE");
                    columnPropertiesForm.checkBoxActive.Checked = recordReader.BoolValue("ACTIVE");
                    domainMappingId = recordReader.LngValue("DOMAIN_MAPPING_ID");
                    columnPropertiesForm.textBoxPostSql.Text = recordReader.StrValue("POST_SQL");
                    columnPropertiesForm.textBoxTargetTmpColumn.Text = recordReader.StrValue("TARGET_TMP_COLUMN_NAME");
                    columnPropertiesForm.textBoxTargetColumn.Text = recordReader.StrValue("TARGET_COLUMN_NAME");
                }
                recordReader.Close();
                // The None entry has key "0" and is selected first. A later entry whose key equals
                // the stored DOMAIN_MAPPING_ID as text replaces that selection. Choosing None
                // saves 0 through the Long conversion below.
                columnPropertiesForm.listDomainMapping.Items.Clear();
                columnPropertiesForm.listDomainMapping.Items.Add(new KeyValueItem("0", Properties.Resources.NoneDomainMapping));
                columnPropertiesForm.listDomainMapping.SelectedIndex = 0;
                foreach (KeyValueItem domainMapping in _DomainMappingList)
                {
                    columnPropertiesForm.listDomainMapping.Items.Add(domainMapping);
                    if (domainMapping.Key == domainMappingId.ToString())
                    {
                        columnPropertiesForm.listDomainMapping.SelectedIndex = columnPropertiesForm.listDomainMapping.Items.Count - 1;
                    }
                }
                columnPropertiesForm.labelSourceAttribute.Text = string.Format(Properties.Resources.SourceAttributeForXY, _manager.SourceConnection.Identifier.ShortConnectionString);
                columnPropertiesForm.labelFinalAttribute.Text = string.Format(Properties.Resources.FinalAttributeForXY, ((Connection)base.Document.Connection).Identifier.ShortConnectionString);
                if (columnPropertiesForm.ShowDialog() == DialogResult.OK)
                {
                    RecordWriter recordWriter = new RecordWriter(TargetConnectionTools.Connection, "TB_MIG_MAPPING_COLUMN");
                    recordWriter.WriteKey("ID", long.Parse(text));
                    recordWriter.Write("COMMENTARY", columnPropertiesForm.textBoxCommentary.Text);
                    recordWriter.Write("SOURCE_COLUMN_VALUE", columnPropertiesForm.textBoxSourceValue.Text);
                    KeyValueItem keyValueItem = (KeyValueItem)columnPropertiesForm.listDomainMapping.SelectedItem;
                    recordWriter.WriteAs("DOMAIN_MAPPING_ID", keyValueItem.Key, RecordWriter.TargetDataType.Long);
                    recordWriter.Write("ACTIVE", columnPropertiesForm.checkBoxActive.Checked);
                    recordWriter.Write("POST_SQL", columnPropertiesForm.textBoxPostSql.Text);
                    recordWriter.Write("TARGET_TMP_COLUMN_NAME", columnPropertiesForm.textBoxTargetTmpColumn.Text);
                    recordWriter.Update();
                    RefreshColumns();
                }
            }
        }

        /// <summary>
        /// Saves an in-place edit of a linked column's label as its SOURCE_COLUMN_VALUE. Label is
        /// null when the edit was cancelled, and then nothing is written.
        /// </summary>
        private void listLinkedColumns_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            int index = listLinkedColumns.SelectedItems[0].Index;
            string text = listLinkedColumns.Items[index].Tag.ToString();
            if (!(e.Label is not null))
            {
                return;
            }
            bool isExpression = false;
            string label = e.Label;
            RecordWriter recordWriter = new RecordWriter(TargetConnectionTools.Connection, "TB_MIG_MAPPING_COLUMN");
            recordWriter.WriteKey("ID", long.Parse(text));
            recordWriter.Write("SOURCE_COLUMN_VALUE", label);
            // A label with a space, a line break or "(" is treated as an expression, for example
            // "NVL(A,0)". Its temporary target column is cleared and the list rebuilt. A plain
            // name such as ROAD_NAME is saved without a refresh, since the list already shows the
            // edited text.
            if ((label.Contains(" ") | label.Contains(Environment.NewLine)) || label.Contains("("))
            {
                recordWriter.Write("TARGET_TMP_COLUMN_NAME", "");
                isExpression = true;
            }
            recordWriter.Update();
            if (isExpression)
            {
                RefreshColumns();
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Switches to the domain values tab and, when a column link is selected, passes its
        /// mapping id to ActivateItem.
        /// </summary>
        private void buttonMappings_Click(object sender, EventArgs e)
        {
            ShowDomainMappingForm();
            if (listLinkedColumns.SelectedItems.Count > 0)
            {
                int index = listLinkedColumns.SelectedItems[0].Index;
                string text = listLinkedColumns.Items[index].Tag.ToString();
                ActivateItem(text);
            }
        }

        private void ShowDomainMappingForm()
        {
            tabControlMain.SelectedTab = tabPageDomainValues;
        }

        private void listLinkedColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Repaints both column lists once the user finishes resizing the form.
        /// </summary>
        private void Configuration_ResizeEnd(object sender, EventArgs e)
        {
            listViewSourceColumn.Refresh();
            listViewTargetColumn.Refresh();
        }

        /// <summary>
        /// Runs table auto-linking with the options chosen in AutoLinkOptionForm. The form is
        /// locked only for the duration of the run.
        /// </summary>
        private void buttonAutoLinkTables_Click(object sender, EventArgs e)
        {
            AutoLinkOptionForm autoLinkOptionForm = new AutoLinkOptionForm(base.Document);
            if (autoLinkOptionForm.ShowDialog() == DialogResult.OK)
            {
                LockApplication(true);
                AutoLinkTables(autoLinkOptionForm.checkLinkDomainTables.Checked, autoLinkOptionForm.checkTopobaseApi.Checked);
                LockApplication(false);
            }
        }

        /// <summary>
        /// Disables the tabs, the bottom panel and the window's control box while value is true,
        /// and re-enables them when it is false.
        /// </summary>
        private void LockApplication(bool value)
        {
            tabControlMain.Enabled = !value;
            panelBottom.Enabled = !value;
            ControlBox = !value;
        }

        /// <summary>
        /// Links each target table to the source table of the same name, then links its same-named
        /// columns. candidateCount counts candidate tables including those with no source match, while count
        /// includes filtered tables, so progress may stop below count.
        /// </summary>
        private void AutoLinkTables(bool linkDomains, bool useTopobaseApi)
        {
            ISchemaInfo schemaInfo = SourceConnectionTools.Connection.GetSchemaInfo();
            ISchemaInfo schemaInfo2 = TargetConnectionTools.Connection.GetSchemaInfo();
            List<ITable> list = new List<ITable>(schemaInfo2.GetAllTables());
            int candidateCount = 0;
            int count = list.Count;
            foreach (ITable item in list)
            {
                if (!(item.IsView) & !(item.IsSynonym) && !(item.Name.Contains("$")) & !(item.Name.ToUpper().StartsWith("TB_", StringComparison.Ordinal)) & !(item.Name.ToUpper() == "JOB_SWITCH"))
                {
                    bool shouldLink = true;
                    // Tables ending in _TBD are only linked when linkDomains is set.
                    if (!linkDomains && item.Name.ToUpper().EndsWith("_TBD", StringComparison.Ordinal))
                    {
                        shouldLink = false;
                    }
                    if (shouldLink)
                    {
                        tabControlMain.SelectedTab = tabPageTables;
                        // DoEvents lets the tab switch and progress show between tables, because
                        // the whole run happens on the UI thread.
                        System.Windows.Forms.Application.DoEvents();
                        candidateCount++;
                        string text = item.Name.ToUpper();
                        ITable table;
                        // A target table is only linked when the source schema has a table of the
                        // same upper-case name. Otherwise it still counts in candidateCount but
                        // gets no link.
                        if (schemaInfo.TryGetTable(text, out table))
                        {
                            string sourceTableName = text;
                            UpdateStatusbar(text, candidateCount, count);
                            LinkTables(sourceTableName, text, true, useTopobaseApi);
                            RefreshTables();
                            // The new link is selected as the last grid row before the column
                            // step. AutoLinkColumnsSameName works on the selected link and the
                            // column lists.
                            listLinkedTables.SelectedIndices.Clear();
                            listLinkedTables.SelectedIndices.Add(listLinkedTables.Items.Count - 1);
                            tabControlMain.SelectedTab = tabPageAttributes;
                            System.Windows.Forms.Application.DoEvents();
                            AutoLinkColumnsSameName(true);
                        }
                    }
                }
            }
            // Resets the status bar once every table has been processed.
            UpdateStatusbar("", 0L, 0L);
            tabControlMain.SelectedTab = tabPageTables;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Does nothing without a selected table link. The chosen steps run in a fixed order: empty
        /// columns to NULL, then same-name links, then NULL for the rest. Each step ends with
        /// RefreshColumns, so the next step sees the states left by the one before.
        /// </summary>
        private void buttonAutoLinkColumns_Click(object sender, EventArgs e)
        {
            if (listLinkedTables.SelectedItems.Count == 0) return;
            AutoLinkColumnForm autoLinkColumnForm = new AutoLinkColumnForm(base.Document);
            if (autoLinkColumnForm.ShowDialog() == DialogResult.OK)
            {
                if (autoLinkColumnForm.checkLinkEmptyNull.Checked)
                {
                    AutoNullEmptyColumns();
                }
                if (autoLinkColumnForm.checkSameName.Checked)
                {
                    AutoLinkColumnsSameName(false);
                }
                if (autoLinkColumnForm.checkLinkNull.Checked)
                {
                    AutoNullColumns();
                }
            }
        }

        /// <summary>
        /// Pairs each target column with the first source column of the same name, skipping the
        /// NULL placeholder. A pair is dropped if this table already has a mapping whose
        /// upper-cased SOURCE_COLUMN_VALUE equals that name. Either way the search for that target
        /// column stops at the first name match. linkDomanValues is passed on to LinkColumns.
        /// </summary>
        private void AutoLinkColumnsSameName(bool linkDomanValues)
        {
            ArrayList pairs = new ArrayList();
            Config.LinkedTablesItem selectedLinkedTableItem = SelectedLinkedTableItem;
            string tableId = selectedLinkedTableItem.Id.ToString();
            foreach (ColoredColumnListItem targetColumn in listViewTargetColumn.Items)
            {
                foreach (ColoredColumnListItem sourceColumn in listViewSourceColumn.Items)
                {
                    if (!(targetColumn.ColumnName != sourceColumn.ColumnName || targetColumn.ColumnName == "NULL"))
                    {
                        // Single quotes are doubled for the SQL literal. Example: O'NEIL is sent
                        // as 'O''NEIL'.
                        string countSql = "select count(*) from TB_MIG_MAPPING_COLUMN where upper(SOURCE_COLUMN_VALUE)='" + sourceColumn.ColumnName.Replace("'", "''") + "' and TABLE_ID=" + tableId;
                        if (TargetConnectionTools.LngValue(countSql) != 0L)
                        {
                            break;
                        }
                        DictionaryEntry pair = default(DictionaryEntry);
                        pair.Key = targetColumn;
                        pair.Value = sourceColumn;
                        pairs.Add(pair);
                        break;
                    }
                }
            }
            // LinkColumns takes no column arguments, so each pair is handed over by clearing both
            // selections and selecting just its two items.
            foreach (DictionaryEntry pair in pairs)
            {
                listViewTargetColumn.SelectedItems.Clear();
                ColoredColumnListItem targetItem = (ColoredColumnListItem)pair.Key;
                targetItem.Selected = true;
                listViewSourceColumn.SelectedItems.Clear();
                ColoredColumnListItem sourceItem = (ColoredColumnListItem)pair.Value;
                sourceItem.Selected = true;
                LinkColumns(interactive: false, linkDomanValues);
            }
            RefreshColumns();
        }

        /// <summary>
        /// Pairs every target column whose State differs from the enum default with the source NULL
        /// placeholder at index 0. It then pairs every such source column with the target NULL
        /// placeholder, and links all pairs without domain values.
        /// </summary>
        private void AutoNullColumns()
        {
            ArrayList pairs = new ArrayList();
            foreach (ColoredColumnListItem targetColumn in listViewTargetColumn.Items)
            {
                if (!(targetColumn.ColumnName == "NULL") && targetColumn.State != default(ItemState))
                {
                    DictionaryEntry pair = default(DictionaryEntry);
                    pair.Key = targetColumn;
                    pair.Value = listViewSourceColumn.Items[0];
                    pairs.Add(pair);
                }
            }
            foreach (ColoredColumnListItem sourceColumn in listViewSourceColumn.Items)
            {
                if (!(sourceColumn.ColumnName == "NULL") && sourceColumn.State != default(ItemState))
                {
                    DictionaryEntry pair = new DictionaryEntry();
                    pair.Key = listViewTargetColumn.Items[0];
                    pair.Value = sourceColumn;
                    pairs.Add(pair);
                }
            }
            foreach (DictionaryEntry pair in pairs)
            {
                listViewTargetColumn.SelectedItems.Clear();
                ColoredColumnListItem targetItem = (ColoredColumnListItem)pair.Key;
                targetItem.Selected = true;
                listViewSourceColumn.SelectedItems.Clear();
                ColoredColumnListItem sourceItem = (ColoredColumnListItem)pair.Value;
                sourceItem.Selected = true;
                LinkColumns(false, linkDomainValues: false);
            }
            RefreshColumns();
        }

        /// <summary>
        /// Links only source columns marked EmptyNotLinked to the target NULL placeholder at index
        /// 0. Those marks exist only when the source list was filled with empty-column analysis.
        /// </summary>
        private void AutoNullEmptyColumns()
        {
            ArrayList pairs = new ArrayList();
            Config.LinkedTablesItem selectedLinkedTableItem = SelectedLinkedTableItem;
            foreach (ColoredColumnListItem sourceColumn in listViewSourceColumn.Items)
            {
                if (!(sourceColumn.ColumnName == "NULL") && sourceColumn.State == ItemState.EmptyNotLinked)
                {
                    DictionaryEntry pair = default(DictionaryEntry);
                    pair.Key = listViewTargetColumn.Items[0];
                    pair.Value = sourceColumn;
                    pairs.Add(pair);
                }
            }
            // Each pair is selected before LinkColumns is called, the same way as in
            // AutoLinkColumnsSameName. The list is rebuilt once after all pairs are linked.
            foreach (DictionaryEntry pair in pairs)
            {
                listViewTargetColumn.SelectedItems.Clear();
                ColoredColumnListItem targetItem = (ColoredColumnListItem)pair.Key;
                targetItem.Selected = true;
                listViewSourceColumn.SelectedItems.Clear();
                ColoredColumnListItem sourceItem = (ColoredColumnListItem)pair.Value;
                sourceItem.Selected = true;
                LinkColumns(false, linkDomainValues: false);
            }
            RefreshColumns();
        }
    }
}
