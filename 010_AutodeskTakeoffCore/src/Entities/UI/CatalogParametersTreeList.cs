namespace Autodesk.Takeoff.Core.Entities.UI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Properties;
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;

    /// <summary>
    /// Grid of catalog parameters shown as Name, Formula and Unit columns. Edits go through
    /// SetCatalogParameterData, which writes into the backing list by focused row index and sets
    /// the change flag.
    /// </summary>
    internal class CatalogParametersTreeList : TreeList
    {
        #region Fields

        // Handle to current paint graph
        private Graphics mOnPaintGraphics;

        /// <summary>
        /// The focused row index of the grid is used directly as an index into this list, so its
        /// order and length must match the rows shown.
        /// </summary>
        public IList<CatalogParameter> mCatalogParameters = new List<CatalogParameter>();

        /// <summary>
        /// Only ever set to true here; nothing in this class clears it once an edit has been
        /// applied.
        /// </summary>
        public bool mcatalogParametersChanged = false;
        private TreeListColumn mNameColumn;
        private TreeListColumn mFormulaColumn;
        private TreeListColumn mUnitColumn;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CatalogParametersTreeList class.
        /// </summary>
        public CatalogParametersTreeList()
        {
            InitializeColumns();
            InitializeProperties();
        }

        #endregion

        /// <summary>
        /// A null assignment is ignored and the previous list is kept, so the getter never returns
        /// null.
        /// </summary>
        public IList<CatalogParameter> Catalogparameters
        {
            get
            {
                return this.mCatalogParameters;
            }
            set
            {
                if (value != null)
                {
                    this.mCatalogParameters = value;
                }
            }
        }
        #region Initialize Methods to set Initial properties

        /// <summary>
        /// Initializes the tree list
        /// </summary>
        private void InitializeProperties()
        {
            // By default, the tree list uses an indicator to display some visual information. Change this behavior

            // Hide the indicator panel
            OptionsView.ShowIndicator = false;

            // Display no cell separators
            OptionsView.ShowHorzLines = false;
            // Inner grid lines are turned off because OnPaint draws its own vertical separators
            // between columns.
            OptionsView.ShowVertLines = false;

            // Hide the root node in the hierarchy in terms of the tree structure
            OptionsView.ShowRoot = false;

            // Hook into this events to draw cells with any color you want
            this.CustomDrawColumnHeader += new CustomDrawColumnHeaderEventHandler(this.UserDefinedTreeList_CustomDrawColumnHeader);
        }

        /// <summary>
        /// Gets a value indicating whether the catalog parameters have changed
        /// </summary>
        public bool Changed
        {
            get
            {
                return mcatalogParametersChanged;
            }
        }
        #endregion

        #region Entity based methods

        /// <summary>
        /// Sets the data of the currently selected row/column based on the specified value
        /// </summary>
        /// <param name="value">New value</param>
        public void SetCatalogParameterData(string value)
        {
            if (value != null)
            {
                // Assumes a row has focus and that the index is inside mCatalogParameters;
                // otherwise the indexer below throws.
                int rowIndex = base.FocusedRowIndex;
                CatalogParameter catalogParameter = this.mCatalogParameters[rowIndex];

                // Get the column that has the focus
                if (base.FocusedColumn == mNameColumn)
                {
                    catalogParameter.Key = value;
                }
                else if (base.FocusedColumn == mFormulaColumn)
                {
                    catalogParameter.Value = value;
                }
                else if (base.FocusedColumn == mUnitColumn)
                {
                    catalogParameter.Units = value;
                }
                // The flag is set even when the focused column is none of the three known columns
                // and no field was written.
                this.mcatalogParametersChanged = true;
            }
        }
        #endregion
        /// <summary>
        /// Custom header paint for a specific tree list.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A CustomDrawColumnHeaderEventArgs that contains the event data</param>
        private void UserDefinedTreeList_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            // White brush
            e.Graphics.FillRectangle(Brushes.White, e.Bounds);

        }

        /// <summary>
        /// Draws a vertical line for every column.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base control paints first so that the separator lines drawn below land on top of
            // the cells.
            base.OnPaint(e);

            mOnPaintGraphics = e.Graphics;

            // In Windows Vista the ColumnPanelRowHeight needs to be offset by 1
            // Check for Windows Vista (6.0)
            int windowsVersion = Environment.OSVersion.Version.Minor;
            // Only the minor part of the OS version is tested here, so for example 6.1 and 10.0
            // give minor values of 1 and 0, and the major version plays no part.
            int headerPanelHeight = (windowsVersion >= 1) ? ColumnPanelRowHeight - 1 : ColumnPanelRowHeight;

            int x = 0;
            int yTop = ClientRectangle.Top + 2;
            int yBottom = ClientRectangle.Bottom - 2;

            // The loop stops one short of the column count, so no separator is drawn after the
            // last column. With three columns, lines are drawn after the first and the second
            // only.
            for (int i = 0; i < ViewInfo.ColumnsInfo.ColumnsCount - 1; ++i)
            {
                x = 1;

                // Remove the indicator offset
                x = ViewInfo.ColumnsInfo[Columns[i]].Bounds.Right - ViewInfo.EmptyArea.X + 1;
                e.Graphics.DrawLine(Pens.DarkGray, new Point(x, yTop), new Point(x, yBottom));
            }

        }

        #region Intialize Columns for Catalog parameters
        /// <summary>
        /// Initializes the tree list columns.
        /// </summary>
        private void InitializeColumns()
        {

            // Name
            string headerName = Resources.STR_CATALOGPARAMETER_NAME;
            TreeListColumn nameColumn = Columns.Add();
            nameColumn.Caption = headerName;
            nameColumn.Name = headerName;
            // The localized caption is also used as the field name, so the field binding depends
            // on the current resource strings.
            nameColumn.FieldName = headerName;
            // Each column is added at the end, so Count - 1 is its own position. The order of the
            // three blocks therefore sets the display order Name, Formula, Unit.
            nameColumn.VisibleIndex = Columns.Count - 1;
            nameColumn.OptionsColumn.AllowEdit = false;
            // The column cannot be edited in place but can still take focus, so
            // SetCatalogParameterData can tell which column is meant.
            nameColumn.OptionsColumn.AllowFocus = true;
            nameColumn.OptionsColumn.AllowMove = false;
            nameColumn.OptionsColumn.AllowSort = false;
            mNameColumn = nameColumn;

            // Formula
            string headerFormula = Resources.STR_CATALOGPARAMETER_FORMULA;
            TreeListColumn formulaColumn = Columns.Add();
            formulaColumn.Caption = headerFormula;
            formulaColumn.Name = headerFormula;
            formulaColumn.FieldName = headerFormula;
            formulaColumn.VisibleIndex = Columns.Count - 1;
            formulaColumn.OptionsColumn.AllowMove = false;
            formulaColumn.OptionsColumn.AllowSort = false;
            formulaColumn.OptionsColumn.AllowEdit = false;
            mFormulaColumn = formulaColumn;


            // Unit
            string headerUnit = Resources.STR_CATALOGPARAMETER_UNIT;
            TreeListColumn unitColumn = Columns.Add();
            unitColumn.Caption = headerUnit;
            unitColumn.Name = headerUnit;
            unitColumn.FieldName = headerUnit;
            unitColumn.VisibleIndex = Columns.Count - 1;
            unitColumn.OptionsColumn.AllowMove = false;
            unitColumn.OptionsColumn.AllowSort = false;
            unitColumn.OptionsColumn.AllowEdit = false;
            mUnitColumn = unitColumn;

        }


        #endregion

    }
}
