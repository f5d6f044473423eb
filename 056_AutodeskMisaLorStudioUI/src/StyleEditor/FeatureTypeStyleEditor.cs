/*
 * Edits the rules of one feature type style (area, line, point or composite) within one scale
 * range of a vector layer. It has two modes: a basic panel that previews a single unfiltered rule
 * with symbol and label edit buttons, and an advanced panel with a rule grid and a toolbar.
 * SetContents hooks the model's change events. Rule additions, removals and edits raise those
 * events, which set rulesChanged, and the Application.Idle handler then rebuilds the grid from the
 * live rule collection. User edits become undoable commands on the form's CommandHandler, found in
 * OnLoad. Those commands change the model, and the model's events carry the change back into the
 * grid and previews.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Rule = Autodesk.Gis.ObjectModels.LayerDefinition.Rule;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Theming;
using Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    /// <summary>
    /// Hidden from the designer toolbox. Its height depends on the content, so each resize raises
    /// HeightChanged for the container to re-lay out.
    /// </summary>
    [ToolboxItem(false)]
    public class FeatureTypeStyleEditor : UserControl
    {
        /// <summary>
        /// These property names are passed to SetPropertyCommand and compared with
        /// PropertyChangedEventArgs.PropertyName in the change handlers, so they must match the
        /// model's property names exactly.
        /// </summary>
        const string PROP_LEGENDLABEL = "LegendLabel";
        const string PROP_OVERPOST = "AllowOverpost";
        const string PROP_DISPLAYASTEXT = "DisplayAsText";
        const string PROP_FILTER = "Filter";

        /// <summary>
        /// ColumnWidthChanged snaps any grid column narrower than this back to 32 pixels.
        /// </summary>
        const int MIN_COLUMN_WIDTH = 32;
        /// <summary>
        /// Added to the visible panel's height to give the group box height; when no style is
        /// shown, the group box is only this margin.
        /// </summary>
        const int GROUPBOX_VERTICAL_MARGIN = 24;

        private GroupBox groupBox;

        // basic editor
        private Panel basicPanel;
        private Label symbolLabel;
        private SymbolizationPreview symbolPreview;
        private Button editSymbolButton;
        private Label labelLabel;
        private SymbolizationPreview labelPreview;
        private Button editLabelButton;
        private Button advancedButton;

        // advanced editor
        protected ImageList imageList;
        private ToolStripButton themeButton;
        private ToolStripButton duplicateButton;
        private ToolStripSeparator separator1;
        private ToolStripButton moveUpButton;
        private ToolStripButton moveDownButton;
        private ToolStripButton deleteButton;
        private ToolStripSeparator separator2;
        private ToolStripButton addButton;
        private ToolStripCheckBox showInLegendCheckBox;
        private ToolStrip toolBar;
        private System.ComponentModel.IContainer components;
        private Panel advancedPanel;
        private DataGridWithEscape ruleGrid;
        private Splitter gridSplitter;
        private Button resetToBasicButton;
        private Panel resetPanel;
        private Panel allBasicPanel;
        private Panel allPointPanel;
        private CheckBox checkBoxOverpostAdvanced;
        private CheckBox checkBoxOverpost;
        private CheckBox checkBoxFixedLabelAdvanced;
        private CheckBox checkBoxFixedLabel;

        /// <summary>
        /// The layer and scale range have their ModelChanged events hooked in SetContents and are
        /// compared by reference to tell when they have been replaced.
        /// </summary>
        private VectorLayerDefinition layer;
        private VectorScaleRange scaleRange;
        private FeatureTypeStyle featureTypeStyle;

        /// <summary>
        /// One row per rule, in rule order; the first three columns hold the Rule object itself for
        /// the custom column styles to draw, the fourth a copy of its legend label.
        /// </summary>
        private DataTable ruleTable;
        /// <summary>
        /// Designer height of the reset panel, captured in the constructor and restored after every
        /// splitter move.
        /// </summary>
        private int resetPanelHeight;

        /// <summary>
        /// Both theming dialogs are created on the first theme click and reused; layerFilterChanged
        /// tells them to refresh their filter.
        /// </summary>
        private ThemingDialog themingDialog = null;
        private CompositeThemingDialog compositeThemingDialog = null;

        /// <summary>
        /// Deferred refresh flag; set when the rule collection changes, consumed by
        /// Application_Idle, which refills the table and clears it.
        /// </summary>
        private bool rulesChanged;

        /// <summary>
        /// Row to select after the next refill; CurrentCellChanged and RuleCollectionChanged write
        /// it, FillDataTable applies it.
        /// </summary>
        private int indexToSelect = -1;

        /// <summary>
        /// SetContents sets the one matching the style's runtime type and nulls the other three;
        /// RuleCount, GetRule and Rules test them in area, line, point, composite order.
        /// </summary>
        private AreaTypeStyle       areaTypeStyle   = null;
        private LineTypeStyle       lineTypeStyle   = null;
        private PointTypeStyle      pointTypeStyle  = null;
        private CompositeTypeStyle  compositeTypeStyle  = null;

        /// <summary>
        /// Created once, in InitializeDataGrid, with the layer and style of the first non-null
        /// SetContents call.
        /// </summary>
        private SymbolizationsColumnStyle symbolizationsColumnStyle;
        private LabelColumnStyle labelColumnStyle;
        private StringTextBoxColumnStyle legendLabelColumnStyle;

        /// <summary>
        /// Each dialog is built on first use, kept for reuse across clicks and disposed in Dispose.
        /// </summary>
        private AreaEditor areaEditor = null;
        private LineEditor lineEditor = null;
        private PointEditor pointEditor = null;
        private LabelEditor labelEditor = null;
        private CompositeRuleEditor compositeEditor = null;

        /// <summary>
        /// True while SetContents copies model values into the point check boxes, so their handlers
        /// mirror the boxes but add no command.
        /// </summary>
        private bool ignoreChanges = false;
        /// <summary>
        /// Set when a dialog is constructed and the wait cursor is shown; the next idle pass
        /// restores the arrow cursor.
        /// </summary>
        private bool waitCursorSet = false;
        /// <summary>
        /// Raised by a layer Filter change while a theming dialog exists; the next theme click
        /// calls UpdateFilter on the dialog and clears it.
        /// </summary>
        private bool layerFilterChanged = false;
        /// <summary>
        /// Set on every current-cell change and read by the idle handler to push a pending legend
        /// label into the table.
        /// </summary>
        private bool currentCellChanged = false;

        /// <summary>
        /// Null until OnLoad; handlers that add commands need the control to be loaded on a form
        /// that has a CommandHandler.
        /// </summary>
        private CommandHandler commandHandler;
        /// <summary>
        /// Replaced with a new one bound to ruleGrid each time a different style is set.
        /// </summary>
        private DataGridRowHeightMaintainer rowHeightMaintainer;
        public event EventHandler HeightChanged;
        private StudioStyleEditorContext context = null;

        public FeatureTypeStyleEditor()
        {
            // The designer code must run first, since the next lines read the panel sizes and
            // positions it sets.
            InitializeComponent();

            resetPanelHeight = resetPanel.Height;
            // Both panels sit at the same position; the Show methods keep only one of them
            // visible.
            advancedPanel.Location = basicPanel.Location;

            // Application.Idle is a static event, so the control stays referenced until Dispose
            // removes this handler.
            Application.Idle += new EventHandler(Application_Idle);
        }

        /// <summary>
        /// Sets the feature source and class, updates the layer, the
        /// scale range, and feature type style.
        /// </summary>
        public void SetContents(StudioStyleEditorContext context,
                                VectorLayerDefinition layer,
                                VectorScaleRange scaleRange,
                                FeatureTypeStyle fts)
        {
            // Stored before anything else because InitializeDataGrid and the annotation check
            // below read this.context.
            this.context = context;

            // Check whether the layer has been changed. Keep a reference to it because
            // we need to make sure we remove the event handler for ModelChanged.
            if (layer != this.layer)
            {
                // Unhooks the old layer before replacing it so a layer no longer shown stops
                // calling OnLayerChanged.
                if (this.layer != null)
                    this.layer.ModelChanged -= new EventHandler(OnLayerChanged);

                this.layer = layer;

                if (this.layer != null)
                    this.layer.ModelChanged += new EventHandler(OnLayerChanged);

                // Reads the layer's first scale range, not the one passed in; the legend check box
                // is hidden when that range has at most one style. This runs only when the layer
                // reference changes.
                if (layer.VectorScaleRanges[0].FeatureTypeStyles.Count <= 1)
                    showInLegendCheckBox.Visible = false;
            }

            if (scaleRange != this.scaleRange)
            {
                // Same swap as for the layer: unhook the old range, store the new one, hook it, so
                // only the current range updates the group box label.
                if (this.scaleRange != null)
                    this.scaleRange.ModelChanged -= new EventHandler(OnScaleRangeChanged);

                this.scaleRange = scaleRange;

                if (this.scaleRange != null)
                    this.scaleRange.ModelChanged += new EventHandler(OnScaleRangeChanged);
            }

            // Show nothing if the feature type style is null
            if (fts == null)
            {
                // The rule-type fields and their event hooks are left as they are; only the
                // display collapses.
                featureTypeStyle = fts;

                advancedPanel.Visible = false;
                basicPanel.Visible = false;
                // Group box height becomes the 24-pixel margin, and the control ends at its bottom
                // edge.
                groupBox.Height = GROUPBOX_VERTICAL_MARGIN;
                this.Height = groupBox.Location.Y + groupBox.Height;

                if (HeightChanged != null)
                    HeightChanged(this, EventArgs.Empty);
            }
            // Do nothing if the feature type style is being set to
            // the same value as the existing one.
            else if (fts != featureTypeStyle)
            {
                // Only initialize the data grid it this is the first time
                // the feature type style has been set.
                if (featureTypeStyle == null)
                    InitializeDataGrid(fts);
                else
                {
                    // Unhook from rule added/removed events.
                    if (areaTypeStyle != null)
                    {
                        // Unhooks the collection and every rule of the previous style before the
                        // style fields are replaced, so the old rules no longer mark this grid for
                        // refresh.
                        areaTypeStyle.AreaRules.CollectionChanged -=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);
                        foreach (Rule rule in areaTypeStyle.AreaRules)
                            rule.ModelChanged -= new EventHandler(OnRuleChanged);
                    }
                    else if (lineTypeStyle != null)
                    {
                        lineTypeStyle.LineRules.CollectionChanged -=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);
                        foreach (Rule rule in lineTypeStyle.LineRules)
                            rule.ModelChanged -= new EventHandler(OnRuleChanged);
                    }
                    else if (pointTypeStyle != null)
                    {
                        pointTypeStyle.PointRules.CollectionChanged -=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);
                        foreach (Rule rule in pointTypeStyle.PointRules)
                            rule.ModelChanged -= new EventHandler(OnRuleChanged);
                    }
                    else if (compositeTypeStyle != null)
                    {
                        compositeTypeStyle.CompositeRules.CollectionChanged -=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);
                        foreach (Rule rule in compositeTypeStyle.CompositeRules)
                            rule.ModelChanged -= new EventHandler(OnRuleChanged);
                    }
                }

                // From here on, featureTypeStyle is the new, non-null style.
                featureTypeStyle = fts;

                // Hook into rule added/removed events.
                if (featureTypeStyle != null)
                {
                    // Each branch hooks the collection and every current rule, nulls the other
                    // three typed fields and syncs the legend check box. When that value changes,
                    // the box's CheckedChanged runs toolBar_ButtonClick, which writes it back to
                    // the style directly.
                    if (featureTypeStyle is AreaTypeStyle)
                    {
                        areaTypeStyle = featureTypeStyle as AreaTypeStyle;
                        areaTypeStyle.AreaRules.CollectionChanged +=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);
                        foreach (Rule rule in areaTypeStyle.AreaRules)
                            rule.ModelChanged += new EventHandler(OnRuleChanged);

                        lineTypeStyle   = null;
                        pointTypeStyle  = null;
                        compositeTypeStyle = null;

                        showInLegendCheckBox.Checked = areaTypeStyle.ShowInLegend;
                    }
                    else if (featureTypeStyle is LineTypeStyle)
                    {
                        lineTypeStyle = featureTypeStyle as LineTypeStyle;
                        lineTypeStyle.LineRules.CollectionChanged +=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);
                        foreach (Rule rule in lineTypeStyle.LineRules)
                            rule.ModelChanged += new EventHandler(OnRuleChanged);

                        areaTypeStyle   = null;
                        pointTypeStyle  = null;
                        compositeTypeStyle = null;

                        showInLegendCheckBox.Checked = lineTypeStyle.ShowInLegend;
                    }
                    else if (featureTypeStyle is PointTypeStyle)
                    {
                        pointTypeStyle = featureTypeStyle as PointTypeStyle;
                        pointTypeStyle.PointRules.CollectionChanged +=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);
                        foreach (Rule rule in pointTypeStyle.PointRules)
                            rule.ModelChanged += new EventHandler(OnRuleChanged);

                        areaTypeStyle   = null;
                        lineTypeStyle   = null;
                        compositeTypeStyle = null;

                        showInLegendCheckBox.Checked = pointTypeStyle.ShowInLegend;
                    }
                    else if (featureTypeStyle is CompositeTypeStyle)
                    {
                        compositeTypeStyle = featureTypeStyle as CompositeTypeStyle;
                        compositeTypeStyle.CompositeRules.CollectionChanged +=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);
                        foreach (Rule rule in compositeTypeStyle.CompositeRules)
                            rule.ModelChanged += new EventHandler(OnRuleChanged);

                        areaTypeStyle   = null;
                        lineTypeStyle   = null;
                        pointTypeStyle  = null;

                        showInLegendCheckBox.Checked = compositeTypeStyle.ShowInLegend;
                    }
                }

                // A new table and binding are made for each new style; the previous table's
                // ColumnChanged handler is removed inside InitializeDataTable.
                InitializeDataTable();

                rowHeightMaintainer = new DataGridRowHeightMaintainer(ruleGrid, 0);
                // The table is filled on the next idle pass, not here, so it is still empty when
                // the grid is bound below.
                rulesChanged = true;

                // The bound list is a DataView; turning off AllowNew removes the grid's blank
                // append row, so rows come only from rules.
                CurrencyManager cm = (CurrencyManager)ruleGrid.BindingContext[ruleGrid.DataSource, ruleGrid.DataMember];
                ((DataView)(cm.List)).AllowNew = false;

                // Point styles show the extra point panel and the advanced copies of its check
                // boxes; the basic panel grows by the point panel's height.
                if (fts is PointTypeStyle)
                {
                    allPointPanel.Visible = true;
                    basicPanel.Height = allBasicPanel.Height + allPointPanel.Height;
                    checkBoxOverpostAdvanced.Visible = true;
                    checkBoxFixedLabelAdvanced.Visible = true;

                    PointTypeStyle pointTypeStyle = fts as PointTypeStyle;
                    // ignoreChanges keeps the model-to-UI copy from turning into
                    // SetPropertyCommands. The CheckedChanged handlers still mirror the values to
                    // the advanced boxes.
                    ignoreChanges = true;
                    checkBoxOverpost.Checked = pointTypeStyle.AllowOverpost;
                    checkBoxFixedLabel.Checked = pointTypeStyle.DisplayAsText;
                    ignoreChanges = false;
                }
                else
                {
                    allPointPanel.Visible = false;
                    basicPanel.Height = allBasicPanel.Height;
                    checkBoxOverpostAdvanced.Visible = false;
                    checkBoxFixedLabelAdvanced.Visible = false;
                }

                // Both flags start true and keep that value here, so the edit buttons and the
                // symbol and label columns stay editable.
                bool enableSymbolEditor = true;
                bool enableLabelEditor = true;
                bool isAnnotation = false;

                // Only the first composite rule's symbolization is checked; if it is annotation,
                // the basic label preview and its caption are disabled.
                if (fts is CompositeTypeStyle && compositeTypeStyle.CompositeRules.Count > 0)
                {
                    if (Autodesk.Gis.Utility.StandardSymbols.SymbolizationIsAnnotation(this.context.UtilityContext, compositeTypeStyle.CompositeRules[0].CompositeSymbolization))
                        isAnnotation = true;
                }

                editSymbolButton.Enabled = enableSymbolEditor;
                symbolizationsColumnStyle.ReadOnly = !enableSymbolEditor;
                editLabelButton.Enabled = enableLabelEditor;
                labelColumnStyle.ReadOnly = !enableLabelEditor;

                labelLabel.Enabled = !isAnnotation;
                labelPreview.Enabled = !isAnnotation;

                // Basic mode is used only for exactly one rule whose filter is an empty string.
                // Example: one rule with Filter "" shows basic; two rules, or one rule with any
                // filter text, shows advanced.
                if ((areaTypeStyle != null && areaTypeStyle.AreaRules.Count == 1 && areaTypeStyle.AreaRules[0].Filter == "") ||
                    (lineTypeStyle != null && lineTypeStyle.LineRules.Count == 1 && lineTypeStyle.LineRules[0].Filter == "") ||
                    (pointTypeStyle != null && pointTypeStyle.PointRules.Count == 1 && pointTypeStyle.PointRules[0].Filter == "") ||
                    (compositeTypeStyle != null && compositeTypeStyle.CompositeRules.Count == 1 && compositeTypeStyle.CompositeRules[0].Filter == ""))
                {
                    ShowBasicEditor();
                }
                else
                    ShowAdvancedEditor();
            }

            // Manage theme button
            if (themeButton.Enabled)
            {
                // The enabled tooltip comes from the designer resources; the disabled one comes
                // from the localized strings.
                ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureTypeStyleEditor));
                themeButton.ToolTipText = resources.GetString("themeButton.ToolTipText");
            }
            else
            {
                themeButton.ToolTipText = LocalizedStrings.GetString("FeatureTypeStyleEditor.themeButton.ToolTipText.WhenDisabled");
            }

            // Manage theming dialog
            if (this.layer != null && featureTypeStyle != null)
            {
                // Repoints an existing non-composite theming dialog at the new style. The
                // composite dialog is not updated here.
                if (themingDialog != null && compositeTypeStyle == null)
                    themingDialog.SetContents(this.layer, featureTypeStyle);
            }

            // Called on every path, including a null style, where the label shows the missing
            // text.
            UpdateGroupBoxLabel();
        }

        /// <summary>
        /// Call this when leaving the editor without notifying it.
        /// </summary>
        public void EndEditing()
        {
            // Passing false closes the legend label editor without discarding its text, unlike
            // OnAbortEdit, which passes true.
            legendLabelColumnStyle.EndEditing(false);
        }

        public bool IsEditing()
        {
            // The grid is writable only while the current cell is the legend label column or
            // during EditCurrentCell, so this reports typing in a label cell.
            return !ruleGrid.ReadOnly && ruleGrid.ContainsFocus;
        }

        /// <summary>
        /// Create a data table based on the current collection of rules
        /// </summary>
        void InitializeDataTable()
        {
            // First unhook any existing events
            if (ruleTable != null)
            {
                // Detaches the old table so it no longer calls CellHasChanged once it is replaced.
                ruleTable.ColumnChanged -=
                    new DataColumnChangeEventHandler(this.CellHasChanged);
            }

            // The table name must match the MappingName of the table style built in
            // InitializeDataGrid, or the custom column styles are not applied.
            ruleTable = new DataTable("Rules");

            // Column names must equal the column styles' MappingNames; the first three hold the
            // same Rule object so each style can draw a different aspect of it.
            DataColumn column = new DataColumn("Condition", typeof(Rule));
            ruleTable.Columns.Add(column);

            column = new DataColumn("Style", typeof(Rule));
            ruleTable.Columns.Add(column);

            column = new DataColumn("Feature Label", typeof(Rule));
            ruleTable.Columns.Add(column);

            // Column index 3; CellHasChanged reads it and OnRuleChanged writes it.
            column = new DataColumn("Legend Label", typeof(string));
            ruleTable.Columns.Add(column);

            ruleTable.ColumnChanged +=
                new DataColumnChangeEventHandler(this.CellHasChanged);

            // Binding the new table makes the grid drop the old rows at once; the rows themselves
            // come from FillDataTable.
            ruleGrid.DataSource = ruleTable;
        }

        /// <summary>
        /// Copies the current collection of rules into the data table
        /// </summary>
        void FillDataTable()
        {
            // Copy every rule from the collection into the data table
            ruleTable.Rows.Clear();

            for (int i = 0; i < RuleCount(); ++i)
            {
                Rule rule = GetRule(i);
                // Row i always mirrors rule i; other code maps grid row indexes to rule indexes on
                // this basis.
                ruleTable.Rows.Add(new object[] { rule, rule, rule, rule.LegendLabel });
            }
            // Marks the freshly copied rows as unchanged so they don't count as pending user
            // edits.
            ruleTable.AcceptChanges();

            // Reapplies the selection recorded before the refresh, such as the index of a newly
            // inserted rule.
            ruleGrid.CurrentRowIndex = indexToSelect;
        }

        void InitializeDataGrid(FeatureTypeStyle fts)
        {
            // Initialize the column styles
            DataGridTableStyle grid_table_style = new DataGridTableStyle();
            // Must equal the table name "Rules" so the grid uses this style for ruleTable.
            grid_table_style.MappingName = "Rules";
            // Sorting is off because the grid row order must stay equal to the rule order.
            grid_table_style.AllowSorting = false;
            grid_table_style.HeaderFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            grid_table_style.PreferredColumnWidth = 104;
            grid_table_style.RowHeaderWidth = 20;

            // Each custom column style is bound by MappingName to one table column and shares the
            // width clamp handler.
            FilterColumnStyle fcs = new FilterColumnStyle(this.context, layer);
            fcs.MappingName = "Condition";
            fcs.HeaderText = LocalizedStrings.GetString("FeatureTypeStyleEditor.ConditionText");
            fcs.WidthChanged += new EventHandler(ColumnWidthChanged);
            grid_table_style.GridColumnStyles.Add(fcs);

            symbolizationsColumnStyle = new SymbolizationsColumnStyle(this.context, layer, fts);
            symbolizationsColumnStyle.MappingName = "Style";
            symbolizationsColumnStyle.HeaderText = LocalizedStrings.GetString("FeatureTypeStyleEditor.StyleText");
            symbolizationsColumnStyle.WidthChanged += new EventHandler(ColumnWidthChanged);
            grid_table_style.GridColumnStyles.Add(symbolizationsColumnStyle);

            labelColumnStyle = new LabelColumnStyle(this.context, layer, fts);
            labelColumnStyle.MappingName = "Feature Label";
            labelColumnStyle.HeaderText = LocalizedStrings.GetString("FeatureTypeStyleEditor.FeatureLabelText");
            labelColumnStyle.WidthChanged += new EventHandler(ColumnWidthChanged);
            grid_table_style.GridColumnStyles.Add(labelColumnStyle);

            legendLabelColumnStyle = new StringTextBoxColumnStyle();
            legendLabelColumnStyle.MappingName = "Legend Label";
            legendLabelColumnStyle.HeaderText = LocalizedStrings.GetString("FeatureTypeStyleEditor.LegendLabelText");
            legendLabelColumnStyle.WidthChanged += new EventHandler(ColumnWidthChanged);
            grid_table_style.GridColumnStyles.Add(legendLabelColumnStyle);

            // Replaces any earlier styles; the rest of the code reaches this style as
            // TableStyles[0].
            ruleGrid.TableStyles.Clear();
            ruleGrid.TableStyles.Add(grid_table_style);

            // Don't allow navigation using the arrow keys.  The datagrid doesn't support the
            // concept of cells, just rows and columns, and when navigated, it causes a cell
            // edit every time.  Instead we handle arrowing via custom code in the CurrentCellChanged
            // event handler.
            ruleGrid.AllowNavigation = false;
            // The grid stays read-only by default; EditCurrentCell unlocks it briefly to open one
            // cell's editor.
            ruleGrid.ReadOnly = true;

            // We'll provide our own behavior for handling the escape key
            ruleGrid.AbortEdit += new EventHandler(OnAbortEdit);
        }

        void OnAbortEdit(object sender, EventArgs e)
        {
            // When the user aborts the edit (using the Escape key) end editing
            // without saving changes.  Hashtable's don't support a reset, so
            // resetting the style editor grid row does not work.  For rule table columns
            // each time a cell is edited a new copy of the rule table entry is
            // added to the grid.  For legend label, we own the text box, so we
            // can sever the link with the grid when changes are aborted.
            legendLabelColumnStyle.EndEditing(true);
        }

        private void ruleGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter on the Condition, Style or Feature Label column opens that cell's editor
            // through EditCurrentCell; on the legend label column it starts an ordinary text edit,
            // since that column leaves the grid writable.
            if ((e.KeyData == Keys.Enter) || (e.KeyData == Keys.Return))
            {
                DataGridCell cell = ruleGrid.CurrentCell;

                // Enter key pressed on a style or rule cell
                if (cell.ColumnNumber < 3)
                    this.EditCurrentCell();
                // Enter key pressed on a legend label cell
                else if (ruleGrid.CurrentCell.ColumnNumber == 3)
                {
                    ruleGrid.BeginEdit(ruleGrid.TableStyles[0].GridColumnStyles[ruleGrid.CurrentCell.ColumnNumber],
                                       ruleGrid.CurrentCell.RowNumber);
                }
            }
        }

        private void ruleGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // Row -1 or column -1 means a header or row-header hit; only left clicks on data cells
            // in the first three columns open an editor.
            DataGrid.HitTestInfo hti = ruleGrid.HitTest(e.X,e.Y);

            if (e.Button == MouseButtons.Left &&
                hti.Column > -1 && hti.Column < 3 &&
                hti.Row > -1)
            {
                // The current cell is moved first because EditCurrentCell edits whatever cell is
                // current.
                ruleGrid.CurrentCell = new DataGridCell(hti.Row,hti.Column);
                EditCurrentCell();
            }
        }

        /// <summary>
        /// Allows editing using the mouse, keyboard and toolbar by marking the table as not
        /// read-only, initiating edit mode on the current cell, aborting edit mode, then marking
        /// the control as read-only. The combination of BeginEdit(GridColumnStyle) and
        /// EndEdit(GridColumnStyle) has no effect unless the table as not read-only.
        /// </summary>
        private void EditCurrentCell()
        {
            ruleGrid.ReadOnly = false;
            DataGridColumnStyle cs = ruleGrid.TableStyles[0].GridColumnStyles[ruleGrid.CurrentCell.ColumnNumber];
            ruleGrid.BeginEdit(cs, ruleGrid.CurrentRowIndex);
            // The edit is ended right after it begins, without aborting.
            ruleGrid.EndEdit(cs, ruleGrid.CurrentRowIndex, false);
            ruleGrid.ReadOnly = true;
            // Gives keyboard focus back to the grid so Enter and the toolbar act on the same row.
            ruleGrid.Focus();
        }

        private void CurrentCellChanged(object sender, System.EventArgs e)
        {
            // Turn off editing when moving to another cell
            if (!ruleGrid.ReadOnly && ruleGrid.CurrentCell.ColumnNumber <= 2)
                {
                // Example: from a legend label cell in row 2 to the Style column, row 2's changes
                // are accepted and the grid turns read-only.
                ruleTable.Rows[ruleGrid.CurrentRowIndex].AcceptChanges();
                ruleGrid.ReadOnly = true;
                ruleGrid.Focus();
                }
            else if (ruleGrid.ReadOnly && ruleGrid.CurrentCell.ColumnNumber > 2)
                ruleGrid.ReadOnly = false;

            // Stored so the selection survives the next table refill.
            indexToSelect = ruleGrid.CurrentRowIndex;
            this.EnableButtons();
            currentCellChanged = true;
        }

        /// <summary>
        /// Update the feature type style rules with the new value typed in by the user.
        /// </summary>
        void CellHasChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Skipped while a command is executing, so label values written into the table during
            // undo or redo, or by OnRuleChanged, are not recorded again as new commands.
            if (commandHandler.Executing == false)
            {
                // The row is read by CurrentRowIndex, not from e.Row, so this assumes the edited
                // row is the current one.
                ruleTable.AcceptChanges();
                int i = ruleGrid.CurrentRowIndex;

                Rule rule = GetRule(i);
                string newLabel = (string)(ruleTable.Rows[i][3]);
                // The command sets the rule's LegendLabel; the rule's ModelChanged then reaches
                // OnRuleChanged, which writes the value back into column 3.
                commandHandler.AddCommand(new SetPropertyCommand(rule, PROP_LEGENDLABEL, newLabel,
                    LocalizedStrings.GetString("FeatureTypeStyleEditor.LegendLabelChange")));
            }
        }

        void ColumnWidthChanged(Object source, EventArgs e)
        {
            DataGridColumnStyle dgts = source as DataGridColumnStyle;

            // Example: a column dragged to 10 pixels is set to 32; setting Width raises
            // WidthChanged again with 32, which passes.
            if (dgts.Width < MIN_COLUMN_WIDTH)
                dgts.Width = MIN_COLUMN_WIDTH;
        }

        /// <summary>
        /// Update the buttons on the toolbar according to the current selection
        /// </summary>
        void EnableButtons()
        {
            // Delete needs more than one row, so the last rule can't be removed from the toolbar.
            // Example: 3 rows with row 2 current enables move up and disables move down.
            deleteButton.Enabled = (ruleTable.Rows.Count > 1);
            duplicateButton.Enabled = (ruleTable.Rows.Count > 0);
            moveUpButton.Enabled = (ruleTable.Rows.Count > 0 &&
                                    ruleGrid.CurrentRowIndex > 0);
            moveDownButton.Enabled = (ruleTable.Rows.Count > 0 &&
                                      ruleGrid.CurrentRowIndex < ruleTable.Rows.Count - 1);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Get the CommandHandler on the form
            commandHandler = CommandHandler.FindCommandHandler(this);
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // This is a hack to flush the current cell value in a DataGrid.
            if (currentCellChanged && !ruleGrid.ContainsFocus && resetToBasicButton.Focused)
            {
                // Applies only when focus has moved to the reset button after a cell change on the
                // legend label column. Locking the grid and focusing it ends the text edit, then
                // the grid is unlocked again.
                if (ruleGrid.CurrentCell.ColumnNumber == 3)
                {
                    ruleGrid.ReadOnly = true;
                    ruleGrid.Focus();
                    ruleGrid.ReadOnly = false;
                    currentCellChanged = false;
                }
            }

            if (rulesChanged)
            {
                // Rebuilds every row from the live rule collection; this is the only place the
                // table is refilled.
                FillDataTable();

                // Any count other than one switches from basic to advanced. A single rule that has
                // a filter stays in basic here, unlike the test in SetContents.
                if (ruleTable.Rows.Count != 1 && basicPanel.Visible)
                    ShowAdvancedEditor();

                rulesChanged = false;
                EnableButtons();
            }

            // Turn the wait state off once the idle event goes off
            if (waitCursorSet)
            {
                // Restores the arrow cursor after a dialog built in a click handler has been shown
                // and the message loop has gone idle.
                this.TopLevelControl.Cursor = Cursors.Arrow;
                waitCursorSet = false;
            }
        }

        private void UpdateGroupBoxLabel()
        {
            // Without a scale range or a style there is no range to show, so a fixed localized
            // text is used.
            if (scaleRange == null || featureTypeStyle == null)
            {
                groupBox.Text = LocalizedStrings.GetString("ScaleRangeGroupTextMissing");
                return;
            }

            string groupLabel;
            double minScale = scaleRange.MinScale;

            // Numbers use the current culture. Example: min 0 and max 50000 give "0 - 50000"; a
            // max of 1e12 or more is shown as the localized infinity text.
            groupLabel = minScale.ToString(System.Globalization.NumberFormatInfo.CurrentInfo) + " - ";
            if (scaleRange.MaxScale >= 1e12)
                groupLabel += LocalizedStrings.GetString("InfinityText");
            else
                groupLabel += scaleRange.MaxScale.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);

            // The category text is appended directly after the range, with no separator added
            // here.
            if (featureTypeStyle is LineTypeStyle)
                groupLabel += LocalizedStrings.GetString("FeatureTypeStyleEditor.LineStyleCategory");
            else if (featureTypeStyle is PointTypeStyle)
                groupLabel += LocalizedStrings.GetString("FeatureTypeStyleEditor.PointStyleCategory");
            else if (featureTypeStyle is AreaTypeStyle)
                groupLabel += LocalizedStrings.GetString("FeatureTypeStyleEditor.AreaStyleCategory");
            else if (featureTypeStyle is CompositeTypeStyle)
                groupLabel += LocalizedStrings.GetString("FeatureTypeStyleEditor.CompositeStyleCategory");

            groupBox.Text = groupLabel;
        }

        private void OnScaleRangeChanged(object sender, EventArgs e)
        {
            // A scale range sender only refreshes the group label. A point style sender syncs the
            // overpost check box or passes the style again to the label editor.
            if (sender is VectorScaleRange)
            {
                this.UpdateGroupBoxLabel();
            }
            else if (sender is PointTypeStyle)
            {
                PointTypeStyle pointTypeStyle = sender as PointTypeStyle;
                PropertyChangedEventArgs p = e as PropertyChangedEventArgs;
                if (p != null && p.PropertyName == PROP_OVERPOST)
                {
                    // The overpost property has changed
                    checkBoxOverpost.Checked = pointTypeStyle.AllowOverpost;
                }
                else if (p != null && p.PropertyName == PROP_DISPLAYASTEXT)
                {
                    if (labelEditor != null)
                        labelEditor.FeatureTypeStyle = (FeatureTypeStyle)pointTypeStyle;
                }
            }
        }

        private void RuleCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only the first item of NewItems or OldItems is used, so one rule per event is
            // assumed.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                Rule rule = e.NewItems[0] as Rule;
                // New rules need their own ModelChanged hook, or later edits to them would not
                // repaint the grid.
                rule.ModelChanged += new EventHandler(OnRuleChanged);
                indexToSelect = e.NewStartingIndex;
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                Rule rule = e.OldItems[0] as Rule;
                rule.ModelChanged -= new EventHandler(OnRuleChanged);
                // Example: 3 rules, the one at index 2 removed, leaves 2 rules; 2 is at least 2,
                // so row 1 is selected. Removing index 0 instead selects the new row 0.
                if (e.OldStartingIndex >= RuleCount())
                    indexToSelect = RuleCount() - 1;
                else
                    indexToSelect = e.OldStartingIndex;
            }
            // The table is not touched here; the idle pass refills it once, even after several
            // collection changes in a row.
            rulesChanged = true;
        }

        private void OnRuleChanged(object sender, EventArgs e)
        {
            // Specifically check if the legend label for a rule has changed so that
            // we can avoid updating the entire grid
            PropertyChangedEventArgs p = e as PropertyChangedEventArgs;
            // A legend label change updates only that rule's row. The index comes from
            // Rules().IndexOf, which relies on rows being in rule order.
            if (p != null && p.PropertyName == PROP_LEGENDLABEL)
            {
                Rule rule = sender as Rule;
                DataRow row = ruleTable.Rows[Rules().IndexOf(rule)];
                // This write raises ColumnChanged, and CellHasChanged then runs unless a command
                // is executing.
                row[3] = rule.LegendLabel;
            }
            else
            {
                // Other rule changes only repaint, because the first three cells hold the Rule
                // object itself and draw its current state.
                ruleGrid.Invalidate();              // Cause the grid to refresh.
            }
        }

        void OnLayerChanged(Object pSource, EventArgs pArgs)
        {
            PropertyChangedEventArgs p = pArgs as PropertyChangedEventArgs;

            // A filter change is noted only while a theming dialog exists; the next theme click
            // consumes the flag.
            if (p != null && p.PropertyName == PROP_FILTER && (themingDialog != null || compositeThemingDialog != null))
                layerFilterChanged = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // Removing the static idle handler stops the application from keeping this control
                // alive and calling into it.
                Application.Idle -= new EventHandler(Application_Idle);

                // Unhook events from the respective objects
                if (scaleRange != null)
                {
                    scaleRange.ModelChanged -= new EventHandler(OnScaleRangeChanged);
                }

                // Mirrors the hook-up in SetContents: the collection handler and every rule's
                // ModelChanged come off the current style.
                if (featureTypeStyle != null)
                {
                    if (areaTypeStyle != null)
                    {
                        areaTypeStyle.AreaRules.CollectionChanged -=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);

                        foreach (Rule rule in areaTypeStyle.AreaRules)
                            rule.ModelChanged -= new EventHandler(OnRuleChanged);
                    }
                    else if (lineTypeStyle != null)
                    {
                        lineTypeStyle.LineRules.CollectionChanged -=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);

                        foreach (Rule rule in lineTypeStyle.LineRules)
                            rule.ModelChanged -= new EventHandler(OnRuleChanged);
                    }
                    else if (pointTypeStyle != null)
                    {
                        pointTypeStyle.PointRules.CollectionChanged -=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);

                        foreach (Rule rule in pointTypeStyle.PointRules)
                        {
                            rule.ModelChanged -= new EventHandler(OnRuleChanged);
                        }
                    }
                    else if (compositeTypeStyle != null)
                    {
                        compositeTypeStyle.CompositeRules.CollectionChanged -=
                            new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RuleCollectionChanged);

                        foreach (Rule rule in compositeTypeStyle.CompositeRules)
                        {
                            rule.ModelChanged -= new EventHandler(OnRuleChanged);
                        }
                    }
                }

                // Detaches the handlers that InitializeComponent attached to the child controls.
                resetToBasicButton.Click -= new EventHandler(this.resetToBasicButton_Click);
                checkBoxOverpostAdvanced.CheckedChanged -= new System.EventHandler(this.checkBoxOverpostAdvanced_CheckedChanged);
                gridSplitter.SplitterMoved -= new System.Windows.Forms.SplitterEventHandler(this.OnGridSplitterMoved);
                addButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
                themeButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
                duplicateButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
                moveUpButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
                moveDownButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
                checkBoxOverpost.CheckedChanged -= new System.EventHandler(this.checkBoxOverpost_CheckedChanged);
                editSymbolButton.Click -= new System.EventHandler(this.editSymbolButton_Click);
                advancedButton.Click -= new System.EventHandler(this.advancedButton_Click);
                editLabelButton.Click -= new System.EventHandler(this.editLabelButton_Click);

                // Disposes every editor dialog that was created lazily; the composite theming
                // dialog is not in this list.
                if (themingDialog != null)
                    themingDialog.Dispose();
                if (areaEditor != null)
                    areaEditor.Dispose();
                if (lineEditor != null)
                    lineEditor.Dispose();
                if (pointEditor != null)
                    pointEditor.Dispose();
                if (labelEditor != null)
                    labelEditor.Dispose();
                if (compositeEditor != null)
                    compositeEditor.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: the group box holds the advanced panel (toolbar, rule grid,
        /// splitter, reset panel) and the basic panel (symbol and label previews plus point
        /// options). Sizes and texts come from the resources, and the event handlers are wired to
        /// the controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureTypeStyleEditor));
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.advancedPanel = new System.Windows.Forms.Panel();
            this.resetPanel = new System.Windows.Forms.Panel();
            this.checkBoxFixedLabelAdvanced = new System.Windows.Forms.CheckBox();
            this.checkBoxOverpostAdvanced = new System.Windows.Forms.CheckBox();
            this.resetToBasicButton = new System.Windows.Forms.Button();
            this.gridSplitter = new System.Windows.Forms.Splitter();
            this.ruleGrid = new Autodesk.MisaLor.Studio.UI.StyleEditor.FeatureTypeStyleEditor.DataGridWithEscape();
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.addButton = new System.Windows.Forms.ToolStripButton();
            this.themeButton = new System.Windows.Forms.ToolStripButton();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.duplicateButton = new System.Windows.Forms.ToolStripButton();
            this.deleteButton = new System.Windows.Forms.ToolStripButton();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.moveUpButton = new System.Windows.Forms.ToolStripButton();
            this.moveDownButton = new System.Windows.Forms.ToolStripButton();
            this.showInLegendCheckBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.FeatureTypeStyleEditor.ToolStripCheckBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.basicPanel = new System.Windows.Forms.Panel();
            this.allPointPanel = new System.Windows.Forms.Panel();
            this.checkBoxFixedLabel = new System.Windows.Forms.CheckBox();
            this.checkBoxOverpost = new System.Windows.Forms.CheckBox();
            this.allBasicPanel = new System.Windows.Forms.Panel();
            this.symbolPreview = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview();
            this.editSymbolButton = new System.Windows.Forms.Button();
            this.symbolLabel = new System.Windows.Forms.Label();
            this.labelLabel = new System.Windows.Forms.Label();
            this.labelPreview = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview();
            this.advancedButton = new System.Windows.Forms.Button();
            this.editLabelButton = new System.Windows.Forms.Button();
            this.groupBox.SuspendLayout();
            this.advancedPanel.SuspendLayout();
            this.resetPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ruleGrid)).BeginInit();
            this.basicPanel.SuspendLayout();
            this.allPointPanel.SuspendLayout();
            this.allBasicPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBox
            //
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Controls.Add(this.advancedPanel);
            this.groupBox.Controls.Add(this.basicPanel);
            this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            //
            // advancedPanel
            //
            resources.ApplyResources(this.advancedPanel, "advancedPanel");
            this.advancedPanel.Controls.Add(this.resetPanel);
            this.advancedPanel.Controls.Add(this.gridSplitter);
            this.advancedPanel.Controls.Add(this.ruleGrid);
            this.advancedPanel.Controls.Add(this.toolBar);
            this.advancedPanel.Name = "advancedPanel";
            //
            // resetPanel
            //
            this.resetPanel.Controls.Add(this.checkBoxFixedLabelAdvanced);
            this.resetPanel.Controls.Add(this.checkBoxOverpostAdvanced);
            this.resetPanel.Controls.Add(this.resetToBasicButton);
            resources.ApplyResources(this.resetPanel, "resetPanel");
            this.resetPanel.Name = "resetPanel";
            //
            // checkBoxFixedLabelAdvanced
            //
            resources.ApplyResources(this.checkBoxFixedLabelAdvanced, "checkBoxFixedLabelAdvanced");
            this.checkBoxFixedLabelAdvanced.Name = "checkBoxFixedLabelAdvanced";
            this.checkBoxFixedLabelAdvanced.CheckedChanged += new System.EventHandler(this.checkBoxFixedLabelAdvanced_CheckedChanged);
            //
            // checkBoxOverpostAdvanced
            //
            resources.ApplyResources(this.checkBoxOverpostAdvanced, "checkBoxOverpostAdvanced");
            this.checkBoxOverpostAdvanced.Name = "checkBoxOverpostAdvanced";
            this.checkBoxOverpostAdvanced.CheckedChanged += new System.EventHandler(this.checkBoxOverpostAdvanced_CheckedChanged);
            //
            // resetToBasicButton
            //
            resources.ApplyResources(this.resetToBasicButton, "resetToBasicButton");
            this.resetToBasicButton.Name = "resetToBasicButton";
            this.resetToBasicButton.Click += new System.EventHandler(resetToBasicButton_Click);
            //
            // gridSplitter
            //
            resources.ApplyResources(this.gridSplitter, "gridSplitter");
            this.gridSplitter.Name = "gridSplitter";
            this.gridSplitter.TabStop = false;
            this.gridSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnGridSplitterMoved);
            //
            // ruleGrid
            //
            this.ruleGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.ruleGrid.CaptionBackColor = System.Drawing.SystemColors.Info;
            this.ruleGrid.CaptionVisible = false;
            this.ruleGrid.DataMember = "";
            resources.ApplyResources(this.ruleGrid, "ruleGrid");
            this.ruleGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.ruleGrid.Name = "ruleGrid";
            this.ruleGrid.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.ruleGrid.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.ruleGrid.CurrentCellChanged += new System.EventHandler(this.CurrentCellChanged);
            this.ruleGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ruleGrid_MouseDown);
            this.ruleGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ruleGrid_KeyDown);
            //
            // toolBar
            //
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.BackColor = System.Drawing.SystemColors.Control;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addButton,
            this.themeButton,
            this.separator1,
            this.duplicateButton,
            this.deleteButton,
            this.separator2,
            this.moveUpButton,
            this.moveDownButton,
            this.showInLegendCheckBox});
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Name = "toolBar";
            this.toolBar.TabStop = true;
            //
            // addButton
            //
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
            //
            // themeButton
            //
            resources.ApplyResources(this.themeButton, "themeButton");
            this.themeButton.Name = "themeButton";
            this.themeButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
            //
            // separator1
            //
            this.separator1.Name = "separator1";
            //
            // duplicateButton
            //
            resources.ApplyResources(this.duplicateButton, "duplicateButton");
            this.duplicateButton.Name = "duplicateButton";
            this.duplicateButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
            //
            // deleteButton
            //
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
            //
            // separator2
            //
            this.separator2.Name = "separator2";
            //
            // moveUpButton
            //
            resources.ApplyResources(this.moveUpButton, "moveUpButton");
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
            //
            // moveDownButton
            //
            resources.ApplyResources(this.moveDownButton, "moveDownButton");
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
            //
            // showInLegendCheckBox
            //
            resources.ApplyResources(this.showInLegendCheckBox, "showInLegendCheckBox");
            this.showInLegendCheckBox.CheckedChanged += new System.EventHandler(this.toolBar_ButtonClick);
            //
            // imageList
            //
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "new_generic.png");
            this.imageList.Images.SetKeyName(1, "theme.png");
            this.imageList.Images.SetKeyName(2, "duplicate.png");
            this.imageList.Images.SetKeyName(3, "remove.png");
            this.imageList.Images.SetKeyName(4, "move_up.png");
            this.imageList.Images.SetKeyName(5, "move_down.png");
            //
            // basicPanel
            //
            resources.ApplyResources(this.basicPanel, "basicPanel");
            this.basicPanel.Controls.Add(this.allPointPanel);
            this.basicPanel.Controls.Add(this.allBasicPanel);
            this.basicPanel.Name = "basicPanel";
            //
            // allPointPanel
            //
            this.allPointPanel.Controls.Add(this.checkBoxFixedLabel);
            this.allPointPanel.Controls.Add(this.checkBoxOverpost);
            resources.ApplyResources(this.allPointPanel, "allPointPanel");
            this.allPointPanel.Name = "allPointPanel";
            //
            // checkBoxFixedLabel
            //
            resources.ApplyResources(this.checkBoxFixedLabel, "checkBoxFixedLabel");
            this.checkBoxFixedLabel.Name = "checkBoxFixedLabel";
            this.checkBoxFixedLabel.CheckedChanged += new System.EventHandler(this.checkBoxFixedLabel_CheckedChanged);
            //
            // checkBoxOverpost
            //
            resources.ApplyResources(this.checkBoxOverpost, "checkBoxOverpost");
            this.checkBoxOverpost.Name = "checkBoxOverpost";
            this.checkBoxOverpost.CheckedChanged += new System.EventHandler(this.checkBoxOverpost_CheckedChanged);
            //
            // allBasicPanel
            //
            this.allBasicPanel.Controls.Add(this.symbolPreview);
            this.allBasicPanel.Controls.Add(this.editSymbolButton);
            this.allBasicPanel.Controls.Add(this.symbolLabel);
            this.allBasicPanel.Controls.Add(this.labelLabel);
            this.allBasicPanel.Controls.Add(this.labelPreview);
            this.allBasicPanel.Controls.Add(this.advancedButton);
            this.allBasicPanel.Controls.Add(this.editLabelButton);
            resources.ApplyResources(this.allBasicPanel, "allBasicPanel");
            this.allBasicPanel.Name = "allBasicPanel";
            //
            // symbolPreview
            //
            this.symbolPreview.BackColor = System.Drawing.SystemColors.Window;
            this.symbolPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.symbolPreview, "symbolPreview");
            this.symbolPreview.Name = "symbolPreview";
            this.symbolPreview.Click += new System.EventHandler(this.editSymbolButton_Click);
            //
            // editSymbolButton
            //
            resources.ApplyResources(this.editSymbolButton, "editSymbolButton");
            this.editSymbolButton.Name = "editSymbolButton";
            this.editSymbolButton.Click += new System.EventHandler(this.editSymbolButton_Click);
            //
            // symbolLabel
            //
            resources.ApplyResources(this.symbolLabel, "symbolLabel");
            this.symbolLabel.Name = "symbolLabel";
            //
            // labelLabel
            //
            resources.ApplyResources(this.labelLabel, "labelLabel");
            this.labelLabel.Name = "labelLabel";
            //
            // labelPreview
            //
            this.labelPreview.BackColor = System.Drawing.SystemColors.Window;
            this.labelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelPreview, "labelPreview");
            this.labelPreview.Name = "labelPreview";
            this.labelPreview.ShowSymbolsFor = Autodesk.Gis.StylePreview.ShowSymbolsFor.LabelsOnly;
            this.labelPreview.Click += new System.EventHandler(this.editLabelButton_Click);
            //
            // advancedButton
            //
            resources.ApplyResources(this.advancedButton, "advancedButton");
            this.advancedButton.Name = "advancedButton";
            this.advancedButton.Click += new System.EventHandler(this.advancedButton_Click);
            //
            // editLabelButton
            //
            resources.ApplyResources(this.editLabelButton, "editLabelButton");
            this.editLabelButton.Name = "editLabelButton";
            this.editLabelButton.Click += new System.EventHandler(this.editLabelButton_Click);
            //
            // FeatureTypeStyleEditor
            //
            this.Controls.Add(this.groupBox);
            this.Name = "FeatureTypeStyleEditor";
            resources.ApplyResources(this, "$this");
            this.groupBox.ResumeLayout(false);
            this.advancedPanel.ResumeLayout(false);
            this.resetPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ruleGrid)).EndInit();
            this.basicPanel.ResumeLayout(false);
            this.allPointPanel.ResumeLayout(false);
            this.allBasicPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void ShowAdvancedEditor()
        {
            // Hides basic first and enables the advanced panel, which ShowBasicEditor disables,
            // before resizing.
            basicPanel.Visible = false;
            advancedPanel.Enabled = true;
            advancedPanel.Visible = true;

            // Example: an advanced panel 200 high with the group box at Y 0 gives a group box of
            // 224 and a control height of 224.
            groupBox.Height = advancedPanel.Height + GROUPBOX_VERTICAL_MARGIN;
            this.Height = groupBox.Location.Y + groupBox.Height;

            if (HeightChanged != null)
                HeightChanged(this, EventArgs.Empty);
        }

        private void advancedButton_Click(object sender, EventArgs e)
        {
            ShowAdvancedEditor();
        }

        /// <summary>
        /// Returns null for a composite style when the first rule is not annotation and no geometry
        /// type can be found; each caller checks for null.
        /// </summary>
        private Rule CreateDefaultRule()
        {
            Rule rule = null;

            if (featureTypeStyle is AreaTypeStyle)
            {
                rule = new AreaRule();
                (rule as AreaRule).AreaSymbolization2D = DefaultSymbolizations.DefaultAreaSymbolization();
            }
            else if (featureTypeStyle is LineTypeStyle)
            {
                rule = new LineRule();
                (rule as LineRule).LineSymbolization2Ds.Add(DefaultSymbolizations.DefaultStroke());
            }
            else if (featureTypeStyle is PointTypeStyle)
            {
                rule = new PointRule();
                (rule as PointRule).PointSymbolization2D = DefaultSymbolizations.DefaultPointSymbolization2D();
                PointTypeStyle pointTypeStyle = featureTypeStyle as PointTypeStyle;
                // Writes the basic overpost box's value straight to the style, outside the command
                // history.
                pointTypeStyle.AllowOverpost = checkBoxOverpost.Checked;
            }
            else if (featureTypeStyle is CompositeTypeStyle)
            {
                CompositeTypeStyle compositeTypeStyle = featureTypeStyle as CompositeTypeStyle;

                // For annotation styles, the new rule gets a clone of the first rule's
                // symbolization, so the two rules share no symbolization object.
                if (compositeTypeStyle.CompositeRules.Count > 0 && Autodesk.Gis.Utility.StandardSymbols.SymbolizationIsAnnotation(this.context.UtilityContext, compositeTypeStyle.CompositeRules[0].CompositeSymbolization))
                {
                    rule = new CompositeRule();
                    (rule as CompositeRule).CompositeSymbolization = compositeTypeStyle.CompositeRules[0].CompositeSymbolization.Clone() as CompositeSymbolization;
                }
                else
                {
                    // A default (zero) geometry type means none could be found; the rule then
                    // stays null.
                    Autodesk.Gis.ObjectModels.LayerDefinition.GeometryContextType type = GetGeometryType(featureTypeStyle, this.context);
                    if (type != default(GeometryContextType))
                    {
                        rule = new CompositeRule();
                        (rule as CompositeRule).CompositeSymbolization = DefaultSymbolizations.DefaultCompositeSymbolization(type);
                    }
                }
            }

            return rule;
        }

        private void ShowBasicEditor()
        {
            // With no rules, the previews keep the object they had before.
            if (RuleCount() > 0)
            {
                Rule rule = GetRule(0);

                symbolPreview.Object = rule;
                labelPreview.Object = rule;
            }

            advancedPanel.Visible = false;
            // Disabling the hidden advanced panel keeps its controls out of the tab order while
            // basic is shown.
            advancedPanel.Enabled = false;
            basicPanel.Visible = true;

            groupBox.Height = basicPanel.Height + GROUPBOX_VERTICAL_MARGIN;
            this.Height = groupBox.Location.Y + groupBox.Height;

            if (HeightChanged != null)
                HeightChanged(this, EventArgs.Empty);
        }

        private void resetToBasicButton_Click(object sender, EventArgs e)
        {
            Rule rule;

            // With no rules, a default rule is inserted when one can be built, and basic mode is
            // shown without asking.
            if (RuleCount() == 0)
            {
                rule = CreateDefaultRule();
                if (rule != null)
                {
                    commandHandler.AddCommand(new InsertRuleCommand(Rules(), 0, rule,
                        LocalizedStrings.GetString("FeatureTypeStyleEditor.ResetRules")));
                }
                ShowBasicEditor();
                return;
            }
            else if (RuleCount() == 1 && GetRule(0).Filter == "")
            {
                // A single unfiltered rule is already in basic shape, so the view switches with no
                // model change.
                ShowBasicEditor();
                return;
            }

            FormsUtilities.AssertDialogOwner(this);
            DialogResult result = MessageBox.Show(this, LocalizedStrings.GetString("FeatureTypeStyleEditor.ResetToBasicClickText"),
                LocalizedStrings.GetString("FeatureTypeStyleEditor.ResetToBasicClickCaption"), MessageBoxButtons.YesNo);

            if (result == DialogResult.Yes)
            {
                // This first removal is added before StartCompositeCommand; the removals and the
                // insert that follow are grouped under the ResetRules name.
                commandHandler.AddCommand(new RemoveRuleCommand(Rules(), 0));

                commandHandler.StartCompositeCommand(LocalizedStrings.GetString("FeatureTypeStyleEditor.ResetRules"));

                rule = CreateDefaultRule();
                // With a default rule, every rule is removed and the default is inserted. Without
                // one, rules are removed from the front until one is left. Example: 4 rules become
                // 3 after the first removal, then the loop removes index 0 twice, keeping the
                // original last rule.
                if (rule != null)
                {
                    while (RuleCount() > 0)
                        commandHandler.AddCommand(new RemoveRuleCommand(Rules(), 0));

                    commandHandler.AddCommand(new InsertRuleCommand(Rules(), 0, rule));
                }
                else
                {
                    while (RuleCount() > 1)
                        commandHandler.AddCommand(new RemoveRuleCommand(Rules(), 0));

                    if (RuleCount() > 0)
                        rule = Rules()[0] as Rule;
                }

                commandHandler.EndCompositeCommand();

                // The previews are set explicitly after ShowBasicEditor, using the rule chosen
                // above.
                ShowBasicEditor();
                symbolPreview.Object = rule;
                labelPreview.Object = rule;
            }
        }

        private void editSymbolButton_Click(object sender, EventArgs e)
        {
            // If the thumbnail was clicked, only show a dialog if editing is enabled.
            if (sender == symbolPreview && !editSymbolButton.Enabled)
                return;

            // Each geometry type has its own dialog, built once and reused. It always edits rule
            // 0, since basic mode has a single rule.
            if (featureTypeStyle is LineTypeStyle)
            {
                if (lineEditor == null)
                {
                    // The wait cursor covers the slow first construction; Application_Idle
                    // restores it.
                    TopLevelControl.Cursor = Cursors.WaitCursor;
                    waitCursorSet = true;
                    lineEditor = new LineEditor(commandHandler);
                }
                lineEditor.Rule = lineTypeStyle.LineRules[0];
                FormsUtilities.SetupDialog(lineEditor);
            }
            else if (featureTypeStyle is AreaTypeStyle)
            {
                if (areaEditor == null)
                {
                    TopLevelControl.Cursor = Cursors.WaitCursor;
                    waitCursorSet = true;
                    areaEditor = new AreaEditor(commandHandler);
                }
                areaEditor.Rule = areaTypeStyle.AreaRules[0];
                FormsUtilities.SetupDialog(areaEditor);
            }
            else if (featureTypeStyle is PointTypeStyle)
            {
                if (pointEditor == null)
                {
                    TopLevelControl.Cursor = Cursors.WaitCursor;
                    waitCursorSet = true;
                    pointEditor = new PointEditor(commandHandler);
                    // The layer is given to the point editor only when it is created, not on later
                    // clicks.
                    pointEditor.Layer = layer;
                }
                pointEditor.Rule = pointTypeStyle.PointRules[0];
                FormsUtilities.SetupDialog(pointEditor);
            }
            else if (featureTypeStyle is CompositeTypeStyle)
            {
                // With UseOldDialog unset, empty or "0", the enhanced editor is used; any other
                // value selects the older CompositeRuleEditor.
                string useOldDialogValue = System.Environment.GetEnvironmentVariable("UseOldDialog");
                if (useOldDialogValue == null || useOldDialogValue == string.Empty || useOldDialogValue == "0")
                {
                    CompositeRule rule = compositeTypeStyle.CompositeRules[0];
                    StyleUIUtil.ShowEnhancedStyleEditor(rule, false, context, commandHandler, layer);
                }
                else
                {
                    if (compositeEditor == null)
                    {
                        TopLevelControl.Cursor = Cursors.WaitCursor;
                        waitCursorSet = true;
                        compositeEditor = new CompositeRuleEditor();
                    }

                    CompositeRule compositeRule = compositeTypeStyle.CompositeRules[0];
                    compositeEditor.SetContents(this.context, layer, compositeRule, SymbolizationType.Style);

                    // Only OK applies the dialog's symbolization, through an undoable command;
                    // Cancel leaves the rule unchanged.
                    if (DialogResult.OK == FormsUtilities.SetupDialog(compositeEditor))
                    {
                        commandHandler.AddCommand(new ApplyCompositeSymbolizationCommand(compositeRule,
                            compositeEditor.GetSymbolization()));
                    }
                }
            }
        }

        private void editLabelButton_Click(object sender, EventArgs e)
        {
            // If the thumbnail was clicked, only show a dialog if editing is enabled.
            if (sender == labelPreview && !editLabelButton.Enabled)
                return;

            if (featureTypeStyle is CompositeTypeStyle)
            {
                string useOldDialogValue = System.Environment.GetEnvironmentVariable("UseOldDialog");
                // Same switch as the symbol path; passing true opens the enhanced editor for
                // labels instead of styles.
                if (useOldDialogValue == null || useOldDialogValue == string.Empty || useOldDialogValue == "0")
                {
                    CompositeRule rule = compositeTypeStyle.CompositeRules[0];
                    StyleUIUtil.ShowEnhancedStyleEditor(rule, true, context, commandHandler, layer);
                }
                else
                {
                    if (compositeEditor == null)
                    {
                        TopLevelControl.Cursor = Cursors.WaitCursor;
                        waitCursorSet = true;
                        compositeEditor = new CompositeRuleEditor();
                    }

                    CompositeRule compositeRule = compositeTypeStyle.CompositeRules[0];
                    // Same dialog as for styles, opened on the text label part of the rule.
                    compositeEditor.SetContents(this.context, layer, compositeRule, SymbolizationType.TextLabel);

                    if (DialogResult.OK == FormsUtilities.SetupDialog(compositeEditor))
                    {
                        commandHandler.AddCommand(new ApplyCompositeSymbolizationCommand(compositeRule,
                            compositeEditor.GetSymbolization()));
                    }
                }
            }
            else
            {
                if (labelEditor == null)
                {
                    TopLevelControl.Cursor = Cursors.WaitCursor;
                    waitCursorSet = true;
                    labelEditor = new LabelEditor(commandHandler);
                }
                // Layer and style are set again on every click, so a reused dialog follows the
                // current style.
                labelEditor.Layer = layer;
                labelEditor.FeatureTypeStyle = (FeatureTypeStyle)featureTypeStyle;

                Rule rule = GetRule(0);
                labelEditor.Rule = rule;
                FormsUtilities.SetupDialog(labelEditor);
            }
        }

        private void checkBoxFixedLabel_CheckedChanged(object sender, System.EventArgs e)
        {
            // The basic and advanced boxes mirror each other. The mirrored set has the same value,
            // so the echo stops after one round.
            checkBoxFixedLabelAdvanced.Checked = checkBoxFixedLabel.Checked;
            if (!ignoreChanges)
            {
                // commandHandler is null before OnLoad, and Executing is true while a command is
                // running, so neither case records a new change.
                if (commandHandler!= null && commandHandler.Executing == false)
                {
                    PointTypeStyle pointTypeStyle = featureTypeStyle as PointTypeStyle;
                    // The point options panel is shown only for point styles, so the cast is
                    // expected to succeed here.
                    commandHandler.AddCommand(new SetPropertyCommand(pointTypeStyle, PROP_DISPLAYASTEXT, checkBoxFixedLabel.Checked,
                        LocalizedStrings.GetString("FeatureTypeStyleEditor.FixedLabelsChange")));
                }
            }
        }

        private void checkBoxFixedLabelAdvanced_CheckedChanged(object sender, System.EventArgs e)
        {
            // Only forwards the value; the basic box's handler creates the command.
            checkBoxFixedLabel.Checked = checkBoxFixedLabelAdvanced.Checked;
        }

        private void checkBoxOverpost_CheckedChanged(object sender, System.EventArgs e)
        {
            checkBoxOverpostAdvanced.Checked = checkBoxOverpost.Checked;
            if (!ignoreChanges)
            {
                if (commandHandler!= null && commandHandler.Executing == false)
                {
                    PointTypeStyle pointTypeStyle = featureTypeStyle as PointTypeStyle;
                    commandHandler.AddCommand(new SetPropertyCommand(pointTypeStyle, PROP_OVERPOST, checkBoxOverpost.Checked,
                        LocalizedStrings.GetString("FeatureTypeStyleEditor.OverpostChange")));
                }
            }
        }

        private void checkBoxOverpostAdvanced_CheckedChanged(object sender, System.EventArgs e)
        {
            // Forwards to the basic box, whose handler creates the command.
            checkBoxOverpost.Checked = checkBoxOverpostAdvanced.Checked;
        }

        private void OnGridSplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            // Recomputes the stack height. Example: toolbar at Y 0 and 25 high, grid 150, splitter
            // 3 and reset panel 40 give 218; the group box becomes 242.
            advancedPanel.Height = toolBar.Location.Y + toolBar.Height +
                                   ruleGrid.Height + gridSplitter.Height + resetPanelHeight;
            groupBox.Height = advancedPanel.Height + GROUPBOX_VERTICAL_MARGIN;
            this.Height = groupBox.Location.Y + groupBox.Height;
            // The reset panel is set back to its designer height after the resize.
            resetPanel.Height = resetPanelHeight;

            if (HeightChanged != null)
                HeightChanged(this, EventArgs.Empty);

            // Re-lays out the children at the new height.
            this.PerformLayout();
        }

        private void toolBar_ButtonClick(object sender, System.EventArgs e)
        {
            // Commits a pending legend label first, so the rule refresh after the command does not
            // lose it.
            legendLabelColumnStyle.EndEditing(false);

            int index = ruleGrid.CurrentRowIndex;
            Rule rule = null;

            // A current row past the rule count means the grid is out of step with the model, and
            // the click does nothing.
            if (index >= RuleCount())
                return;
            // With no current row, rule stays null and commands use index 0.
            if (index > -1)
                rule = GetRule(index);
            else
                index = 0;

            // The new rule goes in at the current index and pushes the current rule down. Example:
            // current row 2 puts the new rule at 2 and moves the old one to 3;
            // RuleCollectionChanged then selects 2.
            if (sender == addButton)
            {
                Rule newRule = CreateDefaultRule();
                if (newRule != null)
                    commandHandler.AddCommand(new InsertRuleCommand(Rules(), index, newRule));
            }
            else if (sender == themeButton)
            {
                // Non-composite styles use ThemingDialog; composite styles use
                // CompositeThemingDialog with the editor context.
                if (compositeTypeStyle == null)
                {
                    if (themingDialog == null)
                    {
                        themingDialog = new ThemingDialog(commandHandler);
                        themingDialog.SetContents(layer, featureTypeStyle);
                    }
                    else if (layerFilterChanged == true)
                    {
                        themingDialog.UpdateFilter();
                        layerFilterChanged = false;
                    }

                    FormsUtilities.SetupDialog(themingDialog);
                }
                else    // (composite themed rule)
                {
                    if (compositeThemingDialog == null)
                    {
                        compositeThemingDialog = new CompositeThemingDialog(commandHandler);
                        compositeThemingDialog.SetContents(layer, compositeTypeStyle, this.context);
                    }
                    else if (layerFilterChanged == true)
                    {
                        compositeThemingDialog.UpdateFilter();
                        layerFilterChanged = false;
                    }
                    // Hide the dialog before showing it so SetDialogOnwer has an effect
                    compositeThemingDialog.Visible = false;

                    FormsUtilities.SetupDialog(compositeThemingDialog);
                }
            }
            else if (sender == duplicateButton)
            {
                // Inserts a clone just below the current rule, so the copy's later edits do not
                // affect the original.
                commandHandler.AddCommand(new InsertRuleCommand(Rules(), index + 1,
                    rule.Clone() as Rule, LocalizedStrings.GetString("FeatureTypeStyleEditor.DuplicateRule")));
            }
            else if (sender == deleteButton)
            {
                commandHandler.AddCommand(new RemoveRuleCommand(Rules(), index));
            }
            else if (sender == moveUpButton)
            {
                // The remove is added before StartCompositeCommand. Example: [A,B,C] with C
                // current becomes [A,B] after the remove, then [A,C,B] after inserting at 1.
                commandHandler.AddCommand(new RemoveRuleCommand(Rules(), index));
                commandHandler.StartCompositeCommand(LocalizedStrings.GetString("FeatureTypeStyleEditor.MoveRuleUp"));
                commandHandler.AddCommand(new InsertRuleCommand(Rules(), index - 1, rule));
                commandHandler.EndCompositeCommand();
            }
            else if (sender == moveDownButton)
            {
                // Example: [A,B,C] with A current becomes [B,C], then [B,A,C]. EnableButtons
                // disables the move buttons at the ends of the list.
                commandHandler.AddCommand(new RemoveRuleCommand(Rules(), index));
                commandHandler.StartCompositeCommand(LocalizedStrings.GetString("FeatureTypeStyleEditor.MoveRuleDown"));
                commandHandler.AddCommand(new InsertRuleCommand(Rules(), index + 1, rule));
                commandHandler.EndCompositeCommand();
             }
            else if (sender == showInLegendCheckBox)
            {
                // Writes the flag straight to the typed style, outside the command history.
                if (featureTypeStyle is PointTypeStyle)
                    pointTypeStyle.ShowInLegend = showInLegendCheckBox.Checked;
                else if (featureTypeStyle is LineTypeStyle)
                    lineTypeStyle.ShowInLegend = showInLegendCheckBox.Checked;
                else if (featureTypeStyle is AreaTypeStyle)
                    areaTypeStyle.ShowInLegend = showInLegendCheckBox.Checked;
                else if (featureTypeStyle is CompositeTypeStyle)
                    compositeTypeStyle.ShowInLegend = showInLegendCheckBox.Checked;
            }
        }

        private int RuleCount()
        {
            // Reads whichever typed field SetContents set; with none set the count is 0.
            if (areaTypeStyle != null)
            {
                return areaTypeStyle.AreaRules.Count;
            }
            else if (lineTypeStyle != null)
            {
                return lineTypeStyle.LineRules.Count;
            }
            else if (pointTypeStyle != null)
            {
                return pointTypeStyle.PointRules.Count;
            }
            else if (compositeTypeStyle != null)
            {
                return compositeTypeStyle.CompositeRules.Count;
            }
            return 0;
        }

        private Rule GetRule(int i)
        {
            // Throws when no typed style field is set; callers only use indexes below RuleCount.
            if (areaTypeStyle != null)
            {
                return areaTypeStyle.AreaRules[i];
            }
            else if (lineTypeStyle != null)
            {
                return lineTypeStyle.LineRules[i];
            }
            else if (pointTypeStyle != null)
            {
                return pointTypeStyle.PointRules[i];
            }
            else if (compositeTypeStyle != null)
            {
                return compositeTypeStyle.CompositeRules[i];
            }
            throw new Exception("can't find rule when there are no feature type styles");
        }

        private System.Collections.IList Rules( )
        {
            // Returns the live collection, so commands that change it also raise CollectionChanged
            // into RuleCollectionChanged.
            if (areaTypeStyle != null)
            {
                return areaTypeStyle.AreaRules;
            }
            else if (lineTypeStyle != null)
            {
                return lineTypeStyle.LineRules;
            }
            else if (pointTypeStyle != null)
            {
                return pointTypeStyle.PointRules;
            }
            else if (compositeTypeStyle != null)
            {
                return compositeTypeStyle.CompositeRules;
            }

            return null;
        }

        /// <summary>
        /// Returns the first geometry type found from three sources in turn: the style's own type,
        /// the geometry contexts already present in the style, then the symbols used and the
        /// feature class geometry. The default value means no type was found.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.GeometryContextType GetGeometryType(Autodesk.Gis.ObjectModels.LayerDefinition.FeatureTypeStyle fts, Autodesk.Gis.UI.StyleEditor.IStyleEditorContext context)
        {
            #region Global style context
            if (fts is PointTypeStyle)
            {
                return Autodesk.Gis.ObjectModels.LayerDefinition.GeometryContextType.Point;
            }
            else if (fts is LineTypeStyle)
            {
                return Autodesk.Gis.ObjectModels.LayerDefinition.GeometryContextType.Line;
            }
            else if (fts is AreaTypeStyle)
            {
                return Autodesk.Gis.ObjectModels.LayerDefinition.GeometryContextType.Area;
            }
            #endregion Global style context
            #region Composite symbolization context
            // Only composite styles get this far; the first context the style already has, in
            // point, line, area order, is used.
            if (Autodesk.Gis.Utility.StandardSymbols.HasGeometryContextType(fts, GeometryContextType.Point))
            {
                return GeometryContextType.Point;
            }
            else if (Autodesk.Gis.Utility.StandardSymbols.HasGeometryContextType(fts, GeometryContextType.Line))
            {
                return GeometryContextType.Line;
            }
            else if (Autodesk.Gis.Utility.StandardSymbols.HasGeometryContextType(fts, GeometryContextType.Area))
            {
                return GeometryContextType.Area;
            }
            #endregion Composite symbolization context
            #region Layer geometry
            // This stage runs only for a composite style when a utility context is present.
            CompositeTypeStyle compositeTypeStyle = (fts) as CompositeTypeStyle;
            if ((compositeTypeStyle != null) && (compositeTypeStyle.CompositeRules != null) && (context != null) && (context.UtilityContext != null))
            {
                foreach (CompositeRule rule in compositeTypeStyle.CompositeRules)
                {
                    CompositeSymbolization cs = rule.CompositeSymbolization;
                    if ((cs != null) && (cs.SymbolInstances != null))
                    {
                        foreach (SymbolInstance instance in cs.SymbolInstances)
                        {
                            List<Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition> symbols = Autodesk.Gis.Utility.SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, instance);
                            if (symbols != null)
                            {
                                foreach (Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition symbol in symbols)
                                {
                                    // The first symbol with any usage decides; symbols with no
                                    // point, line or area usage are skipped.
                                    if (symbol.PointUsage != null)
                                    {
                                        return GeometryContextType.Point;
                                    }
                                    else if (symbol.LineUsage != null)
                                    {
                                        return GeometryContextType.Line;
                                    }
                                    else if (symbol.AreaUsage != null)
                                    {
                                        return GeometryContextType.Area;
                                    }
                                }
                            }
                        }
                    }
                }
                //Attempt 3: Retrieve layer geommetry types
                if ((context != null) && (context.ExpressionEditorContext != null) && (context.ExpressionEditorContext.ExtendedFdoClasses != null) && (context.ExpressionEditorContext.ExtendedFdoClasses.Count > 0))
                {
                    // Only the first extended feature class and its first geometric property are
                    // looked at.
                    Autodesk.Gis.UI.ExpressionEditor.ExtendedFdoClass efc = (context.ExpressionEditorContext.ExtendedFdoClasses[0]) as Autodesk.Gis.UI.ExpressionEditor.ExtendedFdoClass;
                    OSGeo.FDO.Schema.ClassDefinition cls = efc.FdoClass;
                    for (int jprop = 0; jprop < cls.Properties.Count; jprop++)
                    {
                        OSGeo.FDO.Schema.PropertyDefinition propdef = cls.Properties[jprop];
                        OSGeo.FDO.Schema.GeometricPropertyDefinition geom_prop = (propdef as OSGeo.FDO.Schema.GeometricPropertyDefinition);
                        if (geom_prop != null)
                        {
                            // Picks a geometry type the class supports that the scale range has no
                            // style for yet. Example: the class has points and curves and the
                            // range already styles points, so Line is returned.
                            bool ispoint = Autodesk.Gis.Utility.StandardSymbols.HasGeometryContextType(scaleRange, GeometryContextType.Point);
                            bool isline = Autodesk.Gis.Utility.StandardSymbols.HasGeometryContextType(scaleRange, GeometryContextType.Line);
                            bool isarea = Autodesk.Gis.Utility.StandardSymbols.HasGeometryContextType(scaleRange, GeometryContextType.Area);
                            int geomTypes = geom_prop.GeometryTypes;
                            // Checked in point, curve, surface order; if every supported type is
                            // already styled, the loop breaks and the default is returned.
                            if (((geomTypes & (int)OSGeo.FDO.Schema.GeometricType.GeometricType_Point) != 0) && (!ispoint))
                            {
                                return GeometryContextType.Point;
                            }
                            else if (((geomTypes & (int)OSGeo.FDO.Schema.GeometricType.GeometricType_Curve) != 0) && (!isline))
                            {
                                return GeometryContextType.Line;
                            }
                            else if (((geomTypes & (int)OSGeo.FDO.Schema.GeometricType.GeometricType_Surface) != 0) && (!isarea))
                            {
                                return GeometryContextType.Area;
                            }
                            else
                            {
                                //Uses geometric properties to determine geometry type, if there are no geometric properties - use basic symbol
                                break;
                            }
                        }
                    }
                }
            }
            #endregion Layer geometry
            // CreateDefaultRule treats this default as undetermined and builds no rule.
            return default(GeometryContextType);
        }

        /// <summary>
        /// Overridden DataGrid to listen for the DataGrid's reaction to pressing the escape key
        /// so that edit cancelling can be cleanly managed.
        /// </summary>
        private class DataGridWithEscape : DataGrid
        {
            /// <summary>
            /// Raised when Escape reaches the grid as a dialog key; the owner uses it to cancel the
            /// legend label edit.
            /// </summary>
            public event EventHandler AbortEdit;

            protected override bool ProcessDialogKey(Keys keyData)
            {
                // Returning true marks Escape as handled, so the base grid's own Escape handling
                // is skipped.
                if (keyData == Keys.Escape)
                {
                    if (AbortEdit != null)
                        AbortEdit(this, EventArgs.Empty);
                    return true;
                }

                return base.ProcessDialogKey(keyData);
            }
        }

        private class ToolStripCheckBox : ToolStripControlHost
        {
            /// <summary>
            /// Hosts a plain CheckBox so a check box can sit inside the ToolStrip.
            /// </summary>
            public ToolStripCheckBox()
                : base(new CheckBox())
            {
            }

            public CheckBox CheckBoxControl
            {
                get
                {
                    return this.Control as CheckBox;
                }
            }

            public bool Checked
            {
                get
                {
                    return CheckBoxControl.Checked;
                }

                set
                {
                    CheckBoxControl.Checked = value;
                }
            }

            /// <summary>
            /// Forwards the hosted box's CheckedChanged through this host for as long as the
            /// control is subscribed.
            /// </summary>
            protected override void OnSubscribeControlEvents(Control c)
            {
                base.OnSubscribeControlEvents(c);
                CheckBox checkBox = c as CheckBox;
                checkBox.CheckedChanged += new EventHandler(OnCheckedChanged);
            }

            protected override void OnUnsubscribeControlEvents(Control c)
            {
                base.OnUnsubscribeControlEvents(c);
                CheckBox checkBox = c as CheckBox;
                checkBox.CheckedChanged -= new EventHandler(OnCheckedChanged);
            }

            public event EventHandler CheckedChanged;

            private void OnCheckedChanged(object sender, EventArgs e)
            {
                // Re-raised with the host as sender, because toolBar_ButtonClick compares sender
                // with showInLegendCheckBox.
                CheckedChanged(this, e);
            }
        }

        /// <summary>
        /// Command to remove a rule from the list.
        /// </summary>
        public class RemoveRuleCommand : Command.Command
        {
            /// <summary>
            /// Keeps the list, the removed rule and its index so Undo can put the same object back
            /// in place.
            /// </summary>
            System.Collections.IList collection;
            Rule rule;
            int index;

            public RemoveRuleCommand(System.Collections.IList collection, int index)
                : base(LocalizedStrings.GetString("FeatureTypeStyleEditor.RemoveRule"))
            {
                this.collection = collection;
                // The rule is captured when the command is built, so the index must be valid at
                // that point.
                rule = collection[index] as Rule;
                this.index = index;
            }

            public override void Execute()
            {
                base.Execute();
                // Execute removes by the stored index, which assumes the list is in the same state
                // as when the command was built.
                collection.RemoveAt(index);
            }

            public override void Undo()
            {
                base.Undo();
                // Reinserts the captured object at its old index, restoring the original order.
                collection.Insert(index, rule);
            }
        }

        /// <summary>
        /// Command to insert a rule into a list.
        /// </summary>
        public class InsertRuleCommand : Command.Command
        {
            System.Collections.IList    collection;
            Rule                        rule;
            int                         index;

            /// <summary>
            /// Uses the generic localized "insert rule" name; the overload below takes a custom
            /// undo name.
            /// </summary>
            public InsertRuleCommand(System.Collections.IList collection, int index, Rule rule)
                : base(LocalizedStrings.GetString("FeatureTypeStyleEditor.InsertRule"))
            {
                this.collection = collection;
                this.rule = rule;
                this.index = index;
            }

            /// <summary>
            /// Used for duplicate and reset inserts, which show their own names in the command
            /// history.
            /// </summary>
            public InsertRuleCommand(System.Collections.IList collection, int index, Rule rule, string name)
                : base(name)
            {
                this.collection = collection;
                this.rule = rule;
                this.index = index;
            }

            public override void Execute()
            {
                base.Execute();
                // Inserts the given object itself, not a copy; callers clone beforehand when they
                // need a copy.
                collection.Insert(index, rule);
            }

            public override void Undo()
            {
                base.Undo();
                // Undo removes at the same index, assuming the list is back to the state just
                // after Execute.
                collection.RemoveAt(index);
            }
        }
    }
}
