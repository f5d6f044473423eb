/*
 * Shows a tracing tab that lists the user's stop conditions in a three-column matrix (name,
 * feature class, attribute) and offers add, edit and remove buttons. Assigning the Data property
 * is what brings the control to life: it subscribes to PropertyChanged, sets the title, fills the
 * matrix and builds the tool strip, and every later property change refills title and matrix
 * again. Row 1 of the matrix always holds the column headers, so condition rows start at row 2 and
 * follow the order of StopConditionData.UserStopConditions. The buttons open
 * CreateStopConditionFormWeb, and its Confirmed handlers write the condition to the database and
 * update the shown data, turning database operation errors into message boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.QueryFilters;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Utilities;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition
{
    /// <summary>
    /// Stop Condition tracing tab container user control
    /// </summary>
    public class StopConditionWeb : UserControl, ITracingContainerControl
    {
        #region Private member declarations

        /// <summary>
        /// Matrix columns in order: condition name, feature class name, attribute name; the column
        /// loops and the three width settings rely on this count.
        /// </summary>
        private const int NUMBER_OF_MATRIX_COLUMNS = 3;
        /// <summary>
        /// Appended to the base icon names of the tool strip buttons, so "Delete" becomes
        /// "Delete.gif".
        /// </summary>
        private const string WEBEXTENSION = ".gif";

        /// <summary>
        /// Backing field for Data; the control reads it through the StopConditionData cast and
        /// keeps a PropertyChanged subscription on it while it is set.
        /// </summary>
        private AbstractTracingData abstractTracingData;       
        private Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStrip toolStrip; 
        private Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton btnAdd;
        private Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton btnRemove;
        private Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton btnEdit;
        private System.ComponentModel.IContainer components;
        private Label lblTitle;
        /// <summary>
        /// Holds the header row plus one row per user stop condition; indexing is 1-based for both
        /// rows and columns.
        /// </summary>
        private Matrix mxConditions;
 
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of StopConditionWeb class
        /// </summary>
        public StopConditionWeb()
        {
            InitializeComponent();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The title label is hidden unless the data asks for it, and its text is only updated
        /// while it is visible.
        /// </summary>
        private void SetTitle()
        {
            lblTitle.Visible = StopConditionData.DisplayTitle;
            if (lblTitle.Visible)
            {
                lblTitle.Text = StopConditionData.Title;
            }
        }

        /// <summary>
        /// Builds the tool strip with buttons in the order Add, Edit, Remove and places it at a
        /// fixed position inside the control; it runs from the Data setter after the matrix is
        /// filled.
        /// </summary>
        private void createButtons()
        {
            this.toolStrip = new UserControls.ToolStripWeb.ToolStrip();
            this.toolStrip.Size = new System.Drawing.Size(76, 20);
            this.toolStrip.Location = new System.Drawing.Point(226, 168);
            this.Controls.Add(this.toolStrip);
  

            // These three instances are replaced below before any of them is configured or added
            // to the strip.
            this.btnAdd = new UserControls.ToolStripWeb.ToolStripButton();
            this.btnRemove = new UserControls.ToolStripWeb.ToolStripButton();
            this.btnEdit = new UserControls.ToolStripWeb.ToolStripButton();

            this.btnAdd = new Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton();
            this.btnAdd.Icon = "NewRecord" + WEBEXTENSION;
            this.btnAdd.DisplayStyle = Forms.UserControls.ToolStripWeb.ToolStripItemDisplayStyle.Image;
            this.btnAdd.Clicked += new EventHandler<EventArgs>(btnAdd_Click);
            this.btnAdd.TooltipText = Resources.BtnAddToolTip;
            this.toolStrip.Items.Add(this.btnAdd);
            
            this.btnEdit = new Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton();
            this.btnEdit.Icon = "EditRecord" + WEBEXTENSION;
            this.btnEdit.DisplayStyle = Forms.UserControls.ToolStripWeb.ToolStripItemDisplayStyle.Image;
            this.btnEdit.Clicked += new EventHandler<EventArgs>(btnEdit_Click);
            this.btnEdit.TooltipText = Resources.BtnEditToolTip;
            this.toolStrip.Items.Add(this.btnEdit);
            
            this.btnRemove = new Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton();
            this.btnRemove.Icon = "Delete" + WEBEXTENSION;
            this.btnRemove.DisplayStyle = Forms.UserControls.ToolStripWeb.ToolStripItemDisplayStyle.Image;
            this.btnRemove.Clicked += new EventHandler<EventArgs>(btnRemove_Click);
            this.btnRemove.TooltipText = Resources.BtnRemoveToolTip;
            this.toolStrip.Items.Add(this.btnRemove);
           
        }
        
        /// <summary>
        /// Writes the three column captions into row 1 as read-only cells on a light gray
        /// background.
        /// </summary>
        private void FillMatrixHeaderColumns()
        {
            // Only passed through; InitializeMatrixCell fetches its own cell from the matrix and
            // ignores this value.
            MatrixCell matrixCell = null;
            InitializeMatrixCell(matrixCell, 1, 1, Properties.Resources.TRMatrixStopConditionNameItem, true,
                                 System.Drawing.Color.LightGray, System.Drawing.Color.Black);
            InitializeMatrixCell(matrixCell, 1, 2, Properties.Resources.TRMatrixFeatureClassItem, true,
                                 System.Drawing.Color.LightGray, System.Drawing.Color.Black);
            InitializeMatrixCell(matrixCell, 1, 3, Properties.Resources.TRMatrixAttributeItem, true,
                                 System.Drawing.Color.LightGray, System.Drawing.Color.Black);
        }

        /// <summary>
        /// Sizes the matrix before any cell is written: with 3 user conditions RowCount becomes 4,
        /// one header row plus three data rows.
        /// </summary>
        private void InitializeMatrix()
        {
            mxConditions.ColCount = NUMBER_OF_MATRIX_COLUMNS;
            mxConditions.RowCount = StopConditionData.UserStopConditions.Count + 1;
            mxConditions.BorderStyle = BorderStyle.FixedSingle;
            mxConditions.set_ColWidth(1, 120);
            mxConditions.set_ColWidth(2, 120);
            mxConditions.set_ColWidth(3, 120);
        }

        /// <summary>
        /// Rebuilds the whole matrix from StopConditionData, so it is called both after property
        /// changes and after an edit, to show new names.
        /// </summary>
        private void FillMatrixConditions()
        {
            // Clearing first drops rows and any highlight colouring left from an earlier fill
            // before the size is set again.
            mxConditions.Clear();

            InitializeMatrix();
            FillMatrixHeaderColumns();

            MatrixCell matrixCell = null;
            
            // Data rows start under the header, so the first condition lands in row 2 and the
            // third in row 4.
            int rowCount = 2;          // First row contains column names
            string cellText;

            foreach (UserCreatedStopCondition userStopCondition in StopConditionData.UserStopConditions)
            {
                for (int colCount = 1; colCount <= mxConditions.ColCount; colCount++)
                {
                    switch (colCount)
                    {
                        case 1:
                            InitializeMatrixCell(matrixCell, rowCount, colCount, userStopCondition.Name,
                                                 true, Color.White, Color.Black);
                            break;
                        case 2:
                            // A condition without a feature class or attribute gets an empty cell
                            // instead of failing on a null reference.
                            if (userStopCondition.AttrFeatureClass != null)
                            {
                                cellText = userStopCondition.AttrFeatureClass.Name;
                            }
                            else
                            {
                                cellText = string.Empty;
                            }
                            InitializeMatrixCell(matrixCell, rowCount, colCount, cellText,
                                                 true, Color.White, Color.Black);
                            break;
                        case 3:
                            if (userStopCondition.Attribute != null)
                            {
                                cellText = userStopCondition.Attribute.Name;
                            }
                            else
                            {
                                cellText = string.Empty;
                            }
                            InitializeMatrixCell(matrixCell, rowCount, colCount, cellText,
                                                 true, Color.White, Color.Black);
                            break;
                    }
                }
                rowCount++;
            }
        }

        /// <summary>
        /// Applies text, colours and read-only state to the cell at the given 1-based position; a
        /// null or empty text leaves the cell's current text as it is, which lets the click handler
        /// recolour a row without rewriting it.
        /// </summary>
        private void InitializeMatrixCell(MatrixCell cell, int rowIndex, int columnIndex, string cellText,
            bool readOnly, Color backColor, Color foreColor)
        {
            // The incoming cell argument is overwritten here, so callers only need to supply row
            // and column.
            cell = mxConditions.Cell(rowIndex, columnIndex);
            if(!string.IsNullOrEmpty(cellText))
            {
                cell.Text = cellText;
            }
            cell.BackColor = backColor;
            cell.ForeColor = foreColor;
            cell.Readonly = readOnly;
        }

        /// <summary>
        /// Finds the condition shown in the selected row by comparing the name in column 1 with
        /// each condition's Name using exact, case-sensitive string equality; the first match wins
        /// and null means no usable selection.
        /// </summary>
        private UserCreatedStopCondition GetUserCreatedStopCondition(MatrixCell matrixCell)
        {
            if (matrixCell == null || StopConditionData.UserStopConditions.Count == 0)
            {
                return null;
            }

            // The row comes from the matrix selection itself; the argument is only checked for
            // null above.
            int selectedRow = mxConditions.SelectedCell.Row;
            // Row 1 is the header, so selecting it never maps to a condition.
            if (selectedRow <= 1)     // First row contains column names
            {
                return null;
            }

            string userName = mxConditions.Cell(selectedRow, 1).Text;
            if (string.IsNullOrEmpty(userName))
            {
                return null;
            }

            UserCreatedStopCondition cond = null;
            foreach (UserCreatedStopCondition userStopCondition in StopConditionData.UserStopConditions)
            {
                if (userStopCondition.Name.Equals(userName))
                {
                    cond = userStopCondition;
                    break;
                }
            }

            return cond;
        }
        #endregion

        #region Event handlers/Delegates

        /// <summary>
        /// Handle the AbstractTracingData PropertyChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AbstractTracingData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SetTitle();
            FillMatrixConditions();
        }

        /// <summary>
        /// Highlights the clicked data row in blue with white text and paints every other data row
        /// white with black text, keeping the existing cell texts.
        /// </summary>
        private void mxConditions_CellClick(object sender, EventArgs e)
        {
            int selectedRow = mxConditions.SelectedCell.Row;
            // A click on the header row changes no colours.
            if (selectedRow <= 1)     // First row contains column names
            {
                return;
            }

            MatrixCell matrixCell = null;
     
            // Mirrors the row numbering of FillMatrixConditions, so row 2 is the first condition.
            int rowCount = 2;
            foreach (UserCreatedStopCondition userStopCondition in StopConditionData.UserStopConditions)
            {
                for (int colCount = 1; colCount <= mxConditions.ColCount; colCount++)
                {
                    if (selectedRow == rowCount)
                    {
                        InitializeMatrixCell(matrixCell, rowCount, colCount, null, true, Color.Blue, Color.White);
                    }
                    else
                    {
                        InitializeMatrixCell(matrixCell, rowCount, colCount, null, true, Color.White, Color.Black);
                    }
                }
                rowCount++;
            }
        }

        /// <summary>
        /// Adding is refused with a message when the user lacks privileges on the search condition
        /// table; otherwise the form opens with the current stop conditions and the result arrives
        /// in stopConditionFormWebAdd_Confirmed.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string errorMessage;
            if (!this.StopConditionData.HasSearchConditionTableSufficientPrivileges(out errorMessage))
            {
                Application.MessageBox(errorMessage, Properties.Resources.TRMessageBoxTitle);
                return;
            }

            CreateStopConditionFormWeb newStopCondition = new CreateStopConditionFormWeb(StopConditionData.Document, 
                StopConditionData.LogicalTopology, StopConditionData.FeatureClassesToShow, StopConditionData.StopConditions);
            newStopCondition.Confirmed += new ConfirmedEventHandler(stopConditionFormWebAdd_Confirmed);
            newStopCondition.Show();
        }

        /// <summary>
        /// Only an OK result from a CreateStopConditionFormWeb sender is handled; a cancelled form
        /// or a condition with no name changes nothing, though the root is still refreshed after
        /// OK.
        /// </summary>
        void stopConditionFormWebAdd_Confirmed(object sender, ConfirmedEventArgs e)
        {
            CreateStopConditionFormWeb stopConditionForm = sender as CreateStopConditionFormWeb;
            if (e.Result == DialogResult.OK && stopConditionForm != null)
            {
                try
                {
                    UserCreatedStopCondition condition = stopConditionForm.StopCondition;

                    // The condition is written to the database before it is added to the data, so
                    // a database failure in ToDatabase leaves the shown list unchanged.
                    if (condition != null && !string.IsNullOrEmpty(condition.Name))
                    {
                        // New condition, created in database
                        condition.ToDatabase();

                        // Add the new stop condition in the control
                        StopConditionData.AddStopCondition(condition);
                    }

                    // Force a refresh on the control to ensure all the buttons / dialog is displayed
                    Root.Refresh();
                }
                catch (IndustryModelException dbExc)
                {
                    // Database operation failures are shown to the user and swallowed; every other
                    // IndustryModelException is rethrown unchanged.
                    if (IndustryModelException.IsDatabaseOperationException(dbExc))
                    {
                        Application.MessageBox(dbExc.Message, Resources.TRMessageBoxTitle);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Edit needs at least one data row and a selected row that maps to a condition before the
        /// privilege check runs and the form opens with that condition.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (mxConditions.RowCount <= 1)
            {
                return;
            }

            UserCreatedStopCondition condition = GetUserCreatedStopCondition(mxConditions.SelectedCell);
            if (condition == null)
            {
                return;
            }

            string errorMessage;
            if (!this.StopConditionData.HasSearchConditionTableSufficientPrivileges(out errorMessage))
            {
                Application.MessageBox(errorMessage, Properties.Resources.TRMessageBoxTitle);
                return;
            }

            CreateStopConditionFormWeb newStopCondition = new CreateStopConditionFormWeb(StopConditionData.Document,
                condition, StopConditionData.FeatureClassesToShow);
            newStopCondition.Confirmed += new ConfirmedEventHandler(stopConditionFormWebEdit_Confirmed);
            newStopCondition.Show();
        }

        /// <summary>
        /// After OK, the edited condition is saved and the matrix is refilled so a changed name,
        /// feature class or attribute appears in its row.
        /// </summary>
        void stopConditionFormWebEdit_Confirmed(object sender, ConfirmedEventArgs e)
        {
            CreateStopConditionFormWeb stopConditionForm = sender as CreateStopConditionFormWeb;
            if (e.Result == DialogResult.OK && stopConditionForm != null)
            {
                try
                {
                    UserCreatedStopCondition condition = stopConditionForm.StopCondition;
                    condition.ToDatabase();
                    // Fill the data with updated content
                    FillMatrixConditions();
                }
                catch (IndustryModelException dbExc)
                {
                    if(IndustryModelException.IsDatabaseOperationException(dbExc))
                    {
                        Application.MessageBox(dbExc.Message, Resources.TRMessageBoxTitle);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Remove follows the same checks as edit: at least one data row, a selected condition,
        /// then sufficient privileges on the search condition table.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (mxConditions.RowCount <= 1)
            {
                return;
            }

            UserCreatedStopCondition condition = GetUserCreatedStopCondition(mxConditions.SelectedCell);
            if (condition == null)
            {
                return;
            }

            string errorMessage;
            if (!this.StopConditionData.HasSearchConditionTableSufficientPrivileges(out errorMessage))
            {
                Application.MessageBox(errorMessage, Properties.Resources.TRMessageBoxTitle);
                return;
            }

            // Remove stop condition
            try
            {
                // Database operation errors from the removal are reported in a message box, others
                // propagate to the caller.
                StopConditionData.RemoveStopCondition(condition);
            }
            catch (IndustryModelException dbExc)
            {
                if (IndustryModelException.IsDatabaseOperationException(dbExc))
                {
                    Application.MessageBox(dbExc.Message, Resources.TRMessageBoxTitle);
                }
                else
                {
                    throw;
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null when Data is unset or holds a different AbstractTracingData type.
        /// </summary>
        private StopConditionData StopConditionData
        {
            get
            {
                return Data as StopConditionData;
            }
        }
        #endregion

        #region ITracingContainerControl Members
        /// <summary>
        /// Winforms UserControl ID
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the AbstractTracingData for a user control
        /// </summary>
        public AbstractTracingData Data
        {
            get
            {
                return abstractTracingData;             
            }
            // The handler is taken off the old data before the field changes, so a replaced data
            // object no longer triggers refills of this control.
            set
            {
                if (abstractTracingData != null)
                {
                    // Detach previously set abstract tracing data change event
                    abstractTracingData.PropertyChanged -=
                        new System.ComponentModel.PropertyChangedEventHandler(AbstractTracingData_PropertyChanged);
                }

                abstractTracingData = value;

                if (abstractTracingData != null)
                {
                    // Attach abstract tracing data change event
                    abstractTracingData.PropertyChanged +=
                        new System.ComponentModel.PropertyChangedEventHandler(AbstractTracingData_PropertyChanged);

                    // Title and matrix are filled from the new data before the tool strip is
                    // created; a null value only detaches the old data and leaves the display as
                    // it was.
                    SetTitle();
                    FillMatrixConditions();
                    createButtons();
                }
            }
        }

        /// <summary>
        /// Tracing PropertyPage visible
        /// </summary>
        public bool IsTracingControlVisible
        {
            // Always reports the tab as visible, whatever data is set.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Tracing PropertyPage enabled
        /// </summary>
        public bool IsTracingControlEnabled
        {
            // Always reports the tab as enabled.
            get
            {
                return true;
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only components held in the components container are disposed here; the base class
            // handles the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the title label and the matrix, applies their layout from the resource file,
        /// attaches an empty context menu to the matrix and wires the cell click that drives row
        /// highlighting.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StopConditionWeb));
            Menu conditionsMenu = new Menu();
            this.lblTitle = new Label();
            this.mxConditions = new Matrix();
            // lblTitle
            resources.ApplyResources(this.lblTitle, "lblTitle");
            // mxConditions
            this.mxConditions.AutoScroll = true;
            this.mxConditions.BorderStyle = BorderStyle.FixedSingle;
            conditionsMenu.Name = null;
            this.mxConditions.ContextMenu = conditionsMenu;
            resources.ApplyResources(this.mxConditions, "mxConditions");
            this.mxConditions.CellClick += new System.EventHandler(this.mxConditions_CellClick);
            // StopConditionWeb
            this.ContainerName = "mxConditions";
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.mxConditions);
            resources.ApplyResources(this, "$this");
        }

        #endregion
    }

}
