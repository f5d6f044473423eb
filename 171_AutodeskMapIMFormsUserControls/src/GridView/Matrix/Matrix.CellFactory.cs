/*
 * Builds cells and maps between cells and the client IDs that appear in the rendered HTML. Create
 * picks the cell subclass from the column's runtime type, and GetClientID and GetCellFromClientID
 * are exact inverses of the ID format.
 */
using System;

  namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
  {
    public class MatrixCellFactory
    {
      public static MatrixCell Create(MatrixRow row, MatrixColumn column)
      {
        if (row == null || column == null)
        {
          // The parameter name is always reported as "row", whichever argument is null.
          throw new ArgumentNullException("row", "Both row and column cannot be null!");
        }
        MatrixCell cell;
        // The first type test that matches wins; any other column type, including a plain header
        // column, gets a MatrixColumnHeaderCell.
        if (column is MatrixImageColumn)
        {
          cell = new MatrixImageCell(row, ((MatrixImageColumn)column));
        }
        else if (column is MatrixTextBoxColumn)
        {
          cell = new MatrixTextBoxCell(row, ((MatrixTextBoxColumn)column));
        }
        else if (column is MatrixComboBoxColumn)
        {
          cell = new MatrixComboBoxCell(row, ((MatrixComboBoxColumn)column));
        }
        else if (column is MatrixPlaceholderColumn)
        {
          cell = new MatrixPlaceholderCell(row, ((MatrixPlaceholderColumn)column));
        }
        else if (column is MatrixToolStripColumn)
        {
          cell = new MatrixToolStripCell(row, ((MatrixToolStripColumn)column));
        }
        else if (column is MatrixCheckBoxColumn)
        {
          cell = new MatrixCheckBoxCell(row, ((MatrixCheckBoxColumn)column));
        }
        else if (column is MatrixLookupInputBoxColumn)
        {
          cell = new MatrixLookupInputBoxCell(row, ((MatrixLookupInputBoxColumn)column));
        }
        else//default cell, also used for column header
        {
          cell = new MatrixColumnHeaderCell(row, column);
        }
        return cell;
      }

    public static string GetClientID(MatrixCell cell)
    {
      return string.Format("{0}_cell_{1}_{2}", cell.OwningMatrix.Guid, cell.RowIndex, cell.ColumnIndex);
    }

    public static MatrixCell GetCellFromClientID(Matrix matrix, string clientID)
    {
      // Example: "g_cell_3_5" splits into four parts, giving row 3 and column position 5. This
      // only works when the Guid text has no underscore.
      string[] cellPoints = clientID.Split('_');
      int rowIndex = Convert.ToInt32(cellPoints[2]);
      int columnIndex = Convert.ToInt32(cellPoints[3]);
      return matrix.Rows[rowIndex].Cells[columnIndex];
    }
  }
}
