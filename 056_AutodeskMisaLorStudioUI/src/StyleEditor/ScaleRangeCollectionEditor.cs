/*
 * Shows a layer's vector scale ranges as grid rows: two editable columns for minimum and maximum
 * scale, then one preview column for each feature type style of the first range. Setting Layer
 * moves the event subscriptions to the new collection and its ranges, then rebuilds the table
 * schema and the grid's column styles. Cell edits and toolbar clicks become undoable commands sent
 * to a CommandHandler rather than direct model writes. The model's change events then either patch
 * a single row or set the rebuild flag. The Application.Idle handler does the deferred rebuild and
 * repaint, so several model changes between idle passes cost one table rebuild. The selected row
 * is tracked by indexToSelect and lastScaleRange, and ScaleRangeSelected is raised when the
 * selected range changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.OleDb;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.MisaLor.Studio.ImageEngine;
using Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using LdIM = Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using Autodesk.Gis.Forms;
using System.Data;
using System.Collections.ObjectModel;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    /// <summary>
    /// The attribute keeps the control out of the designer toolbox.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ScaleRangeCollectionEditor : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.GroupBox scaleRangeGroupBox;
        private System.Windows.Forms.Panel toolbarPanel;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ToolBarButton addButton;
        private System.Windows.Forms.ToolBarButton separator1;
        private System.Windows.Forms.ToolBarButton duplicateButton;
        private System.Windows.Forms.ToolBarButton deleteButton;
        private System.Windows.Forms.ToolBarButton separator2;
        private System.Windows.Forms.ToolBarButton moveUpButton;
        private System.Windows.Forms.ToolBarButton moveDownButton;
        protected System.Windows.Forms.ImageList imageList;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Passed to SetPropertyCommand as property names and compared with
        /// PropertyChangedEventArgs.PropertyName in OnScaleRangeChanged, so they must match the
        /// model's MinScale and MaxScale property names exactly.
        /// </summary>
        private const string PROP_MINSCALE = "MinScale";
        private const string PROP_MAXSCALE = "MaxScale";
        /// <summary>
        /// Smallest width in pixels that ColumnWidthChanged allows for any column style it is
        /// attached to.
        /// </summary>
        private const int MIN_COLUMN_WIDTH = 32;

        /// <summary>
        /// Raised when the selected row now refers to a different VectorScaleRange object than
        /// lastScaleRange, either after the user moves to another cell or after an idle rebuild;
        /// handlers read the new range through SelectedScaleRange.
        /// </summary>
        public event System.EventHandler ScaleRangeSelected;

        private Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition layer;
        private DataGridWithEscape dataGrid;

        /// <summary>
        /// The collection whose CollectionChanged event and whose items' ModelChanged events this
        /// control handles; row i of dataTable mirrors scaleRanges[i] whenever the two counts
        /// agree.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRangeCollection scaleRanges;
        /// <summary>
        /// Columns are "Minimum" and "Maximum" (doubles), then one FeatureTypeStyle column per
        /// style, named "preview" plus the column count at the time it is added; a new table is
        /// created by each non-empty InitializeDataTable call.
        /// </summary>
        private System.Data.DataTable dataTable;

        private Autodesk.Gis.Forms.DataGridRowHeightMaintainer rowHeightMaintainer;
        
        /// <summary>
        /// The range last reported as selected; it is compared by reference so ScaleRangeSelected
        /// is not raised again for the same range.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange lastScaleRange;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles.ScaleRangeColumnStyle scaleRangeColumnStyle;
        private Autodesk.Gis.Forms.DoubleTextBoxColumnStyle doubleTextBoxColumnStyle;
        /// <summary>
        /// Obtained again on every Layer assignment; every model edit made from this control is
        /// routed through it, and its Executing flag tells OnCellContentsChanged to ignore changes
        /// the handler itself caused.
        /// </summary>
        private CommandHandler commandHandler;

        /// <summary>
        /// Write-only; UpdateDataGrid passes the current value to each preview column it creates,
        /// so set it before Layer for those columns to receive it.
        /// </summary>
        public Autodesk.MisaLor.Studio.UIContext.StudioStyleEditorContext Context
        {
            set => this.context = value;
        }

        public Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition Layer
        {
            // The order is required: unsubscribe from the old ranges, subscribe to the new ones,
            // bind the table, then build the column styles. UpdateDataGrid does nothing unless
            // InitializeDataTable has set a DataSource. Rows themselves are filled later by the
            // idle rebuild.
            set
            {
                // Clean out the old layer's scale range stuff...
                if (this.scaleRanges != null)
                {
                    // Without this the old collection and its ranges would keep calling into this
                    // control and holding references to it after the layer is replaced.
                    this.scaleRanges.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
                    foreach (Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange scaleRange in this.scaleRanges)
                    {
                        scaleRange.ModelChanged -= new System.EventHandler(this.OnScaleRangeChanged);
                    }
                }

                // Initialize with the current layer by default
                this.layer = value;
                // A null layer, as assigned by the constructor, leaves scaleRanges null, so
                // InitializeDataTable unbinds the grid and shows the missing-data caption.
                if (this.layer != null)
                {
                    this.scaleRanges = this.layer.VectorScaleRanges;
                    if (this.scaleRanges != null)
                    {
                        // Ranges present now are hooked here; ranges added later are hooked one by
                        // one in OnCollectionChanged.
                        this.scaleRanges.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
                        foreach (VectorScaleRange scaleRange in this.scaleRanges)
                        {
                            scaleRange.ModelChanged += new System.EventHandler(this.OnScaleRangeChanged);
                        }
                    }
                }
                else
                {
                    this.scaleRanges = null;
                }

                this.InitializeDataTable();
                this.UpdateDataGrid();

                // A new maintainer and a fresh command handler lookup happen on every assignment,
                // including the null one made in the constructor.
                this.rowHeightMaintainer = new DataGridRowHeightMaintainer(this.dataGrid, 2);
                this.commandHandler = CommandHandler.FindCommandHandler(this);
            }
        }

        /// <summary>
        /// Fills the square behind each row-error icon in DataGridPaint, using the grid's
        /// parent-rows background color; disposed in Dispose.
        /// </summary>
        private SolidBrush brush;

        /// <summary>
        /// InitializeComponent must run first because it creates the grid and buttons;
        /// InitializeDataGrid then adds the two fixed column styles, and Layer = null leaves the
        /// control empty but ready for a layer.
        /// </summary>
        public ScaleRangeCollectionEditor()
        {
            this.InitializeComponent();

            // The static Idle event drives the deferred rebuild and repaint; Dispose removes the
            // handler, since a static event would otherwise keep this control reachable.
            System.Windows.Forms.Application.Idle += new System.EventHandler(this.Application_Idle);

            this.toolBar.ButtonSize = System.Drawing.Size.Empty;
            this.InitializeDataGrid();

            this.Layer = null;
            this.brush = new SolidBrush(this.dataGrid.ParentRowsBackColor);
        }

        #region State
        /// <summary>The size a hosting style editor gives this list when it lays out its editors.</summary>
        public int PreferredHeight
        {
            get => this.Height;
        }

        /// <summary>
        /// Like PreferredHeight, this reports the current size rather than a computed one.
        /// </summary>
        public int PreferredWidth
        {
            get => this.Width;
        }

        /// <summary>
        /// Updated on every cell change, but after an idle rebuild only when ScaleRangeSelected has
        /// at least one handler, so with no handlers it can still point at the previous range after
        /// a rebuild.
        /// </summary>
        public Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange SelectedScaleRange
        {
            get => this.lastScaleRange;
        }

        /// <summary>
        /// Passes false to both numeric column styles, unlike the true passed on Escape in
        /// OnAbortEdit; the toolbar handler calls this before issuing commands so a half-typed
        /// value is handled before the collection changes.
        /// </summary>
        public void EndEditing()
        {
            this.doubleTextBoxColumnStyle.EndEditing(false);
            this.scaleRangeColumnStyle.EndEditing(false);
        }

        /// <summary>
        /// The grid is writable only while the current cell is in column 0 or 1 (see
        /// OnDifferentCellSelected), so this is true only when a scale cell is current and the grid
        /// holds focus.
        /// </summary>
        public bool IsEditing()
        {
            return (this.dataGrid.ReadOnly == false & this.dataGrid.ContainsFocus);
        }



        #endregion

        #region Flag methods
        /// <summary>
        /// Set when the whole table must be regenerated and cleared by Application_Idle. It stays
        /// true for the whole UpdateDataTable call, so OnCellContentsChanged ignores any column
        /// changes raised while the table is refilled.
        /// </summary>
        private bool rebuild = false;
        /// <summary>
        /// Asks the next idle pass to repaint the grid, which redraws the row-error icons.
        /// </summary>
        private bool redraw = false;
        /// <summary>
        /// Row to select after the next rebuild; set from the current cell and from the insert or
        /// remove positions of collection changes.
        /// </summary>
        private int indexToSelect = 0;
        private Autodesk.MisaLor.Studio.UIContext.StudioStyleEditorContext context;
 
        #endregion  


        #region Private methods
        #region Data Grid
        // Initializes the data grid with column styles and table styles. Happens when the
        // control is initialized.
        private void InitializeDataGrid()
        {
            System.Windows.Forms.DataGridTableStyle tableStyle = new System.Windows.Forms.DataGridTableStyle();
            tableStyle.MappingName = "ScaleRanges";
            tableStyle.AllowSorting = false;
            tableStyle.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            tableStyle.PreferredColumnWidth = 104;
            tableStyle.RowHeaderWidth = 20;

            doubleTextBoxColumnStyle = new DoubleTextBoxColumnStyle();
            doubleTextBoxColumnStyle.MappingName = "Minimum";
            doubleTextBoxColumnStyle.HeaderText = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.MinimumScale");
            // Both fixed columns share the width clamp that UpdateDataGrid also attaches to each
            // preview column.
            doubleTextBoxColumnStyle.WidthChanged += new System.EventHandler(this.ColumnWidthChanged);
            tableStyle.GridColumnStyles.Add(doubleTextBoxColumnStyle);

            this.scaleRangeColumnStyle = new ScaleRangeColumnStyle();
            this.scaleRangeColumnStyle.MappingName = "Maximum";
            this.scaleRangeColumnStyle.HeaderText = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.MaximumScale");
            this.scaleRangeColumnStyle.WidthChanged += new System.EventHandler(this.ColumnWidthChanged);
            tableStyle.GridColumnStyles.Add(this.scaleRangeColumnStyle);

            this.dataGrid.TableStyles.Add(tableStyle);
            // With navigation off, the grid shows only this table and offers no links to related
            // tables.
            this.dataGrid.AllowNavigation = false;
            
            // DataGridWithEscape raises AbortEdit instead of running its normal Escape handling.
            dataGrid.AbortEdit += new EventHandler(OnAbortEdit);
        }

        //Single lines like to use the escape key...
        private void OnAbortEdit(object sender, System.EventArgs e)
        {
            doubleTextBoxColumnStyle.EndEditing(true);
            scaleRangeColumnStyle.EndEditing(true);
        }

        //Updates the column styles of the grid to reflect the current contents of the table
        private void UpdateDataGrid()
        {
            if (this.dataGrid.DataSource != null)
            {
                //Remove any leftover columns
                System.Windows.Forms.DataGridTableStyle dataGridTableStyle = this.dataGrid.TableStyles["ScaleRanges"];
                System.Windows.Forms.DataGridColumnStyle columnStyle;
                // Removing index 2 repeatedly strips every preview style while leaving Minimum and
                // Maximum; the width handler is detached so a discarded style no longer calls
                // back.
                while (dataGridTableStyle.GridColumnStyles.Count > 2)
                {
                    columnStyle = dataGridTableStyle.GridColumnStyles[2];
                    columnStyle.WidthChanged -= new System.EventHandler(this.ColumnWidthChanged);
                    dataGridTableStyle.GridColumnStyles.RemoveAt(2);
                }

                // Preview columns follow the first range only; InsertScaleRangeInTable places each
                // range's styles by position under these columns.
                Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange scaleRange = this.scaleRanges[0];
                foreach (Autodesk.Gis.ObjectModels.LayerDefinition.FeatureTypeStyle style in scaleRange.FeatureTypeStyles)
                {
                    // A style of none of the four checked types still gets a column, with an empty
                    // header.
                    string headerText = "";
                    if (style is Autodesk.Gis.ObjectModels.LayerDefinition.LineTypeStyle)
                    {
                        headerText = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.PreviewLine");
                    }
                    else if (style is Autodesk.Gis.ObjectModels.LayerDefinition.PointTypeStyle)
                    {
                        headerText = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.PreviewPoint");
                    }
                    else if (style is Autodesk.Gis.ObjectModels.LayerDefinition.AreaTypeStyle)
                    {
                        headerText = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.PreviewArea");
                    }
                    else if (style is Autodesk.Gis.ObjectModels.LayerDefinition.CompositeTypeStyle)
                    {
                        headerText = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.PreviewComposite");
                    }

                    FeatureTypeColumnStyle featureStyleColumn = new FeatureTypeColumnStyle(this.context, this.layer, style);
                    // Because Minimum and Maximum are already present, Count gives "preview2" for
                    // the first preview column, then "preview3", matching the DataColumn names
                    // UpdateDataTable builds from its own column count.
                    featureStyleColumn.MappingName = "preview" + dataGridTableStyle.GridColumnStyles.Count.ToString();
                    featureStyleColumn.HeaderText = headerText;
                    featureStyleColumn.WidthChanged += new System.EventHandler(this.ColumnWidthChanged);
                    dataGridTableStyle.GridColumnStyles.Add(featureStyleColumn);
                }
                // The currency manager's list for a DataTable source is a DataView; turning off
                // AllowNew removes the grid's blank new-row line, so rows appear only through the
                // toolbar commands.
                System.Windows.Forms.CurrencyManager cm = (System.Windows.Forms.CurrencyManager)(this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember]);
                ((System.Data.DataView)(cm.List)).AllowNew = false;
            }
        }

        //Initializes the data table with column headers, etc. Happens when the
        //control is created and when a new layer is displayed.
        private void InitializeDataTable()
        {
            // Any of the three cases (no collection, no ranges, or a first range with no styles)
            // unbinds the grid, since the preview columns and UpdateDataTable both read
            // scaleRanges[0].
            if ((this.scaleRanges == null) || (this.scaleRanges.Count == 0) || (this.scaleRanges[0].FeatureTypeStyles.Count == 0))
            {
                this.dataGrid.DataSource = null;
                this.scaleRangeGroupBox.Text = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeGroupTextMissing");
            }
            else
            {
                //Init the table.
                this.dataTable = new System.Data.DataTable();
                // Must equal the table style's MappingName, otherwise the grid would ignore the
                // custom column styles set up in InitializeDataGrid.
                this.dataTable.TableName = "ScaleRanges";
                this.dataGrid.DataSource = this.dataTable;
                this.dataTable.ColumnChanged += new DataColumnChangeEventHandler(this.OnCellContentsChanged);
                this.rebuild = true; //Force an update next idle loop.

                this.scaleRangeGroupBox.Text = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.ScaleRangeGroupTextDef");
            }
        }

        //Update the table based on current contents of the layers feature style collection
        //called every time the layer is updated.
        private void UpdateDataTable()
        {
            //give column styles the opportunity to clean up
            this.doubleTextBoxColumnStyle.EndEditing(false);
            this.scaleRangeColumnStyle.EndEditing(false);

            //Blow out the old columns
            //Init the columns to reflect the number of features.
            Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange scaleRange = this.scaleRanges[0];
            this.dataTable.Columns.Clear();
            //Add the label text and scale range identifier to each row
            System.Data.DataColumn dataColumn = new System.Data.DataColumn("Minimum", typeof(System.Double));
            this.dataTable.Columns.Add(dataColumn);
            dataColumn = new System.Data.DataColumn("Maximum", typeof(System.Double));
            this.dataTable.Columns.Add(dataColumn);
            foreach (Autodesk.Gis.ObjectModels.LayerDefinition.FeatureTypeStyle style in scaleRange.FeatureTypeStyles)
            {
                // After Minimum and Maximum, Columns.Count is 2, so styles produce "preview2",
                // "preview3" and so on; the column type lets each cell hold the style object the
                // preview column paints.
                dataColumn = new System.Data.DataColumn("preview" + this.dataTable.Columns.Count.ToString(), typeof(Autodesk.Gis.ObjectModels.LayerDefinition.FeatureTypeStyle));
                this.dataTable.Columns.Add(dataColumn);
            }

            //Clear the old rows.
            this.dataTable.Rows.Clear();

            //Repopulate all rows to reflect the current contents
            for (int i = 0; i < this.scaleRanges.Count; i++)
            {
                // Inserting at i in order keeps row i aligned with scaleRanges[i], which
                // DataGridPaint, OnCellContentsChanged and OnScaleRangeChanged all rely on.
                this.InsertScaleRangeInTable(this.scaleRanges[i], i);
            }
            // Marks the freshly loaded rows as unchanged so they carry no pending edits.
            this.dataTable.AcceptChanges();

            // Restores the selection chosen by the last cell change or collection change, then
            // reports it if it is a different range object.
            this.dataGrid.CurrentRowIndex = this.indexToSelect;
            scaleRange = this.scaleRanges[this.indexToSelect];
            if (this.ScaleRangeSelected != null)
            {
                if (scaleRange != this.lastScaleRange)
                {
                    this.lastScaleRange = scaleRange;
                    this.ScaleRangeSelected(this, System.EventArgs.Empty);
                }
            }
            // Runs after the selection is set so the move buttons reflect the restored current
            // row.
            this.EnableUI();
        }

        //Does validation on the scale range and sets the row error as appropriate.
        private void CheckRowForErrors(System.Data.DataRow row, Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange scaleRange)
        {
            if (scaleRange.MinScale < 0.0)
            {
                row.RowError = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.ScaleRangeFromError");
            }
            else if (scaleRange.MaxScale <= 0.0)
            {
                row.RowError = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.ScaleRangeToError");
            }
            else if (scaleRange.MinScale >= scaleRange.MaxScale)
            {
                row.RowError = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.ScaleRangeBackwardsError");
            }
            else
            {
                row.ClearErrors();
            }
        }

        //Builds a new row from scratch with the contents of the feature style and
        //inserts it into the table
        //Also Validates the scale range
        private void InsertScaleRangeInTable(VectorScaleRange scaleRange, int index)
        {
            DataRow row = this.dataTable.NewRow();

            //set values into the new row
            row.ItemArray = new object[2 + scaleRange.FeatureTypeStyles.Count];

            // Cells are filled by position: 0 and 1 hold the scales, and each feature type style
            // follows from column 2 in collection order.
            row[0] = scaleRange.MinScale;
            row[1] = scaleRange.MaxScale;

            int column = 2;
            foreach (Autodesk.Gis.ObjectModels.LayerDefinition.FeatureTypeStyle style in scaleRange.FeatureTypeStyles)
            {
                row[column++] = style;
            }

            this.dataTable.Rows.InsertAt(row, index);

            // Validation runs after insertion so the error text is stored on the row that is now
            // in the table.
            this.CheckRowForErrors(row, scaleRange);
        }


        /// <summary>
        /// Enter on a preview column (number above 1) opens that cell through EditCurrentCell;
        /// Enter on a scale column starts text editing in the same row.
        /// </summary>
        private void dataGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData == System.Windows.Forms.Keys.Return)
            {
                //On a preview column, open the style editor for that cell
                System.Windows.Forms.DataGridCell cell = this.dataGrid.CurrentCell;
                if (cell.ColumnNumber > 1)
                {
                    this.EditCurrentCell();
                    return;
                }

                cell = this.dataGrid.CurrentCell;
                if( cell.ColumnNumber <= 1 )
                { 
                    // For columns 0 and 1 the grid begins editing with the column style of the
                    // current column in the current row.
                    this.dataGrid.BeginEdit(this.dataGrid.TableStyles[0].GridColumnStyles[this.dataGrid.CurrentCell.ColumnNumber], this.dataGrid.CurrentCell.RowNumber);
                }
            }
        }

        /// <summary>
        /// HitTest reports -1 rows for headers and empty space, so only left clicks on a real row
        /// in a preview column start editing there.
        /// </summary>
        private void dataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //only allow editing for left clicks on the preview columns...
            System.Windows.Forms.DataGrid.HitTestInfo hti = dataGrid.HitTest(e.X, e.Y);
            if (e.Button == MouseButtons.Left && hti.Column > 1 && hti.Row > -1)
            {
                this.dataGrid.CurrentCell = new DataGridCell(hti.Row, hti.Column);
                this.EditCurrentCell();
            }
        }

        /// <summary>
        /// Preview columns are otherwise read-only, so the grid is made writable just for this
        /// BeginEdit and EndEdit pair on the current preview column, then returned to read-only
        /// with focus restored to the grid.
        /// </summary>
        private void EditCurrentCell()
        {
            this.dataGrid.ReadOnly = false;
            DataGridColumnStyle col = this.dataGrid.TableStyles[0].GridColumnStyles[this.dataGrid.CurrentCell.ColumnNumber];
            this.dataGrid.BeginEdit(col, this.dataGrid.CurrentRowIndex);

            //so hitting enter will commit the value we just typed...
            this.dataGrid.EndEdit(col, this.dataGrid.CurrentRowIndex, false);  
            
            this.dataGrid.ReadOnly = true;
            this.dataGrid.Focus();
        }

        //does the custom painting of range errors
        private void DataGridPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if ((this.dataTable != null) && (this.scaleRanges != null) && (this.dataTable.Rows.Count == this.scaleRanges.Count))
            {
                for (int i = 0; i < this.dataTable.Rows.Count; i++)
                {
                    Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange scaleRange = this.scaleRanges[i];
                    // CheckRowForErrors sets RowError or clears it to an empty string, so only
                    // rows that failed validation get a marker.
                    if (this.dataTable.Rows[i].RowError != "")
                    {
                        //Draw error image around the edge of the cell
                        int top = this.dataGrid.GetCellBounds(i, 0).Top + 2;
                        int left = this.dataGrid.Left + 14;

                        //paint in the markings...
                        e.Graphics.FillRectangle(this.brush, left, top, 16, 16);
                        e.Graphics.DrawImage(this.imageList.Images[1], left, top);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the grid writable only on the two scale columns: moving onto a preview column
        /// while writable accepts the row's pending changes and makes the grid read-only, and
        /// moving onto column 0 or 1 while read-only makes it writable again.
        /// </summary>
        private void OnDifferentCellSelected(object sender, System.EventArgs e)
        {
            //Check if it was in the "main" cells...
            if (this.dataGrid.ReadOnly == false)
            {
                System.Windows.Forms.DataGridCell cell = this.dataGrid.CurrentCell;
                if (cell.ColumnNumber > 1)
                {
                    // Accepting the row commits its pending edit state in the DataTable before
                    // editing is switched off.
                    this.dataTable.Rows[this.dataGrid.CurrentRowIndex].AcceptChanges();
                    this.dataGrid.ReadOnly = true;
                    this.dataGrid.Focus();
                }
            }
            else
            {
                if (this.dataGrid.CurrentCell.ColumnNumber <= 1)
                {
                    this.dataGrid.ReadOnly = false;
                }
            }

            // Stored so the next idle rebuild reselects this row.
            this.indexToSelect = this.dataGrid.CurrentRowIndex;
            Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange scaleRange = this.scaleRanges[this.indexToSelect];
            if (scaleRange != this.lastScaleRange)
            {
                this.lastScaleRange = scaleRange;
                if (this.ScaleRangeSelected != null)
                {
                    this.ScaleRangeSelected(this, System.EventArgs.Empty);
                }
            }
            this.EnableUI();
        }

        /// <summary>
        /// Clamps any column narrower than 32 pixels; for example dragging to 20 sets it to 32.
        /// That assignment raises WidthChanged again, but 32 is not below the limit, so it does not
        /// repeat.
        /// </summary>
        private void ColumnWidthChanged(System.Object source, System.EventArgs e)
        {
            System.Windows.Forms.DataGridColumnStyle columnStyle = source as System.Windows.Forms.DataGridColumnStyle;
            if (columnStyle.Width < ScaleRangeCollectionEditor.MIN_COLUMN_WIDTH)
            {
                columnStyle.Width = ScaleRangeCollectionEditor.MIN_COLUMN_WIDTH;
            }
        }

        #endregion

        #region UI Management

        //Enables or disables parts of the UI
        private void EnableUI()
        {
            bool haveData = (this.dataGrid.DataSource != null);

            this.addButton.Enabled = haveData;
            this.duplicateButton.Enabled = haveData;
            this.deleteButton.Enabled = haveData && (this.dataTable.Rows.Count > 1);
            this.moveUpButton.Enabled = haveData && ((this.dataTable.Rows.Count > 0) && (this.dataGrid.CurrentRowIndex > 0));
            this.moveDownButton.Enabled = haveData && ((this.dataTable.Rows.Count > 0) && (this.dataGrid.CurrentRowIndex < this.dataTable.Rows.Count - 1));
        }

        #endregion

        #region Update Model code
        /// <summary>
        /// This event handler enacts changes that are commited to the dataTable.
        /// Because we have an observable collection, the model changes are also
        /// commited so we have to be slightly careful not to double-handle 
        /// action when the model changes.
        /// This is invoked after the model change event.
        /// </summary>
        private void OnCellContentsChanged(object sender, System.Data.DataColumnChangeEventArgs e)
        {
            if (!this.commandHandler.Executing && !this.rebuild)
            {
                // The range is looked up from the grid's current row, which is the row being
                // edited.
                Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange scaleRange = this.scaleRanges[this.dataGrid.CurrentRowIndex];

                // Column 0 and 1 edits become undoable SetPropertyCommand instances carrying the
                // new cell value; edits in preview columns create no command but the row is still
                // revalidated.
                if (e.Column.Ordinal == 0) // min scale
                {
                    this.commandHandler.AddCommand(new SetPropertyCommand(scaleRange, PROP_MINSCALE, e.Row[0],
                        Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.MinScaleRangeChange")));
                }
                else if (e.Column.Ordinal == 1) // max scale
                {
                    this.commandHandler.AddCommand(new SetPropertyCommand(scaleRange, PROP_MAXSCALE, e.Row[1],
                        Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.MaxScaleRangeChange")));
                }

                this.CheckRowForErrors(e.Row, scaleRange);
            }
        }

        #region Collection property event handling
        /// <summary>
        /// Read: a scale range was added to or removed from the collection. 
        /// </summary>
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                LdIM.VectorScaleRange vsr = e.NewItems[0] as LdIM.VectorScaleRange;
                vsr.ModelChanged += new EventHandler(this.OnScaleRangeChanged);
                this.indexToSelect = e.NewStartingIndex;
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                LdIM.VectorScaleRange vsr = e.OldItems[0] as LdIM.VectorScaleRange;
                vsr.ModelChanged -= new EventHandler(this.OnScaleRangeChanged);
                // If the removed index is now past the end, the new last row is selected instead.
                // For example removing index 2 of three ranges leaves Count 2, so row 1 is
                // selected; removing index 0 selects index 0, the range that moved up.
                if (e.OldStartingIndex >= this.scaleRanges.Count)
                {
                    this.indexToSelect = this.scaleRanges.Count - 1;
                }
                else
                {
                    this.indexToSelect = e.OldStartingIndex;
                }
            }

            this.rebuild = true; //Need to rebuild the table completely
        }

        /// <summary>
        /// Read: a property of one of the scale range objects changed
        /// </summary>
        private void OnScaleRangeChanged(object sender, EventArgs e)
        {
            if (sender is Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange)
            {
                Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange scaleRange = sender as Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange;
                int index = this.scaleRanges.IndexOf(scaleRange);
                DataRow dataRow = this.dataTable.Rows[index];
                // The event args are expected to be PropertyChangedEventArgs; a property name
                // other than MinScale writes MaxScale into column 1.
                System.ComponentModel.PropertyChangedEventArgs propEvent = e as System.ComponentModel.PropertyChangedEventArgs;
                if (propEvent.PropertyName == PROP_MINSCALE)
                {
                    dataRow[0] = scaleRange.MinScale;
                }
                else //PROP_MAXSCALE
                {
                    dataRow[1] = scaleRange.MaxScale;
                }
                this.CheckRowForErrors(dataRow, scaleRange);
            }
            else if (sender is Autodesk.Gis.ObjectModels.LayerDefinition.FeatureTypeStyleCollection)
            {
                this.UpdateDataGrid();
                this.rebuild = true; //Have to put this in the idle loop - for some reason it was freaking the operating system out
            }

            // Set for every sender so the next idle pass repaints rows and error icons.
            this.redraw = true;
        }

        #endregion
        #endregion

        #region Utility methods


        /// <summary>
        /// Creates a new scalerange based on an existing one, typically the 
        /// first in a scale range's feature type style collection.
        /// </summary>
        private LdIM.VectorScaleRange CreateScaleRange()
        {
            LdIM.VectorScaleRange newScaleRange = new LdIM.VectorScaleRange();
            LdIM.VectorScaleRange existingScaleRange = this.scaleRanges[0];
            // A style that is none of the four handled types adds nothing to the new range.
            foreach (LdIM.FeatureTypeStyle existingStyle in existingScaleRange.FeatureTypeStyles)
            {
                if (existingStyle is LdIM.AreaTypeStyle)
                {
                    LdIM.AreaTypeStyle areaStyle = new LdIM.AreaTypeStyle();
                    LdIM.AreaRule areaRule = new LdIM.AreaRule();
                    LdIM.AreaSymbolizationFill fill = DefaultSymbolizations.DefaultAreaSymbolization();
                    areaRule.AreaSymbolization2D = fill;
                    areaStyle.AreaRules.Add(areaRule);
                    newScaleRange.FeatureTypeStyles.Add(areaStyle);
                }
                else if (existingStyle is LdIM.LineTypeStyle)
                {
                    LdIM.LineTypeStyle lineStyle = new LdIM.LineTypeStyle();
                    LdIM.LineRule lineRule = new LdIM.LineRule();
                    LdIM.Stroke stroke = DefaultSymbolizations.DefaultStroke();
                    lineRule.LineSymbolization2Ds.Add(stroke);
                    lineStyle.LineRules.Add(lineRule);
                    newScaleRange.FeatureTypeStyles.Add(lineStyle);
                }
                else if (existingStyle is LdIM.PointTypeStyle)
                {
                    LdIM.PointTypeStyle pointStyle = new LdIM.PointTypeStyle();
                    LdIM.PointRule pointRule = new LdIM.PointRule();
                    LdIM.PointSymbolization2D point = DefaultSymbolizations.DefaultPointSymbolization2D();
                    pointRule.PointSymbolization2D = point;
                    pointStyle.PointRules.Add(pointRule);
                    newScaleRange.FeatureTypeStyles.Add(pointStyle);
                }
                else if (existingStyle is LdIM.CompositeTypeStyle)
                {
                    LdIM.CompositeTypeStyle compStyle = new LdIM.CompositeTypeStyle();
                    LdIM.CompositeRule compRule = new LdIM.CompositeRule();

                    //By default create a point symbol with the same geom context as the first
                    //symbol in the first rule first style first scale range
                    LdIM.GeometryContextType contextType = GeometryContextType.Point;
                    bool useAnnotationContext = false;

                    LdIM.CompositeSymbolization existingCompSym = null;
                    // The composite symbolization of the first rule decides the new symbol. If it
                    // is annotation, the whole symbolization is cloned. Otherwise a default
                    // symbolization is built for the geometry context of its first symbol
                    // instance. With no rules or no instances, a default point symbolization is
                    // used.
                    if ((existingStyle as LdIM.CompositeTypeStyle).CompositeRules.Count > 0)
                    {
                        existingCompSym = (existingStyle as LdIM.CompositeTypeStyle).CompositeRules[0].CompositeSymbolization;
                        if (existingCompSym.SymbolInstances.Count > 0)
                        {
                            if (Autodesk.Gis.Utility.StandardSymbols.SymbolizationIsAnnotation(this.context.UtilityContext, existingCompSym))
                            {
                                useAnnotationContext = true;
                            }
                            else
                            {
                                contextType = existingCompSym.SymbolInstances[0].GeometryContext;
                            }
                        }
                    }
                    LdIM.CompositeSymbolization symbol;
                    if (useAnnotationContext)
                    {
                        //clone existing composite symbol
                        symbol = existingCompSym.Clone() as LdIM.CompositeSymbolization;
                    }
                    else
                    {
                        symbol = DefaultSymbolizations.DefaultCompositeSymbolization(contextType);
                    }
                    compRule.CompositeSymbolization = symbol;
                    compStyle.CompositeRules.Add(compRule);
                    newScaleRange.FeatureTypeStyles.Add(compStyle);
                }
            }
            return newScaleRange;
        }
        #endregion

        #endregion

        #region Toolbar Handling
        /// <summary>
        /// Pending cell edits are ended before any command changes the collection. Then the current
        /// row is used as a position: add appends at Count, duplicate inserts a clone after the
        /// current row, and delete removes it. Moves remove the current range and reinsert the same
        /// object one place away; for example with four ranges and row 1 current, move down removes
        /// index 1 and inserts at 2, so the range ends at index 2.
        /// </summary>
        private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            this.EndEditing();

            int i = this.dataGrid.CurrentRowIndex;
            LdIM.VectorScaleRange currentScaleRange = this.scaleRanges[i];
            if (object.ReferenceEquals(e.Button, this.addButton))
            {
                currentScaleRange = CreateScaleRange();
                this.commandHandler.AddCommand(new InsertScaleRangeCommand(this.scaleRanges, this.scaleRanges.Count, currentScaleRange));
            }
            else if (object.ReferenceEquals(e.Button, this.duplicateButton))
            {
                currentScaleRange = currentScaleRange.Clone() as LdIM.VectorScaleRange;
                this.commandHandler.AddCommand(new InsertScaleRangeCommand(this.scaleRanges, i + 1, currentScaleRange));
            }
            else if (object.ReferenceEquals(e.Button, this.deleteButton))
            {
                this.commandHandler.AddCommand(new RemoveScaleRangeCommand(this.scaleRanges, i));
            }
            else if (object.ReferenceEquals(e.Button, this.moveUpButton))
            {
                this.commandHandler.AddCommand(new RemoveScaleRangeCommand(this.scaleRanges, i));
                this.commandHandler.StartCompositeCommand(Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.MoveRangeUp"));
                this.commandHandler.AddCommand(new InsertScaleRangeCommand(this.scaleRanges, i - 1, currentScaleRange));
                this.commandHandler.EndCompositeCommand();
            }
            else if (object.ReferenceEquals(e.Button, this.moveDownButton))
            {
                this.commandHandler.AddCommand(new RemoveScaleRangeCommand(this.scaleRanges, i));
                this.commandHandler.StartCompositeCommand(Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.MoveRangeDown"));
                this.commandHandler.AddCommand(new InsertScaleRangeCommand(this.scaleRanges, i + 1, currentScaleRange));
                this.commandHandler.EndCompositeCommand();
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Undoable removal of a single range by index. The constructor captures the range at that
        /// index, so Undo reinserts the same object at the same position. The index must be valid
        /// when the command is built.
        /// </summary>
        public class RemoveScaleRangeCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            #region Fields
            private LdIM.VectorScaleRangeCollection collection;
            private LdIM.VectorScaleRange scaleRange;
            private int index;
            #endregion

            #region Constructors
            public RemoveScaleRangeCommand(LdIM.VectorScaleRangeCollection collection, int index)
                : base(Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.RemoveRange"))
            {
                this.collection = collection;
                this.scaleRange = collection[index];
                this.index = index;
            }
            #endregion

            #region Execute
            public override void Execute()
            {
                base.Execute();
                // Removes by index, so the collection must be unchanged between construction and
                // execution for the captured range to be the one removed.
                this.collection.RemoveAt(this.index);
            }
            #endregion

            #region Undo
            public override void Undo()
            {
                base.Undo();
                this.collection.Insert(this.index, this.scaleRange);
            }
            #endregion
        }

        /// <summary>
        /// Undoable insertion of a given range at a fixed index; Undo removes whatever sits at that
        /// index, so undo has to happen in reverse order of execution.
        /// </summary>
        public class InsertScaleRangeCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            #region Fields
            private LdIM.VectorScaleRangeCollection collection;
            private LdIM.VectorScaleRange scaleRange;
            private int index;
            #endregion

            #region Constructors
            public InsertScaleRangeCommand(LdIM.VectorScaleRangeCollection collection, int index, LdIM.VectorScaleRange scaleRange)
                : base(Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString("ScaleRangeCollectionEditor.InsertRange"))
            {
                this.collection = collection;
                this.scaleRange = scaleRange;
                this.index = index;
            }
            #endregion

            #region Execute
            public override void Execute()
            {
                base.Execute();
                // An index equal to Count appends, which is how the add button places a new range
                // at the end.
                this.collection.Insert(this.index, this.scaleRange);
            }
            #endregion

            #region Undo
            public override void Undo()
            {
                base.Undo();
                this.collection.RemoveAt(this.index);
            }
            #endregion
        }
        #endregion

		#region Inner classes
		/// <summary>
		/// A grid that swallows Escape: it raises AbortEdit and returns true, so the grid's normal
		/// Escape handling never runs; every other key goes to the base class.
		/// </summary>
		private class DataGridWithEscape : DataGrid
		{
			public event EventHandler AbortEdit;

			protected override bool ProcessDialogKey(Keys keyData)
			{
				if (keyData == Keys.Escape)
				{
					if (this.AbortEdit != null)
					{
						this.AbortEdit(this, EventArgs.Empty);
					}
					return true;
				}
				return base.ProcessDialogKey(keyData);
			}
		}
		#endregion		
		#region Designer generated code

        /// <summary>
        /// Unhooks the static Idle event, the model events and the grid events so none of them
        /// keeps this control referenced, then disposes the column styles, the grid and the brush.
        /// TableStyles[0] always exists because InitializeDataGrid adds it in the constructor.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                System.Windows.Forms.Application.Idle -= new System.EventHandler(this.Application_Idle);

                if (this.scaleRanges != null)
                {
                    this.scaleRanges.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
                    foreach (LdIM.VectorScaleRange scalerange in this.scaleRanges)
                    {
                        scalerange.ModelChanged -= new EventHandler(this.OnScaleRangeChanged);
                    }
                }

                this.toolBar.ButtonClick -= new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
                this.dataGrid.CurrentCellChanged -= new System.EventHandler(this.OnDifferentCellSelected);
                this.dataGrid.Paint -= new System.Windows.Forms.PaintEventHandler(this.DataGridPaint);

                if (this.dataTable != null)
                {
                    this.dataTable.ColumnChanged -= new DataColumnChangeEventHandler(this.OnCellContentsChanged);
                }

                foreach (DataGridColumnStyle col in this.dataGrid.TableStyles[0].GridColumnStyles)
                {
                    col.WidthChanged -= new System.EventHandler(this.ColumnWidthChanged);
                    col.Dispose();
                }
                this.dataGrid.TableStyles[0].GridColumnStyles.Clear();
                this.dataGrid.Dispose();

                if (this.dataTable != null)
                {
                    this.dataTable.Columns.Clear();
                    this.dataTable.Rows.Clear();
                }

                this.brush.Dispose();
            }
            base.Dispose( disposing );
        }

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScaleRangeCollectionEditor));
            this.scaleRangeGroupBox = new System.Windows.Forms.GroupBox();
            this.dataGrid = new Autodesk.MisaLor.Studio.UI.StyleEditor.ScaleRangeCollectionEditor.DataGridWithEscape();
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.addButton = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.duplicateButton = new System.Windows.Forms.ToolBarButton();
            this.deleteButton = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.moveUpButton = new System.Windows.Forms.ToolBarButton();
            this.moveDownButton = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.scaleRangeGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.toolbarPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // scaleRangeGroupBox
            // 
            resources.ApplyResources(this.scaleRangeGroupBox, "scaleRangeGroupBox");
            this.scaleRangeGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.scaleRangeGroupBox.Controls.Add(this.dataGrid);
            this.scaleRangeGroupBox.Controls.Add(this.toolbarPanel);
            this.scaleRangeGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.scaleRangeGroupBox.Name = "scaleRangeGroupBox";
            this.scaleRangeGroupBox.TabStop = false;
            // 
            // dataGrid
            // 
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGrid.CaptionVisible = false;
            this.dataGrid.DataMember = "";
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Paint += new System.Windows.Forms.PaintEventHandler(this.DataGridPaint);
            this.dataGrid.CurrentCellChanged += new System.EventHandler(this.OnDifferentCellSelected);
            this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.Controls.Add(this.toolBar);
            resources.ApplyResources(this.toolbarPanel, "toolbarPanel");
            this.toolbarPanel.Name = "toolbarPanel";
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.addButton,
            this.separator1,
            this.duplicateButton,
            this.deleteButton,
            this.separator2,
            this.moveUpButton,
            this.moveDownButton});
            this.toolBar.Divider = false;
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Name = "toolBar";
            this.toolBar.TabStop = true;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            // 
            // separator1
            // 
            resources.ApplyResources(this.separator1, "separator1");
            // 
            // duplicateButton
            // 
            resources.ApplyResources(this.duplicateButton, "duplicateButton");
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            // 
            // separator2
            // 
            resources.ApplyResources(this.separator2, "separator2");
            // 
            // moveUpButton
            // 
            resources.ApplyResources(this.moveUpButton, "moveUpButton");
            // 
            // moveDownButton
            // 
            resources.ApplyResources(this.moveDownButton, "moveDownButton");
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "new_generic.png");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "duplicate.png");
            this.imageList.Images.SetKeyName(3, "remove.png");
            this.imageList.Images.SetKeyName(4, "move_up.png");
            this.imageList.Images.SetKeyName(5, "move_down.png");
            // 
            // ScaleRangeCollectionEditor
            // 
            this.Controls.Add(this.scaleRangeGroupBox);
            this.Name = "ScaleRangeCollectionEditor";
            resources.ApplyResources(this, "$this");
            this.scaleRangeGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.toolbarPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Overridables
        /// <summary>
        /// Model events only set flags, so any number of changes between idle passes lead to one
        /// UpdateDataTable call. A rebuild always implies a repaint.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            //Don't want to rebuild the tables all the time - less efficient and
            //moving scrollbars around the edit area is tough on the end user...
            if (this.rebuild)
            {
                this.UpdateDataTable();
                this.rebuild = false;
                this.redraw = true;
            }

            if (this.redraw)
            {
                // Refresh repaints at once, which also runs DataGridPaint to redraw the error
                // icons.
                this.dataGrid.Refresh();
                this.redraw = false;
            }
        }

		#endregion
    }
}
