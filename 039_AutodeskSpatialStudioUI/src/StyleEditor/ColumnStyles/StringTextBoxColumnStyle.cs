/*
 * Edits a string cell by placing one shared CustomDataGridTextBox over it, and paints the text.
 * The first Edit adds the box to the grid and subscribes to the DataTable's ColumnChanged. Commit
 * and EndEditing write the text back only when it differs, then hide the box. Abort does nothing,
 * so an aborted edit leaves the box visible. Cells whose value does not cast to string (for
 * example DBNull) are skipped quietly by Edit, the change handler and Paint.
 */
namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
	using System;
	using System.Windows.Forms;
    using System.Data;
	using System.Drawing;
	using System.Drawing.Design;

	using Autodesk.Gis.UI.StyleEditor;
    using Autodesk.Spatial.Studio.UI;
    using Autodesk.Gis.Utility;
	using Autodesk.Spatial.Studio.UI.Forms;
    

    public class StringTextBoxColumnStyle : DataGridColumnStyle
    {
        /// <summary>
        /// Null until the first Edit, and checked again by Dispose before it unsubscribes.
        /// </summary>
        DataTable parentTable;
        CustomDataGridTextBox textBox; 
        /// <summary>
        /// The cell being edited, remembered for EndEditing and OnCellContentsChanged.
        /// </summary>
        int rowNum;
        CurrencyManager source;


        //---------------------------------------------------------------------
        public StringTextBoxColumnStyle()
        {
            // One hidden text box serves every row; Edit moves it over the active cell.
            textBox = new CustomDataGridTextBox();
            textBox.Visible = false; 
        }

        //---------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (parentTable != null)
                {
                    parentTable.ColumnChanged -= new DataColumnChangeEventHandler(OnCellContentsChanged);
                }
                DataGridTableStyle.DataGrid.Controls.Remove(textBox);
                textBox.Dispose();
            }
            base.Dispose(disposing);
        }

        //---------------------------------------------------------------------
        protected override void Abort(int rowNum)
        {
        }

        //---------------------------------------------------------------------
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            if ( textBox.Visible ) // Controls when something changes
            {
                // String inequality compares contents, so retyping the same text does not write.
                if ( (string)GetColumnValueAtRow(source, rowNum) != textBox.Text )
                {
                    SetColumnValueAtRow( source, rowNum, textBox.Text );
                }               
                textBox.Visible = false;
            }
            return true;
        }


        //---------------------------------------------------------------------
        protected override void Edit(CurrencyManager source, int rowNum,
                                     Rectangle bounds, bool readOnly,
                                     string instantText, bool cellIsVisible)
        {
            if (!DataGridTableStyle.DataGrid.ReadOnly)
            {

                if (parentTable == null)
                {
                    DataGridTableStyle.DataGrid.Controls.Add( textBox );

                    // Requires the grid's DataSource to be a DataTable, since the next line
                    // subscribes to it.
                    parentTable = DataGridTableStyle.DataGrid.DataSource as DataTable;
                    parentTable.ColumnChanged += new DataColumnChangeEventHandler(OnCellContentsChanged);
                }
                this.source = source;
                this.rowNum = rowNum;
                try
                {
                    // If this cast throws, the lines that show the box are skipped. The box then
                    // stays hidden and the catch clears its text, so no edit starts.
                    textBox.Text = (string)GetColumnValueAtRow(source, rowNum);

                    textBox.Bounds = bounds;
                    textBox.Visible = true;
                    textBox.Focus();
                    // Selecting all the text lets typing replace the whole value.
                    textBox.SelectAll();
                }
                catch (Exception)
                {
                    textBox.Text = "";
                }
	
            }
        }
         

        //---------------------------------------------------------------------
        public void EndEditing()
        {
            // Lets code outside the grid finish an edit the same way Commit does, using the
            // remembered source and row.
            if ( textBox.Visible ) 
            {
                if ( (string)GetColumnValueAtRow(source, rowNum) != textBox.Text )
                {
                    SetColumnValueAtRow( source, rowNum, textBox.Text );
                }               
                textBox.Visible = false;
            }
        }



        //---------------------------------------------------------------------
        private void OnCellContentsChanged( object sender, DataColumnChangeEventArgs e)
		{ 
			if ( textBox.Visible)
			{
				// Reacts only to a change in the grid's current column and current row. The
				// row-count check keeps the Rows indexer in range.
				if (( e.Column == parentTable.Columns[DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber]) &&
						(DataGridTableStyle.DataGrid.CurrentRowIndex < parentTable.Rows.Count) &&
						( e.Row == parentTable.Rows[DataGridTableStyle.DataGrid.CurrentRowIndex]))
				{
					// A value that is not a string leaves the box text as it was.
					try
					{
						string test =  (string) GetColumnValueAtRow(source, rowNum);
						if ( test != textBox.Text)
						{
							textBox.Text = test;
						}
					}
					catch (Exception)
					{
					}
				}
			}
         }

        //---------------------------------------------------------------------
        protected override int GetMinimumHeight()
        {
            return 20;
        }

        //---------------------------------------------------------------------
        protected override int GetPreferredHeight(Graphics g, object o)
        {
            return 20;
        }

        //---------------------------------------------------------------------
        protected override Size GetPreferredSize(Graphics g, object o)
        {
            return new Size(104, 20);
        }

        //---------------------------------------------------------------------
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            this.Paint(g, bounds, source, rowNum, false);
        }

        //---------------------------------------------------------------------
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;

            // The cell is highlighted only when the grid's current cell is in this row and in this
            // column.
            bool inFocus = ((cell.RowNumber == rowNum) && (DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this));
            Color back = inFocus ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;
            Color fore = inFocus ? Color.FromKnownColor(KnownColor.HighlightText) : Color.Black;

            //build up the brushes
            SolidBrush foreBrush = new SolidBrush(fore);
            SolidBrush backBrush = new SolidBrush(back);

            //paint the background
            g.FillRectangle(backBrush, bounds);

			// A value that is not a string draws no text, leaving only the background.
			try
			{
				g.DrawString( (string) GetColumnValueAtRow(source,rowNum), DataGridTableStyle.DataGrid.Font, foreBrush, (float)(	bounds.X + 1), (float)(bounds.Y + 1));
			}
			catch (Exception)
			{
			}

            //clean ourselves up
            foreBrush.Dispose();
            backBrush.Dispose();
        }
    }
		


    
}
