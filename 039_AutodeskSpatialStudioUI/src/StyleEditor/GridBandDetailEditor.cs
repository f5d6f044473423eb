/*
 * Shows the colour rules of one grid stylization as rows of a DataTable bound to a DataGridView,
 * and lets the user add, duplicate, delete and edit them, sending each change through a command
 * handler so it can be undone. SetContents binds a GridColorStylization, parses its ColorRules
 * into gridrules and subscribes to the collection's CollectionChanged event, which reparses the
 * rules and flags a refresh. Most refresh work is left to the idle callback: handlers set flags
 * such as rulesChanged or waitCursorSet and raise m_bIdleRequested, and Application_Idle then
 * refills the table, enables buttons and resizes columns. The code uses one row index for the
 * table row, the parsed item in gridrules and the model rule in ColorRules, so the three lists
 * must stay in the same order.
 */
using Autodesk.Spatial.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using AcMapThemeUtilMgd;
using Autodesk.Gis.Map.HiPPI;

using GridLayerStyleEditor = global::Autodesk.Spatial.Studio.UI.StyleEditor.StyleEditor;
using Rule = Autodesk.Gis.ObjectModels.LayerDefinition.Rule;
namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// Summary description for GridBandDetailEditor.
    /// </summary>
    public class GridBandDetailEditor : UserControl, IdleInterface
    {
        /// <summary>
        /// Ordinals of the rule table's columns, compared with DataColumn.Ordinal and with the
        /// grid's column index: condition is 0, style is 1 and legend label is 2.
        /// </summary>
        private const int kRulesIndex = 0;
        private const int kStyleIndex = 1;
        private const int kLegendLabelIndex = 2;
        private const int kFeatureLabelIndex = 3;

        /// <summary>
        /// PROP_LEGENDLABEL and PROP_COLOR are the property names SetPropertyCommand sets on a
        /// GridColorRule when a legend label or style cell changes.
        /// </summary>
        private const string PROP_LEGENDLABEL = "LegendLabel";
        private const string PROP_FILTER = "Filter";
        private const string PROP_COLOR = "GridColor";
        /// <summary>
        /// The table name and column names of ruleTable; the grid columns use the same constants as
        /// their DataPropertyName, which is how each grid column finds its table column.
        /// </summary>
        private const string TABLE_NAME = "Rules";
        private const string CONDITION_NAME = "Thematic Rules";
        private const string STYLE_NAME = "Style";
        private const string FEATURELABEL_NAME = "Feature Label";
        private const string LEGENDLABEL_NAME = "Legend Label";
        /// <summary>
        /// Explicit colour given to every rule that the add button creates through
        /// CreateDefaultRule.
        /// </summary>
        private const string DEFAULT_COLOR_FOR_NEW_RULE = "FF808080";

        private AcMapGroupBox groupBox;
        protected System.Windows.Forms.ImageList imageList;
        private ToolStripButton duplicateButton;
        private ToolStripButton deleteButton;
        private ToolStripSeparator separator2;
        private ToolStripButton addButton;
        private ToolStrip toolBar;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel advancedPanel;
        private CustomDelDataGridView ruleGrid;
        private ToolStripButton allBands;
        private ToolStripButton deleteAllButton;

        /// <summary>
        /// Parsed view of the current stylization's ColorRules, rebuilt by SetContents and by
        /// RuleCollectionChanged; FillDataTable reads its Items and the boundary helpers take it as
        /// an argument.
        /// </summary>
        private GisGridColorRules gridrules;
        private GridLayerDefinition layer;
        private GridScaleRange scaleRange;
        /// <summary>
        /// The stylization being shown, or null when there is none; the editor stays subscribed to
        /// the ColorRules.CollectionChanged event of this instance only.
        /// </summary>
        private GridColorStylization GridColorStylization;
        /// <summary>
        /// Null until SetContents first gets a stylization; InitializeDataTable replaces it each
        /// time a different stylization is bound, and FillDataTable and ResizeRulesTable return
        /// early while it is null.
        /// </summary>
        private DataTable ruleTable;
        /// <summary>
        /// Set when the rules must be reloaded into the table; the idle callback consumes it and
        /// clears it.
        /// </summary>
        private bool rulesChanged;
        /// <summary>
        /// Row and column to reselect after FillDataTable rebuilds the rows; CurrentCellChanged and
        /// RuleCollectionChanged update them.
        /// </summary>
        private int indexToSelect;
        private int columnIndexToSelect;
        private DataGridViewGisGridFilterColumn filterColumn;
        private DataGridViewGisGridBandDetailColorColumn symbolizationsColumn;
        private DataGridViewTextBoxColumn legendLabelColumn;
        /// <summary>
        /// Set when a column width changes; the idle callback then sets the arrow cursor and clears
        /// it.
        /// </summary>
        private bool waitCursorSet;
        /// <summary>
        /// Set on every current cell change; the idle callback clears it only when the legend label
        /// cell is current and the grid has lost focus.
        /// </summary>
        private bool currentCellChanged;
        /// <summary>
        /// Found when the control loads; every rule change goes through it, and both table change
        /// handlers do nothing while its Executing flag is set.
        /// </summary>
        private CommandHandler commandHandler;
        /// <summary>
        /// True while FillDataTable adds rows, so the idle callback returns at once during the
        /// fill.
        /// </summary>
        private bool ignoreIdle;
        /// <summary>
        /// The last colour editing control the grid showed; OnCellEndEdit reads its Color when a
        /// style cell edit ends.
        /// </summary>
        private DataGridViewGisGridBandDetailColorEditingControl dataGridViewGisGridBandDetailColorEditingControl;
        /// <summary>
        /// Backing fields for IdleInterface; handlers that leave work for Application_Idle set
        /// m_bIdleRequested to true.
        /// </summary>
        private bool m_bIdleRequested;
        private int m_iPriority;
        /// <summary>
        /// Fallbacks returned by BandNameString and TypeString while their own strings are empty;
        /// SetContents supplies them.
        /// </summary>
        private string defaultBandName;
        private string defaultType;

        /// <summary>
        /// Usable grid width at the last column layout; -1 tells ResizeRulesTable to split the
        /// columns evenly, and SetContents resets it so each new stylization starts even.
        /// </summary>
        int lastUsableWidth = -1;
        /// <summary>
        /// Toolbar icon size: 16 pixels scaled by the DPI factor, so a factor of 1.5 gives 24 by 24
        /// icons.
        /// </summary>
        readonly int preferredImageSize = Convert.ToInt32(HiDpi.GetDpiScalingValue() * 16);

        #region Events

        /// <summary>
        /// Raised with ShowSurfaceEditor when the allBands button is clicked and the rules parse
        /// without error.
        /// </summary>
        public event GridLayerDetailSectionChangedEventHandler DetailSectionChange;

        /// <summary>
        /// These two events forward the drop-down and close events of the style column's combo box
        /// cells to the editor's listeners.
        /// </summary>
        public event EventHandler ComboboxDropDown;

        public event EventHandler ComboboxDropDownClose;

        #endregion

        #region Constructors

        /// <summary>
        /// Registers with the idle manager, passing 1, before the controls are built; Dispose
        /// unregisters it. The Load handler applies the current theme.
        /// </summary>
        public GridBandDetailEditor()
        {
            IdleManager.Instance().AddIdle(this, 1);
            InitializeComponent();
            Load += (sender, e) => ThemeHelper.RefreshForTheme(this);
        }

        #endregion

        bool IdleInterface.IdleRequested
        {
            get
            {
                return m_bIdleRequested;
            }
            set
            {
                m_bIdleRequested = value;
            }
        }

        int IdleInterface.Priority
        {
            get
            {
                return m_iPriority;
            }
            set
            {
                m_iPriority = value;
            }
        }

        private string bandString = "";

        /// <summary>
        /// Returns defaultBandName while bandString is the empty string. Only the empty string
        /// falls back, because an ordinal compare of null with "" is not zero, so a null value is
        /// returned as null.
        /// </summary>
        public string BandNameString
        {
            get
            {
                if (string.Compare(bandString, "", StringComparison.Ordinal) == 0)
                {
                    return defaultBandName;
                }
                else
                {
                    return bandString;
                }
            }
            set
            {
                bandString = value;
            }
        }

        private string typeString = "";

        /// <summary>
        /// Same fallback as BandNameString: an empty typeString yields defaultType.
        /// </summary>
        public string TypeString
        {
            get
            {
                if (string.Compare(typeString, "", StringComparison.Ordinal) == 0)
                {
                    return defaultType;
                }
                else
                {
                    return typeString;
                }
            }
            set
            {
                typeString = value;
            }
        }

        #region Public Method

        /// <summary>
        /// Initialize control with ColorStylization information.
        /// Manage ColorStylization and its child.
        /// </summary>
        public void SetContents(GridLayerDefinition layer, GridScaleRange scaleRange, GridColorStylization colorStyle,
                                string defaultBandName, string defaultType)
        {
            // These are stored first because later steps read them: UpdateGroupBoxLabel reads
            // scaleRange, and BandNameString and TypeString fall back to the defaults.
            this.layer = layer;
            this.scaleRange = scaleRange;
            this.defaultBandName = defaultBandName;
            this.defaultType = defaultType;

            // A null stylization detaches the old collection handler and hides the rule panel; the
            // FillDataTable call below then clears the table's rows.
            if (colorStyle == null)
            {
                if (this.GridColorStylization != null)
                {
                    this.GridColorStylization.ColorRules.CollectionChanged -= this.RuleCollectionChanged;
                }
                this.GridColorStylization = colorStyle;
                this.advancedPanel.Visible = false;
            }
            else if (colorStyle != this.GridColorStylization)
            {
                // Columns are built only when no stylization is held. Swapping one stylization for
                // another keeps the columns and only detaches the old collection handler and drops
                // the old parsed rules. Passing the stylization already held skips this whole
                // branch.
                if (this.GridColorStylization == null)
                {
                    InitializeDataGridView(colorStyle);
                }
                else
                {
                    this.GridColorStylization.ColorRules.CollectionChanged -= this.RuleCollectionChanged;
                    gridrules = null;
                }

                this.GridColorStylization = colorStyle;

                if (this.GridColorStylization != null)
                {
                    // Subscribes so that adds and removes in the model, including those made by
                    // undo and redo, reparse the rules and refresh the grid.
                    this.GridColorStylization.ColorRules.CollectionChanged += this.RuleCollectionChanged;
                    var rules = this.GridColorStylization.ColorRules;
                    if (rules != null)
                    {
                        var rulesParser = new GisGridColorRuleParser();
                        // The parser can return null; then gridrules stays null and FillDataTable
                        // adds no rows.
                        this.gridrules = rulesParser.Parse(rules as GridColorRuleCollection, false);
                        if (gridrules != null)
                        {
                            // Band name and type are synchronised in one direction or the other.
                            // An empty parsed value takes the editor's string, or its default when
                            // that is empty. A non-empty parsed value overwrites the editor's
                            // string.
                            if (string.Compare(this.gridrules.BandName, "", StringComparison.Ordinal) == 0)
                            {
                                this.gridrules.BandName = this.BandNameString;
                            }
                            else
                            {
                                this.BandNameString = this.gridrules.BandName;
                            }
                            if (string.Compare(this.gridrules.Type, "", StringComparison.Ordinal) == 0)
                            {
                                this.gridrules.Type = this.TypeString;
                            }
                            else
                            {
                                this.TypeString = this.gridrules.Type;
                            }
                        }
                    }
                }

                // A new table is bound for each new stylization. rulesChanged makes the next idle
                // pass refill the rows, enable the buttons and resize the columns.
                InitializeDataTable();
                this.rulesChanged = true;

                // disable add rows
                var cm = (CurrencyManager)this.ruleGrid.BindingContext[this.ruleGrid.DataSource, this.ruleGrid.DataMember];
                ((DataView)cm.List).AllowNew = false;

                // The panel is shown whenever a new stylization is bound; the idle callback may
                // show it again, but nothing here hides it except a null stylization.
                this.ShowAdvancedEditor();
            }

            // Runs for every call, including null and the same stylization: the caption is
            // refreshed, the rows are refilled at once and the columns are laid out evenly again.
            UpdateGroupBoxLabel();
            m_bIdleRequested = true;
            FillDataTable();

            lastUsableWidth = -1;
            this.ResizeRulesTable();
        }

        #endregion

        #region Private Method

        void InitializeDataTable()
        {
            // Handlers are taken off the old table before it is replaced, so it no longer forwards
            // cell changes into commands.
            if (ruleTable != null)
            {
                ruleTable.ColumnChanged -= this.OnCellContentsChanged;
                ruleTable.ColumnChanging -= this.OnCellContentsChanging;
            }
            ruleTable = new DataTable();
            ruleTable.TableName = TABLE_NAME;
            System.Data.DataColumn column = new DataColumn(CONDITION_NAME, typeof(string));

            ruleTable.Columns.Add(column);

            // The style column holds the parsed GisGridColorRule object itself rather than a plain
            // value, so the colour column's cells can draw and edit it, and OnCellEndEdit can read
            // it back from the cell.
            column = new DataColumn(STYLE_NAME, typeof(GisGridColorRule));
            ruleTable.Columns.Add(column);

            column = new DataColumn(LEGENDLABEL_NAME, typeof(string));
            ruleTable.Columns.Add(column);

            // Handlers are attached only after the columns exist, so building the table raises no
            // change events.
            ruleTable.ColumnChanged += this.OnCellContentsChanged;
            ruleTable.ColumnChanging += this.OnCellContentsChanging;

            ruleGrid.DataSource = ruleTable;
        }

        /// <summary>
        /// Set rule list objects into grid.
        /// </summary>
        void FillDataTable()
        {
            // No table exists until a stylization has been shown.
            if (ruleTable == null)
                return;
            //Remove current cell changed event because in CTOR of DataGridView a cell is set and so the event will be raised.
            this.ruleGrid.CurrentCellChanged -= this.CurrentCellChanged;
            // The rows are rebuilt from scratch on every call; the selection is restored
            // afterwards from indexToSelect and columnIndexToSelect.
            ruleTable.Rows.Clear();
            IList rules = this.GridColorStylization != null ? this.GridColorStylization.ColorRules : null;
            if (rules != null)
            {
                ignoreIdle = true;
                if (gridrules != null)
                {
                    // One row per parsed item, in item order, holding the condition text, the rule
                    // object for the style column and the legend label.
                    for (int i = 0; i < gridrules.Items.Count; i++)
                    {
                        GisGridColorRule rule = gridrules.Items[i] as GisGridColorRule;
                        ruleTable.Rows.Add(new object[] { rule.Filter,
                                                        rule, rule.LegendLabel });
                    }
                    // Marks the freshly added rows as unchanged in the table's row state.
                    ruleTable.AcceptChanges();

                    //restore eventHandler
                    this.ruleGrid.CurrentCellChanged += this.CurrentCellChanged;

                    //setrowcursorposition
                    if (this.ruleGrid.RowCount > 0)
                    {
                        // A stored row that no longer exists moves the selection to the first
                        // cell. With rows 0 to 3 and row 4 remembered, for example, the first cell
                        // is chosen. Otherwise the remembered row and column are selected again.
                        if (this.indexToSelect >= this.ruleGrid.RowCount)
                        {
                            this.ruleGrid.CurrentCell = this.ruleGrid[0, 0];
                        }
                        else
                        {
                            this.ruleGrid.CurrentCell = this.ruleGrid[this.columnIndexToSelect, this.indexToSelect];
                        }
                    }
                    else
                    {
                        // An empty table leaves no current cell.
                        this.ruleGrid.CurrentCell = null;
                    }
                }
                ignoreIdle = false;
            }
            else
            {
                // With no stylization the table stays empty, and only the cell handler removed
                // above is restored.
                this.ruleGrid.CurrentCellChanged += this.CurrentCellChanged;
            }
        }

        /// <summary>
        /// Create column header and early edit column 
        /// </summary>
        void InitializeDataGridView(GridColorStylization fts)
        {
            // Builds the three grid columns in the order of the table constants, condition, style
            // and legend label, so the grid's column index matches the ordinals that the change
            // handlers test.
            DataGridViewHelper.ApplyCommonVisualizationForDataGridView(this.ruleGrid);

            //create colum for grid
            this.filterColumn = new DataGridViewGisGridFilterColumn();
            this.symbolizationsColumn = new DataGridViewGisGridBandDetailColorColumn();
            this.legendLabelColumn = new DataGridViewTextBoxColumn();

            var columns = new DataGridViewColumn[] { this.filterColumn,
                                                     this.symbolizationsColumn,
                                                     this.legendLabelColumn };
            // Sorting is turned off because the code treats each row index as an index into the
            // rule lists, and a sorted view would break that link.
            Array.ForEach(columns, column =>
            {
                column.HeaderCell = new DataGridViewCommonColumnHeaderCell();
                column.MinimumWidth = DataGridViewHelper.DefaultColumnMinimumWidth;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            });

            //initial column header
            this.filterColumn.DataPropertyName = CONDITION_NAME;
            this.filterColumn.HeaderText = LocalizedStringsS.GetString("GridBandDetailEditor.ConditionHeaderText");
            this.symbolizationsColumn.DataPropertyName = STYLE_NAME;
            this.symbolizationsColumn.HeaderText = LocalizedStringsS.GetString("GridBandDetailEditor.StyleHeaderText");
            // Events are hooked on the column's template cell; removing each handler before adding
            // it keeps one subscription when this method runs again.
            var cell = this.symbolizationsColumn.CellTemplate as DataGridViewGisGridBandDetailColorCell;
            if (cell != null)
            {
                cell.ComboboxDropDown -= this.ComboboxDropDownHandler;
                cell.ComboboxDropDownClose -= this.ComboboxDropDownCloseHandler;
                cell.ComboboxDropDown += this.ComboboxDropDownHandler;
                cell.ComboboxDropDownClose += this.ComboboxDropDownCloseHandler;
            }
            this.legendLabelColumn.DataPropertyName = LEGENDLABEL_NAME;
            this.legendLabelColumn.HeaderText = LocalizedStringsS.GetString("GridBandDetailEditor.LegendLabelHeaderText");
            // The legend label column absorbs leftover width; ResizeRulesTable sets explicit
            // widths as well.
            this.legendLabelColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            //Reset columns
            this.ruleGrid.CancelEdit();
            // Any pending edit is cancelled before the columns are replaced, so no edit is left
            // pointing at a removed column.
            this.ruleGrid.Columns.Clear();

            //add column into grid
            this.ruleGrid.Columns.AddRange(columns);

            //Sets the CurrentCellChanged-event
            this.ruleGrid.CurrentCellChanged -= CurrentCellChanged;
            // Remove-then-add keeps exactly one subscription, since this method can run more than
            // once.
            this.ruleGrid.CurrentCellChanged += CurrentCellChanged;

            this.ruleGrid.ColumnWidthChanged -= this.RuleDataGridView_ColumnWidthChanged;
            this.ruleGrid.ColumnWidthChanged += this.RuleDataGridView_ColumnWidthChanged;
        }

        /// <summary>
        /// Participates in the widthchanged-event of a column in the symbolizationsstable.
        /// </summary>
        private void RuleDataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Only sets flags; the idle callback does the work once the resize is over.
            this.waitCursorSet = true;
            m_bIdleRequested = true;
        }

        void CurrentCellChanged(object sender, EventArgs e)
        {

            // Remembers the position for FillDataTable to restore; when the current cell is null,
            // the previous position is kept.
            if (ruleGrid.CurrentCell != null)
            {
                indexToSelect = this.ruleGrid.CurrentCell.RowIndex;
                columnIndexToSelect = this.ruleGrid.CurrentCell.ColumnIndex;
            }

            EnableButtons();

            this.currentCellChanged = true;
            m_bIdleRequested = true;
        }

        private void EnableButtons()
        {
            // NOTE: rules in a grid band must at least have one (different) rule from the base rule
            this.addButton.Enabled = true;  // we can always at least insert a "different" rule
            // Delete and delete all need at least two rows, so the buttons cannot remove the last
            // rule; ruleGrid_ProcessDelete checks deleteButton.Enabled, so the delete key follows
            // the same rule. With one row only add and duplicate are enabled, and with none only
            // add is.
            this.deleteButton.Enabled = this.deleteAllButton.Enabled = (this.ruleTable.Rows.Count > 1);
            this.duplicateButton.Enabled = ruleTable.Rows.Count > 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The command handler is looked up only once the control has loaded, and the change
            // handlers use it after that.
            commandHandler = CommandHandler.FindCommandHandler(this);
        }


        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
            // Skips the whole pass while FillDataTable is adding rows.
            if (ignoreIdle)
            {
                return;
            }

            if (this.currentCellChanged && !ruleGrid.ContainsFocus && ruleGrid.CurrentCell != null && ruleGrid.CurrentCell.ColumnIndex == kLegendLabelIndex)
            {
                this.currentCellChanged = false;  //to see changing
            }

            if (this.rulesChanged)
            {
                FillDataTable();
                // The rule panel is shown for any row count other than one; nothing here hides it.
                if (ruleTable.Rows.Count != 1)
                {
                    //open advanced screen only in case of more than 1 rules exists.
                    ShowAdvancedEditor();
                }
                this.rulesChanged = false;
                // Buttons are enabled after the refill because their state depends on the new row
                // count.
                EnableButtons();

                // The new data won't always fit the table grid.
                ResizeRulesTable();
            }


            // The arrow cursor is set on the idle pass after a column width change.
            if (this.waitCursorSet)
            {
                Cursor.Current = Cursors.Arrow;
                this.waitCursorSet = false;
            }
        }

        void UpdateGroupBoxLabel()
        {
            // Without a scale range or a stylization the caption shows the missing-range text.
            if ((this.scaleRange == null) || (GridColorStylization == null))
            {
                this.groupBox.Text = LocalizedStringsS.GetString("ScaleRangeGroupTextMissing");
                return;
            }

            //Common scale range
            string scaleRangeString = scaleRange.MinScale.ToString(NumberFormatInfo.CurrentInfo) + " - ";
            // A maximum scale at or above 1e12 is shown as the infinity text; for example, scales
            // 0 and 1e12 give "0 - " followed by that text.
            if (scaleRange.MaxScale >= 1e12)
            {
                scaleRangeString += LocalizedStringsS.GetString("InfinityText");
            }
            else
            {
                scaleRangeString += scaleRange.MaxScale.ToString(NumberFormatInfo.CurrentInfo);
            }
            // The localized caption text is formatted with the range string as its argument.
            string text = LocalizedStringsS.GetString("FeatureTypeStyleEditor.RasterStyleCategory");
            this.groupBox.Text = string.Format(text, scaleRangeString);
        }

        private void RuleCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // we need to update the dialog when this collection changes
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // tell which rule is selected
                Rule addedRule = e.NewItems[0] as Rule;
                // After an add, the inserted rule's position is selected on the next refill.
                indexToSelect = e.NewStartingIndex;
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                Rule removedRule = e.OldItems[0] as Rule;
                // After a remove, the same position is selected unless the last rule went. For
                // example, removing index 2 of three rules leaves a count of 2, so index 1 is
                // chosen; removing index 0 keeps index 0, which now holds the next rule.
                if (e.OldStartingIndex >= this.GridColorStylization.ColorRules.Count)
                {
                    indexToSelect = this.GridColorStylization.ColorRules.Count - 1;
                }
                else
                {
                    indexToSelect = e.OldStartingIndex;
                }
            }

            //Parse changed rules and fill the grid
            var rules = this.GridColorStylization.ColorRules;
            if (rules != null)
            {
                var rulesParser = new GisGridColorRuleParser();
                // The same reparse and band or type sync as in SetContents, so gridrules follows
                // every change to the model collection.
                this.gridrules = rulesParser.Parse(rules as GridColorRuleCollection, false);
                if (gridrules != null)
                {
                    if (string.Compare(this.gridrules.BandName, "", StringComparison.Ordinal) == 0)
                    {
                        this.gridrules.BandName = this.BandNameString;
                    }
                    else
                    {
                        this.BandNameString = this.gridrules.BandName;
                    }
                    if (string.Compare(this.gridrules.Type, "", StringComparison.Ordinal) == 0)
                    {
                        this.gridrules.Type = this.TypeString;
                    }
                    else
                    {
                        this.TypeString = this.gridrules.Type;
                    }
                }
            }

            // The refill is left to the idle callback rather than done inside the collection
            // event.
            this.rulesChanged = true;
            m_bIdleRequested = true;
        }

        private void OnCellContentsChanging(object sender, DataColumnChangeEventArgs e)
        {
            // Edits made while a command is executing do not update the parsed rules again.
            if (commandHandler.Executing) { return; }

            // A condition edit is applied while the value is still proposed. The parsed rule for
            // the current row gets the new filter, then overlapping boundaries are adjusted,
            // starting at that row with a count of 1.
            if (e.Column.Ordinal == kRulesIndex)
            {
                #region ConditionChanged

                string newFilter = e.ProposedValue as string;
                if (ruleGrid.CurrentRow == null)
                {
                    return;
                }
                // The current row's index is used directly as an index into gridrules.Items,
                // relying on the rows being in item order.
                GisGridColorRule rule = gridrules.Items[ruleGrid.CurrentRow.Index] as GisGridColorRule;
                try
                {
                    rule.Filter = newFilter;
                    GisGridColorRules.EliminateOverlappedBoundaries(ruleGrid.CurrentRow.Index, 1, gridrules, gridrules.Self);
                }
                catch (Exception)
                {
                    // Any exception from the filter or boundary step is rethrown, so the table
                    // does not take the proposed value.
                    throw; // Don't come as expression syntax error, when editing files.
                }
                #endregion
            }
        }

        private void OnCellContentsChanged(object sender, DataColumnChangeEventArgs e)
        {
            // The same guard as OnCellContentsChanging: while a command runs, cell changes do not
            // create new commands.
            if (commandHandler.Executing) { return; }

            if (ruleGrid.CurrentRow == null)
            {
                return;
            }
            // The model rule is taken by the same row index, so the style and legend label
            // commands act on the rule that row shows.
            GridColorRule cRule = this.GridColorStylization.ColorRules[ruleGrid.CurrentRow.Index];
            //style color edit
            if (e.Column.Ordinal == kStyleIndex)
            {
                // A style change records a command that sets the rule's colour property to the
                // row's style value, which is the parsed rule object held in that cell.
                commandHandler.AddCommand(new SetPropertyCommand(cRule, PROP_COLOR,
                                                    e.Row[kStyleIndex], LocalizedStringsS.GetString("GridBandDetailEditor.MappingColorChanged")));
            }
            else if (e.Column.Ordinal == kLegendLabelIndex)
            {
                // A legend label change records a command that sets the label on the model rule;
                // condition edits are handled in OnCellContentsChanging instead and create no
                // command here.
                commandHandler.AddCommand(new SetPropertyCommand(cRule, PROP_LEGENDLABEL,
                                                    e.Row[e.Column.Ordinal], LocalizedStringsS.GetString("GridBandDetailEditor.LegendLabelChanged")));
            }
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewGisGridBandDetailColorEditingControl stylesTableComboBox =
                e.Control as DataGridViewGisGridBandDetailColorEditingControl;
            if (stylesTableComboBox != null)
            {
                // The colour editor is kept so OnCellEndEdit can read the colour after the editing
                // session ends.
                this.dataGridViewGisGridBandDetailColorEditingControl = stylesTableComboBox;
            }
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // When a style cell's edit ends, the colour picked in the editor is written to the
            // parsed rule's ForegroundColor directly, without a command.
            if (ruleGrid.Columns[e.ColumnIndex] is DataGridViewGisGridBandDetailColorColumn)
            {
                var rule = this.ruleGrid[e.ColumnIndex, e.RowIndex].Value as GisGridColorRule;
                if (rule != null && this.dataGridViewGisGridBandDetailColorEditingControl != null)
                {
                    rule.ForegroundColor = this.dataGridViewGisGridBandDetailColorEditingControl.Color;
                }
            }
        }

        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Errors the grid reports are shown through the shared style error handler.
            StyleUIUtil.HandleError(e.Exception);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The control leaves the idle manager first, so the idle callback no longer runs
                // for a disposed control.
                IdleManager.Instance().RemoveIdle(this);

                if (components != null)
                {
                    components.Dispose();
                }

                // Event handlers are detached before the grid columns and the table are disposed.
                toolBar.ItemClicked -= this.toolBar_ButtonClick;
                // the rule table is made when the editor first gets its contents
                if (this.ruleTable != null)
                {
                    this.ruleTable.ColumnChanged -= this.OnCellContentsChanged;
                    this.ruleTable.ColumnChanging -= this.OnCellContentsChanging;
                }
                // need to dispose template columns
                for (int i = 0; i < ruleGrid.Columns.Count; i++)
                {
                    var column = ruleGrid.Columns[i];
                    if (column == null)
                        continue;

                    // Each column's template cell is disposed and cleared before the column itself
                    // is disposed.
                    if (column.CellTemplate != null)
                    {
                        column.CellTemplate.Dispose();
                        column.CellTemplate = null;
                    }
                    column.Dispose();
                    column = null;
                }
                ruleGrid.Columns.Clear();
                // The table exists only if a stylization was ever bound.
                if (ruleTable != null)
                {
                    ruleTable.Columns.Clear();
                    ruleTable.Rows.Clear();
                    ruleTable.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public int PreferredHeight
        {
            // Sizes scale with the font: a font height of 13 gives a preferred height of 260 and a
            // width of 650 from PreferredWidth.
            get { return Font.Height * 20; }
        }

        public int PreferredWidth
        {
            get { return Font.Height * 50; }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the group box, the panel holding the grid and toolbar, and the image list. It
        /// wires the grid, toolbar and control events, and loads the icons in the order given by
        /// the index notes below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridBandDetailEditor));
            this.groupBox = new AcMapGroupBox();
            this.advancedPanel = new System.Windows.Forms.Panel();
            this.ruleGrid = new CustomDelDataGridView();
            this.toolBar = new ToolStrip();
            this.allBands = new ToolStripButton();
            this.separator2 = new ToolStripSeparator();
            this.addButton = new ToolStripButton();
            this.duplicateButton = new ToolStripButton();
            this.deleteButton = new ToolStripButton();
            this.deleteAllButton = new ToolStripButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.groupBox.SuspendLayout();
            this.advancedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ruleGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // advancedPanel
            //
            resources.ApplyResources(this.advancedPanel, "advancedPanel");
            this.advancedPanel.Controls.Add(this.ruleGrid);
            this.advancedPanel.Controls.Add(this.toolBar);
            this.advancedPanel.Name = "advancedPanel";
            // 
            // ruleGrid
            // 
            this.ruleGrid.BackgroundColor = AcMapLightTheme.StyleEditorBackColor;
            resources.ApplyResources(this.ruleGrid, "ruleGrid");
            this.ruleGrid.Name = "ruleGrid";
            this.ruleGrid.MultiSelect = false;
            this.ruleGrid.AutoGenerateColumns = false;
            this.ruleGrid.AllowUserToAddRows = false;

            this.ruleGrid.Validating += this.ruleGrid_Validating;
            this.ruleGrid.Leave += this.ruleGrid_Leave;
            this.ruleGrid.EditingControlShowing += this.OnEditingControlShowing;
            this.ruleGrid.CellEndEdit += this.OnCellEndEdit;
            this.ruleGrid.ProcessDelete += new System.EventHandler(this.ruleGrid_ProcessDelete);
            this.ruleGrid.DataError += new DataGridViewDataErrorEventHandler(this.OnDataError);
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                                      this.allBands,
                                                                                      this.separator2,
                                                                                      this.addButton,
                                                                                      this.duplicateButton,
                                                                                      this.deleteButton,
                                                                                      this.deleteAllButton});
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Name = "toolBar";
            this.toolBar.TabStop = true;
            this.toolBar.GripStyle = ToolStripGripStyle.Hidden;

            this.toolBar.Renderer = new AcMapToolStripNoBorderRenderer();
            this.toolBar.ItemClicked += this.toolBar_ButtonClick;
            // 
            // allBands
            // 
            resources.ApplyResources(this.allBands, "allBands");
            this.allBands.Name = "allBands";

            // 
            // separator2
            // 
            this.separator2.Name = "separator2";

            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            // 
            // duplicateButton
            // 
            resources.ApplyResources(this.duplicateButton, "duplicateButton");
            this.duplicateButton.Name = "duplicateButton";
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            // 
            // deleteAllButton
            // 
            resources.ApplyResources(this.deleteAllButton, "deleteAllButton");
            this.deleteAllButton.Name = "deleteAllButton";

            // 
            // imageList
            // 
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.ImageSize = new Size(preferredImageSize, preferredImageSize);
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uigridnewrule")); // 0 New
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uigridnewtheme")); // 1 Add
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uicopy")); // 2 Duplicate
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uidelete")); // 3 Delete
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uidown")); // 4 Down
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uiup")); // 5 Up
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uigridsearch")); // 6 Expand
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uideletetheme")); // 7 DeleteAll
            // 
            // groupBox
            //

            this.groupBox.Controls.Add(this.advancedPanel);

            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // GridBandDetailEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBox);
            this.Name = "GridBandDetailEditor";

            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.GridBandDetailEditor_Load);
            this.VisibleChanged += new System.EventHandler(this.GridBandDetailEditor_VisibleChanged);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.GridBandDetailEditor_Validating);
            this.Resize += new EventHandler(this.GridBandDetailEditor_Resize);
            this.groupBox.ResumeLayout(false);
            this.advancedPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ruleGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        private void ShowAdvancedEditor()
        {
            // Only shows the panel; nothing calls this to hide it.
            this.advancedPanel.Visible = true;
        }

        private void advancedButton_Click(object sender, EventArgs e)
        {
            ShowAdvancedEditor();
        }

        private GridColorRule CreateDefaultRule()
        {
            // A new rule has an empty filter and the explicit colour DEFAULT_COLOR_FOR_NEW_RULE.
            GridColorRule rule = new GridColorRule();
            rule.Filter = "";
            GridColor color = new GridColor();
            color.ExplicitColor = DEFAULT_COLOR_FOR_NEW_RULE;
            rule.Color = color;
            return rule;
        }

        #endregion

        #region Event Handlers

        private void toolBar_ButtonClick(object sender, ToolStripItemClickedEventArgs e)
        {
            // Commits any pending cell edit before the rule list changes; a failed commit is
            // ignored and the click is still handled.
            try
            {
                ruleGrid.EndEdit();
            }
            catch (Exception)
            {
            }

            // Every button needs a current row; without one the click does nothing.
            if (ruleGrid.CurrentRow == null)
            {
                return;
            }
            int index = this.ruleGrid.CurrentRow.Index;

            GridColorRule rule = null;
            // A row beyond the model's rule count ends the handler; a negative index falls back to
            // position 0 with no source rule.
            if (index >= this.GridColorStylization.ColorRules.Count)
            {
                return;
            }
            else if (index > -1)
            {
                rule = this.GridColorStylization.ColorRules[index];
            }
            else
            {
                //No index, select the new added one
                index = 0;
            }

            if (e.ClickedItem == this.addButton)
            {
                // Add inserts before the selected rule. With row 2 selected, for example, the new
                // rule goes to index 2 and the old one moves to 3. The collection event also
                // queues an idle refill after this immediate one.
                commandHandler.AddCommand(new InsertRuleCommand(GridColorStylization.ColorRules,
                                                                  index, CreateDefaultRule()));
                FillDataTable();
                ruleGrid.Select();
            }
            else if (e.ClickedItem == this.duplicateButton)
            {
                // Duplicate inserts a clone just after the source rule, at index plus 1.
                GridColorRule newRule = (GridColorRule)rule.Clone();
                commandHandler.AddCommand(new InsertRuleCommand(GridColorStylization.ColorRules,
                                                                  index + 1, newRule,
                                                                  LocalizedStringsS.GetString("GridBandDetailEditor.DuplicateRule")));
                FillDataTable();
            }
            else if (e.ClickedItem == this.deleteButton)
            {
                // Boundaries are fixed while the rule is still in the list, then the removal is
                // recorded as a command.
                GisGridColorRules.FixBoundaryBeforeDelete(index, gridrules, GridColorStylization.ColorRules);
                commandHandler.AddCommand(new RemoveRuleCommand(GridColorStylization.ColorRules, index));
            }
            else if (e.ClickedItem == this.deleteAllButton)
            {
                // Automatic roll-up of the palette set is turned off while the confirmation box is
                // open, then restored with the palette unrolled.
                bool bAutoRollup = false;
                GridLayerStyleEditor styleEditor = GridFeatureTypeStyleEditor.StyleEditor(Parent);
                if (styleEditor != null)
                {
                    bAutoRollup = styleEditor.PalleteSet.AutoRollUp;
                    if (bAutoRollup)
                        styleEditor.PalleteSet.AutoRollUp = false;
                }

                if (MessageBox.Show(LocalizedStringsS.GetString("FeaturetypeStyleEditor.DeleteAllRules"),
                    LocalizedStringsS.GetString("FeaturetypeStyleEditor.DeleteAllRulesHeader"),
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    GisGridColorRules.FixBoundaryBeforeDelete(index, gridrules, GridColorStylization.ColorRules);
                    // Removes from Count-2 down to 0, so the last rule stays. With 4 rules,
                    // indexes 2, 1 and 0 are removed and the rule at 3 remains. Going downward
                    // keeps the lower indexes valid after each removal.
                    for (int i = GridColorStylization.ColorRules.Count - 2; i >= 0; i--)
                    {
                        commandHandler.AddCommand(new RemoveRuleCommand(GridColorStylization.ColorRules, i));
                    }
                }

                if ((styleEditor != null) && bAutoRollup)
                {
                    styleEditor.PalleteSet.AutoRollUp = true;
                    styleEditor.PalleteSet.RolledUp = false;
                }
            }
            else if (e.ClickedItem == allBands)
            {
                // The surface editor is requested only if the current rules parse without error.
                if (!RuleDataIsValid())
                {
                    return;
                }

                if (DetailSectionChange != null)
                {
                    DetailSectionChange(this, DetailSectionChangeEventArgs.ShowSurfaceEditor);
                }
            }
        }

        private void ComboboxDropDownHandler(object sender, EventArgs e)
        {
            // Both forwarders pass on the original sender, which is the cell's control and not
            // this editor.
            if (ComboboxDropDown != null)
            {
                ComboboxDropDown(sender, e);
            }
        }

        private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
        {
            if (ComboboxDropDownClose != null)
            {
                ComboboxDropDownClose(sender, e);
            }
        }

        private void ruleGrid_ProcessDelete(object sender, System.EventArgs e)
        {
            // The delete key follows the delete button's enabled state, so the last rule cannot be
            // removed this way either.
            if (this.deleteButton.Enabled && ruleGrid.CurrentRow != null)
            {
                int index = this.ruleGrid.CurrentRow.Index;
                if (index >= 0 && index < this.ruleTable.Rows.Count)
                {
                    // The same boundary fix and removal command as the delete button.
                    GisGridColorRules.FixBoundaryBeforeDelete(index, gridrules, GridColorStylization.ColorRules);
                    commandHandler.AddCommand(new RemoveRuleCommand(GridColorStylization.ColorRules, index));
                }
            }
        }

        private void GridBandDetailEditor_Load(object sender, System.EventArgs e)
        {
            // When loaded with rows, the grid starts on the first cell.
            if ((this.ruleTable.Rows.Count > 0) && (this.ruleTable.Columns.Count > 0))
            {
                this.ruleGrid.CurrentCell = this.ruleGrid[0, 0];
            }
        }

        //Set foucs
        public void SetFocusAfterApply()
        {
            try
            {
                // Moves to the next column of the same row, wrapping around. With 3 columns,
                // column 2 goes to column 0. When there is no current cell the lookup throws, and
                // the exception is ignored.
                int rowIndex = ruleGrid.CurrentCell.RowIndex;
                int columnIndex = ruleGrid.CurrentCell.ColumnIndex;
                ruleGrid.CurrentCell = ruleGrid[(columnIndex + 1) % (ruleTable.Columns.Count), rowIndex];

            }
            catch (Exception)
            {
                //ignore
            }
        }

        private void ruleGrid_Validating(object sender, CancelEventArgs e)
        {
        }

        private void ruleGrid_Leave(object sender, System.EventArgs e)
        {
        }

        private void GridBandDetailEditor_VisibleChanged(object sender, System.EventArgs e)
        {
            // Becoming visible with rows selects the first row.
            if (Visible && (this.ruleTable.Rows.Count > 0))
            {
                this.ruleGrid.Rows[0].Selected = true;
            }
        }

        private void GridBandDetailEditor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Validate rule data(GividColorRuleCollection)
        /// </summary>
        /// <returns>Valid or not.</returns>
        public bool RuleDataIsValid()
        {
            // Parses the model rules only to see whether parsing throws; the result is discarded.
            // A failure is reported and returns false.
            GisGridColorRuleParser ruleParser = new GisGridColorRuleParser();
            try
            {
                //only used for validation
                ruleParser.Parse(GridColorStylization.ColorRules);
            }
            catch (Exception exc)
            {
                StyleUIUtil.HandleError(exc);
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// We often lose sight of parts of the grid after it gets resized.  We'll look at its
        /// size and customize accordingly.
        /// </summary>
        private void ResizeRulesTable()
        {
            // The layout needs both the grid and the table.
            if (this.ruleGrid == null || this.ruleTable == null
                || this.ruleTable.Columns == null)
            {
                // Not enough components to continue.
                return;
            }

            // Reserve room for a scrollbar if we need it.
            int scrollBarWidth = 0;
            // The width of a visible vertical scroll bar is taken off the usable width.
            if (this.ruleGrid.HasChildren)
            {
                foreach (Control childControl in ruleGrid.Controls)
                {
                    VScrollBar childScroller = childControl as VScrollBar;
                    if (childScroller != null && childScroller.Visible)
                        scrollBarWidth = childScroller.Width;
                }
            }

            // Take everything in.
            int usableWidth = this.ruleGrid.Width - scrollBarWidth - this.ruleGrid.RowHeadersWidth - 5;

            // There are a lot of columns, so just assume they'll all be the same.
            int columnWidth = usableWidth / this.ruleTable.Columns.Count;
            // Running total of the non-last column widths; the last column gets whatever is left.
            int accumulatedWidth = 0;

            // Counts the grid's columns, while the even width above divides by the table's column
            // count; both are three here.
            int numCols = ruleGrid.Columns.Count;
            for (int i = 0; i < numCols; i++)
            {
                // The last column takes the rest, so rounding never leaves a gap. With a usable
                // width of 600 on the first layout, the first two columns get 200 each and the
                // last gets 600 - 400 = 200.
                if (i == numCols - 1)
                {
                    // Grow the last column to pick up any remaining space.
                    ruleGrid.Columns[i].Width = usableWidth - accumulatedWidth;
                }
                else
                {
                    // Size each column relative to its previous width.
                    if (lastUsableWidth < 0)
                    {
                        // First time.  Make'em all the same.
                        ruleGrid.Columns[i].Width = columnWidth;
                    }
                    else
                    {
                        // Make the adjustment relative to the one they had.
                        double fraction = (double)ruleGrid.Columns[i].Width / (double)lastUsableWidth;

                        // Keep the fraction between 10% and 40% of the usable width.
                        fraction = Math.Max(0.1, fraction);
                        fraction = Math.Min(0.4, fraction);
                        // The fraction is clamped to between 0.1 and 0.4, and Ceiling(x - 0.5)
                        // rounds to the nearest pixel with halves going down. Going from a usable
                        // width of 600 to 400, a column of 200 keeps the fraction 0.333 and
                        // becomes Ceiling(132.83) = 133, so the last column gets 400 - 266 = 134.
                        ruleGrid.Columns[i].Width = (int)Math.Ceiling((fraction * (double)usableWidth) - 0.5);
                    }

                    // Accumulate the widths in case we have to grow the last column.
                    accumulatedWidth += ruleGrid.Columns[i].Width;
                }
            }

            // Stored so the next layout can keep each column's share.
            lastUsableWidth = usableWidth;
        }

        /// <summary>
        /// Resizes the control.  Show's the new table size.
        /// </summary>
        private void GridBandDetailEditor_Resize(object sender, EventArgs e)
        {
            // Every resize of the control lays out the columns again.
            ResizeRulesTable();
        }

        #region Command

        /// <summary>
        /// Removes the rule at a fixed index and puts it back on undo; the rule is captured when
        /// the command is constructed, so the index must be valid at that point.
        /// </summary>
        public class RemoveRuleCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            IList collection;
            GridColorRule rule;
            int index;

            public RemoveRuleCommand(IList collection, int index)
                : base(LocalizedStringsS.GetString("GridBandDetailEditor.RemoveRule"))
            {
                this.collection = collection;
                this.rule = collection[index] as GridColorRule;
                this.index = index;
            }

            public override void Execute()
            {
                base.Execute();
                // Removal by position: if the list has changed since construction, Execute removes
                // whatever is now at that index.
                collection.RemoveAt(index);
            }

            public override void Undo()
            {
                base.Undo();
                // Undo puts the captured rule back at the same position.
                collection.Insert(index, rule);
            }
        }

        /// <summary>
        /// Inserts a given rule at a fixed index and removes that index again on undo; one
        /// constructor uses the localized insert name and the other takes a caller-given name.
        /// </summary>
        public class InsertRuleCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            IList collection;
            GridColorRule rule;
            int index;

            public InsertRuleCommand(IList collection, int index, GridColorRule rule)
                : base(LocalizedStringsS.GetString("GridBandDetailEditor.InsertRule"))
            {
                this.collection = collection;
                this.rule = rule;
                this.index = index;
            }

            public InsertRuleCommand(IList collection, int index, GridColorRule rule, String name)
                : base(name)
            {
                this.collection = collection;
                this.rule = rule;
                this.index = index;
            }

            public override void Execute()
            {
                base.Execute();
                // Execute inserts the stored rule at the stored index.
                collection.Insert(index, rule);
            }

            public override void Undo()
            {
                base.Undo();
                // Undo removes by position, relying on the inserted rule still being at that
                // index.
                collection.RemoveAt(index);
            }
        }

        #endregion

    }
}
