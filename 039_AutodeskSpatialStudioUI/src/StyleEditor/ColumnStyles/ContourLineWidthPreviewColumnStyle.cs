using System;
using System.Windows.Forms;
using System.Data;          // DataTable
using System.Globalization; // NumberFormatInfo
using System.Drawing;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
   /// <summary>
   /// This is a custom column style designed to preview the pen width with the same as it is under data view
   /// </summary>
   public class ContourLineWidthPreviewColumnStyle : DataGridColumnStyle
   {
      /// <summary>
      /// Cell values are compared to these strings with an exact, case-sensitive match; any value
      /// other than MAJOR_TYPE, including MINOR_TYPE, gets the thinner pen.
      /// </summary>
      public const string MAJOR_TYPE = "Major";
      public const string MINOR_TYPE = "Minor";
      #region Class Creation and Destruction

      /// <summary>
      /// The default constructor.
      /// </summary>
      public ContourLineWidthPreviewColumnStyle()
         : base()
      {
      }

      #endregion


      #region DataGridColumnStyle Overrides

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="rowNum"></param>
      protected override void Abort(int rowNum)
      {
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="source"></param>
      /// <param name="rowNum"></param>
      /// <returns></returns>
      protected override bool Commit(CurrencyManager source, int rowNum)
      {
         // The cell is never edited in place, so there is nothing to write back and the grid is
         // always allowed to move on.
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
      protected override void Edit(CurrencyManager source, int rowNum,
         Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
      {
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <returns></returns>
      protected override int GetMinimumHeight()
      {
         // Keep this in step with GetPreferredHeight and the height in GetPreferredSize so every
         // row is 16 pixels tall.
         return 16;
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="o"></param>
      /// <returns></returns>
      protected override int GetPreferredHeight(Graphics g, object o)
      {
         return 16;
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="o"></param>
      /// <returns></returns>
      protected override Size GetPreferredSize(Graphics g, object o)
      {
         // The 104-pixel width leaves room for the 20-pixel right margin, which holds the
         // drop-down arrow, beside the preview line.
         return new Size(104, 16);
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="bounds"></param>
      /// <param name="source"></param>
      /// <param name="rowNum"></param>
      protected override void Paint(Graphics g, Rectangle bounds,
         CurrencyManager source, int rowNum)
      {
         Paint(g, bounds, source, rowNum, false);
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="bounds"></param>
      /// <param name="source"></param>
      /// <param name="rowNum"></param>
      /// <param name="alignToRight"></param>
      protected override void Paint(Graphics g, Rectangle bounds,
         CurrencyManager source, int rowNum, bool alignToRight)
      {
         // Figure out whether the cell is selected and set up background and foreground color 
         // based on this.
         // Clear cell's rectangle to background white.
         DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;
         // A cell counts as selected only when it is the grid's current cell, meaning the same row
         // and this column style.
         bool selected = (cell.RowNumber == rowNum &&
            DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this);
         Color bg = selected ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;
         Color fg = selected ? Color.FromKnownColor(KnownColor.HighlightText) : Color.Black;
         SolidBrush fgBrush = new SolidBrush(fg);
         SolidBrush bgBrush = new SolidBrush(bg);
         g.FillRectangle(bgBrush, bounds);
         // draw a triangle as a down arrow for the combobox

         Point[] dropDownTriangle = new Point[3];
         // The arrow's three points sit 14, 10 and 5 pixels in from the right edge, inside the
         // 20-pixel margin that the preview line leaves free.
         dropDownTriangle[0] = new Point(bounds.X + bounds.Width - 14, bounds.Y + bounds.Height - 10);
         dropDownTriangle[1] = new Point(bounds.X + bounds.Width - 10, bounds.Y + bounds.Height - 5);
         dropDownTriangle[2] = new Point(bounds.X + bounds.Width - 5, bounds.Y + bounds.Height - 10);
         g.FillPolygon(fgBrush, dropDownTriangle);

         // A null value or a non-string value leaves contourType null, and Equals then throws, so
         // this column must be bound to string data.
         string contourType = (GetColumnValueAtRow(source, rowNum)) as string;
         float penWidth = 0;
         if (contourType.Equals(MAJOR_TYPE))
         {
            // A major contour is drawn at 5 pixels and any other type at 3, so the two kinds can
            // be told apart at a glance.
            penWidth = 5.0f;
         }
         else
         {
            penWidth = 3.0f;
         }
         Pen linePen = new Pen(fgBrush, penWidth);
         // The line runs across the vertical middle of the cell and stops 20 pixels short of the
         // right edge so it does not cover the arrow; for example, bounds.Top 10 and bounds.Bottom
         // 26 give y 18.
         g.DrawLine(linePen, bounds.Left + 2, (bounds.Bottom + bounds.Top) / 2, bounds.Right - 20, (bounds.Bottom + bounds.Top) / 2);
         // Each paint creates its own pen and brushes, so all of them are disposed here rather
         // than kept between paints.
         linePen.Dispose();
         
         fgBrush.Dispose();
         bgBrush.Dispose();
      }


      #endregion  // DataGridColumnStyle Overrides
   }
}
