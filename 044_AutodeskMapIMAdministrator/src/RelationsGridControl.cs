/*
 * Lets the user pick, for one attribute or feature class, between no relation, a relation to a
 * domain, or relations to other feature classes, with per-class settings edited in a grid. A
 * LoadRelations overload must run first: it sets FeatureClass and Attribute, fills the domain
 * combo and binds one RelationSetting row per other feature class. The grid's mouse-down,
 * dirty-state, value-changed and mouse-up handlers pass a GridPropertyChanged through the grid's
 * Tag, so that one edit is copied to every row that was selected. Callers read the result through
 * RelationSettings, SelectedDomain, SelectDomain and SelectNoneRelation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// リレーションのグリッドを設定するためのユーザーコントロール
    /// </summary>
    public partial class RelationsGridControl : UserControl
    {
        #region プロパティ

        /// <summary>
        /// Existing relations between feature classes, keyed by parent feature class ID, and
        /// rebuilt on each load to seed the grid rows; Hashtable.Add throws ArgumentException if
        /// two relations share a parent ID.
        /// </summary>
        private Hashtable originalRelations;
        /// <summary>
        /// Stays null until a LoadRelations overload runs, so the public getter throws before that.
        /// </summary>
        private FeatureClass featureClass;
        /// <summary>
        /// Return feature class
        /// </summary>
        public FeatureClass FeatureClass
        {
            get
            {
                if (this.featureClass == null)
                {
                    throw new InvalidOperationException($"{nameof(this.FeatureClass)} is not set. Use {nameof(this.LoadRelations)}().");
                }

                return this.featureClass;
            }
            private set { this.featureClass = value; }
        }

        /// <summary>
        /// Get TBConnection
        /// </summary>
        public TBConnection TBConnection
        {
            get
            {
                if (this.FeatureClass == null)
                {
                    throw new InvalidOperationException($"{nameof(this.FeatureClass)} or {nameof(this.Attribute)} is not set. Use {nameof(this.LoadRelations)}().");
                }

                // The connection always comes from the loaded feature class, so every lookup of
                // domains, feature classes and relations uses that class's connection.
                return this.FeatureClass.Connection;
            }
        }

        /// <summary>
        /// Only LoadRelations(Attribute) sets this; the private loader reads the field directly, so
        /// a null attribute skips the type check instead of throwing.
        /// </summary>
        private Attribute attribute;
        /// <summary>
        /// Get attribute
        /// </summary>
        public Attribute Attribute
        {
            get
            {
                if (this.attribute == null)
                {
                    throw new InvalidOperationException($"{nameof(this.Attribute)} is not set. Use {nameof(this.LoadRelations)}().");
                }
                return this.attribute;
            }
            private set { this.attribute = value; }
        }

        /// <summary>
        /// Get relation settings
        /// </summary>
        public IList<RelationSetting> RelationSettings
        {
            get
            {
                if (this.FeatureClass == null)
                {
                    throw new InvalidOperationException($"{nameof(this.FeatureClass)} or {nameof(this.Attribute)} is not set. Use {nameof(this.LoadRelations)}().");
                }

                if (!(this.grdRelationSettings.DataSource is List<RelationSetting> settings))
                {
                    // DataSource is null before a load, and also when the attribute's type skipped
                    // grid loading, so an empty array is returned in both cases.
                    return new RelationSetting[] { };
                }

                // ドメインから構築する場合はソースをフィーチャクラスに反映させないためにクローンして返す
                if (!this.rdbSelectFeatureClasses.Checked)
                {
                    // Every clone has Enabled set to false, so no row is reported as enabled while
                    // the domain or none option is selected, whatever boxes are ticked in the
                    // grid.
                    List<RelationSetting> clonedSettings = new List<RelationSetting>(settings.Count);
                    foreach (RelationSetting source in settings)
                    {
                        RelationSetting setting = (RelationSetting)source.Clone();
                        setting.Enabled = false;
                        clonedSettings.Add(setting);
                    }

                    return clonedSettings;
                }

                // A read-only wrapper around the bound list; the items are the same objects the
                // grid shows, so changing one also changes its row.
                return settings.AsReadOnly();
            }
        }

        /// <summary>
        /// Whether the attribute has a relation to a domain
        /// </summary>
        public bool IsDomainAttribute
        {
            // Set only when a load finds an existing relation to a domain; later radio button
            // changes leave it as it is.
            get { return this.domainRelation != null; }
        }

        private Relation domainRelation;
        /// <summary>
        /// ドメインへのリレーションを選択するかどうか
        /// </summary>
        public bool SelectDomain
        {
            get { return this.rdbSelectDomain.Checked; }
            set
            {
                // Radio buttons in the same container clear each other, so true clears the other
                // two; false checks the none option instead of leaving all three unchecked.
                this.rdbSelectDomain.Checked = value;
                if (!value)
                {
                    this.rdbNoneRelation.Checked = true;
                }
            }
        }

        /// <summary>
        /// ドメインの選択
        /// </summary>
        public Domain SelectedDomain
        {
            get
            {
                Domain d = this.cmbDomainTables.SelectedItem as Domain;
                // A domain with ID -1 is reported as no domain, the same as having no selection.
                if (d == null || d.ID == -1)
                {
                    return null;
                }

                return d;
            }
            set
            {
                // Radio buttons are set before the combo; for null, or a domain missing from the
                // list, SelectedIndex becomes -1 and the first domain is selected as a fallback,
                // while the none option stays checked.
                this.rdbNoneRelation.Checked = value == null;
                this.rdbSelectDomain.Checked = value != null;
                this.cmbDomainTables.SelectedItem = value;
                if (this.cmbDomainTables.SelectedIndex == -1 && this.cmbDomainTables.Items.Count > 0)
                {
                    this.cmbDomainTables.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Whether no relation is selected
        /// </summary>
        public bool SelectNoneRelation
        {
            get { return this.rdbNoneRelation.Checked; }
            set { this.rdbNoneRelation.Checked = value; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Initialization process
        /// </summary>
        public RelationsGridControl() : base()
        {
            // Builds the controls and wires the grid and radio handlers; the data properties throw
            // until LoadRelations is called.
            this.InitializeComponent();
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// Load relation name
        /// </summary>
        /// <param name="attribute">Attributes</param>
        public void LoadRelations(Attribute attribute)
        {
            this.Attribute = attribute;
            // The attribute's table must be a FeatureClass, or this cast throws
            // InvalidCastException; relations are then looked up by table name and attribute name.
            this.FeatureClass = (FeatureClass)this.Attribute.Table;
            List<Relation> relations = this.TBConnection.Relations[this.Attribute.Table.Name, this.Attribute.Name];
            this.LoadRelations((FeatureClass)this.Attribute.Table, relations);
        }

        /// <summary>
        /// Load relation
        /// </summary>
        /// <param name="featureClass">Feature class</param>
        public void LoadRelations(FeatureClass featureClass)
        {
            this.FeatureClass = featureClass;
            // No attribute relations are passed, so no domain is preselected and every grid row
            // starts without an existing relation.
            this.LoadRelations(featureClass, attributeRelations: null);
        }

        #endregion

        #region プライベートメソッド

        private void LoadRelations([NotNull] FeatureClass featureClass, [CanBeNull] List<Relation> attributeRelations)
        {
            // Enables the grid through DomainOrFeatureClass while loading; the final radio choice
            // is worked out again at the end of this method.
            this.rdbSelectFeatureClasses.Checked = true;
            this.FeatureClass = featureClass;
            this.originalRelations = new Hashtable();
            this.domainRelation = null;
            // Clears all state from a previous load. The domains and the grid are filled only when
            // no attribute is set or its type is Varchar2 or Number; for any other type DataSource
            // stays null.
            this.grdRelationSettings.DataSource = null;

            // リレーションの作成を許可されている属性、
            if (this.attribute == null || this.Attribute.Type == DataType.Varchar2 || this.Attribute.Type == DataType.Number)
            {
                #region ドメインテーブルのロード

                // 指定属性のリレーションを取り出す
                // フィーチャクラスの属性から与えられた場合のみ
                if (attributeRelations != null)
                {
                    foreach (Relation relation in attributeRelations)
                    {
                        if (relation.RelationToDomain)
                        {
                            // If several domain relations are present, the last one in the list
                            // wins.
                            this.rdbSelectDomain.Checked = true;

                            // ターゲットのフィーチャクラスがすでにドメインに対してリレーションを持っている場合
                            this.domainRelation = relation;
                        }
                        else if (relation.RelationBetweenFeatureClasses)
                        {
                            this.originalRelations.Add(relation.ParentFeatureClass.ID, relation);
                        }
                    }
                }

                // ドメインを取り出す
                IOrderedEnumerable<Domain> tmpDomains = this.TBConnection.Domains.OfType<Domain>().OrderBy(domain => domain.Caption);
                // Materialised so the combo binds a list sorted by caption.
                List<Domain> domains = tmpDomains.ToList();
                this.cmbDomainTables.DisplayMember = "Caption";
                this.cmbDomainTables.DataSource = domains;
                if (this.domainRelation != null && this.domainRelation.ParentDomain != null)
                {
                    // If the parent domain is not found in the bound list, SelectedIndex stays -1
                    // and the fallback below selects the first domain.
                    this.cmbDomainTables.SelectedItem = this.domainRelation.ParentDomain;
                }

                if (this.cmbDomainTables.SelectedIndex == -1 && this.cmbDomainTables.Items.Count > 0)
                {
                    // ドメインが登録されていないか選択されていない場合には先頭のドメインを選択に
                    this.cmbDomainTables.SelectedIndex = 0;
                }
                #endregion

                #region フィーチャクラスのロード

                // フィーチャクラスをロード
                IOrderedEnumerable<FeatureClass> featureClasses = this.TBConnection.FeatureClasses.Where(fc => fc.Type != FeatureClassType.Label
                                                                                                 && fc.ID != this.FeatureClass.ID
                                                                         ).OrderBy(fc => fc.Caption);

                // Label classes and the loaded class itself are left out; the Hashtable indexer
                // returns null for a missing ID, so rows with no existing relation get a null
                // relation.
                var list = new List<RelationSetting>();
                foreach (var f in featureClasses)
                {
                    list.Add(new RelationSetting(f, this.originalRelations[f.ID] as Relation));
                }

                // Enabled rows come first, because true compares above false and the result is
                // negated, then captions are ordered ordinally. Example: (false,"B"), (true,"C"),
                // (true,"A") becomes (true,"A"), (true,"C"), (false,"B").
                list.Sort((x, y) =>
                {
                    if (x.Enabled.CompareTo(y.Enabled) != 0)
                    {
                        return x.Enabled.CompareTo(y.Enabled) * -1;
                    }
                    return string.Compare(x.FeatureClassCaption, y.FeatureClassCaption, StringComparison.Ordinal);
                });

                // Columns and their DataPropertyName bindings come from the designer, so
                // generating columns automatically would add duplicates.
                this.grdRelationSettings.AutoGenerateColumns = false;
                // Each key is the code stored in RelationType, and the value is the label shown;
                // the list is sorted by label in the current culture and Sorted stays false so
                // this order is kept.
                var relationTypeLabels = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("N", Resources.SetRelationToParentToNull),
                    new KeyValuePair<string, string>("L", Resources.DontAlterChild),
                    new KeyValuePair<string, string>("D", Resources.DeleteFeatureWhenParentDeleted),
                    new KeyValuePair<string, string>("C", Resources.DoNotDeleteWhenParentExists),
                    new KeyValuePair<string, string>("P", Resources.DoNotDeleteWhenChildrenExists)
                };

                relationTypeLabels.Sort((x, y) => string.Compare(x.Value, y.Value, StringComparison.CurrentCultureIgnoreCase));
                this.grdColRelationType.Sorted = false;
                this.grdColRelationType.DisplayMember = "Value";
                this.grdColRelationType.ValueMember = "Key";
                this.grdColRelationType.DataSource = relationTypeLabels;

                this.grdColRelationSplitRule.Sorted = false;
                this.grdColRelationSplitRule.DisplayMember = "Value";
                this.grdColRelationSplitRule.ValueMember = "Key";
                // The items from EnumLocalize.GetList must expose Key and Value, because those
                // names are the column's value and display members.
                this.grdColRelationSplitRule.DataSource = EnumLocalize.GetList(typeof(RelationSplitMode));

                this.grdColRelationMergeRule.Sorted = false;
                this.grdColRelationMergeRule.DisplayMember = "Value";
                this.grdColRelationMergeRule.ValueMember = "Key";
                this.grdColRelationMergeRule.DataSource = EnumLocalize.GetList(typeof(RelationMergeMode));

                // UpdateRowState reads DataBoundItem, so it can only run once the list is bound.
                this.grdRelationSettings.DataSource = list;
                foreach (DataGridViewRow row in this.grdRelationSettings.Rows)
                {
                    this.UpdateRowState(row);
                }
                #endregion
            }

            // The feature-class option stays checked only when at least one row is enabled.
            // Because the three radio buttons share one container, enabled rows also clear a
            // domain option checked earlier, and none is checked when neither option remains.
            this.rdbSelectFeatureClasses.Checked = this.grdRelationSettings.DataSource != null
                                                   && ((IList<RelationSetting>)this.grdRelationSettings.DataSource).FirstOrDefault(x => x.Enabled) != null;

            this.rdbNoneRelation.Checked = !this.rdbSelectDomain.Checked && !this.rdbSelectFeatureClasses.Checked;
        }

        /// <summary>
        /// Set the read-only state of the row's relation cells
        /// </summary>
        /// <param name="row"></param>
        private void UpdateRowState(DataGridViewRow row)
        {
            // A disabled row locks its type, split and merge cells through a chained assignment,
            // and an enabled row unlocks them.
            var setting = (RelationSetting)row.DataBoundItem;
            DataGridViewCell cmbCell = row.Cells[this.grdColRelationType.Name];
            bool readOnly;
            row.Cells[this.grdColRelationSplitRule.Name].ReadOnly = readOnly = row.Cells[this.grdColRelationMergeRule.Name].ReadOnly = !setting.Enabled;
            cmbCell.ReadOnly = readOnly;
        }

        /// <summary>
        /// Cell Value Changed process
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameter</param>
        private void grdRelationSettings_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The Tag holds the selection from CellMouseDown and the cell recorded by
            // CurrentCellDirtyStateChanged, whose EndEdit raises this event. The edited row's new
            // value is copied to every remembered row for the same column. Example: with three
            // rows selected, ticking Enabled in one also enables the other two and unlocks their
            // cells. Full-row selection narrows to the clicked row, so each row is selected again.
            var gridView = (DataGridView)sender;
            if (gridView.Tag != null && e.RowIndex != -1)
            {
                try
                {
                    gridView.SuspendLayout();
                    var changedSetting = (RelationSetting)gridView.Rows[e.RowIndex].DataBoundItem;
                    var property = (GridPropertyChanged)gridView.Tag;
                    if (property != null)
                    {
                        if (property.DataGridViewCell != null)
                        {
                            foreach (DataGridViewRow row in property.SelectedRows)
                            {
                                var setting = (RelationSetting)row.DataBoundItem;
                                if (property.DataGridViewCell.OwningColumn == this.grdColAvailable)
                                {
                                    setting.Enabled = changedSetting.Enabled;
                                    this.UpdateRowState(row);
                                }
                                else if (property.DataGridViewCell.OwningColumn == this.grdColRelationType)
                                {
                                    setting.RelationType = changedSetting.RelationType;
                                }
                                else if (property.DataGridViewCell.OwningColumn == this.grdColRelationSplitRule)
                                {
                                    setting.RelationSplitMode = changedSetting.RelationSplitMode;
                                }
                                else if (property.DataGridViewCell.OwningColumn == this.grdColRelationMergeRule)
                                {
                                    setting.RelationMergeMode = changedSetting.RelationMergeMode;
                                }

                                row.Selected = true;
                            }
                        }
                        else if (gridView.CurrentCell != null && gridView.CurrentCell.ReadOnly == false)
                        {
                            foreach (DataGridViewRow row in property.SelectedRows)
                            {
                                row.Selected = true;
                            }

                            return;
                        }
                    }
                }
                finally
                {
                    gridView.ResumeLayout(false);
                }
            }

            // With no remembered selection, only the edited row's cell locks are updated after an
            // Enabled change.
            if (e.RowIndex != -1 && e.ColumnIndex != -1 && gridView.Columns[e.ColumnIndex] == this.grdColAvailable)
            {
                this.UpdateRowState(gridView.Rows[e.RowIndex]);
            }

            // Cleared after every handled change, so a later edit that did not start on a selected
            // row affects only its own row.
            gridView.Tag = null;
            this.grdRelationSettings.Refresh();
        }

        /// <summary>
        /// Column Header Mouse Click process
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameter</param>
        private void grdRelationSettings_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var gridView = (DataGridView)sender;
            DataGridViewColumn column = gridView.Columns[e.ColumnIndex];
            DataGridViewColumnHeaderCell headerCell = column.HeaderCell;
            // Toggles the direction: no glyph or a descending glyph gives ascending. With reverse
            // at 1, disabled rows sort before enabled ones in the Enabled column.
            bool ascending = headerCell.SortGlyphDirection == SortOrder.None || headerCell.SortGlyphDirection == SortOrder.Descending;
            int reverse = ascending ? 1 : -1;
            // The bound list is sorted in place and the grid is redrawn; other columns are left
            // unchanged.
            var settings = (List<RelationSetting>)gridView.DataSource;
            if (column == this.grdColAvailable)
            {
                settings.Sort((x, y) =>
                {
                    if (x.Enabled.CompareTo(y.Enabled) != 0)
                    {
                        return x.Enabled.CompareTo(y.Enabled) * reverse;
                    }
                    return string.Compare(x.FeatureClassCaption, y.FeatureClassCaption, StringComparison.Ordinal);
                });
            }
            else if (column == this.grdColFeatureClass)
            {
                settings.Sort((x, y) => string.Compare(x.FeatureClassCaption, y.FeatureClassCaption, StringComparison.Ordinal) * reverse);
            }
            else
            {
                return;
            }

            foreach (DataGridViewColumn gridColumn in gridView.Columns)
            {
                gridColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
            }

            headerCell.SortGlyphDirection = ascending ? SortOrder.Ascending : SortOrder.Descending;
            gridView.Refresh();
            gridView.ClearSelection();
            // Rows now show different items, so the cell locks are applied again for each row.
            foreach (DataGridViewRow row in gridView.Rows)
            {
                this.UpdateRowState(row);
            }

            Application.DoEvents();
        }

        /// <summary>
        /// Cell Mouse Down process
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameter</param>
        private void grdRelationSettings_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            var gridView = (DataGridView)sender;
            // A remembered selection is kept only when the press lands on a row that is already
            // selected; otherwise the Tag is cleared and an edit affects a single row.
            if (e.RowIndex != -1 && gridView.Rows[e.RowIndex].Selected)
            {
                gridView.Tag = new GridPropertyChanged(gridView.SelectedRows);
                return;
            }

            gridView.Tag = null;
        }

        /// <summary>
        /// Current Cell Dirty State Changed process
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameter</param>
        private void grdRelationSettings_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            var gridView = (DataGridView)sender;
            // The caption column is read-only, so only edits in the other columns are recorded for
            // copying to other rows.
            if (gridView.CurrentCell != null && gridView.CurrentCell.OwningColumn != this.grdColFeatureClass && gridView.Tag != null)
            {
                ((GridPropertyChanged)gridView.Tag).DataGridViewCell = gridView.CurrentCell;
            }
            else
            {
                gridView.Tag = null;
            }

            // Commits the checkbox or combo change right away, so CellValueChanged fires now
            // instead of when the user leaves the cell.
            gridView.EndEdit();
        }

        /// <summary>
        /// Cell Mouse Up process
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameter</param>
        private void grdRelationSettings_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            var gridView = (DataGridView)sender;
            if (gridView.Tag != null && e.RowIndex != -1)
            {
                var property = gridView.Tag as GridPropertyChanged;
                // After a click on an editable cell, the remembered rows are selected again so the
                // click does not shrink the selection; the Tag stays set for the value change that
                // follows.
                if (property != null && gridView.CurrentCell != null && gridView.CurrentCell.ReadOnly == false)
                {
                    foreach (DataGridViewRow row in property.SelectedRows)
                    {
                        row.Selected = true;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Application corresponding to domain or feature class
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameter</param>
        private void DomainOrFeatureClass(object sender, EventArgs e)
        {
            // Wired only to the domain and feature-class radios, which also raise CheckedChanged
            // when choosing none clears them, so the combo and the grid are enabled only for their
            // own option.
            this.cmbDomainTables.Enabled = this.rdbSelectDomain.Checked && !this.rdbNoneRelation.Checked;
            this.grdRelationSettings.Enabled = this.rdbSelectFeatureClasses.Checked && !this.rdbNoneRelation.Checked;
            this.grdRelationSettings.ClearSelection();
            this.SetGridForeColor();
        }

        /// <summary>
        /// On Enabled Changed process
        /// </summary>
        /// <param name="e">Event parameter</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // The grid's Enabled also reflects this control's state, so disabling the whole
            // control greys the grid text as well.
            base.OnEnabledChanged(e);
            this.SetGridForeColor();
        }

        /// <summary>
        /// Set grid fore color
        /// </summary>
        private void SetGridForeColor()
        {
            if (this.grdRelationSettings.Enabled)
            {
                this.grdRelationSettings.DefaultCellStyle.ForeColor = SystemColors.ControlText;
            }
            else
            {
                this.grdRelationSettings.DefaultCellStyle.ForeColor = SystemColors.GrayText;
            }
        }

        #endregion
    }
}
