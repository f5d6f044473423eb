/*
 * Shows the scale ranges of a grid layer as grid rows and turns the user's edits into undoable
 * commands. SetContents hooks the layer's ModelChanged and its range collection's
 * CollectionChanged, then FillRows builds one row per range. Toolbar clicks and typed scales only
 * hand commands to the CommandHandler found for this control; rows are rebuilt or refreshed only
 * when the model raises its events. The filling flag keeps the grid's own selection and value
 * events from acting while code writes the rows. Default rule settings are held per range object
 * for the band style editor, which reads and writes those of the selected range.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AcMapThemeUtilMgd;
using Autodesk.Gis;
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
using Strings = Autodesk.MisaLor.Studio.UI.LocalizedStrings;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// The scale ranges of a grid layer, one row each (minimum, maximum and a preview of the range's
    /// colour rules over the grid), with the tools to add, duplicate, remove and move them. It also
    /// keeps each range's default (else) rule settings for the band style editor.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class GridScaleRangeCollectionEditor : UserControl
    {
        /// <summary>
        /// Property names given to SetPropertyCommand when a scale is typed in the first or second
        /// column.
        /// </summary>
        private const string PROP_MINSCALE = "MinScale";
        private const string PROP_MAXSCALE = "MaxScale";

        /// <summary>
        /// Raised by SelectRange, and only when the selected range differs from the last one.
        /// </summary>
        public event EventHandler ScaleRangeSelected;
        /// <summary>
        /// Forwarded from the maximum-scale cells, whose template carries these handlers.
        /// </summary>
        public event EventHandler ComboboxDropDown;
        public event EventHandler ComboboxDropDownClose;

        private System.ComponentModel.IContainer components;
        private AcMapGroupBox groupBox;
        private DataGridView dataGrid;
        private ToolStrip toolBar;
        private ToolStripButton addButton;
        private ToolStripButton duplicateButton;
        private ToolStripButton deleteButton;
        private ToolStripSeparator separator;
        private ToolStripButton moveUpButton;
        private ToolStripButton moveDownButton;
        private ImageList imageList;
        private DataGridViewDoubleColumn minimumColumn;
        private DataGridViewScaleRangeColumn maximumColumn;
        private DataGridViewGisGridPreviewColumn previewColumn;

        /// <summary>
        /// Toolbar icons are 16 pixels scaled by the DPI factor; a factor of 1.5 gives 24 and 1.25
        /// gives 20.
        /// </summary>
        readonly int preferredImageSize = Convert.ToInt32(HiDpi.GetDpiScalingValue() * 16);

        private GridLayerDefinition layer;
        /// <summary>
        /// The layer's own GridScaleRanges, or null with no layer; row i always shows range i after
        /// FillRows.
        /// </summary>
        private GridScaleRangeCollection scaleRanges;
        private MgdGisGrid gisGrid;
        /// <summary>
        /// Range last reported as selected; reset to null when the layer changes, until FillRows
        /// selects again.
        /// </summary>
        private GridScaleRange lastScaleRange;
        /// <summary>
        /// Row to select when the rows are rebuilt; set by selection and by collection changes,
        /// clamped in FillRows.
        /// </summary>
        private int indexToSelect;
        /// <summary>
        /// True while code writes rows or cells, so OnDifferentCellSelected, OnCellContentsChanged
        /// and OnLayerChanged ignore the events this raises.
        /// </summary>
        private bool filling;
        /// <summary>
        /// Filled lazily by GetDefaultInfo, keyed by the range object, and cleared when another
        /// layer is set.
        /// </summary>
        private readonly Dictionary<GridScaleRange, DefaultRuleInfo> defaultInfos = new Dictionary<GridScaleRange, DefaultRuleInfo>();

        public GridScaleRangeCollectionEditor()
        {
            // InitializeComponent creates the toolbar and grid, so the icon size and the columns
            // can only be set after it.
            InitializeComponent();
            toolBar.ImageScalingSize = new Size(preferredImageSize, preferredImageSize);
            InitializeDataGrid();
            // With no ranges yet every toolbar button is disabled, since scaleRanges is null and
            // the count is zero.
            EnableUI();
        }

        #region State
        /// <summary>The size a hosting style editor gives this list when it lays out its editors.</summary>
        public int PreferredHeight
        {
            get { return Height; }
        }

        public int PreferredWidth
        {
            get { return Width; }
        }

        public GridScaleRange SelectedScaleRange
        {
            get { return lastScaleRange; }
        }

        /// <summary>
        /// The grid whose bands the previews draw; given to every row.
        /// </summary>
        public MgdGisGrid GisGrid
        {
            get { return gisGrid; }
            set
            {
                // Stored so rows built later by FillRows also get this grid.
                gisGrid = value;
                foreach (DataGridViewRow row in dataGrid.Rows)
                {
                    ScaleRangePreviewHelper helper = row.Cells[previewColumn.Index].Value as ScaleRangePreviewHelper;
                    if (helper != null)
                    {
                        helper.GisGrid = value;
                    }
                }
                // The helpers have no redraw of their own, so the grid is invalidated to repaint
                // the previews.
                dataGrid.Invalidate();
            }
        }

        /// <summary>
        /// The default rule settings of each scale range, in the order of the layer's ranges.
        /// </summary>
        public List<DefaultRuleInfo> DefaultInfoDictionary
        {
            get
            {
                // A new list on each read; a range with no settings yet gets an empty
                // DefaultRuleInfo, which is stored for later reads.
                return scaleRanges == null ? new List<DefaultRuleInfo>() : scaleRanges.Select(GetDefaultInfo).ToList();
            }
        }
        #endregion

        #region Contents
        public void SetContents(GridLayerDefinition newLayer, MgdGisGrid newGisGrid)
        {
            // Only a different layer moves the event hooks, resets selection and rebuilds the
            // preview column; the same layer just takes the new grid and refills the rows.
            if (!ReferenceEquals(layer, newLayer))
            {
                if (layer != null)
                {
                    layer.ModelChanged -= OnLayerChanged;
                    // scaleRanges still holds the old layer's collection here, so the old handler
                    // is removed from the right object.
                    scaleRanges.CollectionChanged -= OnCollectionChanged;
                }
                layer = newLayer;
                scaleRanges = layer == null ? null : layer.GridScaleRanges;
                if (layer != null)
                {
                    layer.ModelChanged += OnLayerChanged;
                    scaleRanges.CollectionChanged += OnCollectionChanged;
                }
                // Settings and selection belong to the old layer's ranges, so they are dropped.
                defaultInfos.Clear();
                lastScaleRange = null;
                indexToSelect = 0;

                // the preview cells draw the ranges of the layer they are made for
                if (previewColumn != null)
                {
                    dataGrid.Columns.Remove(previewColumn);
                    previewColumn.Dispose();
                }
                // Built even when the layer is null; added after the minimum and maximum columns,
                // so it is always the third, which OnCellContentsChanged relies on by ignoring
                // columns above 1.
                previewColumn = new DataGridViewGisGridPreviewColumn(layer);
                previewColumn.HeaderCell = new DataGridViewCommonColumnHeaderCell();
                previewColumn.HeaderText = LocalizedStringsS.GetString("GridScaleRangeCollectionEditor.Preview");
                previewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                previewColumn.ReadOnly = true;
                previewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dataGrid.Columns.Add(previewColumn);
            }
            // Assigned to the field, not the property, since FillRows makes fresh helpers with it
            // anyway.
            gisGrid = newGisGrid;
            FillRows();
        }

        private void InitializeDataGrid()
        {
            DataGridViewHelper.ApplyCommonVisualizationForDataGridView(dataGrid);

            minimumColumn = new DataGridViewDoubleColumn();
            minimumColumn.HeaderText = Strings.GetString("ScaleRangeCollectionEditor.MinimumScale");
            maximumColumn = new DataGridViewScaleRangeColumn();
            maximumColumn.HeaderText = Strings.GetString("ScaleRangeCollectionEditor.MaximumScale");
            // the template's handlers are copied into every cell of the column
            DataGridViewScaleRangeCell maximumCell = (DataGridViewScaleRangeCell)maximumColumn.CellTemplate;
            maximumCell.ComboboxDropDown += ComboboxDropDownHandler;
            maximumCell.ComboboxDropDownClose += ComboboxDropDownCloseHandler;
            foreach (DataGridViewColumn column in new DataGridViewColumn[] { minimumColumn, maximumColumn })
            {
                column.HeaderCell = new DataGridViewCommonColumnHeaderCell();
                column.MinimumWidth = DataGridViewHelper.DefaultColumnMinimumWidth;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGrid.Columns.Add(column);
            }
            dataGrid.CurrentCellChanged += OnDifferentCellSelected;
            dataGrid.CellValueChanged += OnCellContentsChanged;
        }

        /// <summary>
        /// One row for each scale range of the layer; the row that was selected stays selected.
        /// </summary>
        private void FillRows()
        {
            // Clearing and adding rows and setting CurrentCell all fire grid events that must not
            // select or create commands.
            filling = true;
            try
            {
                dataGrid.Rows.Clear();
                if (scaleRanges != null)
                {
                    foreach (GridScaleRange scaleRange in scaleRanges)
                    {
                        // Values go in column order: minimum, maximum, then a preview helper for
                        // the third column.
                        int index = dataGrid.Rows.Add(scaleRange.MinScale, scaleRange.MaxScale, new ScaleRangePreviewHelper { GisGrid = gisGrid });
                        CheckRowForErrors(dataGrid.Rows[index], scaleRange);
                    }
                }
                // The group box title tells whether the layer has any ranges.
                groupBox.Text = Strings.GetString(scaleRanges == null || scaleRanges.Count == 0
                    ? "ScaleRangeGroupTextMissing" : "ScaleRangeCollectionEditor.ScaleRangeGroupTextDef");
                if (dataGrid.Rows.Count > 0)
                {
                    // Keeps the index inside the rows: 5 with three rows becomes 2, and a negative
                    // index becomes 0.
                    indexToSelect = Math.Max(0, Math.Min(indexToSelect, dataGrid.Rows.Count - 1));
                    // This raises CurrentCellChanged, which is ignored while filling; selection is
                    // reported below instead.
                    dataGrid.CurrentCell = dataGrid[0, indexToSelect];
                }
            }
            finally
            {
                filling = false;
            }
            if (dataGrid.Rows.Count > 0)
            {
                // Done after filling is cleared, so ScaleRangeSelected handlers see the finished
                // rows.
                SelectRange(indexToSelect);
            }
            EnableUI();
        }

        private void SelectRange(int index)
        {
            indexToSelect = index;
            // After a removal the row in the same place holds another range, so the event fires
            // even though the index is unchanged.
            GridScaleRange scaleRange = scaleRanges[index];
            if (scaleRange != lastScaleRange)
            {
                lastScaleRange = scaleRange;
                if (ScaleRangeSelected != null)
                {
                    ScaleRangeSelected(this, EventArgs.Empty);
                }
            }
        }

        private void CheckRowForErrors(DataGridViewRow row, GridScaleRange scaleRange)
        {
            // The first failing check wins: minimum 5000 and maximum 1000 gives the backwards
            // error, while maximum 0 gives the "to" error whatever the minimum.
            if (scaleRange.MinScale < 0.0)
            {
                row.ErrorText = Strings.GetString("ScaleRangeCollectionEditor.ScaleRangeFromError");
            }
            else if (scaleRange.MaxScale <= 0.0)
            {
                row.ErrorText = Strings.GetString("ScaleRangeCollectionEditor.ScaleRangeToError");
            }
            else if (scaleRange.MinScale >= scaleRange.MaxScale)
            {
                row.ErrorText = Strings.GetString("ScaleRangeCollectionEditor.ScaleRangeBackwardsError");
            }
            else
            {
                row.ErrorText = "";
            }
        }

        /// <summary>
        /// With three ranges and the last selected, move up is enabled and move down is not.
        /// </summary>
        private void EnableUI()
        {
            int count = scaleRanges == null ? 0 : scaleRanges.Count;
            addButton.Enabled = scaleRanges != null;
            duplicateButton.Enabled = count > 0;
            // one range always stays
            deleteButton.Enabled = count > 1;
            // The same indexToSelect the toolbar acts on, so the buttons match what a click would
            // do.
            moveUpButton.Enabled = count > 0 && indexToSelect > 0;
            moveDownButton.Enabled = count > 0 && indexToSelect < count - 1;
        }
        #endregion

        #region Default rules
        private DefaultRuleInfo GetDefaultInfo(GridScaleRange scaleRange)
        {
            DefaultRuleInfo info;
            // Creating on first use means any range, including a new or restored one, has settings
            // to read and write.
            if (!defaultInfos.TryGetValue(scaleRange, out info))
            {
                info = new DefaultRuleInfo();
                defaultInfos[scaleRange] = info;
            }
            return info;
        }

        /// <summary>
        /// The band style editor changed the default rule of the range it shows, the selected one.
        /// </summary>
        public void OnDetailRuleInfoChanged(string bandName, string filterType, string labelText, int labelFormat)
        {
            // With no selection the settings are dropped, as there is no range to keep them for.
            if (lastScaleRange == null)
            {
                return;
            }
            DefaultRuleInfo info = GetDefaultInfo(lastScaleRange);
            info.BandName = bandName;
            info.FilterType = filterType;
            info.LabelText = labelText;
            info.LabelFormat = labelFormat;
        }

        /// <summary>
        /// Hands the band style editor the selected range's default rule settings; what was never
        /// set keeps the editor's own value.
        /// </summary>
        public void FetchDefaultRuleInfo(ref string bandName, ref string filterType, ref string labelText, ref int labelFormat)
        {
            if (lastScaleRange == null)
            {
                return;
            }
            DefaultRuleInfo info = GetDefaultInfo(lastScaleRange);
            // An empty string counts as unset and leaves the caller's value; the label format is
            // taken only with a label text.
            if (info.BandName != "")
            {
                bandName = info.BandName;
            }
            if (info.FilterType != "")
            {
                filterType = info.FilterType;
            }
            if (info.LabelText != "")
            {
                labelText = info.LabelText;
                labelFormat = info.LabelFormat;
            }
        }

        /// <summary>
        /// Whether the colour rules of the selected range overlap one another.
        /// </summary>
        public bool RulesOfCurrentRowHasConflict()
        {
            // No range or no colour style means nothing to check.
            if (lastScaleRange == null || lastScaleRange.ColorStyle == null)
            {
                return false;
            }
            try
            {
                // Any exception from the parser counts as a conflict; its message is not kept.
                new GisGridColorRuleParser().Parse(lastScaleRange.ColorStyle.ColorRules);
            }
            catch (Exception)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Model events
        /// <summary>
        /// A range was added or removed: the rows are made again, with the added range, or the one
        /// in the removed one's place, selected.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add selects the new range; Remove keeps the same position, or the new last one:
            // removing index 2 of three leaves two, so min(2, 1) selects 1. Other actions keep the
            // old index.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                indexToSelect = e.NewStartingIndex;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                indexToSelect = Math.Min(e.OldStartingIndex, scaleRanges.Count - 1);
            }
            FillRows();
        }

        /// <summary>
        /// A range or its styles changed: the scales are shown again and the previews redrawn. While
        /// a range is being added or removed the rows do not match yet; the collection handler
        /// makes them again.
        /// </summary>
        private void OnLayerChanged(object sender, EventArgs e)
        {
            // During an add or remove the row count differs from the range count, and
            // OnCollectionChanged rebuilds the rows, so this refresh is skipped.
            if (filling || scaleRanges == null || dataGrid.Rows.Count != scaleRanges.Count)
            {
                return;
            }
            filling = true;
            try
            {
                for (int i = 0; i < scaleRanges.Count; i++)
                {
                    DataGridViewRow row = dataGrid.Rows[i];
                    // Written while filling, so CellValueChanged does not turn the model's own
                    // values back into commands.
                    row.Cells[0].Value = scaleRanges[i].MinScale;
                    row.Cells[1].Value = scaleRanges[i].MaxScale;
                    CheckRowForErrors(row, scaleRanges[i]);
                }
            }
            finally
            {
                filling = false;
            }
            dataGrid.Invalidate();
        }
        #endregion

        #region Grid events
        private void OnDifferentCellSelected(object sender, EventArgs e)
        {
            // CurrentCell is null when the grid has no rows.
            if (filling || dataGrid.CurrentCell == null)
            {
                return;
            }
            SelectRange(dataGrid.CurrentCell.RowIndex);
            EnableUI();
        }

        /// <summary>
        /// A scale typed in a row is set on its range through an undoable command.
        /// </summary>
        private void OnCellContentsChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row is the header; columns above 1 are the preview.
            if (filling || e.RowIndex < 0 || e.ColumnIndex > 1)
            {
                return;
            }
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            object value = dataGrid[e.ColumnIndex, e.RowIndex].Value;
            // A value that is not a double is ignored, and nothing is added while the handler
            // reports it is executing.
            if (commandHandler == null || commandHandler.Executing || !(value is double))
            {
                return;
            }
            GridScaleRange scaleRange = scaleRanges[e.RowIndex];
            if (e.ColumnIndex == 0)
            {
                commandHandler.AddCommand(new SetPropertyCommand(scaleRange, PROP_MINSCALE, value,
                    Strings.GetString("ScaleRangeCollectionEditor.MinScaleRangeChange")));
            }
            else
            {
                commandHandler.AddCommand(new SetPropertyCommand(scaleRange, PROP_MAXSCALE, value,
                    Strings.GetString("ScaleRangeCollectionEditor.MaxScaleRangeChange")));
            }
        }

        private void ComboboxDropDownHandler(object sender, EventArgs e)
        {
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

        public void SetFocusAfterApply()
        {
            try
            {
                // Reselects the first cell of the current row; with no current row the exception
                // is caught and the selection stays as it was.
                dataGrid.CurrentCell = dataGrid[0, dataGrid.CurrentRow.Index];
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Toolbar
        private void toolBar_ButtonClick(object sender, ToolStripItemClickedEventArgs e)
        {
            // Commits an open cell edit first, so its scale command is added before the toolbar's
            // command.
            dataGrid.EndEdit();
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            if (commandHandler == null || scaleRanges == null)
            {
                return;
            }
            // The add button needs no selection: a new range always goes at the end, e.g. index 3
            // when there are three.
            int i = indexToSelect;
            if (e.ClickedItem == addButton)
            {
                // an added range goes at the end; the band style editor gives it its colour style
                commandHandler.AddCommand(new InsertScaleRangeCommand(scaleRanges, scaleRanges.Count, new GridScaleRange()));
                return;
            }
            if (i < 0 || i >= scaleRanges.Count)
            {
                return;
            }
            GridScaleRange currentScaleRange = scaleRanges[i];
            if (e.ClickedItem == duplicateButton)
            {
                // The clone goes right after the original, and OnCollectionChanged then selects
                // it.
                commandHandler.AddCommand(new InsertScaleRangeCommand(scaleRanges, i + 1, (GridScaleRange)currentScaleRange.Clone()));
            }
            else if (e.ClickedItem == deleteButton && deleteButton.Enabled)
            {
                // Checking Enabled as well keeps the last remaining range from being removed.
                commandHandler.AddCommand(new RemoveScaleRangeCommand(scaleRanges, i));
            }
            else if ((e.ClickedItem == moveUpButton && i > 0) || (e.ClickedItem == moveDownButton && i < scaleRanges.Count - 1))
            {
                // the composite starts at the current command, the removal, as in the vector list
                int target = e.ClickedItem == moveUpButton ? i - 1 : i + 1;
                commandHandler.AddCommand(new RemoveScaleRangeCommand(scaleRanges, i));
                commandHandler.StartCompositeCommand(Strings.GetString(e.ClickedItem == moveUpButton
                    ? "ScaleRangeCollectionEditor.MoveRangeUp" : "ScaleRangeCollectionEditor.MoveRangeDown"));
                commandHandler.AddCommand(new InsertScaleRangeCommand(scaleRanges, target, currentScaleRange));
                commandHandler.EndCompositeCommand();
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// The range is taken at construction, so Undo puts back the same object at the same index,
        /// and its default rule settings, keyed by that object, still apply.
        /// </summary>
        public class RemoveScaleRangeCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private GridScaleRangeCollection collection;
            private GridScaleRange scaleRange;
            private int index;

            public RemoveScaleRangeCommand(GridScaleRangeCollection collection, int index)
                : base(Strings.GetString("ScaleRangeCollectionEditor.RemoveRange"))
            {
                this.collection = collection;
                this.scaleRange = collection[index];
                this.index = index;
            }

            public override void Execute()
            {
                base.Execute();
                collection.RemoveAt(index);
            }

            public override void Undo()
            {
                base.Undo();
                collection.Insert(index, scaleRange);
            }
        }

        /// <summary>
        /// Undo removes whatever sits at the index, so it returns the collection to its earlier
        /// state only when undo runs in reverse order of execution.
        /// </summary>
        public class InsertScaleRangeCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private GridScaleRangeCollection collection;
            private GridScaleRange scaleRange;
            private int index;

            public InsertScaleRangeCommand(GridScaleRangeCollection collection, int index, GridScaleRange scaleRange)
                : base(Strings.GetString("ScaleRangeCollectionEditor.InsertRange"))
            {
                this.collection = collection;
                this.scaleRange = scaleRange;
                this.index = index;
            }

            public override void Execute()
            {
                base.Execute();
                collection.Insert(index, scaleRange);
            }

            public override void Undo()
            {
                base.Undo();
                collection.RemoveAt(index);
            }
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Unhooking stops the layer's events from calling into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (layer != null)
                {
                    layer.ModelChanged -= OnLayerChanged;
                    scaleRanges.CollectionChanged -= OnCollectionChanged;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Image indices 0 to 4 follow the order the icons are added to the image list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridScaleRangeCollectionEditor));
            this.groupBox = new AcMapGroupBox();
            this.dataGrid = new DataGridView();
            this.toolBar = new ToolStrip();
            this.addButton = new ToolStripButton();
            this.duplicateButton = new ToolStripButton();
            this.deleteButton = new ToolStripButton();
            this.separator = new ToolStripSeparator();
            this.moveUpButton = new ToolStripButton();
            this.moveDownButton = new ToolStripButton();
            this.imageList = new ImageList(this.components);
            this.groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.MultiSelect = false;
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Items.AddRange(new ToolStripItem[] {
                this.addButton,
                this.duplicateButton,
                this.deleteButton,
                this.separator,
                this.moveUpButton,
                this.moveDownButton});
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Name = "toolBar";
            this.toolBar.GripStyle = ToolStripGripStyle.Hidden;
            this.toolBar.Renderer = new AcMapToolStripNoBorderRenderer();
            this.toolBar.ItemClicked += this.toolBar_ButtonClick;
            this.addButton.Name = "addButton";
            this.addButton.ImageIndex = 0;
            this.addButton.ToolTipText = Strings.GetString("ScaleRangeCollectionEditor.InsertRange");
            this.duplicateButton.Name = "duplicateButton";
            this.duplicateButton.ImageIndex = 1;
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.ImageIndex = 2;
            this.deleteButton.ToolTipText = Strings.GetString("ScaleRangeCollectionEditor.RemoveRange");
            this.separator.Name = "separator";
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.ImageIndex = 3;
            this.moveUpButton.ToolTipText = Strings.GetString("ScaleRangeCollectionEditor.MoveRangeUp");
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.ImageIndex = 4;
            this.moveDownButton.ToolTipText = Strings.GetString("ScaleRangeCollectionEditor.MoveRangeDown");
            // 
            // imageList
            // 
            this.imageList.ImageSize = new Size(preferredImageSize, preferredImageSize);
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uinew"));
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uicopy"));
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uidelete"));
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uiup"));
            this.imageList.Images.Add(AcMapTifImage.LoadFromResourceThemeAware(resources, "uidown"));
            // 
            // groupBox
            // 
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Controls.Add(this.dataGrid);
            this.groupBox.Controls.Add(this.toolBar);
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // GridScaleRangeCollectionEditor
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBox);
            this.Name = "GridScaleRangeCollectionEditor";
            resources.ApplyResources(this, "$this");
            this.groupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
