using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data; // DataTable
using System.Drawing;
using System.Globalization; // NumberStyles, NumberFormatInfo
using Autodesk.Spatial.Studio.UI.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
   /// <summary>
   /// This column style allows for the entry of a value to be assigned to
   /// its DataTable. The value is restricted to being a double.
   /// </summary>
   public class DoubleTextBoxColumnStyle : DataGridColumnStyle
   {
      #region Member Variables

      /// <summary>
      /// This is set on the first editable Edit call and never before, which is why Dispose checks
      /// it for null before unhooking ColumnChanged.
      /// </summary>
      private DataTable parentTable;

      /// <summary>   
      /// Holds a value that indicates the row number of the currently
      /// selected row.
      /// </summary>
      private int rowNum;

      /// <summary>
      /// Specifies the CurrencyManager to be used.
      /// </summary>
      private CurrencyManager source;

      /// <summary>
      /// Saves the updated value to the field on the underlying table.
      /// </summary>
      private CustomDataGridTextBox textBox;
      #endregion

      /// <summary>
      /// The constructor.
      /// </summary>
      public DoubleTextBoxColumnStyle()
         : base()
      {
         // A single hidden text box is shared by every row; Edit moves it over the active cell and
         // shows it.
         this.textBox = new CustomDataGridTextBox();
         this.textBox.Visible = false;
      }

      /// <summary>
      /// Required for disposing the internal textbox.
      /// </summary>
      /// <param name="disposing"></param>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (this.parentTable != null)
               this.parentTable.ColumnChanged -= new DataColumnChangeEventHandler(this.OnCellContentsChanged);

            // This assumes the column is still attached to a table style whose grid exists,
            // because DataGridTableStyle is dereferenced without a check.
            DataGridTableStyle.DataGrid.Controls.Remove(this.textBox);
            this.textBox.Dispose();
         }
         base.Dispose(disposing);
      }

      #region DataGridColumnStyle methods
      /// <summary>
      /// Called as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="rowNum">Indicates the row to use when aborting.</param>
      protected override void Abort(int rowNum)
      {
      }


      /// <summary>
      /// Moves the value in the edit control back to the the underlying data.
      /// 
      /// This method is called as a result of an OnLostFocus method. Commit() should reset the 
      /// value in the edit control to the current value in the underlying data.
      /// 
      /// We sometimes call Commit() from outside by calling EndEdit() and want it to abort but
      /// return true.
      /// </summary>
      /// <param name="source"></param>
      /// <param name="rowNum"></param>
      /// <returns></returns>
      protected override bool Commit(CurrencyManager source, int rowNum)
      {
         // When the text box is hidden no edit is in progress, so Commit writes nothing and still
         // returns true.
         if (textBox.Visible)
         {
            double newVal;

            // Text is parsed with the current culture, the same culture Edit and Paint use for
            // formatting, so a value read back matches what was shown.
            bool parsed = Double.TryParse(textBox.Text,
                 NumberStyles.Float, NumberFormatInfo.CurrentInfo, out newVal);

            // The value is written only if parsing succeeded and the number really changed. Text
            // that does not parse is dropped, and the cell keeps its old value.
            if ((double)this.GetColumnValueAtRow(source, rowNum) != newVal && parsed)
                  this.SetColumnValueAtRow(source, rowNum, newVal);

            // Hiding the box marks the edit as finished, so a later Commit or EndEditing call does
            // nothing.
            textBox.Visible = false;
         }

         return true;

      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="source"></param>
      /// <param name="rowNum"></param>
      /// <param name="bounds"></param>
      /// <param name="readOnly"></param>
      /// <param name="instantText"></param>
      /// <param name="cellIsVisible"></param>
      protected override void Edit(CurrencyManager source,
         int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
      {
         if (!DataGridTableStyle.DataGrid.ReadOnly)
         {
            // On the first edit the text box is added to the grid and the ColumnChanged handler is
            // hooked once. The grid's DataSource must be a DataTable, or the next line throws.
            if (this.parentTable == null)
            {
               DataGridTableStyle.DataGrid.Controls.Add(this.textBox);
               this.parentTable = DataGridTableStyle.DataGrid.DataSource as DataTable;
               this.parentTable.ColumnChanged += new DataColumnChangeEventHandler(this.OnCellContentsChanged);
            }

            this.source = source;
            this.rowNum = rowNum;
            // The cell value must unbox to a double, because any other stored type makes this cast
            // throw.
            textBox.Text = ((double)GetColumnValueAtRow(source, rowNum)).ToString(NumberFormatInfo.CurrentInfo);
            textBox.Bounds = bounds;
            textBox.Visible = true;
            // Focus comes before SelectAll so that typing replaces the whole value.
            textBox.Focus();
            textBox.SelectAll();
         }
      }

      /// <summary>
      /// If the textbox is currently editing text, assigns the text in the underlying data
      /// the underlying data.
      /// </summary>
      public void EndEditing()
      {
         if (textBox.Visible)
         {
            // Like Commit, text that is not a number is dropped and the cell keeps its old value.
            double newVal;
            if (Double.TryParse(textBox.Text, NumberStyles.Float | NumberStyles.AllowThousands,
                 NumberFormatInfo.CurrentInfo, out newVal)
                && (double)GetColumnValueAtRow(source, rowNum) != newVal)
               SetColumnValueAtRow(source, rowNum, newVal);

            textBox.Visible = false;
         }
      }

      /// <summary>
      /// Called when the contents within a cell is changed.
      /// </summary>
      /// <param name="sender">The object which sent the event.</param>
      /// <param name="e">The event arguments.</param>
      private void OnCellContentsChanged(
         object sender, DataColumnChangeEventArgs e)
      {
         // Only a change to the very cell being edited may overwrite the box. The row-count check
         // guards the Rows indexer when the current row index is past the end of the table.
         if (textBox.Visible
            // We must validate that this is the correct text box.
            && e.Column == this.parentTable.Columns[DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber]
            && DataGridTableStyle.DataGrid.CurrentRowIndex < this.parentTable.Rows.Count
            && e.Row == this.parentTable.Rows[DataGridTableStyle.DataGrid.CurrentRowIndex])
         {
            double test = (double)GetColumnValueAtRow(source, rowNum);

            // The box is rewritten only when the text differs, so an edit the user is typing is
            // not disturbed by an update that changes nothing.
            if (test.ToString(NumberFormatInfo.CurrentInfo) != textBox.Text)
               textBox.Text = test.ToString(NumberFormatInfo.CurrentInfo);
         }
      }

      /// <summary>
      /// Called as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <returns>Returns an integer indicating the height, in pixels, that textbox's 
      /// text should be at minimum.</returns>
      protected override int GetMinimumHeight()
      {
         // Kept at 20 pixels, taller than the preview columns, so the text box fits in the row.
         return 20;
      }


      /// <summary>
      /// Called as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g">Specifies the Graphics object to use for display.</param>
      /// <param name="o">Specifies the the object whose height the method should examine.</param>
      /// <returns>Returns an integer indicating the height in pixels that the textbox's text
      /// should be at its preferred height.</returns>
      protected override int GetPreferredHeight(Graphics g, object o)
      {
         return 20;
      }


      /// <summary>
      /// Called as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g">Specifies the Graphics object to use for display.</param>
      /// <param name="o">Specifies the value to measure when calculating the preferred size of the cell.</param>
      /// <returns></returns>
      protected override Size GetPreferredSize(Graphics g, object o)
      {
         return new Size(104, 20);
      }

      /// <summary>
      /// Called as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g">Use this Graphics object to paint.</param>
      /// <param name="bounds">Use this Rectangle to specify the initial drawing rectangle.</param>
      /// <param name="source">Specifies the CurrencyManager to use with this method.</param>
      /// <param name="rowNum">Specifies the row to initially paint.</param>
      protected override void Paint(Graphics g, Rectangle bounds,
         CurrencyManager source, int rowNum)
      {
         Paint(g, bounds, source, rowNum, false);
      }

      protected override void Paint(Graphics g, Rectangle bounds,
         CurrencyManager source, int rowNum, bool alignToRight)
      {
         // Figure out whether the cell is selected and set up background and foreground color 
         // based on this.
         // Clear cell's rectangle to background white.
         DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;
         bool selected = (cell.RowNumber == rowNum &&
            DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this);
         Color bg = selected ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;
         Color fg = selected ? Color.FromKnownColor(KnownColor.HighlightText) : Color.Black;
         SolidBrush fgBrush = new SolidBrush(fg);
         SolidBrush bgBrush = new SolidBrush(bg);
         g.FillRectangle(bgBrush, bounds);
         // The value is drawn in the current culture, matching the text that Edit places in the
         // box.
         double curValue = (double)GetColumnValueAtRow(source, rowNum);
         g.DrawString(curValue.ToString(NumberFormatInfo.CurrentInfo),
            DataGridTableStyle.DataGrid.Font, fgBrush, (bounds.X + 1), (bounds.Y + 1));
         fgBrush.Dispose();
         bgBrush.Dispose();
      }
      #endregion  // DataGridColumnStyle methods
   }
}
