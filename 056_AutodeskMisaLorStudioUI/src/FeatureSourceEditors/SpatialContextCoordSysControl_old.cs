using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.CoordSys;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// A technically unnecessary user control that can be completely supplanted and
    /// replaced with the DataGrid control. The only reason it's here is to support
    /// the existing code in the FeatureSourceEditor. We should really consider
    /// converting the classes in the FeatureSourceEditor namespace to treat
    /// the DataGrid natively.
    /// 
    /// The multicolumn editor facility in AW2003 is not easy to add to the
    /// existing framework, which is why this control exists.
    /// </summary>
    [ToolboxItem(false)]
    public class SpatialContextCoordSysControl_old : System.Windows.Forms.UserControl
    {
        private const string COLUMN_SPATIALCONTEXT = "Spatial Context";
        private const string COLUMN_COORDSYS = "Coordinate System";
        private const string SPATIALCONTEXTS = "Spatial Contexts";
        private const int MAX_NUM_SPATIALCONTEXTS = 50;
        public const int ERRORPROVIDER_SPACING = 24;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGrid dataGridCoordSys;
        private System.Windows.Forms.Label labelSpatialContexts;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private DataTable dataTableCoordSys;

        private string helpContextID;

        private CustomEditorBase customEditorBase;
        private FeatureSource featureSource;
        private FeatureSourceEditor featureSourceEditor;
        private CoordinateSystemSelector coordinateSystemSelectorDialog;


        #region Dispose(bool disposing)
        /// <summary>
        /// The selector dialog is owned by this control and created in the constructor, so it is
        /// released here on an explicit Dispose only, never from the finalizer thread; nulling it
        /// keeps a second Dispose call from touching it again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && coordinateSystemSelectorDialog != null)
            {
                coordinateSystemSelectorDialog.Dispose();
                coordinateSystemSelectorDialog = null;
            }
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpatialContextCoordSysControl_old));
            this.dataGridCoordSys = new System.Windows.Forms.DataGrid();
            this.labelSpatialContexts = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCoordSys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridCoordSys
            // 
            resources.ApplyResources(this.dataGridCoordSys, "dataGridCoordSys");
            this.dataGridCoordSys.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridCoordSys.CaptionVisible = false;
            this.dataGridCoordSys.DataMember = "";
            this.dataGridCoordSys.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridCoordSys.Name = "dataGridCoordSys";
            this.dataGridCoordSys.SizeChanged += new System.EventHandler(this.dataGridCoordSys_SizeChanged);
            // 
            // labelSpatialContexts
            // 
            resources.ApplyResources(this.labelSpatialContexts, "labelSpatialContexts");
            this.labelSpatialContexts.Name = "labelSpatialContexts";
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // SpatialContextCoordSysControl_old
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSpatialContexts);
            this.Controls.Add(this.dataGridCoordSys);
            this.Name = "SpatialContextCoordSysControl_old";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCoordSys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary>
        /// The spatial context collection column we are supporting.
        /// </summary>
        private class DataGridContextColumn : DataGridTextBoxColumn
        {
            /// <summary>
            /// Constructor. Any column manipulation should be done here, since it only needs to be done once.
            /// </summary>
            public DataGridContextColumn()
                : base()
            {
                // The spatial context name is the lookup key for every later update and command,
                // so this column must never be editable.
                ReadOnly = true;
                HeaderText = LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextHeader");
                // Must match the DataTable column name added in InitializeDataGrid, or the grid
                // shows nothing in this column.
                MappingName = COLUMN_SPATIALCONTEXT;
                // SetCoordSysColumnWidth subtracts this width from the grid width, so changing it
                // also shifts the coordinate system column.
                Width = 150;
            }

            /// <summary>
            /// Overridden so that we can avoid doing setup work each time a cell enters edit mode.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                //do not set anything here - can be done in constructor because it
                //is called every time edit mode is entered for the cell
            }
        } //class ContextColumn

        /// <summary>
        /// The coordinate system collection column we are supporting.
        /// </summary>
        private class DataGridCoordSysColumn : DataGridTextBoxColumn
        {
            /// <summary>
            /// The owning control, kept so the browse button can be added to its grid and wired to
            /// its click handler.
            /// </summary>
            private SpatialContextCoordSysControl_old editor;
            private System.Windows.Forms.Button browseButton;
            /// <summary>
            /// Read by the browse button handler to find which table row the dialog should edit; it
            /// holds the last row that entered edit mode or was committed.
            /// </summary>
            private int currentEditRow;

            /// <summary>
            /// Gets or sets the index of the row that is currently in edit mode.
            /// </summary>
            public int CurrentEditRow
            {
                get { return currentEditRow; }
                set { currentEditRow = value; }
            }

            public DataGridCoordSysColumn(SpatialContextCoordSysControl_old editor)
                : base()
            {
                this.editor = editor;
                HeaderText = LocalizedStrings.GetString("SpatialContextCoordSysControl.CoordinateSystemHeader");
                MappingName = COLUMN_COORDSYS;

                //create a button and add it to the editor's datagrid's control list
                browseButton = new System.Windows.Forms.Button();
                // The ampersand makes the button reachable by Alt plus the following key.
                browseButton.Text = "&...";
                browseButton.TextAlign = ContentAlignment.BottomCenter;
                // The button width reuses the error provider spacing, so the icon and the button
                // take the same strip at the right of the cell.
                browseButton.Width = ERRORPROVIDER_SPACING;
                browseButton.BackColor = this.editor.BackColor;
                // Hidden until a cell enters edit mode; Commit hides it again.
                browseButton.Visible = false;
                browseButton.Click += new EventHandler(this.editor.propertyGridBrowseButton_Click);
                // The button lives on the grid itself so its bounds can be given in grid cell
                // coordinates from Edit.
                this.editor.dataGridCoordSys.Controls.Add(browseButton);
                // Rows with a null coordinate system show as empty text instead of the default
                // null text.
                NullText = "";
            }

            /// <summary>
            /// Overridden so that we can modify the appearance of the cell being put into
            /// edit mode.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                // Base Edit is not called, so no text box editor appears; the cell only shows the
                // browse button.
                CurrentEditRow = rowNum;
                int buttonWidth = browseButton.Width;
                // Places the button flush with the right edge of the cell; for a cell at X 150 and
                // width 200 with a 24 pixel button, it spans X 326 to 350.
                browseButton.Bounds = new Rectangle(
                    bounds.X + bounds.Width - buttonWidth, bounds.Y, buttonWidth, bounds.Height);
                browseButton.Visible = true;
            }

            /// <summary>
            /// Overridden so that we can reset the appearance of the cell.
            /// </summary>
            protected override bool Commit(CurrencyManager dataSource, int rowNum)
            {
                // Recorded again on commit so the row index stays current if the grid commits a
                // different row than the one last edited.
                CurrentEditRow = rowNum;
                browseButton.Visible = false;
                return base.Commit(dataSource, rowNum);
            }
        } // class CoordSysColumn

        #region Constructa and public methods

        /// <summary>
        /// Constructor. Initializes the control and associates the control with the
        /// featuresource DLL.
        /// </summary>
        public SpatialContextCoordSysControl_old()
        {
            // The designer controls must exist first, because the coordinate system column adds
            // its button to dataGridCoordSys.
            InitializeComponent();
            InitializeDataGrid();
            coordinateSystemSelectorDialog = new CoordinateSystemSelector();
        }

        /// <summary>
        /// Sets up the context of the control: The editor base and the help context.
        /// </summary>
        public void SetContext(CustomEditorBase ceb, string helpContextID)
        {
            this.customEditorBase = ceb;
            // Must be called before PopulateControls or any event handling, since those read
            // featureSource and customEditorBase without a null check.
            this.featureSource = ceb.FeatureSource;
            this.featureSourceEditor = ceb.FeatureSourceEditor;

            // Subscribes on every call, so calling SetContext twice for the same source delivers
            // each change twice.
            featureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);

            this.helpContextID = helpContextID;
        }


        /// <summary>
        /// Initializes the data grid.
        /// </summary>
        private void InitializeDataGrid()
        {
            dataTableCoordSys = new DataTable(SPATIALCONTEXTS);

            DataColumn myDataColumn;
            myDataColumn = new DataColumn(COLUMN_SPATIALCONTEXT, typeof(string));
            dataTableCoordSys.Columns.Add(myDataColumn);
            myDataColumn = new DataColumn(COLUMN_COORDSYS, typeof(string));
            dataTableCoordSys.Columns.Add(myDataColumn);

            // Rows come only from the feature source, so the grid may neither add nor delete them.
            dataTableCoordSys.DefaultView.AllowNew = false;
            dataTableCoordSys.DefaultView.AllowDelete = false;

            DataGridTableStyle dataGridTable = new DataGridTableStyle();
            // Must match the DataTable name, or the grid ignores this table style and its custom
            // columns.
            dataGridTable.MappingName = SPATIALCONTEXTS;
            dataGridTable.AllowSorting = false;

            dataGridTable.GridColumnStyles.Add(new DataGridContextColumn());
            // Order matters: SetCoordSysColumnWidth addresses the columns by index 0 and 1.
            dataGridTable.GridColumnStyles.Add(new DataGridCoordSysColumn(this));

            this.dataGridCoordSys.TableStyles.Add(dataGridTable);
            this.dataGridCoordSys.DataSource = this.dataTableCoordSys;
        }

        /// <summary>
        /// Populates the grid with the coordinate systems.
        /// </summary>
        public void PopulateControls()
        {
            // Rows are cleared before the count check, so an over-limit source leaves the grid
            // empty with only the error showing.
            dataTableCoordSys.Rows.Clear();

            int count = this.featureSource.GetSupplementalSpatialContextInfosCount(); 

            // More than MAX_NUM_SPATIALCONTEXTS contexts are not loaded at all; the error icon on
            // the grid explains why.
            if (count > MAX_NUM_SPATIALCONTEXTS)
            {
                //In Geospatial Pro AWE, the gid crashed when there was too much info being loded,
                //For example the Oracle RDBMS connection has CS#602 SpatialContexts,
                //and the mdf seems to loads it all
                errorProvider1.SetError(this.dataGridCoordSys, LocalizedStrings.GetString("SpatialContextCoordSysControl.TooManyError"));
                return;
            }

            // A null message removes the error icon set by an earlier over-limit population.
            errorProvider1.SetError(this.dataGridCoordSys, null); //Clear out old data

            List<SpatialContext> spatialContexts = new List<SpatialContext>();
            spatialContexts = featureSource.GetSupplementalSpatialContextInfos();
            foreach (SpatialContext spatialContext in spatialContexts)
            {
                dataTableCoordSys.Rows.Add(new string[] { spatialContext.Name, GetCoordinateSystemDisplayName(spatialContext.CoordinateSystem) });
            } //for each SpatialContext
        } //PopulateControls

        #endregion


        /// <summary>
        /// Called when the browse button is clicked on the coordinate system column.
        /// </summary>
        private void propertyGridBrowseButton_Click(object sender, EventArgs e)
        {
                //launch the coordinate system selector dialog for this coordsys column grid
                DataGridCoordSysColumn dataGridCoordSysColumn = dataGridCoordSys.TableStyles[SPATIALCONTEXTS].GridColumnStyles[COLUMN_COORDSYS] as DataGridCoordSysColumn;

                // The row is found by CurrentEditRow on the table, which matches the grid row only
                // because sorting is disabled on the table style.
                string mySpatialContext = dataTableCoordSys.Rows[dataGridCoordSysColumn.CurrentEditRow][COLUMN_SPATIALCONTEXT] as string;

                List<SpatialContext> spatialContexts = new List<SpatialContext>();
                spatialContexts = featureSource.GetSupplementalSpatialContextInfos();
                // Stays empty when no context matches the name, which makes the dialog start from
                // the default local system below.
                string myCoordinateSystem = "";
                foreach (SpatialContext spatialContext in spatialContexts)
                {
                    if (spatialContext.Name == mySpatialContext)
                    {
                        myCoordinateSystem = spatialContext.CoordinateSystem;
                        break;
                    }
                }
                // The dialog needs a definition to start from; an unset coordinate system opens on
                // a non-earth meter system.
                this.coordinateSystemSelectorDialog.CoordinateSystem = (myCoordinateSystem == "") ? "LOCAL_CS[\"Non-Earth (Meter)\",LOCAL_DATUM[\"Local Datum\",0],UNIT[\"Meter\", 1],AXIS[\"X\",EAST],AXIS[\"Y\",NORTH]]" : myCoordinateSystem;

                // Nothing changes on Cancel; on OK the change goes through the command stack so it
                // can be undone.
                if (this.coordinateSystemSelectorDialog.ShowDialog() == DialogResult.OK)
                {
                    CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                    // The old value is the raw definition found above, empty when unset, so undo
                    // restores that exact string rather than the default shown in the dialog.
                    SupplementalSpatialContextCommand command = new SupplementalSpatialContextCommand(featureSource, mySpatialContext, this.coordinateSystemSelectorDialog.CoordinateSystem, myCoordinateSystem, LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemChange"));
                    commandHandler.AddCommand(command);
                } //if OK, selected another coordinate system
        }

        /// <summary>
        /// Sets the coordinate system of one supplemental spatial context, found by name, on
        /// execute and restores it on undo.
        /// </summary>
        private class SupplementalSpatialContextCommand : DataCommand
        {
            private string spatialContext;
            private FeatureSource featureSource;

            public SupplementalSpatialContextCommand(FeatureSource featureSource, string spatialContext, string newValue, string oldValue, string description)
                : base(newValue, oldValue, description)
            {
                this.spatialContext = spatialContext;
                this.featureSource = featureSource;
            }

            /// <summary>
            /// Only the first context with a matching name is changed; when none matches, the
            /// command changes nothing.
            /// </summary>
            public override void Execute()
            {
                base.Execute();
                List<SpatialContext> spatialContexts = new List<SpatialContext>();
                spatialContexts = featureSource.GetSupplementalSpatialContextInfos();
                foreach (SpatialContext sc in spatialContexts)
                {
                    if (sc.Name == this.spatialContext)
                    {
                        sc.CoordinateSystem = NewValue as string;
                        break;
                    }
                } //for each context
            }

            public override void Undo()
            {
                base.Undo();

                List<SpatialContext> spatialContexts = new List<SpatialContext>();
                spatialContexts = featureSource.GetSupplementalSpatialContextInfos();
                foreach (SpatialContext sc in spatialContexts)
                {
                    if (sc.Name == this.spatialContext)
                    {
                        sc.CoordinateSystem = OldValue as string;
                        break;
                    }
                } //for each context
            }
        }


        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Events raised while the editor itself is updating the model are skipped, so the grid
            // is not rewritten by its own edits.
            if (!customEditorBase.IgnoreModelEvents)
            {
                switch (arg.ChangeType)
                {
                    case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextUpdated:
                        // Only spatial context modifications touch this grid; other change types
                        // are ignored.
                        SpatialContext spatialContext = arg.Data as SpatialContext;
                        UpdateCooordSysTable(spatialContext.Name, spatialContext.CoordinateSystem);
                        break;
                } //switch
            }
        }

        private void dataGridCoordSys_SizeChanged(object sender, EventArgs e)
        {
            SetCoordSysColumnWidth();
        }

        private void SetCoordSysColumnWidth()
        {
            // The table style is looked up by name and may be absent while the grid is still being
            // set up, hence the null check.
            DataGridTableStyle dataGridTable = dataGridCoordSys.TableStyles[SPATIALCONTEXTS];
            if (dataGridTable != null)
            {
                // The coordinate system column fills the rest of the grid; the 4 pixels leave room
                // for the grid border. At width 500 with 150 and a 35 pixel row header it becomes
                // 311.
                dataGridTable.GridColumnStyles[1].Width = dataGridCoordSys.Width
                    - dataGridTable.GridColumnStyles[0].Width
                    - dataGridCoordSys.RowHeaderWidth - 4;
            }
        }

        #region CoordSys Datagrid Methods

        /// <summary>
        /// Updates the datagrid to be in sync with the underlying FDO-" model".
        /// </summary>
        protected void UpdateCooordSysTable(string spatialContext, string coordSys)
        {
            DataRowCollection rows = dataTableCoordSys.Rows;

            // A null name can match no row, so nothing is updated.
            if (spatialContext != null)
            {
                foreach (DataRow row in dataTableCoordSys.Rows) // this loop might bomb when there's too many rows
                {
                    if (row[COLUMN_SPATIALCONTEXT].ToString() == spatialContext)
                    {
                        string newCoords = GetCoordinateSystemDisplayName(coordSys);
                        // Writing only on a real difference avoids raising table change events for
                        // unchanged rows.
                        if (row[COLUMN_COORDSYS].ToString() != newCoords)
                            row[COLUMN_COORDSYS] = newCoords;
                    }
                } //for each row in the coordsys grid
            }
        } //UpdateCoordsSysTable

        /// <summary>
        /// Converts a coordinate system definition string into its user\
        /// friendly name.
        /// </summary>
        /// <param name="coordinateSystem">Raw WKT coordinate system definition.</param>
        /// <returns>A user-friendly string representation of the WKT.</returns>
        private string GetCoordinateSystemDisplayName(string coordinateSystem)
        {
            string datastoreCoordinateSystemDisplayName = string.Empty;

            // A null definition is treated like an empty one and gives an empty display name.
            string currentCoordSys = (coordinateSystem == null) ? string.Empty : coordinateSystem;

            // update the coordinate system name if a coordinate system is set
            Autodesk.Gis.CoordinateSystems.MapCoordinateSystem coordinateSystem2 = null;
            if (currentCoordSys != string.Empty)
            {
                coordinateSystem2 = new Autodesk.Gis.CoordinateSystems.MapCoordinateSystem(currentCoordSys);
                if (coordinateSystem2 != null)
                    datastoreCoordinateSystemDisplayName = coordinateSystem2.Description;
            }

            return datastoreCoordinateSystemDisplayName;
        } //GetCoordinateSystemDisplayName
        #endregion

    } //class
} //namespace
