using System.Windows.Forms;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    /// <summary>
    /// The grid of the COGO forms: cells live inside the grid's rows and columns, Enter moves down
    /// a column, and a grid that shrinks takes its outer cells off the desktop grid.
    /// </summary>
    public class MatrixTests
    {
        [Fact]
        public void CellsStayInsideTheGridAndEnterMovesDown()
        {
            using (var matrix = new Matrix())
            {
                matrix.RowCount = 3;
                matrix.ColCount = 2;
                Assert.Null(matrix.Cell(4, 1));
                Assert.Null(matrix.Cell(1, 0));
                MatrixCell cell = matrix.Cell(2, 2);
                Assert.Same(cell, matrix.Cell(2, 2));
                cell.Text = "12.5";
                Assert.Equal("12.5", cell.Desktop.TextBox.Text);

                matrix.set_ColWidth(2, 70);
                Assert.Equal(70, matrix[2]);
                Assert.Equal(100, matrix[1]);

                // the desktop grid placed the cell's text box; Enter in it selects the cell below
                var enter = new KeyPressEventArgs((char)Keys.Return);
                matrix.PerformCellKeyPress(cell.Desktop.TextBox, enter);
                Assert.True(enter.Handled);
                Assert.Same(matrix.Cell(3, 2), matrix.SelectedCell);

                matrix.EnterNavigation = false;
                var noMove = new KeyPressEventArgs((char)Keys.Return);
                matrix.PerformCellKeyPress(cell.Desktop.TextBox, noMove);
                Assert.False(noMove.Handled);

                // shrinking forgets the outer cells; the selection is no longer among them
                matrix.ColCount = 1;
                Assert.NotEqual(2, matrix.SelectedCell?.Col);
                Assert.Null(cell.Desktop.TextBox.Parent);
                Assert.False(matrix.ListTextBoxMatrixColumn().ContainsKey(cell.Desktop.TextBox));
                matrix.ColCount = 2;
                Assert.NotSame(cell, matrix.Cell(2, 2));
            }
        }
    }
}
